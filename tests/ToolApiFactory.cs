using System.Net;
using System.Text;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuaviNia.XTime.Tool.EntityFrameworkCore;
using QuaviNia.XTime.Tool.Enum;
using Xunit;

namespace QuaviNia.XTime.Tool.Tests;

/// <summary>
/// The program as it starts, on a fresh PostgreSQL database of its own, dropped at the end.
/// </summary>
public class ToolApiFactory : WebApplicationFactory<Program>
{
    private readonly string _database = "tool_test_" + Guid.NewGuid().ToString("N");

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseSetting("ConnectionStrings:Default", $"Host=localhost;Database={_database};Username=postgres;Password=postgres");
    }

    /// <summary>
    /// A client signed in as the given user, or anonymous without one.
    /// </summary>
    public HttpClient Client(Guid? userId = null)
    {
        var client = CreateClient();
        if (userId != null)
        {
            client.DefaultRequestHeaders.Authorization = new("Bearer", userId.ToString());
        }
        return client;
    }

    /// <summary>
    /// Creates a tool through the admin service and answers it.
    /// </summary>
    public Task<JToken> CreateTool(Guid channelId, string title, ToolType type, Status status = Status.Normal,
        int sort = 0, object config = null, object referenceData = null)
    {
        return Client().Send(HttpMethod.Post, "api/app/tools-admin",
            new { channelId, title, type, status, sort, description = "About " + title, config, referenceData });
    }

    public override async ValueTask DisposeAsync()
    {
        using (var scope = Services.CreateScope())
        {
            await scope.ServiceProvider.GetRequiredService<ToolDbContext>().Database.EnsureDeletedAsync();
        }
        await base.DisposeAsync();
    }
}

[CollectionDefinition("api")]
public class ApiCollection : ICollectionFixture<ToolApiFactory>;

public static class HttpClientExtensions
{
    /// <summary>
    /// Sends body as JSON, asserts the status code and answers the JSON that came back.
    /// </summary>
    public static async Task<JToken> Send(this HttpClient client, HttpMethod method, string url, object body = null,
        HttpStatusCode expected = HttpStatusCode.OK)
    {
        var request = new HttpRequestMessage(method, url);
        if (body != null)
        {
            request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        }
        var response = await client.SendAsync(request);
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(expected == response.StatusCode, $"{method} {url}: {response.StatusCode} {text}");
        return text.Length == 0 ? null : JToken.Parse(text);
    }
}
