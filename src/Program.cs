/*
 * Registers the tool context on PostgreSQL, the application module, service controllers with
 * Newtonsoft JSON and bearer sign-in. It then builds the app, creates the schema if it is missing
 * and serves the controllers.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Tool;
using QuaviNia.XTime.Tool.EntityFrameworkCore;
using Volo.Abp.AspNetCore.Mvc;

// Npgsql writes DateTime of any kind to "timestamp without time zone" only with this switch.
AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddDbContext<ToolDbContext>((services, options) =>
    options.UseNpgsql(services.GetRequiredService<IConfiguration>().GetConnectionString("Default")));
var application = builder.Services.AddApplication<ToolApplicationModule>();
builder.Services.AddApplicationServiceControllers().AddNewtonsoftJson();
builder.Services.AddAuthentication(BearerUserIdAuthenticationHandler.SchemeName)
    .AddScheme<AuthenticationSchemeOptions, BearerUserIdAuthenticationHandler>(BearerUserIdAuthenticationHandler.SchemeName, null);

var app = builder.Build();
application.Initialize(app.Services);
using (var scope = app.Services.CreateScope())
{
    // EnsureCreated builds the tables from the model when the database has none and leaves an
    // existing schema unchanged.
    scope.ServiceProvider.GetRequiredService<ToolDbContext>().Database.EnsureCreated();
}

// Authentication runs first, so the user from the bearer header is known when access is checked.
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();
app.Run();

public partial class Program;
