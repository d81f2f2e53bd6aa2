// Stand-in for the ABP package Volo.Abp.Ddd.Application (not served here): called members only.
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application.Services;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;
using Volo.Abp.MultiTenancy;
using Volo.Abp.ObjectMapping;
using Volo.Abp.Users;

namespace Volo.Abp.Application.Services
{
    public abstract class ApplicationService : IApplicationService
    {
        public IAbpLazyServiceProvider LazyServiceProvider { get; set; }

        protected Type LocalizationResource { get; set; }

        protected Type ObjectMapperContext { get; set; }

        /// <summary>
        /// ObjectMapperContext is ignored here, while ABP resolves IObjectMapper&lt;TContext&gt;
        /// for it when it is set.
        /// </summary>
        protected IObjectMapper ObjectMapper => LazyServiceProvider.LazyGetRequiredService<IObjectMapper>();

        protected ICurrentUser CurrentUser => LazyServiceProvider.LazyGetRequiredService<ICurrentUser>();

        protected ICurrentTenant CurrentTenant => LazyServiceProvider.LazyGetRequiredService<ICurrentTenant>();
    }

    /// <summary>
    /// Registers each application service as itself and as its IApplicationService interfaces, created
    /// with its LazyServiceProvider set (ABP does this by property injection).
    /// </summary>
    public class ApplicationServiceConventionalRegistrar : ConventionalRegistrarBase
    {
        public override void AddType(IServiceCollection services, Type type)
        {
            if (type.IsAbstract || !typeof(ApplicationService).IsAssignableFrom(type))
            {
                return;
            }

            services.AddTransient(type, serviceProvider =>
            {
                var service = (ApplicationService)ActivatorUtilities.CreateInstance(serviceProvider, type);
                service.LazyServiceProvider = serviceProvider.GetRequiredService<IAbpLazyServiceProvider>();
                return service;
            });
            foreach (var serviceInterface in type.GetInterfaces().Where(typeof(IApplicationService).IsAssignableFrom))
            {
                services.AddTransient(serviceInterface, serviceProvider => serviceProvider.GetRequiredService(type));
            }
        }
    }
}

namespace Volo.Abp.Application
{
    public class AbpDddApplicationModule : AbpModule
    {
        public override void PreConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddConventionalRegistrar(new ApplicationServiceConventionalRegistrar());
        }

        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddHttpContextAccessor();
        }
    }
}
