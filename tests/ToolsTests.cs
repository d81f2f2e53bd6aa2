/*
 * Tests the tool endpoints: admin create, detail, paging and update, and the public page and
 * detail. All calls go through one anonymous client, and each test uses fresh channel ids, so
 * tools from other tests sharing the database stay outside its filters.
 */
using System.Net;
using QuaviNia.XTime.Tool.Enum;
using Xunit;

namespace QuaviNia.XTime.Tool.Tests;

[Collection("api")]
public class ToolsTests(ToolApiFactory api)
{
    private readonly HttpClient _client = api.Client();

    [Fact]
    public async Task Create_stores_the_tool_and_its_info_and_detail_shows_them()
    {
        // Config and reference data are sent as objects and must come back as the same objects in
        // the detail.
        var tool = await api.CreateTool(Guid.NewGuid(), "Clip", ToolType.Video,
            config: new { speed = 2 }, referenceData: new { url = "http://localhost/clip.mp4" });

        var detail = await _client.Send(HttpMethod.Get, $"api/app/tools-admin/{tool["id"]}");

        Assert.Equal("Clip", (string)detail["title"]);
        Assert.Equal("About Clip", (string)detail["description"]);
        Assert.Equal(2, (int)detail["config"]["speed"]);
        Assert.Equal("http://localhost/clip.mp4", (string)detail["referenceData"]["url"]);
    }

    [Fact]
    public async Task Detail_reads_reference_data_by_tool_type()
    {
        // A tool of this type without reference data reads both config and reference data back as
        // null.
        var plain = await api.CreateTool(Guid.NewGuid(), "Plain", ToolType.OneParamRecord);
        // For a Form tool the detail leaves reference data null even though some was stored.
        var form = await api.CreateTool(Guid.NewGuid(), "Form", ToolType.Form, referenceData: new { url = "x" });
        // Creating this tool with reference data succeeds; only reading its detail later fails
        // with a parameter error.
        var refused = await api.CreateTool(Guid.NewGuid(), "Refused", ToolType.OneParamRecord, referenceData: new { url = "x" });

        var plainDetail = await _client.Send(HttpMethod.Get, $"api/app/tools-admin/{plain["id"]}");
        Assert.Null((object)plainDetail["config"]?.ToObject<object>());
        Assert.Null((object)plainDetail["referenceData"]?.ToObject<object>());
        var formDetail = await _client.Send(HttpMethod.Get, $"api/app/tools-admin/{form["id"]}");
        Assert.Null((object)formDetail["referenceData"]?.ToObject<object>());
        var error = await _client.Send(HttpMethod.Get, $"api/app/tools-admin/{refused["id"]}", expected: HttpStatusCode.BadRequest);
        Assert.Equal("Tool:ParameterValueError", (string)error["error"]["code"]);
    }

    [Fact]
    public async Task Admin_page_filters_by_channel_status_and_keyword_and_hides_deleted_tools()
    {
        var channel = Guid.NewGuid();
        // Sorts 1, 3 and 5 with Gamma deleted and a same-titled tool in another channel, so the
        // channel holds two visible tools.
        await api.CreateTool(channel, "Alpha", ToolType.Form, sort: 1);
        await api.CreateTool(channel, "Beta", ToolType.Form, sort: 3);
        await api.CreateTool(channel, "Gamma", ToolType.Form, Status.Deleted, sort: 5);
        await api.CreateTool(Guid.NewGuid(), "Alpha", ToolType.Form);
        var page = $"api/app/tools-admin/page?ChannelId={channel}&PageIndex=1";

        var first = await _client.Send(HttpMethod.Get, page + "&PageSize=1");
        Assert.Equal(2, (int)first["totalCount"]);
        // A page size of 1 answers Beta, the higher sort value, ahead of Alpha.
        Assert.Equal("Beta", (string)Assert.Single(first["items"])["title"]);
        // The keyword matches a substring of the title, and the other channel's Alpha is not
        // counted.
        Assert.Equal("Alpha", (string)Assert.Single((await _client.Send(HttpMethod.Get, page + "&Keyword=lph"))["items"])["title"]);
        // Status=1 counts both visible tools and Status=2 counts none, so the deleted Gamma does
        // not come back through a status filter.
        Assert.Equal(2, (int)(await _client.Send(HttpMethod.Get, page + "&Status=1"))["totalCount"]);
        Assert.Equal(0, (int)(await _client.Send(HttpMethod.Get, page + "&Status=2"))["totalCount"]);
    }

    [Fact]
    public async Task Update_changes_the_tool_and_its_info_but_not_channel_or_type()
    {
        var channel = Guid.NewGuid();
        var tool = await api.CreateTool(channel, "Clip", ToolType.Video, referenceData: new { url = "old" });

        // The body also carries a new channel and type, which the asserts below show are ignored.
        await _client.Send(HttpMethod.Put, $"api/app/tools-admin/{tool["id"]}", new
        {
            title = "Clip 2", status = Status.Normal, sort = 7, description = "New", config = new { speed = 3 },
            referenceData = new { url = "new" }, channelId = Guid.NewGuid(), type = ToolType.Form
        });

        var detail = await _client.Send(HttpMethod.Get, $"api/app/tools-admin/{tool["id"]}");
        Assert.Equal("Clip 2", (string)detail["title"]);
        Assert.Equal(7, (int)detail["sort"]);
        Assert.Equal("New", (string)detail["description"]);
        Assert.Equal(3, (int)detail["config"]["speed"]);
        Assert.Equal("new", (string)detail["referenceData"]["url"]);
        Assert.Equal(channel, (Guid)detail["channelId"]);
        Assert.Equal(ToolType.Video, (ToolType)(int)detail["type"]);
    }

    [Fact]
    public async Task Public_page_shows_only_normal_tools_of_the_channel()
    {
        var channel = Guid.NewGuid();
        await api.CreateTool(channel, "Alpha", ToolType.Form);
        // The deleted tool and the other channel's tool both stay out, leaving one item.
        await api.CreateTool(channel, "Beta", ToolType.Form, Status.Deleted);
        await api.CreateTool(Guid.NewGuid(), "Alpha", ToolType.Form);

        var page = await _client.Send(HttpMethod.Get, $"api/app/tools-public/page?ChannelId={channel}&PageIndex=1&PageSize=10");

        Assert.Equal(1, (int)page["totalCount"]);
        Assert.Equal("Alpha", (string)Assert.Single(page["items"])["title"]);
    }

    [Fact]
    public async Task Public_detail_answers_the_tool()
    {
        var tool = await api.CreateTool(Guid.NewGuid(), "Clip", ToolType.Form);

        Assert.Equal("Clip", (string)(await _client.Send(HttpMethod.Get, $"api/app/tools-public/{tool["id"]}"))["title"]);
    }

    [Fact]
    public async Task Unknown_id_on_update_and_details_answers_400()
    {
        // A missing tool answers 400 with an error code, not 404, on update and on both detail
        // endpoints.
        var update = await _client.Send(HttpMethod.Put, $"api/app/tools-admin/{Guid.NewGuid()}", new { title = "x" },
            HttpStatusCode.BadRequest);
        Assert.Equal("Tool:DataNotExistsError", (string)update["error"]["code"]);
        await _client.Send(HttpMethod.Get, $"api/app/tools-public/{Guid.NewGuid()}", expected: HttpStatusCode.BadRequest);
        var detail = await _client.Send(HttpMethod.Get, $"api/app/tools-admin/{Guid.NewGuid()}", expected: HttpStatusCode.BadRequest);
        Assert.Equal("Tool:DataNotExistsError", (string)detail["error"]["code"]);
    }
}
