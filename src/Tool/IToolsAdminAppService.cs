/*
 * Declares the admin tool and statistics services. By the route convention, UpdateAsync is a PUT
 * on {id} with the request in the body, and CreateAsync and InsertAsync are POSTs. The last two
 * interfaces declare no calls.
 */
using QuaviNia.XTime.Tool.Tool.Admin.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.Tool.Tool;

public interface IToolsAdminAppService : IApplicationService
{
    Task<ToolsCreateResponseDto> CreateAsync(ToolsCreateRequestDto input);

    Task<PagedResultDto<ToolsPageDto>> GetPageAsync(ToolsPageRequestDto input);

    Task<ToolsDto> SelectAsync(Guid id);

    Task<ToolsUpdateResponseDto> UpdateAsync(Guid id, ToolsUpdateRequestDto input);
}

public interface IRecordDayStatisticsAdminAppService : IApplicationService
{
    Task<RecordDayStatisticsCreateResponseDto> InsertAsync(RecordDayStatisticsCreateRequestDto input);
}

public interface IToolsAppService : IApplicationService;

public interface IToolInfosAppService : IApplicationService;
