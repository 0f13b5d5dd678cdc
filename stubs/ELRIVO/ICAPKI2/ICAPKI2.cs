// Stand-in for ELRIVO.ICAPKI2 (outside base library): the PKI layer's entry point. Its card work
// is done by ELRIVO.ZALLELIA.ZalleliaExecutor over the software card store; this keeps the logger.
using ELRIVO.ICAPKI2.Enums;
using ELRIVO.Logging.MicrosoftExtensionsLogging;
using Microsoft.Extensions.Logging;

namespace ELRIVO.ICAPKI2;

public sealed class ICAPKI2
{
    private ICAPKI2(ILogger logger, GuiOptions guiOptions, InitOptions initOptions)
    {
        Logger = logger;
        GuiOptions = guiOptions;
        InitOptions = initOptions;
    }

    /// <summary>The logger that the PKI layer writes to: the one behind the handle, else the managed one.</summary>
    public ILogger Logger { get; }
    public GuiOptions GuiOptions { get; }
    public InitOptions InitOptions { get; }

    public static ICAPKI2 Initialize(ILogger<ICAPKI2> logger, nint unmanagedLogger, GuiOptions guiOptions, InitOptions initOptions)
    {
        var pkiLogger = unmanagedLogger == 0 ? logger : UnmanagedLogger.FromHandle(unmanagedLogger);
        pkiLogger.LogInformation("PKI layer initialized (GUI options {GuiOptions}, init options {InitOptions})", guiOptions, initOptions);
        return new ICAPKI2(pkiLogger, guiOptions, initOptions);
    }
}
