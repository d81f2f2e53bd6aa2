/*
 * Builds and fills entity objects without touching storage, so callers must still save them
 * through a repository. The tool and tool-info create methods build a new entity and pass it to
 * UpdateAsync, so creating and updating set the same editable fields. Every method returns an
 * already finished Task.
 */
using QuaviNia.XTime.Tool.Enum;
using Volo.Abp.DependencyInjection;

namespace QuaviNia.XTime.Tool.Tool.Manager;

public class ToolsManager : ITransientDependency
{
    public Task<Tools> CreateAsync(Guid? tenantId, Guid channelId, string title, string subTitle, ToolType type,
        string code, string ico, string thumb, string image, string synopsis, Status status, int sort)
    {
        // TenantId, ChannelId and Type are set only here, and UpdateAsync leaves them as they are.
        var tool = new Tools { TenantId = tenantId, ChannelId = channelId, Type = type };
        return UpdateAsync(tool, title, subTitle, code, ico, thumb, image, synopsis, status, sort);
    }

    public Task<Tools> UpdateAsync(Tools tool, string title, string subTitle,
        string code, string ico, string thumb, string image, string synopsis, Status status, int sort)
    {
        tool.Title = title;
        tool.SubTitle = subTitle;
        tool.Code = code;
        tool.ICO = ico;
        tool.Thumb = thumb;
        tool.Image = image;
        tool.Synopsis = synopsis;
        tool.Status = status;
        tool.Sort = sort;
        // Changes the given tool in place and returns that same object.
        return Task.FromResult(tool);
    }
}

public class ToolInfosManager : ITransientDependency
{
    public Task<ToolInfos> CreateAsync(Guid toolId, string description, string config, string referenceData)
    {
        return UpdateAsync(new ToolInfos { ToolId = toolId }, description, config, referenceData);
    }

    public Task<ToolInfos> UpdateAsync(ToolInfos toolInfo, string description, string config, string referenceData)
    {
        toolInfo.Description = description;
        toolInfo.Config = config;
        toolInfo.ReferenceData = referenceData;
        return Task.FromResult(toolInfo);
    }
}

public class RecordDatasManager : ITransientDependency
{
    /// <summary>
    /// The record is dated at recordDateTime, or now when none is given.
    /// </summary>
    public Task<RecordDatas> CreateAsync(Guid? tenantId, Guid toolId, int modelId, Guid userId,
        string record, string suggest, DateTime? recordDateTime)
    {
        // DateTime.Now is the server's local time, so a missing record time and CreateDate both
        // follow the server clock.
        var dateTime = recordDateTime ?? DateTime.Now;
        // Date packs the date into one integer as year * 10000 + month * 100 + day, so month 3 and
        // day 5 add 305 and the value sorts like the date.
        return Task.FromResult(new RecordDatas
        {
            TenantId = tenantId,
            ToolId = toolId,
            ModelId = modelId,
            UserId = userId,
            Record = record,
            Suggest = suggest,
            Date = dateTime.Year * 10000 + dateTime.Month * 100 + dateTime.Day,
            DateTime = dateTime,
            CreateDate = DateTime.Now
        });
    }
}

public class RecordDayStatisticsManager : ITransientDependency
{
    public Task<RecordDayStatistics> CreateAsync(Guid? tenantId, Guid toolId, int modelId, Guid userId,
        int date, int count, decimal total)
    {
        // Decimal division keeps fractions: total 7 over count 2 gives 3.5. A count of 0 gives 0
        // instead of dividing by zero.
        return Task.FromResult(new RecordDayStatistics
        {
            TenantId = tenantId,
            ToolId = toolId,
            ModelId = modelId,
            UserId = userId,
            Date = date,
            Count = count,
            Total = total,
            Average = count == 0 ? 0 : total / count
        });
    }
}
