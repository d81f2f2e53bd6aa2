/*
 * Lets an administrator write one day's statistics row for any user, tool and model, replacing the
 * row with the same key instead of adding a second one. Any existing row is found and deleted
 * first. A new row is then built by RecordDayStatisticsManager and inserted. The saved entity is
 * mapped to the response through the admin AutoMapper profile.
 */
using AutoMapper;
using QuaviNia.XTime.Tool.Tool.Admin.Dtos;
using QuaviNia.XTime.Tool.Tool.Manager;
using Microsoft.AspNetCore.Authorization;
using System.Threading.Tasks;
using System;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;
using System.Linq;
using QuaviNia.XTime.Tool.Exceptions;
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.Tool.Tool;
public class RecordDayStatisticsAdminAppService : ToolAppService, IRecordDayStatisticsAdminAppService
{
    private readonly IRecordDayStatisticsRepository _recordDayStatisticsRepository;

    #region Reference

    private readonly IToolsRepository _toolsRepository;

    #endregion

    #region Manager

    private readonly RecordDayStatisticsManager _recordDayStatisticsManager;

    #endregion

    public RecordDayStatisticsAdminAppService(
        IRecordDayStatisticsRepository recordDayStatisticsRepository,

        IToolsRepository toolsRepository,

        RecordDayStatisticsManager recordDayStatisticsManager
        )
    {
        _recordDayStatisticsRepository = recordDayStatisticsRepository;


        _toolsRepository = toolsRepository;

        _recordDayStatisticsManager = recordDayStatisticsManager;
    }

    public async Task<RecordDayStatisticsCreateResponseDto> InsertAsync(RecordDayStatisticsCreateRequestDto input)
    {
        if (input.ToolId == Guid.Empty)
        {
            throw new ParameterValueErrorException(nameof(input.ToolId));
        }

        // The user id comes from the request and not from the current user; the lookup key is
        // user, date, tool and model.
        RecordDayStatistics data = await _recordDayStatisticsRepository.FirstOrDefaultAsync(x => x.UserId == input.UserId && x.Date == input.Date && x.ToolId==input.ToolId && x.ModelId == input.ModelId).ConfigureAwait(false);
        if(data!= null)
        {
            // With autoSave set to true, the delete is saved before the replacement row below is
            // inserted.
            await _recordDayStatisticsRepository.DeleteAsync(data, true).ConfigureAwait(false);
        }
        data = await _recordDayStatisticsManager.CreateAsync(CurrentTenant.Id, input.ToolId,input.ModelId, input.UserId, input.Date, input.Count, input.Total).ConfigureAwait(false);
        data = await _recordDayStatisticsRepository.InsertAsync(data, true).ConfigureAwait(false);
        var response = ObjectMapper.Map<RecordDayStatistics, RecordDayStatisticsCreateResponseDto>(data);
        return response;
    }
}
