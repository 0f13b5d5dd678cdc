/*
 * Declares the smart card steps of certificate requests: building plain and full renewal requests,
 * checking whether a card may be renewed, selecting a card, and choosing between renewal and a
 * first request. Two nested records carry the dialog texts for selection, each with a localized
 * Default.
 */
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Models.SmartCards;
using System;
using System.IO;
using System.Threading.Tasks;

namespace ZALBERIO.Abstractions.UI;

public interface ICertificateRequestCreationFacade
{
    Task<byte[]> CreateRenewalPlainRequestAsync(SmartCardInfo card, byte[] request);

    /// <summary>
    /// isOperatorReader and changeCard default to false, and onGettingRequest is optional, null by
    /// default, and receives a FileInfo.
    /// </summary>
    Task<RaInData> CreateRenewalRequestAsync(WaitDialogContainer wdc, string certificateSerialNumber, SmartCardInfo card,
        bool isOperatorReader = false, bool changeCard = false, Func<FileInfo, Task> onGettingRequest = null);
    bool IsCardAllowedForRenewal(SmartCardInfo card, bool checkForOperator);

    Task<NamedSmartCard> SelectCardAsync(WaitDialogContainer waitDialogContainer, SelectCardTexts texts = null);
    Task<CertificateRenewalDialogResult> SelectRenewalCertificateOrFirstCertificateAsync(SmartCard card, SelectRenewalCertificateTexts texts = null);

    /// <summary>
    /// Every text is optional and null unless set. A caller can change single texts with a with
    /// expression on Default.
    /// </summary>
    public record SelectCardTexts(
        string WaitDialogTitle = null,
        string WaitDialogMessage = null,
        string CardNotFoundTitle = null,
        string CardNotFoundMessage = null,
        string SelectCardTitle = null,
        string SelectCardMessage = null,
        string SelectCardConfirm = null,
        string SelectCardCancel = null
    )
    {
        /// <summary>
        /// Fills every text from SR.Get resource keys. As a static property initializer it runs
        /// once, so the strings are looked up a single time.
        /// </summary>
        public static SelectCardTexts Default { get; } = new SelectCardTexts(
            WaitDialogTitle: SR.Get("PleaseWait"),
            WaitDialogMessage: SR.Get("PluginsHelper_LoadingSmartCards"),
            CardNotFoundTitle: SR.Get("Error"),
            CardNotFoundMessage: SR.Get("PluginsHelper_NoSmartCardFound"),
            SelectCardTitle: SR.Get("PluginsHelper_SelectSmartCard"),
            SelectCardMessage: SR.Get("PluginsHelper_SelectSmartCardToCreateRequest"),
            SelectCardConfirm: SR.Get("Dialog_Select"),
            SelectCardCancel: SR.Get("Cancel")
        );
    }

    /// <summary>
    /// Holds the title, message and button texts for choosing between renewal and a first request;
    /// each is null unless set.
    /// </summary>
    public record SelectRenewalCertificateTexts(
        string Title = null,
        string Message = null,
        string RenewButtonText = null,
        string FirstRequestButtonText = null
    )
    {
        /// <summary>
        /// Fills all four texts from SR.Get once, like SelectCardTexts.Default.
        /// </summary>
        public static SelectRenewalCertificateTexts Default { get; } = new SelectRenewalCertificateTexts(
            Title: SR.Get("PluginsHelper_SelectRenewalCertificateAsync_CertificateSelection"),
            Message: SR.Get("PluginsHelper_SelectRenewalCertificateAsync_CertificateForRenewalFoundOnCard"),
            RenewButtonText: SR.Get("PluginsHelper_SelectRenewalCertificateAsync_RenewCertificate"),
            FirstRequestButtonText: SR.Get("PluginsHelper_SelectRenewalCertificateAsync_InitialCertificate")
        );
    }
}
