/*
 * Public read-only queries over tools. GetPageAsync filters tools by channel, normal status and an
 * optional title keyword, sorts them by Sort descending, counts the whole filtered set and then
 * fetches one page mapped to page DTOs. SelectAsync loads one tool by its Id and maps it to a
 * detail DTO, and raises a validation exception when no tool has that Id. Both read through the
 * repositories' queryables, obtained asynchronously, before running the query synchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.ObjectMapping;
using Volo.Abp.Validation;
using QuaviNia.XTime.Tool.Tool.Public;
using QuaviNia.XTime.Tool.Tool.Public.Dtos;

namespace QuaviNia.XTime.Tool.Tool
{
    public class ToolsPublicAppService :  ToolAppService, IToolsPublicAppService
    {
        /// <summary>
        /// 服务接口
        /// </summary>
        private readonly IToolsRepository _toolsRepository;
        private readonly IToolInfosRepository _toolInfosRepository;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="toolsRepository"></param>
        /// <param name="toolInfosRepository"></param>
        public ToolsPublicAppService(IToolsRepository toolsRepository, IToolInfosRepository toolInfosRepository)
        {
            _toolsRepository = toolsRepository;
            _toolInfosRepository = toolInfosRepository;
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public virtual async Task<PagedResultDto<ToolsPageDto>> GetPageAsync(ToolsPageRequestDto input)
        {
            var response = new PagedResultDto<ToolsPageDto>();
            // Page size and skip count come from the request; PageBy applies SkipCount then
            // MaxResultCount to the ordered query.
            var reqDto = new PagedAndSortedResultRequestDto
            {
                MaxResultCount = input.PageSize,
                SkipCount = input.GetSkipCount()
            };
            var query = (await _toolsRepository.GetQueryableAsync().ConfigureAwait(false))
                .Where(x => x.ChannelId == input.ChannelId)
                .Where(x => x.Status == QuaviNia.XTime.Status.Normal)
                .WhereIf(!string.IsNullOrEmpty(input.Keyword), s => s.Title.Contains(input.Keyword))
                .OrderByDescending(x => x.Sort);

            // Count is taken before paging so the total reflects all matching rows, not just the
            // returned page.
            var count = query.Count();
            var list = query.PageBy(reqDto).ToList();
            var dtos = this.ObjectMapper.Map<List<Tools>, List<ToolsPageDto>>(list);
            response = new PagedResultDto<ToolsPageDto>(count, dtos);

            return response;

        }

        /// <summary>
        /// 根据ID查询
        /// </summary>
        /// <param name="id">主键ID</param>
        /// <returns></returns>
        public virtual async Task<ToolsDto> SelectAsync(Guid id)
        {
            var query = (await _toolsRepository.GetQueryableAsync().ConfigureAwait(false)).Where(a => a.Id == id);
            var toolInfoQuery = (await _toolInfosRepository.GetQueryableAsync().ConfigureAwait(false));
            var queryable = from a in query
                            select new
                            {
                                a,
                                ToolInfos = (from n in toolInfoQuery where n.ToolId == id select n).FirstOrDefault()
                            };
            var item = queryable.FirstOrDefault();
            // An unknown id yields no row, which surfaces as a validation exception rather than a
            // null result.
            if (item == null) throw new AbpValidationException("Logic Error.");
            var dto = this.ObjectMapper.Map<Tools, ToolsDto>(item.a);
            return dto;
        }

    }



}
