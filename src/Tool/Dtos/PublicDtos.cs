/*
 * Shapes for the public tool list. The request adds a channel and a keyword to paging.
 * ToolsPageDto carries every field of the Tools entity, and ToolsDto adds nothing to it.
 */
using QuaviNia.XTime.Common;
using QuaviNia.XTime.Tool.Enum;

namespace QuaviNia.XTime.Tool.Tool.Public.Dtos;

public class ToolsPageRequestDto : PageRequestDto
{
    public Guid ChannelId { get; set; }
    public string Keyword { get; set; }
}

public class ToolsPageDto
{
    public Guid Id { get; set; }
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

public class ToolsDto : ToolsPageDto
{
}
