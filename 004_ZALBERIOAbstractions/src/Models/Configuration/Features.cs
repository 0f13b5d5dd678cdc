/*
 * Feature switches, with the quality-of-life switches grouped in a nested object. The setters are
 * private, so outside code sets values only through the constructors;
 * AutoSaveCertificateOnCardWhenCardIsInserted and all QoL flags have no constructor input.
 */
namespace ZALBERIO.Abstractions.Models.Configuration;

public sealed class Features
{
    /// <summary>
    /// Creates QoL here so that it is not null, while every boolean stays false.
    /// </summary>
    public Features()
    {
        QoL = new QualityOfLifeFeatures();
    }
    
    public Features(bool paperless, bool sellHardware, QualityOfLifeFeatures qoL)
    {
        Paperless = paperless;
        SellHardware = sellHardware;
        QoL = qoL;
    }
    
    public bool Paperless { get; private set; }
    public bool SellHardware { get; private set; }
    public bool AutoSaveCertificateOnCardWhenCardIsInserted { get; private set; }
    public QualityOfLifeFeatures QoL { get; private set; }
}

public sealed class QualityOfLifeFeatures
{
    public bool EnableContinueOnPayParentDoubleClick { get; private set; }
    public bool AutoSendVerificationEmail { get; private set; }
    public bool CanSkipPrint { get; private set; }
}
