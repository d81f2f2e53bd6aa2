/*
 * Request and response shapes for the admin side of tools and day statistics. The admin list and
 * detail types extend the public ones, adding a status filter and the ToolInfos fields
 * Description, Config and ReferenceData. The create request extends the update request with
 * ChannelId and Type, which ToolsManager sets only at creation.
 */
using QuaviNia.XTime.Tool.Enum;
using QuaviNia.XTime.Tool.Tool.App.Dtos;

namespace QuaviNia.XTime.Tool.Tool.Admin.Dtos;

public class ToolsPageRequestDto : Public.Dtos.ToolsPageRequestDto
{
    /// <summary>
    /// Nullable, so a request can leave it out.
    /// </summary>
    public Status? Status { get; set; }
}

public class ToolsPageDto : Public.Dtos.ToolsPageDto
{
}

public class ToolsCreateResponseDto : ToolsPageDto
{
}

public class ToolsUpdateResponseDto : ToolsPageDto
{
}

public class ToolsDto : ToolsPageDto
{
    public string Description { get; set; }
    /// <summary>
    /// These are plain objects here, while ToolInfos keeps Config and ReferenceData as JSON text.
    /// </summary>
    public object Config { get; set; }
    public object ReferenceData { get; set; }
}

public class ToolsUpdateRequestDto
{
    public string Title { get; set; }
    public string SubTitle { get; set; }
    public string Code { get; set; }
    public string ICO { get; set; }
    public string Thumb { get; set; }
    public string Image { get; set; }
    public string Synopsis { get; set; }
    public Status Status { get; set; }
    public int Sort { get; set; }
    public string Description { get; set; }
    public object Config { get; set; }
    public object ReferenceData { get; set; }
}

public class ToolsCreateRequestDto : ToolsUpdateRequestDto
{
    public Guid ChannelId { get; set; }
    public ToolType Type { get; set; }
}

/// <summary>
/// The reference data of a Video tool.
/// </summary>
public class ToolReferenceData_Vedio
{
    public string Url { get; set; }
}

public class RecordDayStatisticsCreateRequestDto
{
    public Guid ToolId { get; set; }
    public int ModelId { get; set; }
    public Guid UserId { get; set; }
    /// <summary>yyyyMMdd.</summary>
    public int Date { get; set; }
    public int Count { get; set; }
    public decimal Total { get; set; }
}

public class RecordDayStatisticsCreateResponseDto : RecordDayStatisticsPageResponseDto
{
}
