// Stand-in for the ABP package Volo.Abp.AspNetCore.Mvc (not served here): every application service is a
// controller at api/app/{service}/{action}, and ABP's exceptions answer as {"error": {"code", "message"}}.
using System.Reflection;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ActionConstraints;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Validation;

namespace Volo.Abp.AspNetCore.Mvc;

public static class ApplicationServiceControllerExtensions
{
    /// <summary>
    /// Adds MVC with the application services as controllers, resolved from the container.
    /// </summary>
    public static IMvcBuilder AddApplicationServiceControllers(this IServiceCollection services)
    {
        return services
            .AddControllers(options =>
            {
                options.Conventions.Add(new ApplicationServiceRouteConvention());
                options.Filters.Add(new AbpExceptionFilter());
            })
            .ConfigureApplicationPartManager(manager => manager.FeatureProviders.Add(new ApplicationServiceControllerFeatureProvider()))
            .AddControllersAsServices();
    }
}

public class ApplicationServiceControllerFeatureProvider : ControllerFeatureProvider
{
    protected override bool IsController(TypeInfo typeInfo)
    {
        return typeInfo.IsClass && !typeInfo.IsAbstract && typeof(IApplicationService).IsAssignableFrom(typeInfo);
    }
}

/// <summary>
/// Service: the class name without AppService. Action: the method name without Async and its verb prefix;
/// a parameter named id adds /{id}. Get and Select are GET, Update PUT, Delete DELETE, the rest POST.
/// </summary>
public class ApplicationServiceRouteConvention : IApplicationModelConvention
{
    /// <summary>
    /// Here Select is a GET prefix and is stripped from the route. ABP has no Select prefix, so it
    /// posts such methods and keeps select in the path.
    /// </summary>
    private static readonly string[] VerbPrefixes = { "Get", "Select", "Insert", "Create", "Update", "Delete" };

    public void Apply(ApplicationModel application)
    {
        foreach (var controller in application.Controllers.Where(c => typeof(IApplicationService).IsAssignableFrom(c.ControllerType)))
        {
            controller.ControllerName = controller.ControllerType.Name.RemovePostFix("AppService").ToKebabCase();
            foreach (var action in controller.Actions)
            {
                var name = action.ActionMethod.Name.RemovePostFix("Async");
                var verb = VerbPrefixes.FirstOrDefault(name.StartsWith) switch
                {
                    "Get" or "Select" => "GET",
                    "Update" => "PUT",
                    "Delete" => "DELETE",
                    _ => "POST"
                };
                name = name.RemovePreFix(VerbPrefixes).ToKebabCase();
                var route = "api/app/" + controller.ControllerName + (name == "" ? "" : "/" + name)
                    + (action.Parameters.Any(p => p.ParameterName == "id") ? "/{id}" : "");
                foreach (var selector in action.Selectors)
                {
                    selector.AttributeRouteModel = new AttributeRouteModel(new RouteAttribute(route));
                    selector.ActionConstraints.Add(new HttpMethodActionConstraint(new[] { verb }));
                }
                foreach (var parameter in action.Parameters.Where(p => p.ParameterType.IsClass && p.ParameterType != typeof(string)))
                {
                    parameter.BindingInfo = new BindingInfo { BindingSource = verb is "POST" or "PUT" ? BindingSource.Body : BindingSource.Query };
                }
            }
        }
    }
}

public class AbpExceptionFilter : IExceptionFilter
{
    public void OnException(ExceptionContext context)
    {
        // Here BusinessException gives 400. ABP answers it with 403 unless its code is mapped to
        // another status.
        var statusCode = context.Exception switch
        {
            EntityNotFoundException => 404,
            BusinessException or AbpValidationException => 400,
            _ => 0
        };
        // Any other exception is left unhandled here, whereas ABP's filter also answers it, as a
        // 500 error object.
        if (statusCode == 0)
        {
            return;
        }

        var error = new { code = (context.Exception as BusinessException)?.Code, message = context.Exception.Message };
        context.Result = new ObjectResult(new { error }) { StatusCode = statusCode };
        context.ExceptionHandled = true;
    }
}
