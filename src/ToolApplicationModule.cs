/*
 * Plugs the tool application layer into ABP after its domain, contracts, DDD, AutoMapper and site
 * modules. It registers an AutoMapper object mapper under its own context, which ToolAppService
 * selects, and loads profile classes from the module's assembly without running configuration
 * validation.
 */
using QuaviNia.XTime.Site;
using QuaviNia.XTime.Tool.Tool;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application;
using Volo.Abp.AutoMapper;
using Volo.Abp.Modularity;

namespace QuaviNia.XTime.Tool;
[DependsOn(
    typeof(ToolDomainModule),
    typeof(ToolApplicationContractsModule),
    typeof(AbpDddApplicationModule),
    typeof(AbpAutoMapperModule),
    typeof(SiteApplicationModule)
    )]
public class ToolApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddAutoMapperObjectMapper<ToolApplicationModule>();
        Configure<AbpAutoMapperOptions>(options =>
        {
            options.AddMaps<ToolApplicationModule>(validate: false);
        });
    }
}
