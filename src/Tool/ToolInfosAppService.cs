/*
 * Application service for tool info records; it keeps the repository passed to its constructor and
 * declares no methods of its own.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Domain.Repositories;
using Microsoft.AspNetCore.Authorization;
using QuaviNia.XTime.Helper;


using QuaviNia.XTime.Tool.Tool.Admin.Dtos;

using Volo.Abp.MultiTenancy;
using QuaviNia.XTime.Tool.Exceptions;

namespace QuaviNia.XTime.Tool.Tool;

using QuaviNia.XTime.Common;

/// <summary>
/// 工具信息表
/// </summary>
public class ToolInfosAppService : ToolAppService, IToolInfosAppService
{
    private readonly IToolInfosRepository _repository;

    public ToolInfosAppService(
        IToolInfosRepository repository
        )
    {
        _repository = repository;
    }

}
