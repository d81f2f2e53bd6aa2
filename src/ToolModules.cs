using Volo.Abp.Modularity;

namespace QuaviNia.XTime.Tool
{
    public class ToolDomainModule : AbpModule
    {
    }

    public class ToolApplicationContractsModule : AbpModule
    {
    }
}

namespace QuaviNia.XTime.Tool.Localization
{
    public class ToolResource
    {
    }
}

namespace QuaviNia.XTime.Site
{
    /// <summary>
    /// The site part of the larger program; nothing of it is used here.
    /// </summary>
    public class SiteApplicationModule : AbpModule
    {
    }
}
