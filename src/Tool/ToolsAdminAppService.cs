/*
 * Admin operations on tools. Each tool is paired with a tool info row keyed by ToolId, which holds
 * its description and its Config and ReferenceData as JSON text. Create and update build or change
 * entities through ToolsManager and ToolInfosManager, then save them through the repositories.
 * Reads either join the two tables or page the tools table alone, and creation passes the current
 * tenant into the new tool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Domain.Repositories;
using Microsoft.AspNetCore.Authorization;
using QuaviNia.XTime.Helper;


using QuaviNia.XTime.Tool.Tool.Admin.Dtos;

using Volo.Abp.MultiTenancy;
using QuaviNia.XTime.Tool.Tool.Manager;
using QuaviNia.XTime.Tool.Exceptions;
using QuaviNia.XTime.Tool.Enum;

namespace QuaviNia.XTime.Tool.Tool;

using QuaviNia.XTime.Common;

/// <summary>
/// 工具表
/// </summary>
public class ToolsAdminAppService : ToolAppService, IToolsAdminAppService
{
    private readonly IToolsRepository _toolsRepository;
    private readonly ToolsManager _toolsManager;
    private readonly IToolInfosRepository _toolInfosRepository;
    private readonly ToolInfosManager _toolInfosManager;

    public ToolsAdminAppService(
        IToolsRepository toolsRepository,
        ToolsManager toolsManager,
        ToolInfosManager toolInfosManager,
        IToolInfosRepository toolInfosRepository
        )
    {
        _toolsRepository = toolsRepository;
        _toolsManager = toolsManager;
        _toolInfosRepository = toolInfosRepository;
        _toolInfosManager = toolInfosManager;
    }


    /// <summary>
    /// 添加一条数据
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public virtual async Task<ToolsCreateResponseDto> CreateAsync(ToolsCreateRequestDto input)
    {
        // The tool is inserted first so that its Id exists before the info row that refers to it
        // is built.
        var tool = await _toolsManager.CreateAsync(
            CurrentTenant.Id, input.ChannelId, input.Title, input.SubTitle,
            input.Type, input.Code, input.ICO, input.Thumb, input.Image, input.Synopsis, input.Status, input.Sort);

        tool = await _toolsRepository.InsertAsync(tool);

        // Config and ReferenceData are stored as serialized JSON strings, and SelectAsync parses
        // them back.
        var toolInfo = await _toolInfosManager.CreateAsync(tool.Id, input.Description,
            JsonHelper.SerializeObject(input.Config), JsonHelper.SerializeObject(input.ReferenceData));

        toolInfo = await _toolInfosRepository.InsertAsync(toolInfo);

        var responseData = ObjectMapper.Map<Tools, ToolsCreateResponseDto>(tool);

        return responseData;
    }

    /// <summary>
    /// 获取列表
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public virtual async Task<PagedResultDto<ToolsPageDto>> GetPageAsync(ToolsPageRequestDto input)
    {
        var response = new PagedResultDto<ToolsPageDto>();
        var requestDto = new PagedAndSortedResultRequestDto()
        {
            MaxResultCount = input.PageSize,
            SkipCount = input.GetSkipCount()
        };

        // Rows with Deleted status are always hidden. The Status and Keyword filters apply only
        // when given, with Keyword matched as a substring of Title. The highest Sort comes first.
        var query = (await _toolsRepository.GetQueryableAsync())
        .Where(x => x.ChannelId == input.ChannelId)
        .Where(x => x.Status != QuaviNia.XTime.Status.Deleted)
        .WhereIf(input.Status != null, x => x.Status == input.Status)
        .WhereIf(!string.IsNullOrEmpty(input.Keyword), s => s.Title.Contains(input.Keyword))
        .OrderByDescending(x => x.Sort);

        // The count is taken before paging, so it reflects every matching tool.
        var count = query.Count();
        var entities = query.PageBy(requestDto).ToList();
        var dtos = ObjectMapper.Map<List<Tools>, List<ToolsPageDto>>(entities);

        response = new PagedResultDto<ToolsPageDto>(count, dtos);

        return response;
    }

    /// <summary>
    /// 获取详情
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public virtual async Task<ToolsDto> SelectAsync(Guid id)
    {
        var query = (await _toolsRepository.GetQueryableAsync()).Where(x => x.Id == id);

        var queryTool = (await _toolInfosRepository.GetQueryableAsync()).Where(x => x.ToolId == id);

        // This is an inner join on ToolId, so a tool without an info row yields no result and is
        // reported as not existing.
        var queryResult = query.Join(queryTool, t => t.Id, ti => ti.ToolId, (t, ti) => new
        {
            tool = t,
            toolInfo = ti
        });

        var newData = queryResult.FirstOrDefault();

        if (newData == null)
        {
            throw new DataNotExistsErrorException(nameof(id));
        }

        var responseData = ObjectMapper.Map<Tools, ToolsDto>(newData.tool);

        // Each field is copied only when the stored text is non-empty; otherwise the value from
        // the mapping stays.
        if (!string.IsNullOrEmpty(newData.toolInfo.Description))
        {
            responseData.Description = newData.toolInfo.Description;
        }
        if (!string.IsNullOrEmpty(newData.toolInfo.Config))
        {
            responseData.Config = JsonHelper.JsonToObject<dynamic>(newData.toolInfo.Config);
        }
        if (!string.IsNullOrEmpty(newData.toolInfo.ReferenceData))
        {
            // The ReferenceData shape depends on the tool type. Video is parsed as
            // ToolReferenceData_Vedio, Form leaves it unset, and any other type with stored
            // reference data throws.
            switch (responseData.Type)
            {
                case ToolType.Form:
                    {
                        break;
                    }
                case ToolType.Video:
                    {
                        responseData.ReferenceData = JsonHelper.JsonToObject<ToolReferenceData_Vedio>(newData.toolInfo.ReferenceData);
                        break;
                    }
                default:
                    {
                        throw new ParameterValueErrorException(nameof(newData.tool.Type));
                    }
            }
        }

        return responseData;
    }

    /// <summary>
    /// 修改信息
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public virtual async Task<ToolsUpdateResponseDto> UpdateAsync(Guid id, ToolsUpdateRequestDto input)
    {
        // An empty Guid is rejected as a bad parameter before any lookup.
        if (id == Guid.Empty)
        {
            throw new ParameterValueErrorException(nameof(id));
        }

        // A tool that is not found raises a not-exists error rather than a parameter error.
        var tool = await _toolsRepository.FirstOrDefaultAsync(x => x.Id == id);

        if (tool == null)
        {
            throw new DataNotExistsErrorException(nameof(id));
        }

        tool = await _toolsManager.UpdateAsync(tool, input.Title, input.SubTitle,
            input.Code, input.ICO, input.Thumb, input.Image, input.Synopsis, input.Status, input.Sort);
        
        // The info row is created if the tool has none yet and updated otherwise, so this method
        // also supplies an info row to tools that lack one.
        var toolInfo = await _toolInfosRepository.FirstOrDefaultAsync(x => x.ToolId == id);
        
        if(toolInfo == null)
        {
            toolInfo = await _toolInfosManager.CreateAsync(tool.Id, input.Description,
            JsonHelper.SerializeObject(input.Config), JsonHelper.SerializeObject(input.ReferenceData));
            
            toolInfo = await _toolInfosRepository.InsertAsync(toolInfo);
        }
        else
        {
            toolInfo = await _toolInfosManager.UpdateAsync(toolInfo, input.Description,
            JsonHelper.SerializeObject(input.Config), JsonHelper.SerializeObject(input.ReferenceData));
            
            toolInfo = await _toolInfosRepository.UpdateAsync(toolInfo);
        }

        // The response is mapped from the tool returned by the manager, not from the info row.
        var responseData = ObjectMapper.Map<Tools, ToolsUpdateResponseDto>(tool);

        return responseData;
    }
}
