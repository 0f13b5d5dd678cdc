namespace ZALBERIO.Core;

public static class SemaphoreSlimExtensions
{
    /// <summary>
    /// Waits for the semaphore and returns a scope that releases it once when disposed.
    /// </summary>
    public static IDisposable WaitScope(this SemaphoreSlim semaphore, CancellationToken cancellationToken = default)
    {
        semaphore.Wait(cancellationToken);
        return new Releaser(semaphore);
    }

    /// <inheritdoc cref="WaitScope" />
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
