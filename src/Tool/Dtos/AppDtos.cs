/*
 * Shapes for the user-facing record and statistics calls. A record arrives as a dictionary with an
 * optional time and is answered as JSON text. Page requests carry paging from PageRequestDto along
 * with a tool, a model and a date range. The continuous-dates response gives a model id and a list
 * of day figures.
 */
using QuaviNia.XTime.Common;

namespace QuaviNia.XTime.Tool.Tool.App.Dtos
{
    public class RecordDatasCreateRequestDto
    {
        public Guid ToolId { get; set; }
        public int ModelId { get; set; }
        public Dictionary<string, object> Record { get; set; }
        /// <summary>When the record was taken; now when absent.</summary>
        public DateTime? recordDateTime { get; set; }
    }

    public class RecordDatasCreateResponseDto
    {
        public Guid ToolId { get; set; }
        public DateTime CreateDate { get; set; }
        public string Suggest { get; set; }
        /// <summary>JSON text.</summary>
        public string Record { get; set; }
    }

    /// <summary>
    /// Paging comes from PageRequestDto: PageIndex 3 with PageSize 10 gives a skip count of (3 - 1)
    /// * 10 = 20.
    /// </summary>
    public class RecordDatasPageRequestDto : PageRequestDto
    {
        public Guid ToolId { get; set; }
        public int ModelId { get; set; }
        /// <summary>
        /// Both ends are nullable, so a request may leave either one out.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }

    public class RecordDatasDto
    {
        public Guid Id { get; set; }
        public Guid? TenantId { get; set; }
        public Guid ToolId { get; set; }
        public int ModelId { get; set; }
        public Guid UserId { get; set; }
        /// <summary>
        /// A dictionary here, while the RecordDatas entity stores the record as JSON text.
        /// </summary>
        public Dictionary<string, object> Record { get; set; }
        public string Suggest { get; set; }
        public int Date { get; set; }
        public DateTime DateTime { get; set; }
        public DateTime CreateDate { get; set; }
    }

    public class RecordDatasPageResponseDto : RecordDatasDto
    {
    }

    /// <summary>
    /// Reuses the record page request's fields unchanged for the day-statistics page.
    /// </summary>
    public class RecordDayStatisticsPageRequestDto : RecordDatasPageRequestDto
    {
    }

    public class RecordDayStatisticsPageResponseDto
    {
        public Guid Id { get; set; }
        public Guid? TenantId { get; set; }
        public Guid ToolId { get; set; }
        public int ModelId { get; set; }
        public Guid UserId { get; set; }
        public int Date { get; set; }
        public int Count { get; set; }
        public decimal Total { get; set; }
        public decimal Average { get; set; }
    }

    public class RecordDayStatisticsContinuousPageRequestDto : PageRequestDto
    {
        public Guid ToolId { get; set; }
        /// <summary>
        /// Nullable here, unlike the record page request, so a request may omit the model.
        /// </summary>
        public int? ModelId { get; set; }
        /// <summary>
        /// The range is given as DateOnly, while the stored Date is a yyyyMMdd integer.
        /// </summary>
        public DateOnly StartDate { get; set; }
        public DateOnly EndDate { get; set; }
    }

    public class RecordDayStatisticsContinuousPageResponseDto
    {
        public int ModelId { get; set; }
        /// <summary>
        /// Starts as an empty list, so an item with no days serializes as [] rather than null.
        /// </summary>
        public List<RecordDayStatisticsContinuousPageResponseDtoData> Data { get; set; } = new();
    }

    public class RecordDayStatisticsContinuousPageResponseDtoData
    {
        public int Date { get; set; }
        public int Count { get; set; }
        public decimal Total { get; set; }
        public decimal Average { get; set; }
    }
}

namespace QuaviNia.XTime.Tool.Tool.App.Dtos.Statistics
{
    public class TodayStatisticsDto
    {
        public int ModelId { get; set; }
        public int Count { get; set; }
        public decimal Total { get; set; }
    }
}

namespace QuaviNia.XTime.Tool.Tool.Dtos
{
    // Named only by ToolApplicationAutoMapperProfile; nothing reads them.
    public class RecordDayStatisticsDto
    {
    }

    public class RecordDayStatisticsCreateDto
    {
    }

    public class RecordDayStatisticsUpdateDto
    {
    }
}
