/*
 * Small helpers: a hex checksum string from bytes, file reads through a FileInfo, a null-aware
 * string test, and semaphore waits that return a disposable scope, so that a using block frees the
 * slot when it ends.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading.Tasks;

namespace ZALBERIO.Infrastructure;

internal static class InternalExtensions
{
    /// <summary>
    /// BitConverter writes pairs such as "0A-FF"; dropping the hyphens and lowercasing gives
    /// "0aff".
    /// </summary>
    public static string ToChecksumString(this byte[] bytes) => BitConverter.ToString(bytes).Replace("-", "").ToLower();
    public static byte[] ReadAllBytes(this FileInfo f) => File.ReadAllBytes(f.FullName);
    public static Task<byte[]> ReadAllBytesAsync(this FileInfo f) => File.ReadAllBytesAsync(f.FullName);

    /// <summary>
    /// NotNullWhen(false) lets callers treat s as non-null after a false result, as RegexUtils does
    /// before matching.
    /// </summary>
    public static bool IsNullOrEmpty([NotNullWhen(false)] this string? s) => string.IsNullOrEmpty(s);

    /// <summary>
    /// Waits on the semaphore and returns a token whose Dispose releases it.
    /// </summary>
    public static IDisposable WaitScope(this SemaphoreSlim semaphore)
    {
        semaphore.Wait();
        return new SemaphoreScope(semaphore);
    }

    public static async Task<IDisposable> WaitScopeAsync(this SemaphoreSlim semaphore)
    {
        await semaphore.WaitAsync();
        return new SemaphoreScope(semaphore);
    }

    /// <summary>
    /// Dispose releases one slot, so each scope must be disposed exactly once to match its single
    /// wait.
    /// </summary>
    private sealed class SemaphoreScope(SemaphoreSlim semaphore) : IDisposable
    {
        public void Dispose() => semaphore.Release();
    }
}
