/*
 * Tests the record API end to end: a user posts measurements for a tool, then pages, reads,
 * deletes and totals them, while an anonymous client writes per-day rows through the admin
 * endpoint and the user reads them back as pages and as gap-filled day runs. Each test makes its
 * own tool and, through the per-instance user id, its own user, so tests sharing the one database
 * do not see each other's data. Expected values are traced from the rows each test writes.
 */
using System.Net;
using Newtonsoft.Json.Linq;
using QuaviNia.XTime.Tool.Enum;
using Xunit;

namespace QuaviNia.XTime.Tool.Tests;

/// <summary>
/// Shares one ToolApiFactory and so one database with the other "api" test classes.
/// </summary>
[Collection("api")]
public class RecordTests(ToolApiFactory api)
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test signs in as a fresh user.
    /// </summary>
    private readonly Guid _userId = Guid.NewGuid();

    private HttpClient User => api.Client(_userId);

    private async Task<Guid> CreateTool(ToolType type = ToolType.OneParamRecord)
    {
        return (Guid)(await api.CreateTool(Guid.NewGuid(), "Scale", type))["id"];
    }

    /// <summary>
    /// With at left null the time is left to the server; the tests treat such records as written
    /// today.
    /// </summary>
    private Task<JToken> Record(Guid toolId, double value, string at = null, int modelId = 1)
    {
        return User.Send(HttpMethod.Post, "api/app/record-datas",
            new { toolId, modelId, record = new { recordData = value }, recordDateTime = at });
    }

    /// <summary>
    /// Posted anonymously, with the owning user given in the body rather than taken from sign-in.
    /// </summary>
    private Task<JToken> DayRow(Guid toolId, int date, int count, decimal total, int modelId = 1)
    {
        return api.Client().Send(HttpMethod.Post, "api/app/record-day-statistics-admin",
            new { toolId, modelId, userId = _userId, date, count, total });
    }

    private static int[] Dates(JToken series)
    {
        return series["data"].Select(d => (int)d["date"]).ToArray();
    }

    [Fact]
    public async Task Insert_answers_the_record_for_param_record_tools_only()
    {
        var tool = await CreateTool();

        var answer = await Record(tool, 12.5);

        Assert.Equal(tool, (Guid)answer["toolId"]);
        Assert.Equal(12.5, (double)JObject.Parse((string)answer["record"])["recordData"]);
        // A Form tool still accepts the insert but answers a null record.
        Assert.Equal(JTokenType.Null, (await Record(await CreateTool(ToolType.Form), 1))["record"].Type);
    }

    [Fact]
    public async Task Insert_rejects_an_empty_or_unknown_tool()
    {
        // An empty id fails as a bad parameter, while a well-formed id with no tool fails as
        // missing data.
        var empty = await User.Send(HttpMethod.Post, "api/app/record-datas", new { toolId = Guid.Empty }, HttpStatusCode.BadRequest);
        var unknown = await User.Send(HttpMethod.Post, "api/app/record-datas", new { toolId = Guid.NewGuid() }, HttpStatusCode.BadRequest);

        Assert.Equal("Tool:ParameterValueError", (string)empty["error"]["code"]);
        Assert.Equal("Tool:DataNotExistsError", (string)unknown["error"]["code"]);
    }

    [Fact]
    public async Task Page_lists_the_model_records_newest_first_within_the_dates()
    {
        var tool = await CreateTool();
        await Record(tool, 1, "2026-12-01T08:00:00");
        await Record(tool, 2, "2026-12-03T08:00:00");
        await Record(tool, 3, "2026-12-05T08:00:00");
        await Record(tool, 9, "2026-12-03T09:00:00", modelId: 2);

        // Of the four records, the one on the first day falls before the range and the model 2
        // record is filtered out; the end date takes the whole day, so the fifth-day record
        // counts, giving 3 then 2.
        var page = await User.Send(HttpMethod.Get,
            $"api/app/record-datas/page?ToolId={tool}&ModelId=1&StartDate=2026-12-02&EndDate=2026-12-05&PageIndex=1&PageSize=10");

        Assert.Equal(new[] { 3.0, 2.0 }, page["items"].Select(i => (double)i["record"]["recordData"]));
    }

    [Fact]
    public async Task Select_answers_a_record_and_delete_removes_it()
    {
        var tool = await CreateTool();
        await Record(tool, 4);
        var id = (await User.Send(HttpMethod.Get, $"api/app/record-datas/page?ToolId={tool}&ModelId=1"))["items"][0]["id"];

        Assert.Equal(4, (double)(await User.Send(HttpMethod.Get, $"api/app/record-datas/{id}"))["record"]["recordData"]);
        await User.Send(HttpMethod.Delete, $"api/app/record-datas/{id}");
        // After the delete the same id answers 404 rather than an empty body.
        await User.Send(HttpMethod.Get, $"api/app/record-datas/{id}", expected: HttpStatusCode.NotFound);
    }

    [Fact]
    public async Task Today_statistics_count_and_sum_each_models_records_of_today()
    {
        var tool = await CreateTool();
        await Record(tool, 12.5);
        await Record(tool, 7.5);
        await Record(tool, 4, modelId: 2);
        // This dated record is not today's, so it is left out of the totals.
        await Record(tool, 100, "2026-01-01T08:00:00");

        var statistics = await User.Send(HttpMethod.Get, $"api/app/record-datas/today-statistics?toolId={tool}");

        // Model 1 has two records today, 12.5 plus 7.5, count 2 total 20; model 2 has one of 4.
        Assert.Equal(new[] { (1, 2, 20m), (2, 1, 4m) },
            statistics.Select(s => ((int)s["modelId"], (int)s["count"], (decimal)s["total"])).OrderBy(s => s.Item1));
    }

    [Fact]
    public async Task Another_users_records_and_rows_are_not_seen()
    {
        var tool = await CreateTool();
        await Record(tool, 1);
        await DayRow(tool, 20261201, 1, 1);
        var id = (await User.Send(HttpMethod.Get, $"api/app/record-datas/page?ToolId={tool}&ModelId=1"))["items"][0]["id"];
        var other = api.Client(Guid.NewGuid());

        Assert.Equal(0, (int)(await other.Send(HttpMethod.Get, $"api/app/record-datas/page?ToolId={tool}&ModelId=1"))["totalCount"]);
        Assert.Empty(await other.Send(HttpMethod.Get, $"api/app/record-datas/today-statistics?toolId={tool}"));
        await other.Send(HttpMethod.Get, $"api/app/record-datas/{id}", expected: HttpStatusCode.NotFound);
        // Another user's delete still answers OK, yet the owner's read below shows the record was
        // kept.
        await other.Send(HttpMethod.Delete, $"api/app/record-datas/{id}");
        await User.Send(HttpMethod.Get, $"api/app/record-datas/{id}");
        Assert.Equal(0, (int)(await other.Send(HttpMethod.Get, $"api/app/record-day-statistics/page?ToolId={tool}&ModelId=1"))["totalCount"]);
        Assert.Empty((await other.Send(HttpMethod.Get,
            $"api/app/record-day-statistics/page-continuous-dates?ToolId={tool}&StartDate=2026-12-01&EndDate=2026-12-01"))["items"]);
    }

    [Fact]
    public async Task Day_row_replaces_the_days_earlier_row_and_averages()
    {
        var tool = await CreateTool();

        Assert.Equal(2.5m, (decimal)(await DayRow(tool, 20261201, 4, 10))["average"]);
        // Posting the same day again replaces the row; a count of 0 gives an average of 0 instead
        // of failing.
        Assert.Equal(0m, (decimal)(await DayRow(tool, 20261201, 0, 5))["average"]);

        var page = await User.Send(HttpMethod.Get, $"api/app/record-day-statistics/page?ToolId={tool}&ModelId=1");
        Assert.Equal(5m, (decimal)Assert.Single(page["items"])["total"]);
    }

    [Fact]
    public async Task Day_page_filters_dates_only_when_both_are_given_and_refuses_start_after_end()
    {
        var tool = await CreateTool();
        foreach (var date in new[] { 20261201, 20261205, 20261210 })
        {
            await DayRow(tool, date, 1, 1);
        }
        var page = $"api/app/record-day-statistics/page?ToolId={tool}&ModelId=1&PageIndex=1&PageSize=10";

        // Rows on days 1, 5 and 10: both bounds keep only day 5, while a start alone filters
        // nothing and lists all three newest first.
        var both = await User.Send(HttpMethod.Get, page + "&StartDate=2026-12-02&EndDate=2026-12-09");
        var startOnly = await User.Send(HttpMethod.Get, page + "&StartDate=2026-12-02");

        Assert.Equal(20261205, (int)Assert.Single(both["items"])["date"]);
        Assert.Equal(new[] { 20261210, 20261205, 20261201 }, startOnly["items"].Select(i => (int)i["date"]));
        await User.Send(HttpMethod.Get, page + "&StartDate=2026-12-09&EndDate=2026-12-02", expected: HttpStatusCode.BadRequest);
    }

    [Fact]
    public async Task Continuous_run_fills_zero_days_and_pages_back_from_the_end_date()
    {
        var tool = await CreateTool();
        await DayRow(tool, 20261201, 2, 3);
        await DayRow(tool, 20261209, 1, 1);
        await DayRow(tool, 20261205, 1, 1, modelId: 2);
        // Rows for model 1 on days 1 and 9 and for model 2 on day 5, over a ten-day range paged
        // seven days at a time.
        var run = $"api/app/record-day-statistics/page-continuous-dates?ToolId={tool}&StartDate=2026-12-01&EndDate=2026-12-10&PageSize=7";

        var first = await User.Send(HttpMethod.Get, run + "&PageIndex=1");
        var second = await User.Send(HttpMethod.Get, run + "&PageIndex=2&ModelId=1");

        // totalCount counts days in the range, not rows.
        Assert.Equal(10, (int)first["totalCount"]);
        Assert.Equal(2, first["items"].Count());
        var model1 = first["items"].Single(s => (int)s["modelId"] == 1);
        // The first page runs back from the end date, days 10 down to 4, with each model that has
        // rows giving one series.
        Assert.Equal(Enumerable.Range(4, 7).Reverse().Select(day => 20261200 + day), Dates(model1));
        Assert.Equal(new[] { 0, 1, 0 }, model1["data"].Take(3).Select(d => (int)d["count"]));
        var series = Assert.Single(second["items"]);
        Assert.Equal(new[] { 20261203, 20261202, 20261201 }, Dates(series));
        // Page two holds days 3 to 1; day 1 averages its total 3 over count 2.
        Assert.Equal(1.5m, (decimal)series["data"][2]["average"]);
        // The same days a year earlier have no rows, so the total is 0, not the ten days of the
        // range.
        var none = await User.Send(HttpMethod.Get, run.Replace("2026-12", "2025-12"));
        Assert.Equal(0, (int)none["totalCount"]);
        await User.Send(HttpMethod.Get, run.Replace("EndDate=2026-12-10", "EndDate=2026-11-30"), expected: HttpStatusCode.BadRequest);
    }
}
