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
    /// Reads the pay parent's instructions: lines end with the RA info new-line token. A line with
    /// a guideline id (GL_ID=) or an instruction id (id=) adds that id, up to the next '&amp;', to
    /// MethodicalInstructionsIdentifiers, so a guideline and an instruction with the same id give
    /// one entry. Every other non-blank line is kept, trimmed, in Documents; none leaves it null.
    /// </summary>
    public static OperatorInstructions CreateFromFormattedString(string formattedString, IWebLinkHelper webLinkHelper)
    {
        var instructions = new OperatorInstructions(webLinkHelper);
        var documents = new List<string>();

        foreach (var line in formattedString.Split(RAINFO_NEW_LINE_TOKEN).Select(x => x.Trim()).Where(x => x.Length > 0))
        {
            int index = line.IndexOf(RAINFO_INSTRUCTION_GUIDLINE_ID_TOKEN, StringComparison.Ordinal);
            int tokenLength = RAINFO_INSTRUCTION_GUIDLINE_ID_TOKEN.Length;
            if (index < 0)
            {
                index = line.IndexOf(RAINFO_INSTRUCTION_ID_TOKEN, StringComparison.Ordinal);
                tokenLength = RAINFO_INSTRUCTION_ID_TOKEN.Length;
            }

            if (index < 0)
            {
                documents.Add(line);
                continue;
            }

            var id = line[(index + tokenLength)..].Split('&')[0].Trim();
            if (id.Length > 0)
            {
                instructions.MethodicalInstructionsIdentifiers.Add(id);
            }
        }

        instructions.Documents = documents.Count > 0 ? string.Join(Environment.NewLine, documents) : null;
        return instructions;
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
