// Stand-in for the ABP package Volo.Abp.EntityFrameworkCore (not served here): called members only.
// There is no unit of work: every change is saved at once, on the request's one DbContext.
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;

namespace Volo.Abp.Domain.Repositories.EntityFrameworkCore;

/// <summary>
/// Every method here ignores autoSave, whereas ABP saves at once only when autoSave is true.
/// </summary>
public abstract class EfCoreRepository<TDbContext, TEntity, TKey>(TDbContext dbContext)
    : IRepository<TEntity, TKey>, ITransientDependency
    where TDbContext : DbContext
    where TEntity : Entity<TKey>
{
    public Task<IQueryable<TEntity>> GetQueryableAsync()
    {
        return Task.FromResult<IQueryable<TEntity>>(dbContext.Set<TEntity>());
    }

    public Task<TEntity> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate)
    {
        return dbContext.Set<TEntity>().FirstOrDefaultAsync(predicate);
    }

    /// <summary>
    /// This takes the first match, while ABP's GetAsync throws when several entities match.
    /// </summary>
    public async Task<TEntity> GetAsync(Expression<Func<TEntity, bool>> predicate)
    {
        return await FirstOrDefaultAsync(predicate) ?? throw new EntityNotFoundException(typeof(TEntity));
    }

    public Task<List<TEntity>> GetListAsync(Expression<Func<TEntity, bool>> predicate)
    {
        return dbContext.Set<TEntity>().Where(predicate).ToListAsync();
    }

    public async Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false)
    {
        dbContext.Add(entity);
        await dbContext.SaveChangesAsync();
        return entity;
    }

    public async Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false)
    {
        dbContext.Update(entity);
        await dbContext.SaveChangesAsync();
        return entity;
    }

    public async Task DeleteAsync(TEntity entity, bool autoSave = false)
    {
        dbContext.Remove(entity);
        await dbContext.SaveChangesAsync();
    }

    public async Task DeleteAsync(Expression<Func<TEntity, bool>> predicate, bool autoSave = false)
    {
        dbContext.RemoveRange(await GetListAsync(predicate));
        await dbContext.SaveChangesAsync();
    }
}
