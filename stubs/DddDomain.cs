// Stand-in for the ABP package Volo.Abp.Ddd.Domain (not served here): called members only.
using System.Linq.Expressions;

namespace Volo.Abp.Domain.Entities
{
    public abstract class Entity<TKey>
    {
        public virtual TKey Id { get; protected set; }
    }

    public class EntityNotFoundException(Type entityType)
        : AbpException($"There is no such an entity. Entity type: {entityType.FullName}");
}

namespace Volo.Abp.Domain.Repositories
{
    using Volo.Abp.Domain.Entities;

    public interface IRepository<TEntity, TKey> where TEntity : Entity<TKey>
    {
        Task<IQueryable<TEntity>> GetQueryableAsync();

        Task<TEntity> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate);

        /// <exception cref="EntityNotFoundException">when nothing matches</exception>
        Task<TEntity> GetAsync(Expression<Func<TEntity, bool>> predicate);

        Task<List<TEntity>> GetListAsync(Expression<Func<TEntity, bool>> predicate);

        Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false);

        Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false);

        Task DeleteAsync(TEntity entity, bool autoSave = false);

        Task DeleteAsync(Expression<Func<TEntity, bool>> predicate, bool autoSave = false);
    }
}
