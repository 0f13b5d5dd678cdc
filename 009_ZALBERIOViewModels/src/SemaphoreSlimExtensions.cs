namespace ZALBERIO.ViewModels;

/// <summary>
/// Waits on a semaphore and hands back a scope whose Dispose releases it once.
/// </summary>
internal static class SemaphoreSlimExtensions
{
    public static IDisposable WaitScope(this SemaphoreSlim semaphore)
    {
        semaphore.Wait();
        return new Releaser(semaphore);
    }

    public static async Task<IDisposable> WaitScopeAsync(this SemaphoreSlim semaphore, CancellationToken cancellationToken = default)
    {
        await semaphore.WaitAsync(cancellationToken);
        return new Releaser(semaphore);
    }

    private sealed class Releaser(SemaphoreSlim semaphore) : IDisposable
    {
        private SemaphoreSlim? _semaphore = semaphore;

        public void Dispose() => Interlocked.Exchange(ref _semaphore, null)?.Release();
    }
}
