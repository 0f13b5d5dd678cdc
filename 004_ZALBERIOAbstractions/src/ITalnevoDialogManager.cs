/*
 * Adds the application's own dialogs to the base IDialogManager: certificate login and renewal
 * choice, document previews, applicant data lookups, smart card and request pickers, and error and
 * wait dialogs. Most of them return a Task that carries the user's choice as a bool, a tuple or a
 * nullable pick.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Models.SmartCards;
using ZALBERIO.Abstractions.UI;
using ValleTra.Abstractions;
using ValleTra.Abstractions.Dialogs;

namespace ZALBERIO.Abstractions;
public interface ITalnevoDialogManager : IDialogManager
{
    Task<bool> ShowLoginWithCertificateDialogAsync(CertificatePair cert);
    /// <summary>
    /// The four preview overloads differ in the buttons passed and in the result: none here, then a
    /// (Print, Confirm) pair, then a single bool, then a pair again with an extra cancel button.
    /// </summary>
    Task ShowDocumentPreviewDialogAsync(string title, string cancelButtonContent, FileInfo attachment);
    Task<(bool Print, bool Confirm)> ShowDocumentPreviewDialogAsync(string title, string message, string printButtonContent, string confirmButtonContent,
        string rejectButtonContent, FileInfo attachment);
    Task<bool> ShowDocumentPreviewDialogAsync(string title, string printButtonContent, string cancelButtonContent, FileInfo attachment);
    Task<(bool Print, bool Confirm)> ShowDocumentPreviewDialogAsync(string title, string message, string printButtonContent, string confirmButtonContent, string rejectButtonContent,
        string cancelButtonContent, FileInfo attachment);
    Task<PersonalIdentificationDocument> ShowFillPidDataForLoadingApplicantDataFromCaAsync(PersonalIdentificationDocument pid);
    /// <summary>
    /// Returns the chosen applicant, which is nullable, together with a DeletePid flag.
    /// </summary>
    Task<(Applicant? Applicant, bool DeletePid)> ShowSelectDownloadedApplicantDataSetAsync(IReadOnlyList<Applicant> downloadedItems, PersonalIdentificationDocument pid);
    /// <summary>
    /// Runs synchronously and takes a delay and a CancellationToken instead of returning a Task.
    /// </summary>
    void ShowDelayedWaitDialog(string title, string message, TimeSpan delay, CancellationToken cancellationToken);
    Task ShowErrorDetailDialogAsync(Exception exception, string message);
    Task ShowRequestNotFoundDialogAsync(int id);
    /// <summary>
    /// hwnd is a native-sized integer that defaults to 0.
    /// </summary>
    Task ShowCertificateDetailsAsync(X509Certificate2 cert, nint hwnd = 0);
    /// <summary>
    /// params lets callers pass any number of StyleableString pieces.
    /// </summary>
    Task ShowStyleableErrorDialogAsync(params StyleableString[] message);
    Task ShowErrorDialogAsync(string message);
    Task ShowToolsWindowAsync(bool blocking = false);
    Task<NamedSmartCard?> ShowSelectSmartCardDialogAsync(IReadOnlyList<NamedSmartCard> smartCards, string title, string message, string cancelButtonText, string confirmButtonText);
    /// <summary>
    /// Unlike the methods around it, this name has no Async suffix, although it still returns a
    /// Task.
    /// </summary>
    Task<RequestModel?> ShowSelectRequestDialog(IEnumerable<RequestModel> requests, string cardNumber, string cancelButtonText, string confirmButtonText);
    /// <summary>
    /// The result is typed object?, so callers cast it to whatever the view yields.
    /// </summary>
    Task<object?> ShowInPlaceDialogAsync(IInPlaceDialog inPlaceDialogView);

    Task<CertificateRenewalDialogResult> ShowSelectCertificateForRenewalAsync(IEnumerable<(TalnevoCertificate Certificate, TalnevoCertificate CertificateOriginallyIssuedAtRAforRenewal)> certificates,
        string title, string message, string renewButtonText, string initialRequestButtonText);
    /// <summary>
    /// Asks given question: "The certificate was issued at this RA or online?"
    /// </summary>
    /// <returns>Result of the question is encoded in bool? as:<br/> - null => Cancel, <br/> - false => Initial, <br/> - true => Renew</returns>
    Task<bool?> ShowSelectIssueMethodDialogAsync();
}
