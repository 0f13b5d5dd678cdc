using System.Runtime.CompilerServices;

namespace ZALBERIO.Infrastructure;

/// <summary>
/// Provides a shared lock based on a single <see cref="SemaphoreSlim"/> instance.
/// The returned token releases the lock when it is disposed.
/// </summary>
internal static class SharedSemaphore
{
    /// <summary>
    /// Waits on the shared <see cref="SemaphoreSlim"/> instance and returns a token that can
    /// be disposed to release the semaphore.
    /// </summary>
    /// <returns>An <see cref="IDisposable"/> token representing the lock.</returns>
    internal static IDisposable WaitScopeGlobal() => _semaphore.WaitScope();

    /// <summary>
    /// Asynchronously waits on the shared <see cref="SemaphoreSlim"/> instance and returns a token that can
    /// be disposed to release the semaphore.
    /// </summary>
    /// <returns>A <see cref="Task"/> representing the acquisition of the lock and an <see cref="IDisposable"/> token.</returns>
    internal static async Task<IDisposable> WaitScopeGlobalAsync(
        [CallerFilePath] string? file = null,
        [CallerLineNumber] int line = 0,
        [CallerMemberName] string? caller = null
    ) => await _semaphore.WaitScopeAsync();

    /// <summary>
    /// The initial count of 1 lets only one holder in at a time, and being static it is shared
    /// process-wide. Waiting again while already holding it blocks forever.
    /// </summary>
    private static readonly SemaphoreSlim _semaphore = new(1);
}
