namespace ZALBERIO.Abstractions.Models.PayParent;

public class OperatorInstructions
{
    private const string RAINFO_NEW_LINE_TOKEN = "&#13;";
    private const string RAINFO_INSTRUCTION_ID_TOKEN = "id=";
    private const string RAINFO_INSTRUCTION_GUIDLINE_ID_TOKEN = "GL_ID=";

    private readonly IWebLinkHelper _webLinkHelper;

    public HashSet<string> MethodicalInstructionsIdentifiers { get; private set; } = [];

    /// <summary>
    /// Private, so instances can only be created inside this class.
    /// </summary>
    private OperatorInstructions(IWebLinkHelper webLinkHelper)
    {
        _webLinkHelper = webLinkHelper;
    }

    public string? Documents
    {
        get; private set;
    }

    /// <summary>
    /// Throws on a null or empty id, and InvalidOperationException for unknown ids; only listed ids
    /// open a guideline page.
    /// </summary>
    public void OpenInstruction(string instructionId)
    {
        ZALBERIO.Guard.ThrowHelper.ThrowIfNullOrEmpty(instructionId, nameof(instructionId));

        if (!MethodicalInstructionsIdentifiers.Contains(instructionId))
        {
            throw new InvalidOperationException($"This OperatoInstructions instance does not contain methodical instruction with ID {instructionId}");
        }

        _webLinkHelper.OpenRaInfo(RaInfoPageType.Guidelines, instructionId);
    }
}
