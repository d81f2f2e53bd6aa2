/*
 * Application service for tools; it keeps the repository passed to its constructor and declares no
 * methods of its own.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Domain.Repositories;
using Microsoft.AspNetCore.Authorization;
using QuaviNia.XTime.Helper;


using QuaviNia.XTime.Tool.Tool.App.Dtos;

using Volo.Abp.MultiTenancy;

namespace QuaviNia.XTime.Tool.Tool;

using QuaviNia.XTime.Common;

/// <summary>
/// 工具表
/// </summary>
public class ToolsAppService : ToolAppService, IToolsAppService
{
    private readonly IToolsRepository _repository;

    public ToolsAppService(
        IToolsRepository repository
        )
    {
        _repository = repository;
    }

}
