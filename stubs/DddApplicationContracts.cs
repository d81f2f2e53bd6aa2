// Stand-in for the ABP package Volo.Abp.Ddd.Application.Contracts (not served here): called members only.
using Volo.Abp.Application.Dtos;

namespace Volo.Abp.Application.Services
{
    public interface IApplicationService
    {
    }
}

namespace Volo.Abp.Application.Dtos
{
    public class PagedResultDto<T>
    {
        public long TotalCount { get; set; }
        public IReadOnlyList<T> Items { get; set; } = new List<T>();

        public PagedResultDto()
        {
        }

        public PagedResultDto(long totalCount, IReadOnlyList<T> items)
        {
            TotalCount = totalCount;
            Items = items;
        }
    }

    /// <summary>
    /// Unlike ABP's class, this one has no Sorting property.
    /// </summary>
    public class PagedAndSortedResultRequestDto
    {
        public int SkipCount { get; set; }
        public int MaxResultCount { get; set; } = 10;
    }
}

namespace System.Linq
{
    public static class PagedResultRequestQueryableExtensions
    {
        public static IQueryable<T> PageBy<T>(this IQueryable<T> query, PagedAndSortedResultRequestDto request)
        {
            return query.PageBy(request.SkipCount, request.MaxResultCount);
        }
    }
}
