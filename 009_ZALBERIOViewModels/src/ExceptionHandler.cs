/*
 * Maps an exception to a deferred dialog action. ConvertToAction chooses localized text by
 * exception type, and for security violations also by code, then returns a Func<Task> that shows
 * an error dialog through the dialog manager only when it is invoked. Title and button texts come
 * from the optional localizer or, if none is given, the injected one. One security code also logs
 * the user out and navigates to the startup screen after the dialog closes. Exceptions of any
 * other type get a general prefix, the exception message in semi-bold and an optional suffix.
 */
using System;
using System.Threading.Tasks;

using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;

using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Services.NewCertGenerator;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Core.Services.Plugins;

namespace ZALBERIO.ViewModels;

/// <summary>
/// Converts exceptions to actions that show localized error dialogs.
/// </summary>
public class ExceptionHandler
{
    /// <summary>
    /// Collaborators come in through the constructor and are stored as given; the auth service and
    /// the navigator are used only by the logout path.
    /// </summary>
    private readonly IDialogManager _dialogManager;
    private readonly IStringLocalizer _stringLocalizer;
    private readonly IAuthService _authService;
    private readonly IScreenNavigator _screenNavigator;

    public ExceptionHandler(IDialogManager dialogManager, IStringLocalizer stringLocalizer, IAuthService authService, IScreenNavigator screenNavigator)
    {
        _dialogManager = dialogManager;
        _stringLocalizer = stringLocalizer;
        _authService = authService;
        _screenNavigator = screenNavigator;
    }

    /// <summary>
    /// Nothing is shown here; the caller must invoke and await the returned delegate. Title and OK
    /// are resolved immediately from loc, while many message texts are looked up from
    /// _stringLocalizer inside the lambdas, so only when the delegate runs.
    /// </summary>
    public virtual Func<Task> ConvertToAction(Exception e, IStringLocalizer loc = default, string messagePrefix = default, string messageSuffix = default)
    {
        // A null loc falls back to the injected localizer; loc is used only for the title, the OK
        // text and the Dot text.
        loc = loc != null ? loc : _stringLocalizer;
        string title  = loc["Error"];
        string ok     = loc["OK"];

        // There are plain and styled variants; note that the styled overload takes ok before the
        // message segments.
        Task Message(string message) => _dialogManager.ShowErrorDialogAsync(title, message, ok);
        Task MessageFormattable(ValleTra.Abstractions.StyleableString[] message) => _dialogManager.ShowErrorDialogAsync(title, ok, message);
        
        // The dialog is awaited first, so the user sees the error before Logout runs and the
        // screen switches to the startup route.
        async Task LogoutMessage(string message)
        {
            await _dialogManager.ShowErrorDialogAsync(title, message, ok);
            _authService.Logout();
            _screenNavigator.NavigateTo("/startup/screen/startup");
        }
        
        // With no caller prefix, the general prefix is formatted with two line breaks; otherwise
        // the caller's prefix is inserted into a format ahead of them. It is built eagerly,
        // although only the default branch uses it.
        string messagePrefix_ =
            messagePrefix.IsNullOrEmpty()
                ? string.Format(_stringLocalizer["ExceptionHandler_GeneralErrMessagePrefix"], Environment.NewLine, Environment.NewLine)
                : string.Format(_stringLocalizer["ExceptionHandler_ConvertToAction_GeneralFormatMsgWithPrefix"], messagePrefix, Environment.NewLine, Environment.NewLine);

        Func<Task> action;

        // Cases are tested top to bottom, so an exception matching several types takes the first
        // matching branch.
        switch (e)
        {
            // Each listed code maps to its own resource key, and unlisted codes fall to the
            // generic unexpected-error text. Only CertChangedWhileLoggedIn ends the session.
            case SecurityViolationException secEx:

                // SecOp. exceptions that need to have own localization texts
                
                action = secEx.Code switch
                {
                    SecurityViolationCode.NoCertsInZenbeRen        => () => Message(_stringLocalizer["ExceptionHandler_WelreNia_NoIssuersReturnedFromCa"]),
                    SecurityViolationCode.NoCertInOpraReader        => () => Message(_stringLocalizer["ExceptionHandler_WelreNia_NoSmartCardInOpraReader"]),
                    SecurityViolationCode.LogInRequired             => () => Message(_stringLocalizer["ExceptionHandler_WelreNia_LoginIsRequiredForDesiredOperation"]),
                    SecurityViolationCode.CertChangedWhileLoggedIn  => () => LogoutMessage(_stringLocalizer["ExceptionHandler_WelreNia_OpraSmartCardChangedDuringLoggedInSession"]),
                    SecurityViolationCode.SymeLorIssuerNotAllowed => () => Message(_stringLocalizer["ExceptionHandler_WelreNia_SelectedReaderIsNotAllowed"]),
                    SecurityViolationCode.OpraSmartCardIssuerNotAllowed => () => Message(_stringLocalizer["ExceptionHandler_WelreNia_SelectedOpraReaderIsNotAllowed"]),
                    SecurityViolationCode.CertNotAllowedForRenewal => () => Message(_stringLocalizer["ExceptionHandler_WelreNia_SelectedReaderIsNotAllowedForRenewal"]),
                    SecurityViolationCode.CertNotAllowedForOpraSigning => () => Message(_stringLocalizer["ExceptionHandler_WelreNia_SelectedCertificateHasNotHaveOpraRole"]),
                    SecurityViolationCode.RaCodesNotFound           => () => Message(_stringLocalizer["LoginViewModel_GetRaCodesAsync_NoRaCodes"]),
                    SecurityViolationCode.CertTypesNotFound         => () => Message(_stringLocalizer["LoginViewModel_GetRaCodesAsync_NoAllowedCertTypes"]),
                    _                                               => () => Message(_stringLocalizer["ExceptionHandler_WelreNia_UnexpectedError"]),
                };
                break;
            
            // The segment list shows the plugin name and the exception message in semi-bold, with
            // a line break between the second and third localized parts.
            case RaPluginException pluginEx:
                action = () => MessageFormattable(
                [
                    _stringLocalizer["ExceptionHandler_RaPluginEx_ExecutingPlugin_Part1"],
                    new ValleTra.Abstractions.StyleableString(pluginEx.PluginName, ValleTra.Abstractions.StyleableString.FontWeight.SemiBold),
                    _stringLocalizer["ExceptionHandler_RaPluginEx_ExecutingPlugin_Part2"],
                    Environment.NewLine,
                    _stringLocalizer["ExceptionHandler_RaPluginEx_ExecutingPlugin_Part3"],
                    new ValleTra.Abstractions.StyleableString(pluginEx.Message, ValleTra.Abstractions.StyleableString.FontWeight.SemiBold),
                ]);
                break;
            
            // Names the plugin in semi-bold and ends with the Dot text taken from loc.
            case PluginAssemblyHashMismatchException hashEx:
                action = () => MessageFormattable(
                [
                    _stringLocalizer["ExceptionHandler_PluginHashMismatchEx_WrongHash"],
                    new ValleTra.Abstractions.StyleableString(hashEx.PluginName, ValleTra.Abstractions.StyleableString.FontWeight.SemiBold),
                    loc["Dot"],
                ]);
                break;

            // Unlike the other branches, both parts are resolved now and captured as one string: a
            // prefix plus two line breaks, then a status-specific text. Unknown statuses use the
            // unspecified-error text.
            case NewCertGeneratorException certGenEx:

                string msg = _stringLocalizer["ExceptionHandler_ConvertToAction_NewCertErrMsgPrefix"] + Environment.NewLine + Environment.NewLine;

                string msg2 =
                    certGenEx?.ErrorCode switch
                    {
                        NewCertResultStatus.AppLocationWasNotFound          => _stringLocalizer["ExceptionHandler_ConvertToAction_NewCertAppNotFound"],
                        NewCertResultStatus.ConfigSpecificNodeWasNotFound   => _stringLocalizer["ExceptionHandler_ConvertToAction_NewCertSpecificConfigNotFound"],
                        _                                                   => _stringLocalizer["ExceptionHandler_ConvertToAction_NewCertUnspecifiedError"],
                    };

                action = () => Message(msg + msg2);
                break;
            
            default:
                // A non-null suffix, even an empty one, is appended after a line break; with null,
                // the dialog ends at the semi-bold exception message.
                if (messageSuffix != null)
                {
                    action = () => MessageFormattable(
                    [
                        messagePrefix_,
                        new ValleTra.Abstractions.StyleableString(e.Message, ValleTra.Abstractions.StyleableString.FontWeight.SemiBold),
                        Environment.NewLine,
                        messageSuffix,
                        ]
                    );
                }
                else
                {
                    action = () => MessageFormattable(
                    [
                        messagePrefix_,
                        new ValleTra.Abstractions.StyleableString(e.Message, ValleTra.Abstractions.StyleableString.FontWeight.SemiBold),
                        ]
                    );
                }
                break;
        }

        return action;
    }
}
