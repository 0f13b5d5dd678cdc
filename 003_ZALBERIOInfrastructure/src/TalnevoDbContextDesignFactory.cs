/*
 * Gives the EF Core tools a context for building migrations, pointing SQLite at blog.db relative
 * to the working directory rather than at the per-environment runtime file.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace ZALBERIO.Infrastructure;

/// <summary>
/// Used only for EntityFramworkCore CLI tools.
/// </summary>
public class TalnevoDbContextDesignFactory : IDesignTimeDbContextFactory<TalnevoDbContext>
{
    public TalnevoDbContext CreateDbContext(string[] args) 
        => new(new DbContextOptionsBuilder<TalnevoDbContext>()
            .UseSqlite("Data Source=blog.db")
            .Options);
}
