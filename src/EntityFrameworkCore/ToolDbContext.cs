/*
 * Gives the four tool entities one EF Core context and a repository each over that context. Every
 * repository builds on EfCoreRepository, so each insert, update or delete it makes is saved at
 * once on the ToolDbContext it is given. The repository interfaces add no members beyond
 * IRepository.
 */
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Tool.Tool;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;

namespace QuaviNia.XTime.Tool.EntityFrameworkCore;

/// <summary>
/// Program builds the options with Npgsql and the Default connection string.
/// </summary>
public class ToolDbContext(DbContextOptions<ToolDbContext> options) : DbContext(options)
{
    public DbSet<Tools> Tools => Set<Tools>();
    public DbSet<ToolInfos> ToolInfos => Set<ToolInfos>();
    public DbSet<RecordDatas> RecordDatas => Set<RecordDatas>();
    public DbSet<RecordDayStatistics> RecordDayStatistics => Set<RecordDayStatistics>();
}

public class EfCoreToolsRepository(ToolDbContext dbContext)
    : EfCoreRepository<ToolDbContext, Tools, Guid>(dbContext), IToolsRepository;

public class EfCoreToolInfosRepository(ToolDbContext dbContext)
    : EfCoreRepository<ToolDbContext, ToolInfos, Guid>(dbContext), IToolInfosRepository;

public class EfCoreRecordDatasRepository(ToolDbContext dbContext)
    : EfCoreRepository<ToolDbContext, RecordDatas, Guid>(dbContext), IRecordDatasRepository;

public class EfCoreRecordDayStatisticsRepository(ToolDbContext dbContext)
    : EfCoreRepository<ToolDbContext, RecordDayStatistics, Guid>(dbContext), IRecordDayStatisticsRepository;
