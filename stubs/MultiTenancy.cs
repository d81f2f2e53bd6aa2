// Stand-in for the ABP package Volo.Abp.MultiTenancy (not served here): the tenant named by the request's __tenant header.
using Microsoft.AspNetCore.Http;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.MultiTenancy;

public interface ICurrentTenant
{
    Guid? Id { get; }
}

public class CurrentTenant(IHttpContextAccessor httpContextAccessor) : ICurrentTenant, ITransientDependency
{
    public Guid? Id => Guid.TryParse(httpContextAccessor.HttpContext?.Request.Headers["__tenant"], out var id) ? id : null;
}
