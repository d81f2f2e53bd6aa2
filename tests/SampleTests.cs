/*
 * Checks that the sample endpoint answers anonymously while its authorized variant answers 401
 * until a bearer user is set.
 */
using System.Net;
using Xunit;

namespace QuaviNia.XTime.Tool.Tests;

[Collection("api")]
public class SampleTests(ToolApiFactory api)
{
    [Fact]
    public async Task Sample_is_open_and_authorized_sample_needs_sign_in()
    {
        Assert.Equal(42, (int)(await api.Client().Send(HttpMethod.Get, "api/app/sample"))["value"]);
        await api.Client().Send(HttpMethod.Get, "api/app/sample/authorized", expected: HttpStatusCode.Unauthorized);
        Assert.Equal(42, (int)(await api.Client(Guid.NewGuid()).Send(HttpMethod.Get, "api/app/sample/authorized"))["value"]);
    }
}
