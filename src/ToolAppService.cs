/*
 * Base class for this module's application services; it points localization at ToolResource and
 * object mapping at the mapper context of ToolApplicationModule.
 */
using Volo.Abp.Application.Services;
using QuaviNia.XTime.Tool.Localization;

namespace QuaviNia.XTime.Tool;
public abstract class ToolAppService : ApplicationService
{
    protected ToolAppService()
    {
        LocalizationResource = typeof(ToolResource);
        ObjectMapperContext = typeof(ToolApplicationModule);
    }
}
