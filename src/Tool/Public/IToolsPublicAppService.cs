/*
 * Declares the public tool list and detail calls, served as GET on page and on {id}.
 */
using QuaviNia.XTime.Tool.Tool.Public.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.Tool.Tool.Public;

public interface IToolsPublicAppService : IApplicationService
{
    Task<PagedResultDto<ToolsPageDto>> GetPageAsync(ToolsPageRequestDto input);

    Task<ToolsDto> SelectAsync(Guid id);
}
