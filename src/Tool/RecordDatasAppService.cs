/*
 * Stores and reads one user's record entries for a tool, where each entry holds a dictionary of
 * values kept as JSON text, and totals the current day's entries per model. Every read and delete
 * filters on the calling user's id, so these methods never return or remove another user's
 * entries. New entities come from RecordDatasManager and are saved through the repository. Reads
 * turn the stored JSON back into dictionaries through this module's mapping profile. Entries carry
 * an integer Date in yyyyMMdd form, which both the page filter and the daily statistics compare
 * against.
 */
using AutoMapper;
using QuaviNia.XTime.Tool.Tool.App.Dtos;
using QuaviNia.XTime.Tool.Tool.Manager;
using Microsoft.AspNetCore.Authorization;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;
using System.Linq;
using QuaviNia.XTime.Tool.Exceptions;
using Volo.Abp.Application.Services;
using QuaviNia.XTime.Tool.Tool.App.Dtos.Statistics;
using System.Linq.Expressions;
using Volo.Abp;
using QuaviNia.XTime.Tool.Enum;
using QuaviNia.XTime.Helper;

namespace QuaviNia.XTime.Tool.Tool;

public class RecordDatasAppService : ToolAppService, IRecordDatasAppService
{
    private readonly IRecordDatasRepository _recordDatasRepository;

    private readonly RecordDatasManager _recordDatasManager;

    private readonly IToolsRepository _toolsRepository;

    /// <summary>
    /// The dictionary key whose value is summed into the daily total; an entry without this key
    /// still counts but adds nothing to the total.
    /// </summary>
    private readonly string recordName = "recordData";

    public RecordDatasAppService(IRecordDatasRepository recordDatasRepository,
        RecordDatasManager recordDatasManager, IToolsRepository toolsRepository)
    {
        _recordDatasRepository = recordDatasRepository;
        _recordDatasManager = recordDatasManager;
        _toolsRepository = toolsRepository;
    }

    public async Task<RecordDatasCreateResponseDto> InsertAsync(RecordDatasCreateRequestDto input)
    {
        if (input.ToolId == Guid.Empty)
        {
            throw new ParameterValueErrorException(nameof(input.ToolId));
        }

        // The tool is loaded to reject unknown ids with DataNotExistsErrorException and to read
        // its Type when the response is shaped.
        var tool = await _toolsRepository.FirstOrDefaultAsync(x => x.Id == input.ToolId).ConfigureAwait(false);
        if (tool == null)
        {
            throw new DataNotExistsErrorException(nameof(tool));
        }

        // CurrentUser.Id.Value throws InvalidOperationException when no user is signed in. The
        // suggestion starts as an empty string, and the record dictionary is stored as JSON text.
        RecordDatas data = await _recordDatasManager.CreateAsync(CurrentTenant.Id, input.ToolId, input.ModelId, CurrentUser.Id.Value,
            JsonHelper.SerializeObject(input.Record), string.Empty,input.recordDateTime).ConfigureAwait(false);
        data = await _recordDatasRepository.InsertAsync(data).ConfigureAwait(false);
        var response = new RecordDatasCreateResponseDto();
        response.ToolId = data.ToolId;
        response.CreateDate = data.CreateDate;
        response.Suggest = data.Suggest;
        // Only the two record tool types copy the stored JSON into the response; for any other
        // type, Record keeps its default value.
        switch (tool.Type)
        {
            case ToolType.OneParamRecord:
                response.Record = data.Record;
                break;
            case ToolType.TwoParamRecord:
                response.Record = data.Record;
                break;
        }
        return response;
    }

    public async Task<PagedResultDto<RecordDatasPageResponseDto>> GetPageAsync(RecordDatasPageRequestDto input)
    {
        var response = new PagedResultDto<RecordDatasPageResponseDto>();
        var requestDto = new PagedAndSortedResultRequestDto();
        requestDto.MaxResultCount = input.PageSize;
        requestDto.SkipCount = input.GetSkipCount();
        var query = (await _recordDatasRepository.GetQueryableAsync().ConfigureAwait(false)).
            Where(x => x.UserId == CurrentUser.Id).
            Where(x => x.ToolId == input.ToolId).
            Where(x => x.ModelId == input.ModelId).
            WhereIf(input.StartDate.HasValue, x => x.Date >= (input.StartDate.Value.Year * 10000) + (input.StartDate.Value.Month * 100) + input.StartDate.Value.Day).
            WhereIf(input.EndDate.HasValue, x => x.Date <= (input.EndDate.Value.Year * 10000) + (input.EndDate.Value.Month * 100) + input.EndDate.Value.Day).
            OrderByDescending(x => x.DateTime);
        // The count runs on the whole filtered query before PageBy applies SkipCount and
        // MaxResultCount, so it covers every matching row and not just the page.
        var count = query.Count();
        var list = query.PageBy(requestDto).ToList();
        var dtos = ObjectMapper.Map<List<RecordDatas>, List<RecordDatasPageResponseDto>>(list);
        response = new PagedResultDto<RecordDatasPageResponseDto>(count, dtos);
        return response;
    }

    public async Task DeleteAsync(Guid id)
    {
        // The match needs both the id and the current user, so an id that belongs to someone else
        // matches no row and nothing is deleted.
        await _recordDatasRepository.DeleteAsync(x => x.Id == id && x.UserId == CurrentUser.Id).ConfigureAwait(false);
    }

    public async Task<RecordDatasDto> SelectAsync(Guid id)
    {
        var model = await _recordDatasRepository.GetAsync(x => x.Id == id && x.UserId == CurrentUser.Id).ConfigureAwait(false);
        if (model == null) return null;
        var dto = ObjectMapper.Map<RecordDatas, RecordDatasDto>(model);
        return dto;
    }

    public async Task<List<TodayStatisticsDto>> GetTodayStatistics(Guid toolId)
    {
        List<TodayStatisticsDto> result = new();
        // Today comes from local server time, in the same yyyyMMdd integer form as the stored
        // Date.
        Int64 todayL = Int64.Parse(DateTime.Now.ToString("yyyyMMdd"));
        var datas = await _recordDatasRepository.GetListAsync(x => x.UserId == CurrentUser.Id && x.ToolId == toolId && x.Date == todayL).ConfigureAwait(false);
        if (datas == null || !datas.Any()) return result;
        var dataDtos = ObjectMapper.Map<List<RecordDatas>, List<RecordDatasDto>>(datas);
        // Groups follow the order in which each ModelId first appears. Each group yields its entry
        // count and the decimal sum of its recordData values. For example, three entries with
        // values 2, 3 and no key give Count 3 and Total 5.
        var modelIds = datas.Select(x => x.ModelId).Distinct().ToList();
        //计算
        foreach (var modelId in modelIds)
        {
            var modelDatas = dataDtos.Where(x => x.ModelId==modelId).ToList();
            if (!modelDatas.Any()) continue;
            var count = modelDatas.Count();
            decimal total = 0;
            if (modelId == 1)
                total = modelDatas.Where(dto => dto.Record.ContainsKey(recordName)).Sum(dto => Convert.ToDecimal(dto.Record[recordName]));
            else
                total = modelDatas.Where(dto => dto.Record.ContainsKey(recordName)).Sum(dto => Convert.ToDecimal(dto.Record[recordName]));
            result.Add(new TodayStatisticsDto()
            {
                Count = count,
                Total = total,
                ModelId = modelId,
            });
        }
        return result;
    }
}
