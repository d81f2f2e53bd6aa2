/*
 * Serves per-day statistic rows for one tool and the current user, in two page shapes. Both
 * methods filter the repository's queryable by CurrentUser.Id and ToolId, and compare the stored
 * Date as an integer of the form year*10000 + month*100 + day. GetPageAsync pages the stored rows
 * directly and counts them before paging. GetPageContinuousDatesAsync loads every matching row in
 * the date range and builds, for each model found, one entry per calendar day of the requested
 * page, with zeros for days that have no row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using QuaviNia.XTime.Tool.Tool.App.Dtos;

using Volo.Abp.Application.Dtos;
using Volo.Abp.Domain.Repositories;

using QuaviNia.XTime.Tool.Exceptions;

namespace QuaviNia.XTime.Tool.Tool;

public class RecordDayStatisticsAppService : ToolAppService, IRecordDayStatisticsAppService
{
    private readonly IRecordDayStatisticsRepository _recordDayStatisticsRepository;

    public RecordDayStatisticsAppService(
        IRecordDayStatisticsRepository recordDayStatisticsRepository
        )
    {
        _recordDayStatisticsRepository = recordDayStatisticsRepository;
    }

    /// <summary>
    ///  获取列表
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public async Task<PagedResultDto<RecordDayStatisticsPageResponseDto>> GetPageAsync(RecordDayStatisticsPageRequestDto input)
    {
        // The order check runs only when both dates are given; with one or none, no date filter is
        // applied at all (see the WhereIf below).
        if (input.StartDate != null
            && input.EndDate != null)
        {
            if (input.StartDate > input.EndDate)
            {
                throw new ParameterValueErrorException(nameof(input.EndDate));
            }
        }

        var response = new PagedResultDto<RecordDayStatisticsPageResponseDto>();
        var requestDto = new PagedAndSortedResultRequestDto()
        {
            MaxResultCount = input.PageSize,
            SkipCount = input.GetSkipCount()
        };

        // Each date becomes its yyyyMMdd digits as an int to match the stored Date, so day 5 of
        // month 3 ends in 0305. A missing date becomes 0, which the query then ignores.
        int startDateNumber = input.StartDate == null ? 0 : int.Parse(input.StartDate.Value.ToString("yyyyMMdd"));
        int endDateNumber = input.EndDate == null ? 0 : int.Parse(input.EndDate.Value.ToString("yyyyMMdd"));

        // ModelId is always matched here, unlike the continuous variant, where it is optional.
        var query = (await _recordDayStatisticsRepository.GetQueryableAsync())
        .Where(x => x.UserId == CurrentUser.Id)
        .Where(x => x.ToolId == input.ToolId)
        .Where(x => x.ModelId == input.ModelId)
        .WhereIf(input.StartDate != null
            && input.EndDate != null, x => x.Date >= startDateNumber && x.Date <= endDateNumber)
        .OrderByDescending(x => x.Date);

        // The total is taken on the filtered query before PageBy applies SkipCount and
        // MaxResultCount, so it counts all matching rows, not one page.
        var count = query.Count();
        var entities = query.PageBy(requestDto).ToList();
        var dtos = ObjectMapper.Map<List<RecordDayStatistics>, List<RecordDayStatisticsPageResponseDto>>(entities);

        response = new PagedResultDto<RecordDayStatisticsPageResponseDto>(count, dtos);

        return response;
    }
    /// <summary>
    /// 获取列表(连续日期)
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    /// <exception cref="ParameterValueErrorException"></exception>
    public async Task<PagedResultDto<RecordDayStatisticsContinuousPageResponseDto>> GetPageContinuousDatesAsync(RecordDayStatisticsContinuousPageRequestDto input)
    {
        // Both dates are always present here, so the range is always checked and always applied.
        if (input.StartDate > input.EndDate)
        {
            throw new ParameterValueErrorException(nameof(input.EndDate));
        }

        var response = new PagedResultDto<RecordDayStatisticsContinuousPageResponseDto>();
        var requestDto = new PagedAndSortedResultRequestDto()
        {
            MaxResultCount = input.PageSize,
            SkipCount = input.GetSkipCount()
        };

        var query = (await _recordDayStatisticsRepository.GetQueryableAsync())
        .Where(x => x.UserId == CurrentUser.Id)
        .Where(x => x.ToolId == input.ToolId)
        .WhereIf(input.ModelId.HasValue, x => x.ModelId == input.ModelId)
        .Where(x => x.Date >= (input.StartDate.Year * 10000 + input.StartDate.Month * 100 + input.StartDate.Day)
        && x.Date <= (input.EndDate.Year * 10000 + input.EndDate.Month * 100 + input.EndDate.Day))
        .OrderByDescending(x => x.Date);

        // The whole date range is loaded without paging, because paging in this method is by
        // calendar day, not by stored row.
        var entities = query.ToList();

        // With no rows at all, an empty result with a zero total is returned, even though the
        // range itself has days.
        if (entities.Any() == false)
        {
            return response;
        }

        // Only models with at least one row in the range get an entry, and each such model gets
        // its own full page of days.
        var modelIds = entities.Select(x => x.ModelId).Distinct().ToList();
        var newDtos = new List<RecordDayStatisticsContinuousPageResponseDto>();
        var skipCount = input.GetSkipCount();

        foreach (int modelId in modelIds)
        {
            var pageData = new RecordDayStatisticsContinuousPageResponseDto()
            {
                ModelId = modelId
            };

            // Walks backwards from EndDate. With PageSize 7 and skip 7, i from 0 to 6 gives
            // EndDate minus 7 through minus 13 days. The loop stops once a day falls before
            // StartDate, so the last page can be shorter.
            for (int i = 0; i < input.PageSize; i++)
            {
                var dateCurrent = input.EndDate.AddDays(0 - skipCount - i);
                if (dateCurrent < input.StartDate)
                {
                    break;
                }

                int date = (dateCurrent.Year * 10000 + dateCurrent.Month * 100 + dateCurrent.Day);
                // Rows are matched by both day number and model, because the loaded list mixes all
                // models.
                var dateData = entities.FirstOrDefault(x => x.Date == date && x.ModelId == modelId);

                if (dateData != null)
                {
                    pageData.Data.Add(new RecordDayStatisticsContinuousPageResponseDtoData()
                    {
                        Date = dateData.Date,
                        Average = dateData.Average,
                        Count = dateData.Count,
                        Total = dateData.Total
                    });
                }
                else
                {
                    pageData.Data.Add(new RecordDayStatisticsContinuousPageResponseDtoData()
                    {
                        Average = 0,
                        Count = 0,
                        Date = date,
                        Total = 0
                    });
                }
            }

            newDtos.Add(pageData);
        }

        // The total is the number of days in the range, inclusive: a StartDate 10 days before
        // EndDate gives 11, whatever the number of models or rows.
        long count = input.EndDate.DayNumber - input.StartDate.DayNumber + 1;
        response = new PagedResultDto<RecordDayStatisticsContinuousPageResponseDto>(count, newDtos);

        return response;
    }
}
