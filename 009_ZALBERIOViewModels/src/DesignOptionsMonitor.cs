using System;

using Microsoft.Extensions.Options;

using ZALBERIO.Guard;

namespace ZALBERIO.ViewModels;

/// <summary>
/// Simple options monitor implementation used for design time.
/// </summary>
/// <typeparam name="T">Type of the option model.</typeparam>
internal class DesignOptionsMonitor<T> : IOptionsMonitor<T>
{
    /// <summary>
    /// Throws InvalidOperationException unless ThrowHelper.IsDesignTime has been set to true, so
    /// this stub cannot be built at runtime by mistake.
    /// </summary>
    public DesignOptionsMonitor(T currentValue)
    {
        ThrowHelper.EnsureDesignTime();

        CurrentValue = currentValue;
    }

    public T CurrentValue { get; }

    /// <summary>
    /// The name is ignored: every named option resolves to the single value given to the
    /// constructor.
    /// </summary>
    public T Get(string name) => CurrentValue;

    public IDisposable OnChange(Action<T, string> listener)
    {
        throw new NotImplementedException();
    }
}
