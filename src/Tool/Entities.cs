/*
 * The four stored entities and their repository interfaces. Tools holds a tool's list fields and
 * ToolInfos its detail row, linked by ToolId. RecordDatas is one user's record for a tool and
 * model. RecordDayStatistics holds a day's count, total and average for a tool, model and user.
 * The repositories add nothing to IRepository.
 */
using QuaviNia.XTime.Tool.Enum;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Tool.Tool;

public class Tools : Entity<Guid>
{
    public Guid? TenantId { get; set; }
    public Guid ChannelId { get; set; }
    public string Title { get; set; }
    public string SubTitle { get; set; }
    public ToolType Type { get; set; }
    public string Code { get; set; }
    public string ICO { get; set; }
    public string Thumb { get; set; }
    public string Image { get; set; }
    public string Synopsis { get; set; }
    public Status Status { get; set; }
    public int Sort { get; set; }
}

public class ToolInfos : Entity<Guid>
{
    public Guid ToolId { get; set; }
    public string Description { get; set; }
    /// <summary>JSON text.</summary>
    public string Config { get; set; }
    /// <summary>JSON text, shaped by the tool's type.</summary>
    public string ReferenceData { get; set; }
}

public class RecordDatas : Entity<Guid>
{
    public Guid? TenantId { get; set; }
    public Guid ToolId { get; set; }
    public int ModelId { get; set; }
    public Guid UserId { get; set; }
    /// <summary>JSON text.</summary>
    public string Record { get; set; }
    public string Suggest { get; set; }
    /// <summary>yyyyMMdd of DateTime.</summary>
    public int Date { get; set; }
    /// <summary>
    /// DateTime is when the record was taken and CreateDate when the row was made;
    /// RecordDatasManager derives Date from DateTime.
    /// </summary>
    public DateTime DateTime { get; set; }
    public DateTime CreateDate { get; set; }
}

public class RecordDayStatistics : Entity<Guid>
{
    public Guid? TenantId { get; set; }
    public Guid ToolId { get; set; }
    public int ModelId { get; set; }
    public Guid UserId { get; set; }
    /// <summary>yyyyMMdd.</summary>
    public int Date { get; set; }
    public int Count { get; set; }
    public decimal Total { get; set; }
    /// <summary>
    /// RecordDayStatisticsManager sets this to Total / Count, or to 0 when Count is 0.
    /// </summary>
    public decimal Average { get; set; }
}

public interface IToolsRepository : IRepository<Tools, Guid>;

public interface IToolInfosRepository : IRepository<ToolInfos, Guid>;

public interface IRecordDatasRepository : IRepository<RecordDatas, Guid>;

public interface IRecordDayStatisticsRepository : IRepository<RecordDayStatistics, Guid>;
