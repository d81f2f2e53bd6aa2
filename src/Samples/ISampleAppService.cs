/*
 * A sample service with two GET calls, each answering a DTO that holds one integer.
 */
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.Tool.Samples;

public interface ISampleAppService : IApplicationService
{
    Task<SampleDto> GetAsync();

    Task<SampleDto> GetAuthorizedAsync();
}

public class SampleDto
{
    public int Value { get; set; }
}
