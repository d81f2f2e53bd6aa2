/*
 * Sample application service that returns a fixed DTO with Value 42, once to any caller and once
 * only behind authorization.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;

namespace QuaviNia.XTime.Tool.Samples
{
    public class SampleAppService : ToolAppService, ISampleAppService
    {
        public Task<SampleDto> GetAsync()
        {
            return Task.FromResult(
                new SampleDto
                {
                    Value = 42
                }
            );
        }

        /// <summary>
        /// The Authorize attribute requires an authenticated caller; otherwise the result is
        /// identical to GetAsync.
        /// </summary>
        [Authorize]
        public Task<SampleDto> GetAuthorizedAsync()
        {
            return Task.FromResult(
                new SampleDto
                {
                    Value = 42
                }
            );
        }
    }
}
