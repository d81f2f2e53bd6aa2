/*
 * Declares the record and day-statistics services. Under the route convention, GetPageAsync is a
 * GET on page with its input read from the query, and InsertAsync is a POST with a body.
 * SelectAsync and DeleteAsync share the path {id}, under GET and DELETE.
 */
using QuaviNia.XTime.Tool.Tool.App.Dtos;
using QuaviNia.XTime.Tool.Tool.App.Dtos.Statistics;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.Tool.Tool;

public interface IRecordDatasAppService : IApplicationService
{
    Task<RecordDatasCreateResponseDto> InsertAsync(RecordDatasCreateRequestDto input);

    Task<PagedResultDto<RecordDatasPageResponseDto>> GetPageAsync(RecordDatasPageRequestDto input);

    Task DeleteAsync(Guid id);

    Task<RecordDatasDto> SelectAsync(Guid id);

    Task<List<TodayStatisticsDto>> GetTodayStatistics(Guid toolId);
}

public interface IRecordDayStatisticsAppService : IApplicationService
{
    Task<PagedResultDto<RecordDayStatisticsPageResponseDto>> GetPageAsync(RecordDayStatisticsPageRequestDto input);

    Task<PagedResultDto<RecordDayStatisticsContinuousPageResponseDto>> GetPageContinuousDatesAsync(RecordDayStatisticsContinuousPageRequestDto input);
}
