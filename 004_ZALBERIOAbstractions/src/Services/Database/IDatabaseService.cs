using System.Threading.Tasks;

namespace ZALBERIO.Abstractions.Services.Database;
/// <summary>
/// Exposes only the migration attempt, which callers await.
/// </summary>
public interface IDatabaseService
{
    /// <summary>
    /// Metoda zkusí aplikovat migrace na DB
    /// </summary>
    Task TryMigrateDatabaseAsync();
}
