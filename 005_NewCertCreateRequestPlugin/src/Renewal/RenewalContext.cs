namespace NewCertCreateRequestPlugin.Renewal;

/// <summary>
/// Decides where the card comes from: Client picks from present cards, Operator uses the operator
/// reader.
/// </summary>
internal enum RenewalContext
{
    /// <summary>
    /// Client certificate renewal
    /// </summary>
    Client,

    /// <summary>
    /// Operator certificate renewal
    /// </summary>
    Operator
}
