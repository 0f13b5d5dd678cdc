/*
 * Holds over a thousand text keys as constant strings on one static class. Each value spells its
 * own identifier, so callers name a key through a compile-checked member instead of a literal.
 * Identifiers group by a leading prefix, such as a view, view model, validation attribute, service
 * or value set, followed by a situation and sometimes a numbered piece like _part1 or _Part2. The
 * class declares no method and keeps no state, so no call order applies. Because the fields are
 * const, a referencing assembly embeds the values at compile time and sees a changed value only
 * after it is rebuilt.
 */
namespace ZALBERIO.Resx;

/// <summary>
/// Being static, the class cannot be instantiated or derived from, and its members are reached only
/// through the type name. Every field is const string, a compile-time constant, so a reference such
/// as StrKeys.Error is accepted in switch case labels, attribute arguments and optional parameter
/// defaults, none of which take a static readonly field. nameof(StrKeys.Error) and StrKeys.Error
/// give the same text, and that match holds only while the literal is edited by hand along with any
/// rename, since renaming the member leaves the string untouched.
/// </summary>
public static class StrKeys
{
	/// <summary>
	/// Five keys under this prefix: three for the method segment GetApplicantDataFromCaAsync and
	/// two for GoNextAsync. The pattern is prefix, method, situation, but splitting a key on
	/// underscores recovers those parts only when no part holds an underscore itself. For example,
	/// CertificateBillingType_Request_Q_ES_CZ splits into five pieces, not three, so code that
	/// parses keys must not assume a fixed segment count.
	/// </summary>
	public const string ApplicantDataViewModel_GetApplicantDataFromCaAsync_DownloadingDataFromCa = "ApplicantDataViewModel_GetApplicantDataFromCaAsync_DownloadingDataFromCa";
	public const string ApplicantDataViewModel_GetApplicantDataFromCaAsync_ErrorWhileDownloadingDataFromCa = "ApplicantDataViewModel_GetApplicantDataFromCaAsync_ErrorWhileDownloadingDataFromCa";
	public const string ApplicantDataViewModel_GetApplicantDataFromCaAsync_NoApplicantForGivenDocumentIdFound = "ApplicantDataViewModel_GetApplicantDataFromCaAsync_NoApplicantForGivenDocumentIdFound";
	/// <summary>
	/// GoNextAsync_Failed here and SelectRequestTypeViewModel_GoNextAsync_Failed further down end
	/// in the same two segments but are separate keys, because the whole string is the key.
	/// Changing the text behind one has no effect on the other, and the same holds for the many
	/// _Failed, _Err and _Error keys spread over the class.
	/// </summary>
	public const string ApplicantDataViewModel_GoNextAsync_Failed = "ApplicantDataViewModel_GoNextAsync_Failed";
	public const string ApplicantDataViewModel_GoNextAsync_FormHasErrors = "ApplicantDataViewModel_GoNextAsync_FormHasErrors";
	/// <summary>
	/// Twelve attachment-type keys, ending with AttachmentType_Unknown. OptionalAttachment and
	/// OptionalAttachmentsZip share a leading run of text, so a StartsWith test with
	/// "AttachmentType_OptionalAttachment" matches both values. Code that picks a key by prefix
	/// must compare the whole string to tell them apart.
	/// </summary>
	public const string AttachmentType_AcademicDiploma = "AttachmentType_AcademicDiploma";
	public const string AttachmentType_CertificateIssuanceAgreement = "AttachmentType_CertificateIssuanceAgreement";
	public const string AttachmentType_ConfirmationOfEmployment = "AttachmentType_ConfirmationOfEmployment";
	public const string AttachmentType_ConsentOfMpsv = "AttachmentType_ConsentOfMpsv";
	public const string AttachmentType_ExtractFromCommercialRegister = "AttachmentType_ExtractFromCommercialRegister";
	public const string AttachmentType_OptionalAttachment = "AttachmentType_OptionalAttachment";
	public const string AttachmentType_OptionalAttachmentsZip = "AttachmentType_OptionalAttachmentsZip";
	public const string AttachmentType_ProformaInvoice = "AttachmentType_ProformaInvoice";
	public const string AttachmentType_RequestAgreement = "AttachmentType_RequestAgreement";
	public const string AttachmentType_RequestProtocol = "AttachmentType_RequestProtocol";
	public const string AttachmentType_RequestReplacementProtocol = "AttachmentType_RequestReplacementProtocol";
	/// <summary>
	/// AttachmentType_Unknown is an ordinary key like its neighbours. This class holds no mapping
	/// from any value to a key, so nothing here chooses it as a fallback; whichever code maps
	/// attachment kinds to these strings has to pick it explicitly.
	/// </summary>
	public const string AttachmentType_Unknown = "AttachmentType_Unknown";
	/// <summary>
	/// Three keys for this validator, each with an Error_ segment between the prefix and the
	/// situation: Generic, InvalidFormat and InvalidSignature. The attribute keys below put the
	/// situation straight after the prefix instead, so both spellings must be written out in full
	/// wherever these keys are compared or looked up.
	/// </summary>
	public const string BasicPkcs10Validator_Error_Generic = "BasicPkcs10Validator_Error_Generic";
	public const string BasicPkcs10Validator_Error_InvalidFormat = "BasicPkcs10Validator_Error_InvalidFormat";
	public const string BasicPkcs10Validator_Error_InvalidSignature = "BasicPkcs10Validator_Error_InvalidSignature";
	/// <summary>
	/// Ten birth-number keys. Situations such as 000EndForbidden and 9Or10CharsAllowedOnly begin
	/// with digits, which compiles only because they follow the prefix and an underscore; a member
	/// named 000EndForbidden on its own would not be a legal C# identifier. The digits are plain
	/// text of the key, and the class does no checking with them.
	/// </summary>
	public const string BirthNumberOrDayAttribute_000EndForbidden = "BirthNumberOrDayAttribute_000EndForbidden";
	public const string BirthNumberOrDayAttribute_9Or10CharsAllowedOnly = "BirthNumberOrDayAttribute_9Or10CharsAllowedOnly";
	public const string BirthNumberOrDayAttribute_BirthDateFuture = "BirthNumberOrDayAttribute_BirthDateFuture";
	public const string BirthNumberOrDayAttribute_BirthDateWrongFormat = "BirthNumberOrDayAttribute_BirthDateWrongFormat";
	/// <summary>
	/// Each attribute prefix in this class carries its own FieldIsRequired key, as CinAttribute,
	/// CityAttribute, EmailAttribute and others do further down. The same situation therefore maps
	/// to a distinct key text per field, and one shared required-field message would need a new
	/// member rather than an edit to these.
	/// </summary>
	public const string BirthNumberOrDayAttribute_FieldIsRequired = "BirthNumberOrDayAttribute_FieldIsRequired";
	public const string BirthNumberOrDayAttribute_InvalidDate = "BirthNumberOrDayAttribute_InvalidDate";
	public const string BirthNumberOrDayAttribute_InvalidDay = "BirthNumberOrDayAttribute_InvalidDay";
	public const string BirthNumberOrDayAttribute_InvalidMonth = "BirthNumberOrDayAttribute_InvalidMonth";
	/// <summary>
	/// NumNotDivisibleBy11 is one of the ten BirthNumberOrDayAttribute keys. The number in its
	/// identifier is part of the key text only; no arithmetic or threshold is defined by this
	/// class.
	/// </summary>
	public const string BirthNumberOrDayAttribute_NumNotDivisibleBy11 = "BirthNumberOrDayAttribute_NumNotDivisibleBy11";
	public const string BirthNumberOrDayAttribute_YearInFuture = "BirthNumberOrDayAttribute_YearInFuture";
	/// <summary>
	/// Button captions use two prefixes here, Btn_ for Btn_Repeat and Button_ for GoBack and
	/// GoNext, and DialogBtn_ and LoginScreen_Btn follow further down. A search or filter on the
	/// text "Button_" finds only the two Button_ keys, not Btn_Repeat or the others.
	/// </summary>
	public const string Btn_Repeat = "Btn_Repeat";
	public const string Button_GoBack = "Button_GoBack";
	public const string Button_GoNext = "Button_GoNext";
	/// <summary>
	/// Cancel is one of several keys with no prefix at all, along with Error, OK, Search, Dot,
	/// NotFound, PleaseWait, IUnderstand, CommonName and WithoutVat. Their values are the bare
	/// words, so a lookup keyed by one of them has no view or method segment to tell callers apart.
	/// </summary>
	public const string Cancel = "Cancel";
	/// <summary>
	/// CancelProcessing_Error stands apart from CaProcessingView_CancelProcessing_Button and
	/// CaProcessingViewModel_CancelProcessingAsync_CancelWaitDlgMsg. The three share the words
	/// CancelProcessing but live under different prefixes, so each is a separate key with its own
	/// text.
	/// </summary>
	public const string CancelProcessing_Error = "CancelProcessing_Error";
	/// <summary>
	/// Thirteen CaProcessingView keys: buttons, an operator error message, a processing caption, an
	/// unknown-error text and eight TreePart entries. The TreePart keys come in a fixed set of
	/// names, and only code that holds a matching member can reach each one.
	/// </summary>
	public const string CaProcessingView_CancelProcessing_Button = "CaProcessingView_CancelProcessing_Button";
	public const string CaProcessingView_Error_OperatorMessage = "CaProcessingView_Error_OperatorMessage";
	public const string CaProcessingView_OriginalData_Button = "CaProcessingView_OriginalData_Button";
	public const string CaProcessingView_ProcessingOnCa = "CaProcessingView_ProcessingOnCa";
	/// <summary>
	/// The eight TreePart keys run from AcceptPayment to WaitForMpsv. CertificateIssued alone is
	/// split three ways by the suffixes _Active, _Completed and _Rejected. Choosing among those
	/// three happens wherever the keys are used, since this class holds no state and no selection
	/// logic.
	/// </summary>
	public const string CaProcessingView_TreePart_AcceptPayment = "CaProcessingView_TreePart_AcceptPayment";
	public const string CaProcessingView_TreePart_AcceptRequest = "CaProcessingView_TreePart_AcceptRequest";
	public const string CaProcessingView_TreePart_CertificateIssued_Active = "CaProcessingView_TreePart_CertificateIssued_Active";
	public const string CaProcessingView_TreePart_CertificateIssued_Completed = "CaProcessingView_TreePart_CertificateIssued_Completed";
	public const string CaProcessingView_TreePart_CertificateIssued_Rejected = "CaProcessingView_TreePart_CertificateIssued_Rejected";
	public const string CaProcessingView_TreePart_OperatorCheck = "CaProcessingView_TreePart_OperatorCheck";
	public const string CaProcessingView_TreePart_SendRequest = "CaProcessingView_TreePart_SendRequest";
	public const string CaProcessingView_TreePart_WaitForMpsv = "CaProcessingView_TreePart_WaitForMpsv";
	public const string CaProcessingView_UnknownError = "CaProcessingView_UnknownError";
	/// <summary>
	/// The only key under the CaProcessingViewModel prefix. Its method segment,
	/// CancelProcessingAsync, ties it by name to that view model, but the text carries no link that
	/// the compiler checks.
	/// </summary>
	public const string CaProcessingViewModel_CancelProcessingAsync_CancelWaitDlgMsg = "CaProcessingViewModel_CancelProcessingAsync_CancelWaitDlgMsg";
	/// <summary>
	/// Fifteen RenewalRequest billing keys. The fifteen Simple_Renewal_ keys further down end in
	/// the same fifteen suffixes, Q_ES__PSD2_CZ through S_TW, so for this set
	/// "CertificateBillingType_RenewalRequest_" + suffix and
	/// "CertificateBillingType_Simple_Renewal_" + suffix both name existing keys. The suffixes
	/// differ from the Request_ set: __RS, WEBL, S_AN, S_HH, S_SS, SSL and U_ suffixes have no
	/// RenewalRequest_ key.
	/// </summary>
	public const string CertificateBillingType_RenewalRequest_Q_ES__PSD2_CZ = "CertificateBillingType_RenewalRequest_Q_ES__PSD2_CZ";
	public const string CertificateBillingType_RenewalRequest_Q_ES_CZ = "CertificateBillingType_RenewalRequest_Q_ES_CZ";
	public const string CertificateBillingType_RenewalRequest_Q_ES_SK = "CertificateBillingType_RenewalRequest_Q_ES_SK";
	public const string CertificateBillingType_RenewalRequest_Q_MA_SK = "CertificateBillingType_RenewalRequest_Q_MA_SK";
	public const string CertificateBillingType_RenewalRequest_Q_PE_CZ = "CertificateBillingType_RenewalRequest_Q_PE_CZ";
	public const string CertificateBillingType_RenewalRequest_Q_PE_SK = "CertificateBillingType_RenewalRequest_Q_PE_SK";
	public const string CertificateBillingType_RenewalRequest_Q_SS_CZ = "CertificateBillingType_RenewalRequest_Q_SS_CZ";
	public const string CertificateBillingType_RenewalRequest_Q_TW_CZ = "CertificateBillingType_RenewalRequest_Q_TW_CZ";
	public const string CertificateBillingType_RenewalRequest_Q_TW_SK = "CertificateBillingType_RenewalRequest_Q_TW_SK";
	public const string CertificateBillingType_RenewalRequest_QS_SE_CZ = "CertificateBillingType_RenewalRequest_QS_SE_CZ";
	public const string CertificateBillingType_RenewalRequest_S_EID = "CertificateBillingType_RenewalRequest_S_EID";
	public const string CertificateBillingType_RenewalRequest_S_ES = "CertificateBillingType_RenewalRequest_S_ES";
	public const string CertificateBillingType_RenewalRequest_S_PE = "CertificateBillingType_RenewalRequest_S_PE";
	public const string CertificateBillingType_RenewalRequest_S_SE = "CertificateBillingType_RenewalRequest_S_SE";
	public const string CertificateBillingType_RenewalRequest_S_TW = "CertificateBillingType_RenewalRequest_S_TW";
	/// <summary>
	/// Twenty-eight Request_ billing keys, sixteen starting with Q or QS and twelve with S_ or U_.
	/// Each of the twenty-eight suffixes also appears under Simple_, so
	/// "CertificateBillingType_Simple_" + a Request suffix yields an existing key. A double
	/// underscore, as in Q_ES__PSD2_CZ, is part of the text; spelling it with one underscore gives
	/// a different key that is not defined.
	/// </summary>
	public const string CertificateBillingType_Request_Q_ES__PSD2_CZ = "CertificateBillingType_Request_Q_ES__PSD2_CZ";
	public const string CertificateBillingType_Request_Q_ES__RS_CZ = "CertificateBillingType_Request_Q_ES__RS_CZ";
	public const string CertificateBillingType_Request_Q_ES_CZ = "CertificateBillingType_Request_Q_ES_CZ";
	public const string CertificateBillingType_Request_Q_ES_SK = "CertificateBillingType_Request_Q_ES_SK";
	public const string CertificateBillingType_Request_Q_MA__RS_SK = "CertificateBillingType_Request_Q_MA__RS_SK";
	public const string CertificateBillingType_Request_Q_MA_SK = "CertificateBillingType_Request_Q_MA_SK";
	public const string CertificateBillingType_Request_Q_PE__RS_CZ = "CertificateBillingType_Request_Q_PE__RS_CZ";
	public const string CertificateBillingType_Request_Q_PE__RS_SK = "CertificateBillingType_Request_Q_PE__RS_SK";
	public const string CertificateBillingType_Request_Q_PE_CZ = "CertificateBillingType_Request_Q_PE_CZ";
	public const string CertificateBillingType_Request_Q_PE_SK = "CertificateBillingType_Request_Q_PE_SK";
	public const string CertificateBillingType_Request_Q_SS_CZ = "CertificateBillingType_Request_Q_SS_CZ";
	public const string CertificateBillingType_Request_Q_TW_CZ = "CertificateBillingType_Request_Q_TW_CZ";
	public const string CertificateBillingType_Request_Q_TW_SK = "CertificateBillingType_Request_Q_TW_SK";
	/// <summary>
	/// The two WEBL keys here, with and without __PSD2, exist under Request_ and Simple_ only.
	/// Building a RenewalRequest_ or Simple_Renewal_ key from either suffix gives text with no
	/// member in this class.
	/// </summary>
	public const string CertificateBillingType_Request_Q_WEBL__PSD2_CZ = "CertificateBillingType_Request_Q_WEBL__PSD2_CZ";
	public const string CertificateBillingType_Request_Q_WEBL_CZ = "CertificateBillingType_Request_Q_WEBL_CZ";
	public const string CertificateBillingType_Request_QS_SE_CZ = "CertificateBillingType_Request_QS_SE_CZ";
	public const string CertificateBillingType_Request_S_AN = "CertificateBillingType_Request_S_AN";
	public const string CertificateBillingType_Request_S_EID = "CertificateBillingType_Request_S_EID";
	public const string CertificateBillingType_Request_S_ES = "CertificateBillingType_Request_S_ES";
	public const string CertificateBillingType_Request_S_HH = "CertificateBillingType_Request_S_HH";
	public const string CertificateBillingType_Request_S_PE = "CertificateBillingType_Request_S_PE";
	public const string CertificateBillingType_Request_S_SE = "CertificateBillingType_Request_S_SE";
	public const string CertificateBillingType_Request_S_SS = "CertificateBillingType_Request_S_SS";
	public const string CertificateBillingType_Request_S_SSL_DV = "CertificateBillingType_Request_S_SSL_DV";
	public const string CertificateBillingType_Request_S_SSL_SV = "CertificateBillingType_Request_S_SSL_SV";
	public const string CertificateBillingType_Request_S_TW = "CertificateBillingType_Request_S_TW";
	/// <summary>
	/// The two U_ suffixes, OCSP and TSA, close the Request_ group, and both reappear under
	/// Simple_. The uppercase segments are kept as written; a key built with lowercase letters,
	/// such as "..._U_ocsp", matches nothing here.
	/// </summary>
	public const string CertificateBillingType_Request_U_OCSP = "CertificateBillingType_Request_U_OCSP";
	public const string CertificateBillingType_Request_U_TSA = "CertificateBillingType_Request_U_TSA";
	/// <summary>
	/// The value ends in an underscore, so appending a suffix gives another key of this class. For
	/// example, "CertificateBillingType_Simple_" + "S_ES" is exactly the text of
	/// CertificateBillingType_Simple_S_ES, and the same prefix + "Unknown" gives
	/// CertificateBillingType_Simple_Unknown. Appending an empty string returns this key itself,
	/// which also exists as a member.
	/// </summary>
	public const string CertificateBillingType_Simple_ = "CertificateBillingType_Simple_";
	/// <summary>
	/// Sixteen Simple_ keys for the Q and QS suffixes, the same sixteen as the Request_ Q keys
	/// above. This keeps the Request_ and Simple_ groups aligned one for one, so adding a Request_
	/// suffix needs a matching Simple_ member for the prefix swap to keep working.
	/// </summary>
	public const string CertificateBillingType_Simple_Q_ES__PSD2_CZ = "CertificateBillingType_Simple_Q_ES__PSD2_CZ";
	public const string CertificateBillingType_Simple_Q_ES__RS_CZ = "CertificateBillingType_Simple_Q_ES__RS_CZ";
	public const string CertificateBillingType_Simple_Q_ES_CZ = "CertificateBillingType_Simple_Q_ES_CZ";
	public const string CertificateBillingType_Simple_Q_ES_SK = "CertificateBillingType_Simple_Q_ES_SK";
	public const string CertificateBillingType_Simple_Q_MA__RS_SK = "CertificateBillingType_Simple_Q_MA__RS_SK";
	public const string CertificateBillingType_Simple_Q_MA_SK = "CertificateBillingType_Simple_Q_MA_SK";
	public const string CertificateBillingType_Simple_Q_PE__RS_CZ = "CertificateBillingType_Simple_Q_PE__RS_CZ";
	public const string CertificateBillingType_Simple_Q_PE__RS_SK = "CertificateBillingType_Simple_Q_PE__RS_SK";
	public const string CertificateBillingType_Simple_Q_PE_CZ = "CertificateBillingType_Simple_Q_PE_CZ";
	public const string CertificateBillingType_Simple_Q_PE_SK = "CertificateBillingType_Simple_Q_PE_SK";
	public const string CertificateBillingType_Simple_Q_SS_CZ = "CertificateBillingType_Simple_Q_SS_CZ";
	public const string CertificateBillingType_Simple_Q_TW_CZ = "CertificateBillingType_Simple_Q_TW_CZ";
	public const string CertificateBillingType_Simple_Q_TW_SK = "CertificateBillingType_Simple_Q_TW_SK";
	public const string CertificateBillingType_Simple_Q_WEBL__PSD2_CZ = "CertificateBillingType_Simple_Q_WEBL__PSD2_CZ";
	public const string CertificateBillingType_Simple_Q_WEBL_CZ = "CertificateBillingType_Simple_Q_WEBL_CZ";
	public const string CertificateBillingType_Simple_QS_SE_CZ = "CertificateBillingType_Simple_QS_SE_CZ";
	/// <summary>
	/// Fifteen Simple_Renewal_ keys, one for each RenewalRequest_ suffix above and no others. The
	/// word Renewal sits after Simple_ here but before Request in the RenewalRequest_ group, so the
	/// two prefixes cannot be derived from each other by inserting a single segment.
	/// </summary>
	public const string CertificateBillingType_Simple_Renewal_Q_ES__PSD2_CZ = "CertificateBillingType_Simple_Renewal_Q_ES__PSD2_CZ";
	public const string CertificateBillingType_Simple_Renewal_Q_ES_CZ = "CertificateBillingType_Simple_Renewal_Q_ES_CZ";
	public const string CertificateBillingType_Simple_Renewal_Q_ES_SK = "CertificateBillingType_Simple_Renewal_Q_ES_SK";
	public const string CertificateBillingType_Simple_Renewal_Q_MA_SK = "CertificateBillingType_Simple_Renewal_Q_MA_SK";
	public const string CertificateBillingType_Simple_Renewal_Q_PE_CZ = "CertificateBillingType_Simple_Renewal_Q_PE_CZ";
	public const string CertificateBillingType_Simple_Renewal_Q_PE_SK = "CertificateBillingType_Simple_Renewal_Q_PE_SK";
	public const string CertificateBillingType_Simple_Renewal_Q_SS_CZ = "CertificateBillingType_Simple_Renewal_Q_SS_CZ";
	public const string CertificateBillingType_Simple_Renewal_Q_TW_CZ = "CertificateBillingType_Simple_Renewal_Q_TW_CZ";
	public const string CertificateBillingType_Simple_Renewal_Q_TW_SK = "CertificateBillingType_Simple_Renewal_Q_TW_SK";
	public const string CertificateBillingType_Simple_Renewal_QS_SE_CZ = "CertificateBillingType_Simple_Renewal_QS_SE_CZ";
	public const string CertificateBillingType_Simple_Renewal_S_EID = "CertificateBillingType_Simple_Renewal_S_EID";
	public const string CertificateBillingType_Simple_Renewal_S_ES = "CertificateBillingType_Simple_Renewal_S_ES";
	public const string CertificateBillingType_Simple_Renewal_S_PE = "CertificateBillingType_Simple_Renewal_S_PE";
	public const string CertificateBillingType_Simple_Renewal_S_SE = "CertificateBillingType_Simple_Renewal_S_SE";
	public const string CertificateBillingType_Simple_Renewal_S_TW = "CertificateBillingType_Simple_Renewal_S_TW";
	/// <summary>
	/// Twelve Simple_ keys with S_ and U_ suffixes, matching the twelve Request_ keys from S_AN to
	/// U_TSA. S_SSL_DV and S_SSL_SV hold two underscores inside the suffix, so the suffix has to be
	/// appended whole rather than rebuilt from its parts.
	/// </summary>
	public const string CertificateBillingType_Simple_S_AN = "CertificateBillingType_Simple_S_AN";
	public const string CertificateBillingType_Simple_S_EID = "CertificateBillingType_Simple_S_EID";
	public const string CertificateBillingType_Simple_S_ES = "CertificateBillingType_Simple_S_ES";
	public const string CertificateBillingType_Simple_S_HH = "CertificateBillingType_Simple_S_HH";
	public const string CertificateBillingType_Simple_S_PE = "CertificateBillingType_Simple_S_PE";
	public const string CertificateBillingType_Simple_S_SE = "CertificateBillingType_Simple_S_SE";
	public const string CertificateBillingType_Simple_S_SS = "CertificateBillingType_Simple_S_SS";
	public const string CertificateBillingType_Simple_S_SSL_DV = "CertificateBillingType_Simple_S_SSL_DV";
	public const string CertificateBillingType_Simple_S_SSL_SV = "CertificateBillingType_Simple_S_SSL_SV";
	public const string CertificateBillingType_Simple_S_TW = "CertificateBillingType_Simple_S_TW";
	public const string CertificateBillingType_Simple_U_OCSP = "CertificateBillingType_Simple_U_OCSP";
	public const string CertificateBillingType_Simple_U_TSA = "CertificateBillingType_Simple_U_TSA";
	/// <summary>
	/// Simple_Unknown has no counterpart: no Request_Unknown, RenewalRequest_Unknown or
	/// Simple_Renewal_Unknown member exists. Code that falls back to an Unknown key can do so only
	/// under the Simple_ prefix.
	/// </summary>
	public const string CertificateBillingType_Simple_Unknown = "CertificateBillingType_Simple_Unknown";
	/// <summary>
	/// CertificateEmailVerification_RequestVerification lacks the ViewModel suffix that the next
	/// two keys carry, so the two prefixes differ in text and no prefix search covers all three.
	/// </summary>
	public const string CertificateEmailVerification_RequestVerification = "CertificateEmailVerification_RequestVerification";
	/// <summary>
	/// The two long keys differ by one letter: UnverifiedEmailsWarning_Special and
	/// UnverifiedEmailWarning_Special. The plural and singular forms are separate keys, and
	/// choosing between them for one or several addresses happens wherever they are used. They are
	/// also distinct from the shorter CertificateRequestValidationView_UnverifiedEmailsWarning and
	/// _UnverifiedEmailWarning keys further down.
	/// </summary>
	public const string CertificateEmailVerificationViewModel_VerifyEmailsAsync_CertificateRequestValidationView_UnverifiedEmailsWarning_Special = "CertificateEmailVerificationViewModel_VerifyEmailsAsync_CertificateRequestValidationView_UnverifiedEmailsWarning_Special";
	public const string CertificateEmailVerificationViewModel_VerifyEmailsAsync_CertificateRequestValidationView_UnverifiedEmailWarning_Special = "CertificateEmailVerificationViewModel_VerifyEmailsAsync_CertificateRequestValidationView_UnverifiedEmailWarning_Special";
	/// <summary>
	/// Twenty-eight CertificateManagementView keys, nine of them in the CertificateList group,
	/// which holds two certificate-type labels, two DaysLeft pieces and four column headers. A
	/// StartsWith test on "CertificateManagementView_CertificateList" also matches the bare
	/// CertificateList key, since its text is the shared prefix itself.
	/// </summary>
	public const string CertificateManagementView_CertificateList = "CertificateManagementView_CertificateList";
	public const string CertificateManagementView_CertificateList_CertType_Commercial = "CertificateManagementView_CertificateList_CertType_Commercial";
	public const string CertificateManagementView_CertificateList_CertType_Twins = "CertificateManagementView_CertificateList_CertType_Twins";
	/// <summary>
	/// DaysLeft_part1 and DaysLeft_part2 are two separate keys. Nothing in this class joins them or
	/// decides what, if anything, goes between them, so a reworded message keeps its split only if
	/// both pieces are changed together.
	/// </summary>
	public const string CertificateManagementView_CertificateList_DaysLeft_part1 = "CertificateManagementView_CertificateList_DaysLeft_part1";
	public const string CertificateManagementView_CertificateList_DaysLeft_part2 = "CertificateManagementView_CertificateList_DaysLeft_part2";
	public const string CertificateManagementView_CertificateList_Header_Name = "CertificateManagementView_CertificateList_Header_Name";
	public const string CertificateManagementView_CertificateList_Header_SerialNumber = "CertificateManagementView_CertificateList_Header_SerialNumber";
	public const string CertificateManagementView_CertificateList_Header_Type = "CertificateManagementView_CertificateList_Header_Type";
	public const string CertificateManagementView_CertificateList_Header_Validity = "CertificateManagementView_CertificateList_Header_Validity";
	/// <summary>
	/// This piece's text repeats "CertificateManagementView_" twice, unlike SecureStore part1 and
	/// part3. Code that builds the three names as
	/// "CertificateManagementView_CspType_Description_SecureStore_part" + n gets existing keys for
	/// n = 1 and n = 3 only; for n = 2 the built text is not in this class and only this member
	/// reaches it.
	/// </summary>
	public const string CertificateManagementView_CertificateManagementView_CspType_Description_SecureStore_part2 = "CertificateManagementView_CertificateManagementView_CspType_Description_SecureStore_part2";
	public const string CertificateManagementView_Column_SerialNumber_Content = "CertificateManagementView_Column_SerialNumber_Content";
	public const string CertificateManagementView_CspType_Description_SecureStore_part1 = "CertificateManagementView_CspType_Description_SecureStore_part1";
	public const string CertificateManagementView_CspType_Description_SecureStore_part3 = "CertificateManagementView_CspType_Description_SecureStore_part3";
	/// <summary>
	/// Only a part1 key exists for the Windows description, against three pieces for SecureStore.
	/// The two CspType subtitles and the title that follow are whole keys.
	/// </summary>
	public const string CertificateManagementView_CspType_Description_Windows_part1 = "CertificateManagementView_CspType_Description_Windows_part1";
	public const string CertificateManagementView_CspType_Subtitle_SecureStore = "CertificateManagementView_CspType_Subtitle_SecureStore";
	public const string CertificateManagementView_CspType_Subtitle_Windows = "CertificateManagementView_CspType_Subtitle_Windows";
	public const string CertificateManagementView_CspType_Title = "CertificateManagementView_CspType_Title";
	/// <summary>
	/// NoOpraCertificatesFound is the only Error_ key under this prefix. The Login, LoginAlert and
	/// Logout tooltips after it follow the class's usual order by text, with "LoginAlert" placed
	/// after "Login_Tooltip" because "_" sorts before "A" in an ordinal comparison.
	/// </summary>
	public const string CertificateManagementView_Error_NoOpraCertificatesFound = "CertificateManagementView_Error_NoOpraCertificatesFound";
	public const string CertificateManagementView_Login_Tooltip = "CertificateManagementView_Login_Tooltip";
	public const string CertificateManagementView_LoginAlert = "CertificateManagementView_LoginAlert";
	public const string CertificateManagementView_Logout_Tooltip = "CertificateManagementView_Logout_Tooltip";
	public const string CertificateManagementView_PageTitle = "CertificateManagementView_PageTitle";
	public const string CertificateManagementView_RaParameters_NotLoggedInInfo = "CertificateManagementView_RaParameters_NotLoggedInInfo";
	public const string CertificateManagementView_RaParameters_RaCode = "CertificateManagementView_RaParameters_RaCode";
	public const string CertificateManagementView_RaParameters_RaLocation = "CertificateManagementView_RaParameters_RaLocation";
	public const string CertificateManagementView_RaParameters_Title = "CertificateManagementView_RaParameters_Title";
	public const string CertificateManagementView_Refresh = "CertificateManagementView_Refresh";
	public const string CertificateManagementView_Save = "CertificateManagementView_Save";
	/// <summary>
	/// Six keys for the management view model, named after four method segments,
	/// LoadCertificatesAsync, LoginAsync, TryLaunchSecureStoreAsync and Validate. The method
	/// segment is part of the key text only; the compiler does not tie it to any method, so
	/// renaming a method leaves these keys as they are.
	/// </summary>
	public const string CertificateManagementViewModel_LoadCertificatesAsync_SmartCardNotFound = "CertificateManagementViewModel_LoadCertificatesAsync_SmartCardNotFound";
	public const string CertificateManagementViewModel_LoginAsync_LoggingIn = "CertificateManagementViewModel_LoginAsync_LoggingIn";
	public const string CertificateManagementViewModel_LoginAsync_OperatorLogginIn = "CertificateManagementViewModel_LoginAsync_OperatorLogginIn";
	public const string CertificateManagementViewModel_TryLaunchSecureStoreAsync_AppNotFound = "CertificateManagementViewModel_TryLaunchSecureStoreAsync_AppNotFound";
	public const string CertificateManagementViewModel_TryLaunchSecureStoreAsync_StartFailed = "CertificateManagementViewModel_TryLaunchSecureStoreAsync_StartFailed";
	public const string CertificateManagementViewModel_Validate_RaLocationNotFilledIn_Error = "CertificateManagementViewModel_Validate_RaLocationNotFilledIn_Error";
	/// <summary>
	/// Four keys for the validation service, one for ValidateRequests and three for ValidateTwins:
	/// too few requests, too many, and a slave request of the wrong kind. All four end in the word
	/// Error except InvalidMasterRequestType, so a filter on the suffix "Error" misses that one.
	/// </summary>
	public const string CertificateRequestValidationService_ValidateRequests_InvalidMasterRequestType = "CertificateRequestValidationService_ValidateRequests_InvalidMasterRequestType";
	public const string CertificateRequestValidationService_ValidateTwins_NotEnoughRequestsError = "CertificateRequestValidationService_ValidateTwins_NotEnoughRequestsError";
	public const string CertificateRequestValidationService_ValidateTwins_SlaveRequestNotTwinsError = "CertificateRequestValidationService_ValidateTwins_SlaveRequestNotTwinsError";
	public const string CertificateRequestValidationService_ValidateTwins_TooManyRequestsError = "CertificateRequestValidationService_ValidateTwins_TooManyRequestsError";
	/// <summary>
	/// Eighteen keys for the request validation view, covering buttons, headers, e-mail
	/// verification texts and request-format headers. EmailForVerification and
	/// EmailsForVerification, like the two UnverifiedEmail warnings at the end of the group, come
	/// as singular and plural pairs that are separate keys.
	/// </summary>
	public const string CertificateRequestValidationView_CannotIssueCertificate_NotEnoughTraining = "CertificateRequestValidationView_CannotIssueCertificate_NotEnoughTraining";
	public const string CertificateRequestValidationView_CloseButton = "CertificateRequestValidationView_CloseButton";
	public const string CertificateRequestValidationView_ContinueButton = "CertificateRequestValidationView_ContinueButton";
	public const string CertificateRequestValidationView_DataAreCorrect = "CertificateRequestValidationView_DataAreCorrect";
	public const string CertificateRequestValidationView_EmailForVerification = "CertificateRequestValidationView_EmailForVerification";
	public const string CertificateRequestValidationView_EmailsForVerification = "CertificateRequestValidationView_EmailsForVerification";
	public const string CertificateRequestValidationView_Header = "CertificateRequestValidationView_Header";
	/// <summary>
	/// MnadateRequest_DataAreWrong is written as it stands in both identifier and value. A key
	/// assembled from another spelling of that segment would not match it, so it must be reached
	/// through this member.
	/// </summary>
	public const string CertificateRequestValidationView_MnadateRequest_DataAreWrong = "CertificateRequestValidationView_MnadateRequest_DataAreWrong";
	public const string CertificateRequestValidationView_MustVerifyEmailAddressesToContinue = "CertificateRequestValidationView_MustVerifyEmailAddressesToContinue";
	public const string CertificateRequestValidationView_PrivateKeyStorage = "CertificateRequestValidationView_PrivateKeyStorage";
	/// <summary>
	/// Three RequestFormat*Header keys, for ASN1, PEM and Text, sit around RequestFormatsHeader,
	/// whose plural makes it a fourth, separate key. A StartsWith test on
	/// "CertificateRequestValidationView_RequestFormat" matches all four values, so telling the
	/// group header from the format headers needs a full comparison.
	/// </summary>
	public const string CertificateRequestValidationView_RequestFormatASN1Header = "CertificateRequestValidationView_RequestFormatASN1Header";
	public const string CertificateRequestValidationView_RequestFormatPEMHeader = "CertificateRequestValidationView_RequestFormatPEMHeader";
	public const string CertificateRequestValidationView_RequestFormatsHeader = "CertificateRequestValidationView_RequestFormatsHeader";
	public const string CertificateRequestValidationView_RequestFormatTextHeader = "CertificateRequestValidationView_RequestFormatTextHeader";
	public const string CertificateRequestValidationView_RequestItemsHeader = "CertificateRequestValidationView_RequestItemsHeader";
	public const string CertificateRequestValidationView_ResendEmailVerification = "CertificateRequestValidationView_ResendEmailVerification";
	public const string CertificateRequestValidationView_UnverifiedEmailsWarning = "CertificateRequestValidationView_UnverifiedEmailsWarning";
	public const string CertificateRequestValidationView_UnverifiedEmailWarning = "CertificateRequestValidationView_UnverifiedEmailWarning";
	/// <summary>
	/// Seventeen keys for the validation view model. BuildFormatString has two keys, MasterRequest
	/// and SlaveRequest, one per request role named in the ValidateTwins keys above.
	/// </summary>
	public const string CertificateRequestValidationViewModel_BuildFormatString_MasterRequest = "CertificateRequestValidationViewModel_BuildFormatString_MasterRequest";
	public const string CertificateRequestValidationViewModel_BuildFormatString_SlaveRequest = "CertificateRequestValidationViewModel_BuildFormatString_SlaveRequest";
	public const string CertificateRequestValidationViewModel_GoNextAsync_KeyStorageDlgTitle = "CertificateRequestValidationViewModel_GoNextAsync_KeyStorageDlgTitle";
	public const string CertificateRequestValidationViewModel_GoNextAsync_NoQscdDeviceSelected = "CertificateRequestValidationViewModel_GoNextAsync_NoQscdDeviceSelected";
	public const string CertificateRequestValidationViewModel_GoNextAsync_WithoutQscdSelected = "CertificateRequestValidationViewModel_GoNextAsync_WithoutQscdSelected";
	/// <summary>
	/// The two Checking keys sit after the GoNextAsync keys rather than before them. Placement has
	/// no effect: members are found by name and values by exact text, so reordering this class
	/// changes nothing for callers.
	/// </summary>
	public const string CertificateRequestValidationViewModel_CheckingMultipleEmailsVerifications = "CertificateRequestValidationViewModel_CheckingMultipleEmailsVerifications";
	public const string CertificateRequestValidationViewModel_CheckingSingleEmailVerification = "CertificateRequestValidationViewModel_CheckingSingleEmailVerification";
	public const string CertificateRequestValidationViewModel_InitAsync_ErrorWhileVerifyingEmails = "CertificateRequestValidationViewModel_InitAsync_ErrorWhileVerifyingEmails";
	public const string CertificateRequestValidationViewModel_InitAsync_ParsingRequestData = "CertificateRequestValidationViewModel_InitAsync_ParsingRequestData";
	/// <summary>
	/// The InitAsync keys name four situations, an e-mail verification error, parsing, requesting a
	/// CA request id and validating. Each is its own message key, and this class does not fix the
	/// order in which they are shown.
	/// </summary>
	public const string CertificateRequestValidationViewModel_InitAsync_RequestingCaRequestId = "CertificateRequestValidationViewModel_InitAsync_RequestingCaRequestId";
	public const string CertificateRequestValidationViewModel_InitAsync_ValidatingRequest = "CertificateRequestValidationViewModel_InitAsync_ValidatingRequest";
	/// <summary>
	/// InitQscdSection_NoStorage is the only key for that method segment. The SendMultiple and
	/// SendSignle keys after it drop the method segment altogether, so not every key under a
	/// view-model prefix carries one.
	/// </summary>
	public const string CertificateRequestValidationViewModel_InitQscdSection_NoStorage = "CertificateRequestValidationViewModel_InitQscdSection_NoStorage";
	public const string CertificateRequestValidationViewModel_SendMultipleEmailsVerifications = "CertificateRequestValidationViewModel_SendMultipleEmailsVerifications";
	public const string CertificateRequestValidationViewModel_SendSignleEmailVerification = "CertificateRequestValidationViewModel_SendSignleEmailVerification";
	public const string CertificateRequestValidationViewModel_UnexpectedErrorInBackgroundCheckingForEmailVerifications = "CertificateRequestValidationViewModel_UnexpectedErrorInBackgroundCheckingForEmailVerifications";
	public const string CertificateRequestValidationViewModel_ValidateAllRequests_InternalErrorTitle = "CertificateRequestValidationViewModel_ValidateAllRequests_InternalErrorTitle";
	public const string CertificateRequestValidationViewModel_WaitDialog_Message = "CertificateRequestValidationViewModel_WaitDialog_Message";
	/// <summary>
	/// A single title key for the get-certificate step of revocation.
	/// CertificateRevocationView_Title further down is a different key, though both end in _Title.
	/// </summary>
	public const string CertificateRevocationGetCertificateView_Title = "CertificateRevocationGetCertificateView_Title";
	/// <summary>
	/// Six keys for the revocation info view, three of them ending in Items for the certificate,
	/// issuer and revocation-info sections. RevokeCertificate here and the view model's
	/// RevokeCertificateAsync keys below share words but not key text.
	/// </summary>
	public const string CertificateRevocationInfoView_CertificateIssuerItems = "CertificateRevocationInfoView_CertificateIssuerItems";
	public const string CertificateRevocationInfoView_CertificateItems = "CertificateRevocationInfoView_CertificateItems";
	public const string CertificateRevocationInfoView_RevocationInfoItems = "CertificateRevocationInfoView_RevocationInfoItems";
	public const string CertificateRevocationInfoView_RevocationPasswordNotSet = "CertificateRevocationInfoView_RevocationPasswordNotSet";
	public const string CertificateRevocationInfoView_RevokeCertificate = "CertificateRevocationInfoView_RevokeCertificate";
	public const string CertificateRevocationInfoView_Warning = "CertificateRevocationInfoView_Warning";
	/// <summary>
	/// Six keys for the revocation info view model. CertificateRevoked exists whole and also as
	/// _part1 and _part2, giving three independent entries; editing the text behind the whole key
	/// changes neither piece, and the reverse holds too.
	/// </summary>
	public const string CertificateRevocationInfoViewModel_Init_CertificateValidity = "CertificateRevocationInfoViewModel_Init_CertificateValidity";
	public const string CertificateRevocationInfoViewModel_RevokeCertificateAsync_CertificateRevoked = "CertificateRevocationInfoViewModel_RevokeCertificateAsync_CertificateRevoked";
	public const string CertificateRevocationInfoViewModel_RevokeCertificateAsync_CertificateRevoked_part1 = "CertificateRevocationInfoViewModel_RevokeCertificateAsync_CertificateRevoked_part1";
	public const string CertificateRevocationInfoViewModel_RevokeCertificateAsync_CertificateRevoked_part2 = "CertificateRevocationInfoViewModel_RevokeCertificateAsync_CertificateRevoked_part2";
	public const string CertificateRevocationInfoViewModel_RevokeCertificateAsync_RevocationError = "CertificateRevocationInfoViewModel_RevokeCertificateAsync_RevocationError";
	public const string CertificateRevocationInfoViewModel_RevokeCertificateAsync_RevokingCertificate = "CertificateRevocationInfoViewModel_RevokeCertificateAsync_RevokingCertificate";
	/// <summary>
	/// Six revocation-reason keys, NotSpecified among them. This class maps no enum or code to
	/// them, so any code turning a reason value into one of these keys must spell the suffix
	/// exactly, for example "CertificateRevocationReason_" + "KeyCompromised".
	/// </summary>
	public const string CertificateRevocationReason_CertWasReplaced = "CertificateRevocationReason_CertWasReplaced";
	public const string CertificateRevocationReason_EndOfUsing = "CertificateRevocationReason_EndOfUsing";
	public const string CertificateRevocationReason_KeyCompromised = "CertificateRevocationReason_KeyCompromised";
	public const string CertificateRevocationReason_NotSpecified = "CertificateRevocationReason_NotSpecified";
	public const string CertificateRevocationReason_PermissionRevoked = "CertificateRevocationReason_PermissionRevoked";
	public const string CertificateRevocationReason_UserDataChanged = "CertificateRevocationReason_UserDataChanged";
	/// <summary>
	/// Eleven keys for the revocation view. CertificateType is a key here and also the start of
	/// CertificateType_Commercial and CertificateType_Qualified, so a StartsWith test on
	/// "CertificateRevocationView_CertificateType" matches three values. These are distinct from
	/// the CertificateType_ group further down.
	/// </summary>
	public const string CertificateRevocationView_CertificateSerialNumberNotFound = "CertificateRevocationView_CertificateSerialNumberNotFound";
	public const string CertificateRevocationView_CertificateType = "CertificateRevocationView_CertificateType";
	public const string CertificateRevocationView_CertificateType_Commercial = "CertificateRevocationView_CertificateType_Commercial";
	public const string CertificateRevocationView_CertificateType_Qualified = "CertificateRevocationView_CertificateType_Qualified";
	public const string CertificateRevocationView_GetCertificateBtnText = "CertificateRevocationView_GetCertificateBtnText";
	public const string CertificateRevocationView_PasswordForRevocation = "CertificateRevocationView_PasswordForRevocation";
	public const string CertificateRevocationView_ProtocolLanguage = "CertificateRevocationView_ProtocolLanguage";
	public const string CertificateRevocationView_RevocationReason = "CertificateRevocationView_RevocationReason";
	public const string CertificateRevocationView_SerialNumber = "CertificateRevocationView_SerialNumber";
	public const string CertificateRevocationView_Title = "CertificateRevocationView_Title";
	public const string CertificateRevocationView_WarningText = "CertificateRevocationView_WarningText";
	/// <summary>
	/// Seven keys for the revocation view model. CertificateNotFound is split into part1, part2 and
	/// part3 with no whole key, unlike CertificateRevoked above, so showing that message requires
	/// looking up all three pieces.
	/// </summary>
	public const string CertificateRevocationViewModel_GetCertificateAsync_CertificateIsNotTimeValid = "CertificateRevocationViewModel_GetCertificateAsync_CertificateIsNotTimeValid";
	public const string CertificateRevocationViewModel_GetCertificateAsync_CertificateNotFound_part1 = "CertificateRevocationViewModel_GetCertificateAsync_CertificateNotFound_part1";
	public const string CertificateRevocationViewModel_GetCertificateAsync_CertificateNotFound_part2 = "CertificateRevocationViewModel_GetCertificateAsync_CertificateNotFound_part2";
	public const string CertificateRevocationViewModel_GetCertificateAsync_CertificateNotFound_part3 = "CertificateRevocationViewModel_GetCertificateAsync_CertificateNotFound_part3";
	public const string CertificateRevocationViewModel_GetCertificateAsync_DownloadingCertificateDetails = "CertificateRevocationViewModel_GetCertificateAsync_DownloadingCertificateDetails";
	public const string CertificateRevocationViewModel_GetCertificateAsync_ValueHasInvalidFormat = "CertificateRevocationViewModel_GetCertificateAsync_ValueHasInvalidFormat";
	/// <summary>
	/// GetErrors_SerialNumberCannotBeEmpty is separate from SerialNumber_FieldIsRequired and
	/// SerialNumber_InvalidFormat further down. All three speak of a serial number, but each is its
	/// own key and changing one leaves the others unchanged.
	/// </summary>
	public const string CertificateRevocationViewModel_GetErrors_SerialNumberCannotBeEmpty = "CertificateRevocationViewModel_GetErrors_SerialNumberCannotBeEmpty";
	/// <summary>
	/// Five certificate-type keys: Commercial, Commercial_CA, Qualified, Qualified_CA and Twins.
	/// There is no Twins_CA member. A StartsWith test on "CertificateType_Commercial" matches two
	/// values, so an exact comparison is needed to tell a type from its _CA form.
	/// </summary>
	public const string CertificateType_Commercial = "CertificateType_Commercial";
	public const string CertificateType_Commercial_CA = "CertificateType_Commercial_CA";
	public const string CertificateType_Qualified = "CertificateType_Qualified";
	public const string CertificateType_Qualified_CA = "CertificateType_Qualified_CA";
	public const string CertificateType_Twins = "CertificateType_Twins";
	/// <summary>
	/// Five CIN validation keys. Long and NeedToBe8Length both concern length but are separate
	/// keys, and OnlyDigits here is distinct from OnlyDigitsAttribute_OnlyDigits further down,
	/// though the situation word is the same.
	/// </summary>
	public const string CinAttribute_FieldIsRequired = "CinAttribute_FieldIsRequired";
	public const string CinAttribute_InvalidValue = "CinAttribute_InvalidValue";
	public const string CinAttribute_Long = "CinAttribute_Long";
	public const string CinAttribute_NeedToBe8Length = "CinAttribute_NeedToBe8Length";
	public const string CinAttribute_OnlyDigits = "CinAttribute_OnlyDigits";
	/// <summary>
	/// Two city keys, FieldIsRequired and Long, the same two-key pattern used by several other
	/// attribute prefixes such as FirstNameAttribute and LastNameAttribute.
	/// RequestView_FillData_City and SelectApplicantDataSetView_City are separate label keys.
	/// </summary>
	public const string CityAttribute_FieldIsRequired = "CityAttribute_FieldIsRequired";
	public const string CityAttribute_Long = "CityAttribute_Long";
	/// <summary>
	/// A single title key for the client-certificate screen. RequestScreen_ClientsCertificate
	/// further down spells "Clients" differently and lives under another prefix, so the two are
	/// unrelated keys.
	/// </summary>
	public const string ClientCertificateScreen_Title = "ClientCertificateScreen_Title";
	/// <summary>
	/// CommonName has no prefix. SelectCertificateForRenewalDialogContent_CommonName_Header and
	/// SelectRequestFromCardDialogContent_Item_SubjectCN further down are separate keys.
	/// </summary>
	public const string CommonName = "CommonName";
	/// <summary>
	/// Two keys for the communication-language attribute. They are separate from the Language_
	/// value keys and from FillApplicantDataView_CommunicationLanguage, which names the field
	/// rather than a validation result.
	/// </summary>
	public const string CommunicationLanguageAttribute_FieldIsRequired = "CommunicationLanguageAttribute_FieldIsRequired";
	public const string CommunicationLanguageAttribute_Long = "CommunicationLanguageAttribute_Long";
	/// <summary>
	/// Eleven completion-view keys. WarningText_Part1 and WarningText_Part2 use a capital P, unlike
	/// the _part1 keys elsewhere; an ordinal comparison is case-sensitive, so
	/// "CompletionView_WarningText_part1" would not match.
	/// </summary>
	public const string CompletionView_AgreementText = "CompletionView_AgreementText";
	public const string CompletionView_CloseRequest = "CompletionView_CloseRequest";
	public const string CompletionView_CopyCount = "CompletionView_CopyCount";
	public const string CompletionView_DocumentLanguage = "CompletionView_DocumentLanguage";
	public const string CompletionView_Header = "CompletionView_Header";
	public const string CompletionView_Invoice = "CompletionView_Invoice";
	public const string CompletionView_Print = "CompletionView_Print";
	public const string CompletionView_Save = "CompletionView_Save";
	public const string CompletionView_Sign = "CompletionView_Sign";
	public const string CompletionView_WarningText_Part1 = "CompletionView_WarningText_Part1";
	public const string CompletionView_WarningText_Part2 = "CompletionView_WarningText_Part2";
	/// <summary>
	/// Twenty-seven completion view-model keys, the largest run being seven
	/// DetectClientCertificateAsync keys. The AgreementNotFound_Error and InvoiceNotFound_Error
	/// keys put Error last, while CloseRequest_Failed uses Failed, so no single suffix marks every
	/// failure text in this group.
	/// </summary>
	public const string CompletionViewModel_AgreementNotFound_Error = "CompletionViewModel_AgreementNotFound_Error";
	public const string CompletionViewModel_CloseRequest_Failed = "CompletionViewModel_CloseRequest_Failed";
	public const string CompletionViewModel_CloseRequestAsync_DialogMessage = "CompletionViewModel_CloseRequestAsync_DialogMessage";
	public const string CompletionViewModel_CloseRequestAsync_DialogTitle = "CompletionViewModel_CloseRequestAsync_DialogTitle";
	/// <summary>
	/// Seven DetectClientCertificateAsync keys covering an empty card, a missing card, a software
	/// key, a missing certificate, an unavailable issued certificate, no smart card found and the
	/// searching message. CardNotFound and NoSmartCardFound are distinct keys with distinct text.
	/// </summary>
	public const string CompletionViewModel_DetectClientCertificateAsync_CardIsEmpty = "CompletionViewModel_DetectClientCertificateAsync_CardIsEmpty";
	public const string CompletionViewModel_DetectClientCertificateAsync_CardNotFound = "CompletionViewModel_DetectClientCertificateAsync_CardNotFound";
	public const string CompletionViewModel_DetectClientCertificateAsync_CertCannotHaveSoftwareKey = "CompletionViewModel_DetectClientCertificateAsync_CertCannotHaveSoftwareKey";
	public const string CompletionViewModel_DetectClientCertificateAsync_CertNotFound = "CompletionViewModel_DetectClientCertificateAsync_CertNotFound";
	public const string CompletionViewModel_DetectClientCertificateAsync_IssuedCertificateIsNotAvailable = "CompletionViewModel_DetectClientCertificateAsync_IssuedCertificateIsNotAvailable";
	public const string CompletionViewModel_DetectClientCertificateAsync_NoSmartCardFound = "CompletionViewModel_DetectClientCertificateAsync_NoSmartCardFound";
	public const string CompletionViewModel_DetectClientCertificateAsync_SearchingForClientCert = "CompletionViewModel_DetectClientCertificateAsync_SearchingForClientCert";
	public const string CompletionViewModel_DocumentsAreBeingDownloaded = "CompletionViewModel_DocumentsAreBeingDownloaded";
	public const string CompletionViewModel_InvoiceNotFound_Error = "CompletionViewModel_InvoiceNotFound_Error";
	public const string CompletionViewModel_PreviewTitle = "CompletionViewModel_PreviewTitle";
	public const string CompletionViewModel_PrintAgreementAsync_Error = "CompletionViewModel_PrintAgreementAsync_Error";
	public const string CompletionViewModel_PrintAgreementAsync_Printing = "CompletionViewModel_PrintAgreementAsync_Printing";
	public const string CompletionViewModel_ResetAgreementAfterDoumentLanguageChangeAsync_Failed = "CompletionViewModel_ResetAgreementAfterDoumentLanguageChangeAsync_Failed";
	public const string CompletionViewModel_SaveInvoiceAsync_DialogTitle = "CompletionViewModel_SaveInvoiceAsync_DialogTitle";
	public const string CompletionViewModel_SaveInvoiceAsync_PdfFilter = "CompletionViewModel_SaveInvoiceAsync_PdfFilter";
	/// <summary>
	/// Three method segments sit side by side here: SigAndAgreementAsync, SigAndSendAgreementAsync
	/// and SignAndSendAgreementAsync. Each key is reached only through its own member, since a key
	/// assembled from a single method name would match just one of these spellings.
	/// </summary>
	public const string CompletionViewModel_SigAndAgreementAsync_SendingAgreementOnStorage = "CompletionViewModel_SigAndAgreementAsync_SendingAgreementOnStorage";
	public const string CompletionViewModel_SigAndSendAgreementAsync_SendFailed = "CompletionViewModel_SigAndSendAgreementAsync_SendFailed";
	public const string CompletionViewModel_SigAndSendAgreementAsync_SignFailed = "CompletionViewModel_SigAndSendAgreementAsync_SignFailed";
	public const string CompletionViewModel_SigAndSendAgreementAsync_SigningAgreement = "CompletionViewModel_SigAndSendAgreementAsync_SigningAgreement";
	public const string CompletionViewModel_SignAndSendAgreementAsync_CanSignOnlyAfterConfirmedPreview = "CompletionViewModel_SignAndSendAgreementAsync_CanSignOnlyAfterConfirmedPreview";
	public const string CompletionViewModel_SignAndSendAgreementAsync_ShowPreviewFailed = "CompletionViewModel_SignAndSendAgreementAsync_ShowPreviewFailed";
	/// <summary>
	/// SuccessDialog and SuccessDialog_Part2 are the two keys here; there is no SuccessDialog_Part1
	/// member. Code that builds piece names by number gets a key for Part2 only.
	/// </summary>
	public const string CompletionViewModel_SuccessDialog = "CompletionViewModel_SuccessDialog";
	public const string CompletionViewModel_SuccessDialog_Part2 = "CompletionViewModel_SuccessDialog_Part2";
	/// <summary>
	/// A single error key for copying a request. It has no view or view-model prefix, so its text
	/// does not show where it is used.
	/// </summary>
	public const string CopyRequest_Error = "CopyRequest_Error";
	/// <summary>
	/// Two hundred and forty-eight Country_ keys: 246 with a two-letter uppercase suffix, plus
	/// Country_L and Country_NotSelected. A key built as "Country_" + code matches only if the code
	/// is uppercase; "Country_" + "cz" gives "Country_cz", which is not a member, while
	/// "Country_CZ" is.
	/// </summary>
	public const string Country_AD = "Country_AD";
	public const string Country_AE = "Country_AE";
	public const string Country_AF = "Country_AF";
	public const string Country_AG = "Country_AG";
	public const string Country_AI = "Country_AI";
	public const string Country_AL = "Country_AL";
	public const string Country_AM = "Country_AM";
	public const string Country_AO = "Country_AO";
	public const string Country_AQ = "Country_AQ";
	public const string Country_AR = "Country_AR";
	public const string Country_AS = "Country_AS";
	public const string Country_AT = "Country_AT";
	public const string Country_AU = "Country_AU";
	public const string Country_AW = "Country_AW";
	public const string Country_AX = "Country_AX";
	public const string Country_AZ = "Country_AZ";
	public const string Country_BA = "Country_BA";
	public const string Country_BB = "Country_BB";
	public const string Country_BD = "Country_BD";
	public const string Country_BE = "Country_BE";
	public const string Country_BF = "Country_BF";
	public const string Country_BG = "Country_BG";
	public const string Country_BH = "Country_BH";
	public const string Country_BI = "Country_BI";
	public const string Country_BJ = "Country_BJ";
	public const string Country_BL = "Country_BL";
	public const string Country_BM = "Country_BM";
	public const string Country_BN = "Country_BN";
	public const string Country_BO = "Country_BO";
	public const string Country_BQ = "Country_BQ";
	public const string Country_BR = "Country_BR";
	public const string Country_BS = "Country_BS";
	public const string Country_BT = "Country_BT";
	public const string Country_BV = "Country_BV";
	public const string Country_BW = "Country_BW";
	public const string Country_BY = "Country_BY";
	public const string Country_BZ = "Country_BZ";
	public const string Country_CA = "Country_CA";
	public const string Country_CC = "Country_CC";
	public const string Country_CD = "Country_CD";
	public const string Country_CF = "Country_CF";
	public const string Country_CG = "Country_CG";
	public const string Country_CI = "Country_CI";
	public const string Country_CK = "Country_CK";
	public const string Country_CL = "Country_CL";
	public const string Country_CM = "Country_CM";
	public const string Country_CN = "Country_CN";
	public const string Country_CO = "Country_CO";
	public const string Country_CR = "Country_CR";
	public const string Country_CU = "Country_CU";
	public const string Country_CV = "Country_CV";
	public const string Country_CW = "Country_CW";
	public const string Country_CX = "Country_CX";
	public const string Country_CY = "Country_CY";
	public const string Country_CZ = "Country_CZ";
	public const string Country_DE = "Country_DE";
	public const string Country_DJ = "Country_DJ";
	public const string Country_DK = "Country_DK";
	public const string Country_DM = "Country_DM";
	public const string Country_DO = "Country_DO";
	public const string Country_DZ = "Country_DZ";
	public const string Country_EC = "Country_EC";
	public const string Country_EE = "Country_EE";
	public const string Country_EG = "Country_EG";
	public const string Country_EH = "Country_EH";
	public const string Country_ER = "Country_ER";
	public const string Country_ES = "Country_ES";
	public const string Country_ET = "Country_ET";
	public const string Country_FI = "Country_FI";
	public const string Country_FJ = "Country_FJ";
	public const string Country_FK = "Country_FK";
	public const string Country_FM = "Country_FM";
	public const string Country_FO = "Country_FO";
	public const string Country_FR = "Country_FR";
	public const string Country_GA = "Country_GA";
	public const string Country_GB = "Country_GB";
	public const string Country_GD = "Country_GD";
	public const string Country_GE = "Country_GE";
	public const string Country_GF = "Country_GF";
	public const string Country_GG = "Country_GG";
	public const string Country_GH = "Country_GH";
	public const string Country_GI = "Country_GI";
	public const string Country_GL = "Country_GL";
	public const string Country_GM = "Country_GM";
	public const string Country_GN = "Country_GN";
	public const string Country_GP = "Country_GP";
	public const string Country_GQ = "Country_GQ";
	public const string Country_GR = "Country_GR";
	public const string Country_GS = "Country_GS";
	public const string Country_GT = "Country_GT";
	public const string Country_GU = "Country_GU";
	public const string Country_GW = "Country_GW";
	public const string Country_GY = "Country_GY";
	public const string Country_HK = "Country_HK";
	public const string Country_HM = "Country_HM";
	public const string Country_HN = "Country_HN";
	public const string Country_HR = "Country_HR";
	public const string Country_HT = "Country_HT";
	public const string Country_HU = "Country_HU";
	/// <summary>
	/// Country_CH sits between Country_HU and Country_ID rather than in the C entries. Position in
	/// the class has no effect: the member is reached by name and its value by exact text.
	/// </summary>
	public const string Country_CH = "Country_CH";
	public const string Country_ID = "Country_ID";
	public const string Country_IE = "Country_IE";
	public const string Country_IL = "Country_IL";
	public const string Country_IM = "Country_IM";
	public const string Country_IN = "Country_IN";
	public const string Country_IO = "Country_IO";
	public const string Country_IQ = "Country_IQ";
	public const string Country_IR = "Country_IR";
	public const string Country_IS = "Country_IS";
	public const string Country_IT = "Country_IT";
	public const string Country_JE = "Country_JE";
	public const string Country_JM = "Country_JM";
	public const string Country_JO = "Country_JO";
	public const string Country_JP = "Country_JP";
	public const string Country_KE = "Country_KE";
	public const string Country_KG = "Country_KG";
	public const string Country_KH = "Country_KH";
	public const string Country_KI = "Country_KI";
	public const string Country_KM = "Country_KM";
	public const string Country_KN = "Country_KN";
	public const string Country_KP = "Country_KP";
	public const string Country_KR = "Country_KR";
	public const string Country_KW = "Country_KW";
	public const string Country_KY = "Country_KY";
	public const string Country_KZ = "Country_KZ";
	/// <summary>
	/// Country_L has a one-letter suffix. "Country_" + any two-character code cannot produce this
	/// text, so this key is reachable only through its member or a one-character suffix.
	/// </summary>
	public const string Country_L = "Country_L";
	public const string Country_LA = "Country_LA";
	public const string Country_LB = "Country_LB";
	public const string Country_LC = "Country_LC";
	public const string Country_LI = "Country_LI";
	public const string Country_LK = "Country_LK";
	public const string Country_LS = "Country_LS";
	public const string Country_LT = "Country_LT";
	public const string Country_LU = "Country_LU";
	public const string Country_LV = "Country_LV";
	public const string Country_LY = "Country_LY";
	public const string Country_MA = "Country_MA";
	public const string Country_MC = "Country_MC";
	public const string Country_MD = "Country_MD";
	public const string Country_ME = "Country_ME";
	public const string Country_MF = "Country_MF";
	public const string Country_MG = "Country_MG";
	public const string Country_MH = "Country_MH";
	public const string Country_MK = "Country_MK";
	public const string Country_ML = "Country_ML";
	public const string Country_MM = "Country_MM";
	public const string Country_MN = "Country_MN";
	public const string Country_MO = "Country_MO";
	public const string Country_MP = "Country_MP";
	public const string Country_MQ = "Country_MQ";
	public const string Country_MR = "Country_MR";
	public const string Country_MS = "Country_MS";
	public const string Country_MT = "Country_MT";
	public const string Country_MU = "Country_MU";
	public const string Country_MV = "Country_MV";
	public const string Country_MW = "Country_MW";
	public const string Country_MX = "Country_MX";
	public const string Country_MY = "Country_MY";
	public const string Country_MZ = "Country_MZ";
	public const string Country_NA = "Country_NA";
	public const string Country_NC = "Country_NC";
	public const string Country_NE = "Country_NE";
	public const string Country_NF = "Country_NF";
	public const string Country_NG = "Country_NG";
	public const string Country_NI = "Country_NI";
	public const string Country_NL = "Country_NL";
	public const string Country_NO = "Country_NO";
	/// <summary>
	/// Country_NotSelected sits among the codes in text order, since "No" sorts between "NL" and
	/// "NP" by case-sensitive ordinal comparison. It is separate from PidIssuingCountryNotSelected,
	/// which has no underscore before NotSelected and no Country_ prefix.
	/// </summary>
	public const string Country_NotSelected = "Country_NotSelected";
	public const string Country_NP = "Country_NP";
	public const string Country_NR = "Country_NR";
	public const string Country_NU = "Country_NU";
	public const string Country_NZ = "Country_NZ";
	public const string Country_OM = "Country_OM";
	public const string Country_PA = "Country_PA";
	public const string Country_PE = "Country_PE";
	public const string Country_PF = "Country_PF";
	public const string Country_PG = "Country_PG";
	public const string Country_PH = "Country_PH";
	public const string Country_PK = "Country_PK";
	public const string Country_PL = "Country_PL";
	public const string Country_PM = "Country_PM";
	public const string Country_PN = "Country_PN";
	public const string Country_PR = "Country_PR";
	public const string Country_PS = "Country_PS";
	public const string Country_PT = "Country_PT";
	public const string Country_PW = "Country_PW";
	public const string Country_PY = "Country_PY";
	public const string Country_QA = "Country_QA";
	public const string Country_RE = "Country_RE";
	public const string Country_RO = "Country_RO";
	public const string Country_RS = "Country_RS";
	public const string Country_RU = "Country_RU";
	public const string Country_RW = "Country_RW";
	public const string Country_SA = "Country_SA";
	public const string Country_SB = "Country_SB";
	public const string Country_SC = "Country_SC";
	public const string Country_SD = "Country_SD";
	public const string Country_SE = "Country_SE";
	public const string Country_SG = "Country_SG";
	public const string Country_SH = "Country_SH";
	public const string Country_SI = "Country_SI";
	public const string Country_SJ = "Country_SJ";
	public const string Country_SK = "Country_SK";
	public const string Country_SL = "Country_SL";
	public const string Country_SM = "Country_SM";
	public const string Country_SN = "Country_SN";
	public const string Country_SO = "Country_SO";
	public const string Country_SR = "Country_SR";
	public const string Country_ST = "Country_ST";
	public const string Country_SV = "Country_SV";
	public const string Country_SX = "Country_SX";
	public const string Country_SY = "Country_SY";
	public const string Country_SZ = "Country_SZ";
	public const string Country_TC = "Country_TC";
	public const string Country_TD = "Country_TD";
	public const string Country_TF = "Country_TF";
	public const string Country_TG = "Country_TG";
	public const string Country_TH = "Country_TH";
	public const string Country_TJ = "Country_TJ";
	public const string Country_TK = "Country_TK";
	public const string Country_TM = "Country_TM";
	public const string Country_TN = "Country_TN";
	public const string Country_TO = "Country_TO";
	public const string Country_TR = "Country_TR";
	public const string Country_TT = "Country_TT";
	public const string Country_TV = "Country_TV";
	public const string Country_TW = "Country_TW";
	public const string Country_TZ = "Country_TZ";
	public const string Country_UA = "Country_UA";
	public const string Country_UG = "Country_UG";
	public const string Country_UM = "Country_UM";
	public const string Country_US = "Country_US";
	public const string Country_UY = "Country_UY";
	public const string Country_UZ = "Country_UZ";
	public const string Country_VA = "Country_VA";
	public const string Country_VC = "Country_VC";
	public const string Country_VE = "Country_VE";
	public const string Country_VG = "Country_VG";
	public const string Country_VI = "Country_VI";
	public const string Country_VN = "Country_VN";
	public const string Country_VU = "Country_VU";
	public const string Country_WF = "Country_WF";
	public const string Country_WS = "Country_WS";
	public const string Country_YE = "Country_YE";
	public const string Country_YT = "Country_YT";
	public const string Country_ZA = "Country_ZA";
	public const string Country_ZM = "Country_ZM";
	public const string Country_ZW = "Country_ZW";
	/// <summary>
	/// Two keys for the country attribute, separate from OrgCountryAttribute and
	/// PidIssuingCountryAttribute, each of which has its own FieldIsRequired and Long keys.
	/// </summary>
	public const string CountryAttribute_FieldIsRequired = "CountryAttribute_FieldIsRequired";
	public const string CountryAttribute_Long = "CountryAttribute_Long";
	/// <summary>
	/// Three keys for the create-request view: a header and two section titles.
	/// SelectApplicantDataSetView_LoadDataFromCa and the LoadRequestViewModel keys are separate,
	/// though their words overlap with LoadRequest.
	/// </summary>
	public const string CreateRequestView_Header = "CreateRequestView_Header";
	public const string CreateRequestView_Section_CreateRequest = "CreateRequestView_Section_CreateRequest";
	public const string CreateRequestView_Section_LoadRequest = "CreateRequestView_Section_LoadRequest";
	/// <summary>
	/// Four day-count keys: Days_0, Days_1, Days_LessThan5 and Days_GreaterOrEqual5. The class only
	/// names them; choosing one for a given count and formatting the number happen where the keys
	/// are used. RecapitulationViewModel_ConvertValidity_Days is a fifth, separate key.
	/// </summary>
	public const string Days_0 = "Days_0";
	public const string Days_1 = "Days_1";
	public const string Days_GreaterOrEqual5 = "Days_GreaterOrEqual5";
	public const string Days_LessThan5 = "Days_LessThan5";
	/// <summary>
	/// A key with the Debug_ prefix, the only one of its kind. Like every member it is a plain
	/// const, so its presence does not depend on the build configuration.
	/// </summary>
	public const string Debug_Bounds = "Debug_Bounds";
	/// <summary>
	/// Three dialog keys: No, Select and Yes. Yes and No also appear as
	/// RecapitulationViewModel_ConvertBool_ and QscdSpecification_ keys, and each of those is a
	/// separate key with its own text.
	/// </summary>
	public const string Dialog_No = "Dialog_No";
	public const string Dialog_Select = "Dialog_Select";
	public const string Dialog_Yes = "Dialog_Yes";
	/// <summary>
	/// DialogBtn_Understand and IUnderstand further down are two keys for similar wording. Neither
	/// refers to the other, so changing one caption leaves the other as it is.
	/// </summary>
	public const string DialogBtn_Understand = "DialogBtn_Understand";
	public const string DialogTitle_Informace = "DialogTitle_Informace";
	/// <summary>
	/// Three document-preview dialog keys: a confirm-info message, a print button text and a title.
	/// DocPreviewDialog_PrintBtnText is separate from CompletionView_Print and the
	/// PrintProtocolViewModel keys.
	/// </summary>
	public const string DocPreviewDialog_ConfirmInfoMessage = "DocPreviewDialog_ConfirmInfoMessage";
	public const string DocPreviewDialog_PrintBtnText = "DocPreviewDialog_PrintBtnText";
	public const string DocPreviewDialog_Title = "DocPreviewDialog_Title";
	/// <summary>
	/// Three document-signer keys: not initialized, operator not logged in and a Twins OPRA
	/// certificate being required.
	/// SignSendRequestViewModel_SignAttachmentsAndProtocolsAsync_OperatorNotLoggedIn is a separate
	/// key for a similar situation.
	/// </summary>
	public const string DocumentSigner_NotInitialized = "DocumentSigner_NotInitialized";
	public const string DocumentSigner_OperatorNotLoggedIn = "DocumentSigner_OperatorNotLoggedIn";
	public const string DocumentSigner_TwinsOpraCertRequired = "DocumentSigner_TwinsOpraCertRequired";
	/// <summary>
	/// Dot has no prefix. Its value is the word "Dot", not a punctuation character; whatever text
	/// it maps to comes from where the key is resolved.
	/// </summary>
	public const string Dot = "Dot";
	public const string EmailAttribute_FieldIsRequired = "EmailAttribute_FieldIsRequired";
	public const string EmailAttribute_InvalidValue = "EmailAttribute_InvalidValue";
	public const string EmailAttribute_Long = "EmailAttribute_Long";
	/// <summary>
	/// Error, ErrorDetail and ErrorsDetail differ only by the plural "s" in the last one. They are
	/// three distinct keys, so singular and plural detail texts are chosen by picking the member.
	/// </summary>
	public const string Error = "Error";
	public const string ErrorDetail = "ErrorDetail";
	public const string ErrorsDetail = "ErrorsDetail";
	/// <summary>
	/// Nineteen exception-handler keys: five ConvertToAction keys, GeneralErrMessagePrefix, nine
	/// WelreNia keys, one PluginHashMismatchEx key and three RaPluginEx pieces.
	/// GeneralFormatMsgWithPrefix here and GeneralErrMessagePrefix below are separate keys, and the
	/// class does not join a prefix to any message.
	/// </summary>
	public const string ExceptionHandler_ConvertToAction_GeneralFormatMsgWithPrefix = "ExceptionHandler_ConvertToAction_GeneralFormatMsgWithPrefix";
	public const string ExceptionHandler_ConvertToAction_NewCertAppNotFound = "ExceptionHandler_ConvertToAction_NewCertAppNotFound";
	public const string ExceptionHandler_ConvertToAction_NewCertErrMsgPrefix = "ExceptionHandler_ConvertToAction_NewCertErrMsgPrefix";
	public const string ExceptionHandler_ConvertToAction_NewCertSpecificConfigNotFound = "ExceptionHandler_ConvertToAction_NewCertSpecificConfigNotFound";
	public const string ExceptionHandler_ConvertToAction_NewCertUnspecifiedError = "ExceptionHandler_ConvertToAction_NewCertUnspecifiedError";
	public const string ExceptionHandler_GeneralErrMessagePrefix = "ExceptionHandler_GeneralErrMessagePrefix";
	/// <summary>
	/// Nine WelreNia keys, each naming one situation after the shared segment, such as a required
	/// login, no issuers from the CA, or a card changed during a session. The segment is used as it
	/// stands in both identifier and value.
	/// </summary>
	public const string ExceptionHandler_WelreNia_LoginIsRequiredForDesiredOperation = "ExceptionHandler_WelreNia_LoginIsRequiredForDesiredOperation";
	public const string ExceptionHandler_WelreNia_NoIssuersReturnedFromCa = "ExceptionHandler_WelreNia_NoIssuersReturnedFromCa";
	public const string ExceptionHandler_WelreNia_NoSmartCardInOpraReader = "ExceptionHandler_WelreNia_NoSmartCardInOpraReader";
	public const string ExceptionHandler_WelreNia_OpraSmartCardChangedDuringLoggedInSession = "ExceptionHandler_WelreNia_OpraSmartCardChangedDuringLoggedInSession";
	public const string ExceptionHandler_WelreNia_SelectedCertificateHasNotHaveOpraRole = "ExceptionHandler_WelreNia_SelectedCertificateHasNotHaveOpraRole";
	public const string ExceptionHandler_WelreNia_SelectedOpraReaderIsNotAllowed = "ExceptionHandler_WelreNia_SelectedOpraReaderIsNotAllowed";
	public const string ExceptionHandler_WelreNia_SelectedReaderIsNotAllowed = "ExceptionHandler_WelreNia_SelectedReaderIsNotAllowed";
	/// <summary>
	/// SelectedReaderIsNotAllowed and SelectedReaderIsNotAllowedForRenewal share a leading run of
	/// text, so a StartsWith test on the shorter value also matches the longer one;
	/// SelectedOpraReaderIsNotAllowed differs earlier in the text and does not.
	/// </summary>
	public const string ExceptionHandler_WelreNia_SelectedReaderIsNotAllowedForRenewal = "ExceptionHandler_WelreNia_SelectedReaderIsNotAllowedForRenewal";
	public const string ExceptionHandler_WelreNia_UnexpectedError = "ExceptionHandler_WelreNia_UnexpectedError";
	public const string ExceptionHandler_PluginHashMismatchEx_WrongHash = "ExceptionHandler_PluginHashMismatchEx_WrongHash";
	/// <summary>
	/// RaPluginEx_ExecutingPlugin is split into Part1, Part2 and Part3 with capital P. No whole key
	/// exists, so the message is only available as three pieces, and nothing here sets what goes
	/// between them.
	/// </summary>
	public const string ExceptionHandler_RaPluginEx_ExecutingPlugin_Part1 = "ExceptionHandler_RaPluginEx_ExecutingPlugin_Part1";
	public const string ExceptionHandler_RaPluginEx_ExecutingPlugin_Part2 = "ExceptionHandler_RaPluginEx_ExecutingPlugin_Part2";
	public const string ExceptionHandler_RaPluginEx_ExecutingPlugin_Part3 = "ExceptionHandler_RaPluginEx_ExecutingPlugin_Part3";
	/// <summary>
	/// ExecutePluginAsync_LoadingCertificateRequest has no class prefix, while
	/// LoadRequestViewModel_ExecutePluginAsync_ and
	/// SaveIssuedCertificateViewModel_ExecutePluginAsync_ keys do. A search for keys of one view
	/// model by its prefix will not find this one.
	/// </summary>
	public const string ExecutePluginAsync_LoadingCertificateRequest = "ExecutePluginAsync_LoadingCertificateRequest";
	/// <summary>
	/// Two file-filter keys, AllFiles and EmploymentConfirmation. The PDF and image filters used
	/// elsewhere are separate keys under the CompletionViewModel and SignSendRequestViewModel
	/// prefixes.
	/// </summary>
	public const string FileFilter_AllFiles = "FileFilter_AllFiles";
	public const string FileFilter_EmploymentConfirmation = "FileFilter_EmploymentConfirmation";
	/// <summary>
	/// Thirty-four field and section labels for the applicant form. DocumentForIdentification is a
	/// key by itself and also the start of three sub-keys for issuer, number and type, so a
	/// StartsWith test on it matches four values.
	/// </summary>
	public const string FillApplicantDataView_ActingOnBehalf = "FillApplicantDataView_ActingOnBehalf";
	public const string FillApplicantDataView_AddIkMpsv = "FillApplicantDataView_AddIkMpsv";
	public const string FillApplicantDataView_AobAddress = "FillApplicantDataView_AobAddress";
	public const string FillApplicantDataView_AobDocumentNumber = "FillApplicantDataView_AobDocumentNumber";
	public const string FillApplicantDataView_AobDocumentType = "FillApplicantDataView_AobDocumentType";
	public const string FillApplicantDataView_BirthNumber = "FillApplicantDataView_BirthNumber";
	public const string FillApplicantDataView_Certificate = "FillApplicantDataView_Certificate";
	public const string FillApplicantDataView_City = "FillApplicantDataView_City";
	public const string FillApplicantDataView_CommunicationLanguage = "FillApplicantDataView_CommunicationLanguage";
	public const string FillApplicantDataView_Contacts = "FillApplicantDataView_Contacts";
	public const string FillApplicantDataView_CopyEmailInToCertificate = "FillApplicantDataView_CopyEmailInToCertificate";
	public const string FillApplicantDataView_Country = "FillApplicantDataView_Country";
	public const string FillApplicantDataView_DocumentForIdentification = "FillApplicantDataView_DocumentForIdentification";
	public const string FillApplicantDataView_DocumentForIdentification_DocumentIssuer = "FillApplicantDataView_DocumentForIdentification_DocumentIssuer";
	public const string FillApplicantDataView_DocumentForIdentification_DocumentNumber = "FillApplicantDataView_DocumentForIdentification_DocumentNumber";
	public const string FillApplicantDataView_DocumentForIdentification_DocumentType = "FillApplicantDataView_DocumentForIdentification_DocumentType";
	public const string FillApplicantDataView_Email = "FillApplicantDataView_Email";
	public const string FillApplicantDataView_FirstName = "FillApplicantDataView_FirstName";
	public const string FillApplicantDataView_Gender = "FillApplicantDataView_Gender";
	/// <summary>
	/// GetDataFromCA ends in uppercase CA, while FillDataView_LoadDataFromCa and
	/// SelectApplicantDataSetView_LoadDataFromCa end in Ca. The case is part of each key, so the
	/// spellings are not interchangeable under an ordinal comparison.
	/// </summary>
	public const string FillApplicantDataView_GetDataFromCA = "FillApplicantDataView_GetDataFromCA";
	/// <summary>
	/// ChallengePassword sits after GetDataFromCA rather than between CertificateEmail keys and
	/// City keys. The member is found by name, so its position changes nothing.
	/// </summary>
	public const string FillApplicantDataView_ChallengePassword = "FillApplicantDataView_ChallengePassword";
	public const string FillApplicantDataView_IdentityDocuments = "FillApplicantDataView_IdentityDocuments";
	public const string FillApplicantDataView_LastName = "FillApplicantDataView_LastName";
	public const string FillApplicantDataView_OtherDocuments = "FillApplicantDataView_OtherDocuments";
	public const string FillApplicantDataView_PernamentAddress = "FillApplicantDataView_PernamentAddress";
	public const string FillApplicantDataView_PhoneNumber = "FillApplicantDataView_PhoneNumber";
	public const string FillApplicantDataView_PublishCertificate = "FillApplicantDataView_PublishCertificate";
	/// <summary>
	/// RequestAlreadySent appears under four prefixes: FillApplicantDataView, PaymentView,
	/// SelectPayParentView and SignSendRequestView. They are four keys, so a change to the wording
	/// has to be made under each one.
	/// </summary>
	public const string FillApplicantDataView_RequestAlreadySent = "FillApplicantDataView_RequestAlreadySent";
	public const string FillApplicantDataView_SecondaryDocument = "FillApplicantDataView_SecondaryDocument";
	public const string FillApplicantDataView_SendCertInZip = "FillApplicantDataView_SendCertInZip";
	public const string FillApplicantDataView_Street = "FillApplicantDataView_Street";
	public const string FillApplicantDataView_TitleAfter = "FillApplicantDataView_TitleAfter";
	public const string FillApplicantDataView_TitleBefore = "FillApplicantDataView_TitleBefore";
	public const string FillApplicantDataView_ZipCode = "FillApplicantDataView_ZipCode";
	/// <summary>
	/// The FillData_ prefix differs from FillDataView_ and FillApplicantDataView_. This is the only
	/// key under it, an error for the PSD2 role choice.
	/// </summary>
	public const string FillData_Error_AtLeastOnePsd2RoleMustBeSelected = "FillData_Error_AtLeastOnePsd2RoleMustBeSelected";
	/// <summary>
	/// Four FillDataView keys. The three Pid keys here label fields, while
	/// PidIssuingCountryAttribute_, PidTypeAttribute_ and PidValueAttribute_ further down hold the
	/// validation texts for the same fields.
	/// </summary>
	public const string FillDataView_LoadDataFromCa = "FillDataView_LoadDataFromCa";
	public const string FillDataView_PidIssuingCountry = "FillDataView_PidIssuingCountry";
	public const string FillDataView_PidNumber = "FillDataView_PidNumber";
	public const string FillDataView_PidType = "FillDataView_PidType";
	/// <summary>
	/// Two first-name keys. FirstNameAttribute_Long and LastNameAttribute_Long are separate keys
	/// with the same situation word.
	/// </summary>
	public const string FirstNameAttribute_FieldIsRequired = "FirstNameAttribute_FieldIsRequired";
	public const string FirstNameAttribute_Long = "FirstNameAttribute_Long";
	/// <summary>
	/// Two full-address keys, FieldIsRequired and Long. FillApplicantDataView_AobAddress and
	/// RecapitulationViewModel_InitRaValues_Address are separate label keys.
	/// </summary>
	public const string FullAddressAttribute_FieldIsRequired = "FullAddressAttribute_FieldIsRequired";
	public const string FullAddressAttribute_Long = "FullAddressAttribute_Long";
	/// <summary>
	/// Two gender keys with one uppercase letter each, F and M. A key built as "Gender_" + a
	/// lowercase letter does not match either value.
	/// </summary>
	public const string Gender_F = "Gender_F";
	public const string Gender_M = "Gender_M";
	/// <summary>
	/// GetPayParentsAsync_DownloadingPayParents has no class prefix;
	/// SelectPayParentViewModel_GetPayParentsAsync_ErrorWhileDownloadingPayParents carries one. The
	/// two keys for the same method segment sit apart in the class.
	/// </summary>
	public const string GetPayParentsAsync_DownloadingPayParents = "GetPayParentsAsync_DownloadingPayParents";
	/// <summary>
	/// The only key with the Group_ prefix. Nothing else in the class uses Group_, so no related
	/// keys are found by searching for it.
	/// </summary>
	public const string Group_CertificateRenewal = "Group_CertificateRenewal";
	/// <summary>
	/// Three house-number keys. InvalidValue is separate from the Long length key, and
	/// RequestView_FillData_StreetNumber is a separate label key.
	/// </summary>
	public const string HouseNumberAttribute_FieldIsRequired = "HouseNumberAttribute_FieldIsRequired";
	public const string HouseNumberAttribute_InvalidValue = "HouseNumberAttribute_InvalidValue";
	public const string HouseNumberAttribute_Long = "HouseNumberAttribute_Long";
	/// <summary>
	/// Four challenge-password keys, the only attribute prefix here with both Short and Long. A
	/// password that is too short and one that is too long therefore map to different keys, and the
	/// bounds themselves are not defined in this class.
	/// </summary>
	public const string ChallengePasswordAttribute_FieldIsRequired = "ChallengePasswordAttribute_FieldIsRequired";
	public const string ChallengePasswordAttribute_InvalidValue = "ChallengePasswordAttribute_InvalidValue";
	public const string ChallengePasswordAttribute_Long = "ChallengePasswordAttribute_Long";
	public const string ChallengePasswordAttribute_Short = "ChallengePasswordAttribute_Short";
	/// <summary>
	/// The three DortelorIssuerViewModel keys repeat the prefix twice in both identifier and value.
	/// A key built from a single "DortelorIssuerViewModel_" prefix and the situation, such as
	/// "DortelorIssuerViewModel_SerialNumber", is not a member here.
	/// </summary>
	public const string DortelorIssuerViewModel_DortelorIssuerViewModel_DateOfExpiration = "DortelorIssuerViewModel_DortelorIssuerViewModel_DateOfExpiration";
	public const string DortelorIssuerViewModel_DortelorIssuerViewModel_DaysToExpiration = "DortelorIssuerViewModel_DortelorIssuerViewModel_DaysToExpiration";
	public const string DortelorIssuerViewModel_DortelorIssuerViewModel_SerialNumber = "DortelorIssuerViewModel_DortelorIssuerViewModel_SerialNumber";
	/// <summary>
	/// IUnderstand has no prefix. It is separate from DialogBtn_Understand, so the two can carry
	/// different texts.
	/// </summary>
	public const string IUnderstand = "IUnderstand";
	/// <summary>
	/// Two key-type keys, ECDSA and RSA, uppercase as written. A key built as "KeyType_" + a name
	/// in other case would not match.
	/// </summary>
	public const string KeyType_ECDSA = "KeyType_ECDSA";
	public const string KeyType_RSA = "KeyType_RSA";
	/// <summary>
	/// Three language keys with lowercase two-letter suffixes, unlike the uppercase Country_ codes.
	/// "Language_" + "cs" matches Language_cs, but "Language_CS" is not a member.
	/// </summary>
	public const string Language_cs = "Language_cs";
	public const string Language_en = "Language_en";
	public const string Language_sk = "Language_sk";
	public const string LastNameAttribute_FieldIsRequired = "LastNameAttribute_FieldIsRequired";
	public const string LastNameAttribute_Long = "LastNameAttribute_Long";
	/// <summary>
	/// Four keys for LoadCertificatesAsync with no class prefix. OperatorSmartCardNotFoundMessage
	/// comes in two pieces, part1 and part2, and nothing in this class joins them.
	/// </summary>
	public const string LoadCertificatesAsync_OperatorSmartCardNotFoundMessage_part1 = "LoadCertificatesAsync_OperatorSmartCardNotFoundMessage_part1";
	public const string LoadCertificatesAsync_OperatorSmartCardNotFoundMessage_part2 = "LoadCertificatesAsync_OperatorSmartCardNotFoundMessage_part2";
	/// <summary>
	/// This value ends in an underscore, and "Title" appended to it gives exactly the next key,
	/// LoadCertificatesAsync_ReloadCertificatesQuestion_Title. The question text and its dialog
	/// title are thus two keys that differ by one suffix.
	/// </summary>
	public const string LoadCertificatesAsync_ReloadCertificatesQuestion_ = "LoadCertificatesAsync_ReloadCertificatesQuestion_";
	public const string LoadCertificatesAsync_ReloadCertificatesQuestion_Title = "LoadCertificatesAsync_ReloadCertificatesQuestion_Title";
	/// <summary>
	/// Two keys for the load-request view model's plugin run: a missing CA request id and an error
	/// while loading. ExecutePluginAsync_LoadingCertificateRequest above covers the same method
	/// segment without the class prefix.
	/// </summary>
	public const string LoadRequestViewModel_ExecutePluginAsync_CouldNotGetCaRequestId = "LoadRequestViewModel_ExecutePluginAsync_CouldNotGetCaRequestId";
	public const string LoadRequestViewModel_ExecutePluginAsync_ErrorWhileLoadingRequest = "LoadRequestViewModel_ExecutePluginAsync_ErrorWhileLoadingRequest";
	/// <summary>
	/// Five login-screen keys, two of them buttons with a Btn segment after the prefix.
	/// LoginScreen_CodeRA ends in uppercase RA, while CertificateManagementView_RaParameters_RaCode
	/// uses Ra, so the two spellings are separate keys.
	/// </summary>
	public const string LoginScreen_BtnLogin = "LoginScreen_BtnLogin";
	public const string LoginScreen_BtnOpraSettings = "LoginScreen_BtnOpraSettings";
	public const string LoginScreen_CodeRA = "LoginScreen_CodeRA";
	public const string LoginScreen_Operator = "LoginScreen_Operator";
	public const string LoginScreen_OpraLoginTitle = "LoginScreen_OpraLoginTitle";
	/// <summary>
	/// Twenty-three login view-model keys. LoginFailedPrefix and LoginFailedSuffix are two pieces;
	/// this class does not set what goes between them.
	/// </summary>
	public const string LoginViewModel_BeginLoginAsync_LoginFailedPrefix = "LoginViewModel_BeginLoginAsync_LoginFailedPrefix";
	public const string LoginViewModel_BeginLoginAsync_LoginFailedSuffix = "LoginViewModel_BeginLoginAsync_LoginFailedSuffix";
	/// <summary>
	/// Four CompleteLoginAsync keys name steps of completing a login: loading plugins, loading QSCD
	/// devices, logging the operator and updating the OPRA certificate. The class holds only the
	/// text keys and does not set the order in which the steps run.
	/// </summary>
	public const string LoginViewModel_CompleteLoginAsync_LoadingPlugins = "LoginViewModel_CompleteLoginAsync_LoadingPlugins";
	public const string LoginViewModel_CompleteLoginAsync_LoadingQscdDevices = "LoginViewModel_CompleteLoginAsync_LoadingQscdDevices";
	public const string LoginViewModel_CompleteLoginAsync_LoggingOperator = "LoginViewModel_CompleteLoginAsync_LoggingOperator";
	public const string LoginViewModel_CompleteLoginAsync_UpdatingOpraCert = "LoginViewModel_CompleteLoginAsync_UpdatingOpraCert";
	public const string LoginViewModel_GetRaCodesAsync_LoadingRaCodes = "LoginViewModel_GetRaCodesAsync_LoadingRaCodes";
	public const string LoginViewModel_GetRaCodesAsync_NoAllowedCertTypes = "LoginViewModel_GetRaCodesAsync_NoAllowedCertTypes";
	public const string LoginViewModel_GetRaCodesAsync_NoRaCodes = "LoginViewModel_GetRaCodesAsync_NoRaCodes";
	public const string LoginViewModel_GetRaCodesAsync_OperatorCheck = "LoginViewModel_GetRaCodesAsync_OperatorCheck";
	/// <summary>
	/// Six HandleSecurityExceptionAsync keys. The OPRA card-changed and login-failed cases each
	/// have a DlgMsg and DlgTitle pair, so a dialog for either case needs both members.
	/// </summary>
	public const string LoginViewModel_HandleSecurityExceptionAsync_InsertCard = "LoginViewModel_HandleSecurityExceptionAsync_InsertCard";
	public const string LoginViewModel_HandleSecurityExceptionAsync_LoginFailedDlgMsg = "LoginViewModel_HandleSecurityExceptionAsync_LoginFailedDlgMsg";
	public const string LoginViewModel_HandleSecurityExceptionAsync_LoginFailedDlgTitle = "LoginViewModel_HandleSecurityExceptionAsync_LoginFailedDlgTitle";
	public const string LoginViewModel_HandleSecurityExceptionAsync_OpraCardChangedDlgMsg = "LoginViewModel_HandleSecurityExceptionAsync_OpraCardChangedDlgMsg";
	public const string LoginViewModel_HandleSecurityExceptionAsync_OpraCardChangedDlgTitle = "LoginViewModel_HandleSecurityExceptionAsync_OpraCardChangedDlgTitle";
	public const string LoginViewModel_HandleSecurityExceptionAsync_OpraSmartCardNotFound = "LoginViewModel_HandleSecurityExceptionAsync_OpraSmartCardNotFound";
	/// <summary>
	/// Five InitAsync keys sit after HandleSecurityExceptionAsync, in text order. InitAsync_CheckDb
	/// follows ErrorWhileAppInit, since by ordinal comparison uppercase "E" comes before "C" only
	/// in case-insensitive orders; with case-sensitive ordinal comparison "C" would come first, so
	/// this order is not strict ordinal.
	/// </summary>
	public const string LoginViewModel_InitAsync_DownloadingCaCerts = "LoginViewModel_InitAsync_DownloadingCaCerts";
	public const string LoginViewModel_InitAsync_ErrorWhileAppInit = "LoginViewModel_InitAsync_ErrorWhileAppInit";
	public const string LoginViewModel_InitAsync_CheckDb = "LoginViewModel_InitAsync_CheckDb";
	public const string LoginViewModel_InitAsync_InitializingSigner = "LoginViewModel_InitAsync_InitializingSigner";
	public const string LoginViewModel_InitAsync_LoadingUsedOpraCerts = "LoginViewModel_InitAsync_LoadingUsedOpraCerts";
	/// <summary>
	/// LoginViewModel is repeated twice in these two keys, the same doubled-prefix form as the
	/// DortelorIssuerViewModel keys. A key built with a single prefix, such as
	/// "LoginViewModel_InitDesc", is not a member.
	/// </summary>
	public const string LoginViewModel_LoginViewModel_InitDesc = "LoginViewModel_LoginViewModel_InitDesc";
	public const string LoginViewModel_LoginViewModel_InitHeader = "LoginViewModel_LoginViewModel_InitHeader";
	/// <summary>
	/// MainWindow, MainWindowView and MainWindowViewModel are three prefixes. A StartsWith test on
	/// "MainWindow" matches all seven values, while one on "MainWindowView_" matches only the two
	/// view keys.
	/// </summary>
	public const string MainWindow_CreateHelpdeskFile = "MainWindow_CreateHelpdeskFile";
	public const string MainWindowView_ReqList = "MainWindowView_ReqList";
	public const string MainWindowView_UpperPart = "MainWindowView_UpperPart";
	/// <summary>
	/// Four keys for the main window's view model: three for creating a help-desk file and one for
	/// a failed startup. The method segment CreateHelpDeskFileAsync uses "HelpDesk" while
	/// MainWindow_CreateHelpdeskFile uses "Helpdesk"; the case differs, so they are separate keys.
	/// </summary>
	public const string MainWindowViewModel_CreateHelpDeskFileAsync_CreatingDiagFile = "MainWindowViewModel_CreateHelpDeskFileAsync_CreatingDiagFile";
	public const string MainWindowViewModel_CreateHelpDeskFileAsync_ErrorWileCreatingDiagFile = "MainWindowViewModel_CreateHelpDeskFileAsync_ErrorWileCreatingDiagFile";
	public const string MainWindowViewModel_CreateHelpDeskFileAsync_SelectFolderToCreateDiagFile = "MainWindowViewModel_CreateHelpDeskFileAsync_SelectFolderToCreateDiagFile";
	public const string MainWindowViewModel_OnStartupFailedAsync_ErrorWhileStartingApplication = "MainWindowViewModel_OnStartupFailedAsync_ErrorWhileStartingApplication";
	/// <summary>
	/// Nine mandate keys. Six end in _SerialNumber and differ only by an uppercase segment in
	/// between, IDC, NTR, PAS, PNO, SZ or VAT. A key built with that segment in lowercase matches
	/// none of them.
	/// </summary>
	public const string Mandate_DocumentIssuer = "Mandate_DocumentIssuer";
	public const string Mandate_DocumentNumber = "Mandate_DocumentNumber";
	public const string Mandate_DocumentType = "Mandate_DocumentType";
	public const string Mandate_IDC_SerialNumber = "Mandate_IDC_SerialNumber";
	public const string Mandate_NTR_SerialNumber = "Mandate_NTR_SerialNumber";
	public const string Mandate_PAS_SerialNumber = "Mandate_PAS_SerialNumber";
	public const string Mandate_PNO_SerialNumber = "Mandate_PNO_SerialNumber";
	public const string Mandate_SZ_SerialNumber = "Mandate_SZ_SerialNumber";
	public const string Mandate_VAT_SerialNumber = "Mandate_VAT_SerialNumber";
	/// <summary>
	/// Two keys for the mandate request items, Mandant and Mandatary.
	/// CertificateRequestValidationView_MnadateRequest_DataAreWrong is a separate key with another
	/// spelling of the segment.
	/// </summary>
	public const string MandateRequestItems_Mandant = "MandateRequestItems_Mandant";
	public const string MandateRequestItems_Mandatary = "MandateRequestItems_Mandatary";
	/// <summary>
	/// Three keys with lowercase suffixes false, null and true. bool.ToString() returns "True" and
	/// "False" with a capital letter, so "Mpsv_" + flag.ToString() gives "Mpsv_True", which is not
	/// a member; the suffix must be lowercased first, and a null value needs the "null" text chosen
	/// explicitly.
	/// </summary>
	public const string Mpsv_false = "Mpsv_false";
	public const string Mpsv_null = "Mpsv_null";
	public const string Mpsv_true = "Mpsv_true";
	/// <summary>
	/// The only MpsvAttribute key. Unlike most attribute prefixes it has no Long or InvalidValue
	/// key, so a length or format message for that field cannot come from this prefix.
	/// </summary>
	public const string MpsvAttribute_FieldIsRequired = "MpsvAttribute_FieldIsRequired";
	/// <summary>
	/// Two navigation error keys, one per direction. The GoBack and GoNext button captions are
	/// separate keys under the Button_ prefix.
	/// </summary>
	public const string Navigation_GoBack_ErrorMessage = "Navigation_GoBack_ErrorMessage";
	public const string Navigation_GoNext_ErrorMessage = "Navigation_GoNext_ErrorMessage";
	/// <summary>
	/// Eight document-type keys under the Nia prefix. IdCard and Passport also appear under
	/// PersonalIdentificationDocumentType_, which holds just those two; the prefixes differ, so the
	/// two groups are independent keys.
	/// </summary>
	public const string NiaPersonalIdentificationDocumentType_BridgingResidenceSticker = "NiaPersonalIdentificationDocumentType_BridgingResidenceSticker";
	public const string NiaPersonalIdentificationDocumentType_IdCard = "NiaPersonalIdentificationDocumentType_IdCard";
	public const string NiaPersonalIdentificationDocumentType_Passport = "NiaPersonalIdentificationDocumentType_Passport";
	public const string NiaPersonalIdentificationDocumentType_PermanentResidencePermit = "NiaPersonalIdentificationDocumentType_PermanentResidencePermit";
	public const string NiaPersonalIdentificationDocumentType_ResidencePermit = "NiaPersonalIdentificationDocumentType_ResidencePermit";
	public const string NiaPersonalIdentificationDocumentType_TemporaryResidencePermit = "NiaPersonalIdentificationDocumentType_TemporaryResidencePermit";
	public const string NiaPersonalIdentificationDocumentType_TravelDocument = "NiaPersonalIdentificationDocumentType_TravelDocument";
	public const string NiaPersonalIdentificationDocumentType_VisaSticker = "NiaPersonalIdentificationDocumentType_VisaSticker";
	/// <summary>
	/// NotFound has no prefix. The many *NotFound keys elsewhere, such as
	/// CertificateRevocationView_CertificateSerialNumberNotFound, are separate keys.
	/// </summary>
	public const string NotFound = "NotFound";
	/// <summary>
	/// Twenty-six Oid_ keys whose suffixes are digits joined by underscores, then Oid_null and
	/// Oid_TimeValidity. They run in text order, not numeric order: 2_5_4_10 to 2_5_4_19 come
	/// before 2_5_4_2 because "1" sorts before "_" when compared character by character, and
	/// 2_5_4_97 comes last.
	/// </summary>
	public const string Oid_0_9_2342_19200300_100_1_25 = "Oid_0_9_2342_19200300_100_1_25";
	public const string Oid_1_2_840_113549_1_9_1 = "Oid_1_2_840_113549_1_9_1";
	public const string Oid_2_5_4_0 = "Oid_2_5_4_0";
	public const string Oid_2_5_4_1 = "Oid_2_5_4_1";
	public const string Oid_2_5_4_10 = "Oid_2_5_4_10";
	public const string Oid_2_5_4_11 = "Oid_2_5_4_11";
	public const string Oid_2_5_4_12 = "Oid_2_5_4_12";
	public const string Oid_2_5_4_13 = "Oid_2_5_4_13";
	public const string Oid_2_5_4_14 = "Oid_2_5_4_14";
	public const string Oid_2_5_4_15 = "Oid_2_5_4_15";
	public const string Oid_2_5_4_16 = "Oid_2_5_4_16";
	public const string Oid_2_5_4_17 = "Oid_2_5_4_17";
	public const string Oid_2_5_4_18 = "Oid_2_5_4_18";
	public const string Oid_2_5_4_19 = "Oid_2_5_4_19";
	public const string Oid_2_5_4_2 = "Oid_2_5_4_2";
	public const string Oid_2_5_4_20 = "Oid_2_5_4_20";
	public const string Oid_2_5_4_3 = "Oid_2_5_4_3";
	public const string Oid_2_5_4_4 = "Oid_2_5_4_4";
	public const string Oid_2_5_4_41 = "Oid_2_5_4_41";
	public const string Oid_2_5_4_42 = "Oid_2_5_4_42";
	public const string Oid_2_5_4_5 = "Oid_2_5_4_5";
	public const string Oid_2_5_4_6 = "Oid_2_5_4_6";
	public const string Oid_2_5_4_7 = "Oid_2_5_4_7";
	public const string Oid_2_5_4_8 = "Oid_2_5_4_8";
	public const string Oid_2_5_4_9 = "Oid_2_5_4_9";
	public const string Oid_2_5_4_97 = "Oid_2_5_4_97";
	/// <summary>
	/// The null suffix is lowercase, so "Oid_" + "null" yields this key. Oid_TimeValidity, which
	/// follows, is the only Oid_ key with a word rather than digits after the prefix.
	/// </summary>
	public const string Oid_null = "Oid_null";
	public const string Oid_TimeValidity = "Oid_TimeValidity";
	/// <summary>
	/// OK is all uppercase. A key built as "Ok" would not match under an ordinal comparison.
	/// </summary>
	public const string OK = "OK";
	/// <summary>
	/// OnlyDigitsAttribute_OnlyDigits repeats the situation word found in CinAttribute_OnlyDigits.
	/// The two are separate keys and can carry different texts.
	/// </summary>
	public const string OnlyDigitsAttribute_OnlyDigits = "OnlyDigitsAttribute_OnlyDigits";
	public const string OpenFileDialog_Title = "OpenFileDialog_Title";
	/// <summary>
	/// Four operator info-card keys. Login and Logout here are separate from the
	/// CertificateManagementView Login and Logout tooltips, though they share words.
	/// </summary>
	public const string OperatorInfoCard_CertificateSerialNumber = "OperatorInfoCard_CertificateSerialNumber";
	public const string OperatorInfoCard_CertificateValidity = "OperatorInfoCard_CertificateValidity";
	public const string OperatorInfoCard_Login = "OperatorInfoCard_Login";
	public const string OperatorInfoCard_Logout = "OperatorInfoCard_Logout";
	/// <summary>
	/// Two keys each for the organisation country and organisation name attributes.
	/// OrgCountryAttribute is separate from CountryAttribute, so the two fields can report
	/// different texts.
	/// </summary>
	public const string OrgCountryAttribute_FieldIsRequired = "OrgCountryAttribute_FieldIsRequired";
	public const string OrgCountryAttribute_Long = "OrgCountryAttribute_Long";
	public const string OrgNameAttribute_FieldIsRequired = "OrgNameAttribute_FieldIsRequired";
	public const string OrgNameAttribute_Long = "OrgNameAttribute_Long";
	/// <summary>
	/// The only PaymentView key. It is one of the four RequestAlreadySent keys spread over
	/// different prefixes.
	/// </summary>
	public const string PaymentView_RequestAlreadySent = "PaymentView_RequestAlreadySent";
	/// <summary>
	/// Two document types, IdCard and Passport. The eight Nia-prefixed document-type keys above
	/// include both words but are separate keys.
	/// </summary>
	public const string PersonalIdentificationDocumentType_IdCard = "PersonalIdentificationDocumentType_IdCard";
	public const string PersonalIdentificationDocumentType_Passport = "PersonalIdentificationDocumentType_Passport";
	/// <summary>
	/// Two phone keys, InvalidValue and Long. There is no PhoneAttribute_FieldIsRequired member, so
	/// a required-field text for that field cannot come from this prefix.
	/// </summary>
	public const string PhoneAttribute_InvalidValue = "PhoneAttribute_InvalidValue";
	public const string PhoneAttribute_Long = "PhoneAttribute_Long";
	/// <summary>
	/// Two keys for the PID issuing-country attribute. PidIssuingCountryNotSelected, which follows,
	/// has no Attribute segment and no underscore before NotSelected, so it is a separate key from
	/// both these and Country_NotSelected.
	/// </summary>
	public const string PidIssuingCountryAttribute_FieldIsRequired = "PidIssuingCountryAttribute_FieldIsRequired";
	public const string PidIssuingCountryAttribute_Long = "PidIssuingCountryAttribute_Long";
	public const string PidIssuingCountryNotSelected = "PidIssuingCountryNotSelected";
	/// <summary>
	/// PidTypeAttribute has only FieldIsRequired, while PidValueAttribute has FieldIsRequired and
	/// Long. The two fields therefore differ in which validation texts exist for them.
	/// </summary>
	public const string PidTypeAttribute_FieldIsRequired = "PidTypeAttribute_FieldIsRequired";
	public const string PidValueAttribute_FieldIsRequired = "PidValueAttribute_FieldIsRequired";
	public const string PidValueAttribute_Long = "PidValueAttribute_Long";
	/// <summary>
	/// PleaseWait has no prefix. The many wait-dialog message keys, such as
	/// PrintWaitDialog_Message, are separate.
	/// </summary>
	public const string PleaseWait = "PleaseWait";
	/// <summary>
	/// Nine PluginsHelper keys. Four share SelectRenewalCertificateAsync, while LoadingSmartCards,
	/// NoSmartCardFound, SelectSmartCard and SelectSmartCardToCreateRequest have no method segment.
	/// SelectSmartCard is a leading run of SelectSmartCardToCreateRequest, so a StartsWith test on
	/// it matches both values.
	/// </summary>
	public const string PluginsHelper_CreateRenewalRequestAsync_CreatingRequestInNewCert = "PluginsHelper_CreateRenewalRequestAsync_CreatingRequestInNewCert";
	public const string PluginsHelper_LoadingSmartCards = "PluginsHelper_LoadingSmartCards";
	public const string PluginsHelper_NoSmartCardFound = "PluginsHelper_NoSmartCardFound";
	public const string PluginsHelper_SelectRenewalCertificateAsync_CertificateForRenewalFoundOnCard = "PluginsHelper_SelectRenewalCertificateAsync_CertificateForRenewalFoundOnCard";
	public const string PluginsHelper_SelectRenewalCertificateAsync_CertificateSelection = "PluginsHelper_SelectRenewalCertificateAsync_CertificateSelection";
	public const string PluginsHelper_SelectRenewalCertificateAsync_InitialCertificate = "PluginsHelper_SelectRenewalCertificateAsync_InitialCertificate";
	public const string PluginsHelper_SelectRenewalCertificateAsync_RenewCertificate = "PluginsHelper_SelectRenewalCertificateAsync_RenewCertificate";
	public const string PluginsHelper_SelectSmartCard = "PluginsHelper_SelectSmartCard";
	public const string PluginsHelper_SelectSmartCardToCreateRequest = "PluginsHelper_SelectSmartCardToCreateRequest";
	/// <summary>
	/// Three postal-code keys. RequestView_FillData_PostalCode and FillApplicantDataView_ZipCode
	/// are separate label keys.
	/// </summary>
	public const string PostalCodeAttribute_FieldIsRequired = "PostalCodeAttribute_FieldIsRequired";
	public const string PostalCodeAttribute_InvalidValue = "PostalCodeAttribute_InvalidValue";
	public const string PostalCodeAttribute_Long = "PostalCodeAttribute_Long";
	/// <summary>
	/// Three printing-service keys: an other-error text and a printer-unavailable text for
	/// PrintAttachment, and a multiple-attachments text for PrintAttachmentsAsync. The singular and
	/// plural method segments are part of the key text.
	/// </summary>
	public const string PrintingService_PrintAttachment_OtherError = "PrintingService_PrintAttachment_OtherError";
	public const string PrintingService_PrintAttachment_PrinterUnavailable = "PrintingService_PrintAttachment_PrinterUnavailable";
	public const string PrintingService_PrintAttachmentsAsync_MultipleAttachments = "PrintingService_PrintAttachmentsAsync_MultipleAttachments";
	/// <summary>
	/// PrintProtocolView_Send is the only key under its prefix.
	/// PrintProtocolViewModel_SendProtocolAsync_GoNextError and _SendError are separate keys.
	/// </summary>
	public const string PrintProtocolView_Send = "PrintProtocolView_Send";
	/// <summary>
	/// Eight keys for the print-protocol view model. NullProtocol and MessageError each appear
	/// under both PrintProtocolAsync and ShowProtocolPreviewAsync, giving separate keys per method
	/// segment.
	/// </summary>
	public const string PrintProtocolViewModel_PrintProtocolAsync_DownloadingNoSensitiveProtocol = "PrintProtocolViewModel_PrintProtocolAsync_DownloadingNoSensitiveProtocol";
	public const string PrintProtocolViewModel_PrintProtocolAsync_MessageError = "PrintProtocolViewModel_PrintProtocolAsync_MessageError";
	public const string PrintProtocolViewModel_PrintProtocolAsync_NullProtocol = "PrintProtocolViewModel_PrintProtocolAsync_NullProtocol";
	public const string PrintProtocolViewModel_PrintProtocolAsync_PrintIsBeingStarted = "PrintProtocolViewModel_PrintProtocolAsync_PrintIsBeingStarted";
	public const string PrintProtocolViewModel_SendProtocolAsync_GoNextError = "PrintProtocolViewModel_SendProtocolAsync_GoNextError";
	public const string PrintProtocolViewModel_SendProtocolAsync_SendError = "PrintProtocolViewModel_SendProtocolAsync_SendError";
	public const string PrintProtocolViewModel_ShowProtocolPreviewAsync_MessageError = "PrintProtocolViewModel_ShowProtocolPreviewAsync_MessageError";
	public const string PrintProtocolViewModel_ShowProtocolPreviewAsync_NullProtocol = "PrintProtocolViewModel_ShowProtocolPreviewAsync_NullProtocol";
	/// <summary>
	/// A single message key for the print wait dialog. SignSendRequestViewModel and
	/// CertificateRequestValidationViewModel have their own wait-dialog message keys.
	/// </summary>
	public const string PrintWaitDialog_Message = "PrintWaitDialog_Message";
	/// <summary>
	/// Seventeen Profile_Request keys. The sixteen SelectRequestCard_Profile_ keys further down use
	/// the same suffixes except MANDATE, so "SelectRequestCard_Profile_" + "MANDATE" is not a
	/// member while the Profile_Request_ form is.
	/// </summary>
	public const string Profile_Request_DALNEVIO_ELB = "Profile_Request_DALNEVIO_ELB";
	public const string Profile_Request_DALNEVIO_FLEXIMS = "Profile_Request_DALNEVIO_FLEXIMS";
	public const string Profile_Request_DALNEVIO_REMOTESIGN = "Profile_Request_DALNEVIO_REMOTESIGN";
	public const string Profile_Request_EMPLOYEE = "Profile_Request_EMPLOYEE";
	public const string Profile_Request_EMPLOYEE_PROJECT = "Profile_Request_EMPLOYEE_PROJECT";
	public const string Profile_Request_GOVERNMENT_AUTHORITY_ORG = "Profile_Request_GOVERNMENT_AUTHORITY_ORG";
	public const string Profile_Request_LEGAL_ENTITY = "Profile_Request_LEGAL_ENTITY";
	public const string Profile_Request_MANDATE = "Profile_Request_MANDATE";
	public const string Profile_Request_NATURAL_PERSON = "Profile_Request_NATURAL_PERSON";
	public const string Profile_Request_NATURAL_PERSON_TITLE = "Profile_Request_NATURAL_PERSON_TITLE";
	public const string Profile_Request_PSEUDONYM = "Profile_Request_PSEUDONYM";
	public const string Profile_Request_RA_OPERATOR = "Profile_Request_RA_OPERATOR";
	public const string Profile_Request_REMOTESIGN_DESKTOP = "Profile_Request_REMOTESIGN_DESKTOP";
	public const string Profile_Request_REMOTESIGN_MOBILE = "Profile_Request_REMOTESIGN_MOBILE";
	public const string Profile_Request_ELVORIA_REMOTESIGN = "Profile_Request_ELVORIA_REMOTESIGN";
	public const string Profile_Request_SELF_EMPLOYED = "Profile_Request_SELF_EMPLOYED";
	public const string Profile_Request_SERVER = "Profile_Request_SERVER";
	/// <summary>
	/// Three PSD2 NCA keys: required code, required name and an invalid name. There is no
	/// Psd2NcaCodeAttribute_InvalidValue member.
	/// </summary>
	public const string Psd2NcaCodeAttribute_FieldIsRequired = "Psd2NcaCodeAttribute_FieldIsRequired";
	public const string Psd2NcaNameAttribute_FieldIsRequired = "Psd2NcaNameAttribute_FieldIsRequired";
	public const string Psd2NcaNameAttribute_InvalidValue = "Psd2NcaNameAttribute_InvalidValue";
	/// <summary>
	/// Four QSCD specification keys: Auto, No, None and Yes. No is a leading run of None, so a
	/// StartsWith test on "QscdSpecification_No" matches two values; only an exact comparison tells
	/// them apart.
	/// </summary>
	public const string QscdSpecification_Auto = "QscdSpecification_Auto";
	public const string QscdSpecification_No = "QscdSpecification_No";
	public const string QscdSpecification_None = "QscdSpecification_None";
	public const string QscdSpecification_Yes = "QscdSpecification_Yes";
	/// <summary>
	/// Eight recapitulation-view keys. The IdP identification error comes in three pieces, part1 to
	/// part3, while Idp_Identification_Ok is a whole key.
	/// </summary>
	public const string RecapitulationView_Header = "RecapitulationView_Header";
	public const string RecapitulationView_DortelorData_Header = "RecapitulationView_DortelorData_Header";
	public const string RecapitulationView_Idp_Identification_Error_part1 = "RecapitulationView_Idp_Identification_Error_part1";
	public const string RecapitulationView_Idp_Identification_Error_part2 = "RecapitulationView_Idp_Identification_Error_part2";
	public const string RecapitulationView_Idp_Identification_Error_part3 = "RecapitulationView_Idp_Identification_Error_part3";
	public const string RecapitulationView_Idp_Identification_Ok = "RecapitulationView_Idp_Identification_Ok";
	public const string RecapitulationView_InvoiceData_Header = "RecapitulationView_InvoiceData_Header";
	public const string RecapitulationView_RaData_Header = "RecapitulationView_RaData_Header";
	/// <summary>
	/// Thirty-eight recapitulation view-model keys. The three ConvertBool keys end in No, Null and
	/// Yes with capital letters, while the Mpsv_ keys use lowercase false, null and true; the two
	/// sets cannot be built from each other by changing only the prefix.
	/// </summary>
	public const string RecapitulationViewModel_ConvertBool_No = "RecapitulationViewModel_ConvertBool_No";
	public const string RecapitulationViewModel_ConvertBool_Null = "RecapitulationViewModel_ConvertBool_Null";
	public const string RecapitulationViewModel_ConvertBool_Yes = "RecapitulationViewModel_ConvertBool_Yes";
	/// <summary>
	/// ConvertValidity_Days is separate from the four Days_ keys above. This class does not choose
	/// between them for any count.
	/// </summary>
	public const string RecapitulationViewModel_ConvertValidity_Days = "RecapitulationViewModel_ConvertValidity_Days";
	public const string RecapitulationViewModel_GoNextAsync_ErrorWhileSendingRequest = "RecapitulationViewModel_GoNextAsync_ErrorWhileSendingRequest";
	public const string RecapitulationViewModel_GoNextAsync_SendingRequest = "RecapitulationViewModel_GoNextAsync_SendingRequest";
	/// <summary>
	/// Five InitDortelorValues keys. WithVat and WithoutVat share the leading text "..._With", so a
	/// StartsWith test on that text matches both.
	/// </summary>
	public const string RecapitulationViewModel_InitDortelorValues_AssumedPrice = "RecapitulationViewModel_InitDortelorValues_AssumedPrice";
	public const string RecapitulationViewModel_InitDortelorValues_PaymentMethod = "RecapitulationViewModel_InitDortelorValues_PaymentMethod";
	public const string RecapitulationViewModel_InitDortelorValues_SelectedPayparent = "RecapitulationViewModel_InitDortelorValues_SelectedPayparent";
	public const string RecapitulationViewModel_InitDortelorValues_WithoutVat = "RecapitulationViewModel_InitDortelorValues_WithoutVat";
	public const string RecapitulationViewModel_InitDortelorValues_WithVat = "RecapitulationViewModel_InitDortelorValues_WithVat";
	/// <summary>
	/// Two InitInvoiceValues keys, Recipient and Subscriber. They are distinct from the RaValues
	/// and DortelorValues label keys around them.
	/// </summary>
	public const string RecapitulationViewModel_InitInvoiceValues_Recipient = "RecapitulationViewModel_InitInvoiceValues_Recipient";
	public const string RecapitulationViewModel_InitInvoiceValues_Subscriber = "RecapitulationViewModel_InitInvoiceValues_Subscriber";
	/// <summary>
	/// Twenty-five InitRaValues keys, one per label shown in the RA section. BirthNumber, Country,
	/// Email and Phone also appear as label keys under other prefixes, and each prefix's key is
	/// separate.
	/// </summary>
	public const string RecapitulationViewModel_InitRaValues_Address = "RecapitulationViewModel_InitRaValues_Address";
	public const string RecapitulationViewModel_InitRaValues_BirthNumber = "RecapitulationViewModel_InitRaValues_BirthNumber";
	public const string RecapitulationViewModel_InitRaValues_ComfortCetificate = "RecapitulationViewModel_InitRaValues_ComfortCetificate";
	public const string RecapitulationViewModel_InitRaValues_CopyEmailToCertificate = "RecapitulationViewModel_InitRaValues_CopyEmailToCertificate";
	public const string RecapitulationViewModel_InitRaValues_Country = "RecapitulationViewModel_InitRaValues_Country";
	/// <summary>
	/// DateTimeOfRenewalRequestAcceptance is separate from RequestAcceptanceTime_FieldIsRequired
	/// and RequestRenewalInfoView_RequestAcceptanceTime further down, though all three concern the
	/// same value.
	/// </summary>
	public const string RecapitulationViewModel_InitRaValues_DateTimeOfRenewalRequestAcceptance = "RecapitulationViewModel_InitRaValues_DateTimeOfRenewalRequestAcceptance";
	public const string RecapitulationViewModel_InitRaValues_Email = "RecapitulationViewModel_InitRaValues_Email";
	public const string RecapitulationViewModel_InitRaValues_DortelorCardNumber = "RecapitulationViewModel_InitRaValues_DortelorCardNumber";
	public const string RecapitulationViewModel_InitRaValues_MPSVIdentificator = "RecapitulationViewModel_InitRaValues_MPSVIdentificator";
	public const string RecapitulationViewModel_InitRaValues_Name = "RecapitulationViewModel_InitRaValues_Name";
	public const string RecapitulationViewModel_InitRaValues_PasswordForRevocation = "RecapitulationViewModel_InitRaValues_PasswordForRevocation";
	public const string RecapitulationViewModel_InitRaValues_Phone = "RecapitulationViewModel_InitRaValues_Phone";
	public const string RecapitulationViewModel_InitRaValues_Pid = "RecapitulationViewModel_InitRaValues_Pid";
	public const string RecapitulationViewModel_InitRaValues_PidNumber = "RecapitulationViewModel_InitRaValues_PidNumber";
	/// <summary>
	/// PreviousCertificateSerialNumber and PreviousCommercialCertificateSerialNumber are two keys,
	/// mirrored by PreviousCertificateSn and PreviousCommercialCertificateSn under
	/// RequestRenewalInfoView. The recapitulation keys spell out SerialNumber and the renewal-info
	/// keys use Sn.
	/// </summary>
	public const string RecapitulationViewModel_InitRaValues_PreviousCertificateSerialNumber = "RecapitulationViewModel_InitRaValues_PreviousCertificateSerialNumber";
	public const string RecapitulationViewModel_InitRaValues_PreviousCommercialCertificateSerialNumber = "RecapitulationViewModel_InitRaValues_PreviousCommercialCertificateSerialNumber";
	public const string RecapitulationViewModel_InitRaValues_PublishCertificate = "RecapitulationViewModel_InitRaValues_PublishCertificate";
	public const string RecapitulationViewModel_InitRaValues_QscdDeviceId = "RecapitulationViewModel_InitRaValues_QscdDeviceId";
	public const string RecapitulationViewModel_InitRaValues_QscdDeviceSpecification = "RecapitulationViewModel_InitRaValues_QscdDeviceSpecification";
	public const string RecapitulationViewModel_InitRaValues_QSCDPrivateKeyStorage = "RecapitulationViewModel_InitRaValues_QSCDPrivateKeyStorage";
	public const string RecapitulationViewModel_InitRaValues_SendCertificateAsZip = "RecapitulationViewModel_InitRaValues_SendCertificateAsZip";
	public const string RecapitulationViewModel_InitRaValues_Sid = "RecapitulationViewModel_InitRaValues_Sid";
	public const string RecapitulationViewModel_InitRaValues_SigningCertificateSerialNumber = "RecapitulationViewModel_InitRaValues_SigningCertificateSerialNumber";
	public const string RecapitulationViewModel_InitRaValues_Surname = "RecapitulationViewModel_InitRaValues_Surname";
	public const string RecapitulationViewModel_InitRaValues_Validity = "RecapitulationViewModel_InitRaValues_Validity";
	/// <summary>
	/// RequestAcceptanceTime_FieldIsRequired has no Attribute segment, unlike most required-field
	/// keys.
	/// </summary>
	public const string RequestAcceptanceTime_FieldIsRequired = "RequestAcceptanceTime_FieldIsRequired";
	/// <summary>
	/// RequestIdNotAssigned has no separator after "Request", so a StartsWith test on "Request_"
	/// does not match it.
	/// </summary>
	public const string RequestIdNotAssigned = "RequestIdNotAssigned";
	/// <summary>
	/// Eleven process-tree keys. Step numbers 1 to 6 are written into the identifiers, which
	/// compiles because they follow an underscore. Step_2FillData has four sub-keys, Applicant,
	/// Hardware, Payment and PayParent, so a StartsWith test on it matches five values.
	/// </summary>
	public const string RequestProcessTree_Request = "RequestProcessTree_Request";
	public const string RequestProcessTree_Step_1Check = "RequestProcessTree_Step_1Check";
	public const string RequestProcessTree_Step_2FillData = "RequestProcessTree_Step_2FillData";
	public const string RequestProcessTree_Step_2FillData_Applicant = "RequestProcessTree_Step_2FillData_Applicant";
	public const string RequestProcessTree_Step_2FillData_Hardware = "RequestProcessTree_Step_2FillData_Hardware";
	public const string RequestProcessTree_Step_2FillData_Payment = "RequestProcessTree_Step_2FillData_Payment";
	public const string RequestProcessTree_Step_2FillData_PayParent = "RequestProcessTree_Step_2FillData_PayParent";
	public const string RequestProcessTree_Step_3Recapitulation = "RequestProcessTree_Step_3Recapitulation";
	public const string RequestProcessTree_Step_4ProcessCa = "RequestProcessTree_Step_4ProcessCa";
	public const string RequestProcessTree_Step_5SaveCert = "RequestProcessTree_Step_5SaveCert";
	public const string RequestProcessTree_Step_6Finish = "RequestProcessTree_Step_6Finish";
	/// <summary>
	/// Three keys for removing a request from the process tree: a confirm message, a confirm title
	/// and an error. The message and title come as a pair.
	/// </summary>
	public const string RequestProcessTreeViewModel_RemoveRequestAsync_ConfirmDialogMsg = "RequestProcessTreeViewModel_RemoveRequestAsync_ConfirmDialogMsg";
	public const string RequestProcessTreeViewModel_RemoveRequestAsync_ConfirmDialogTitle = "RequestProcessTreeViewModel_RemoveRequestAsync_ConfirmDialogTitle";
	public const string RequestProcessTreeViewModel_RemoveRequestAsync_Err = "RequestProcessTreeViewModel_RemoveRequestAsync_Err";
	/// <summary>
	/// Seven keys under RequestRenewaInfoViewModel, whose prefix differs by one letter from
	/// RequestRenewalInfoView below. A search by either prefix finds only its own group.
	/// </summary>
	public const string RequestRenewaInfoViewModel_GoBack_ErrorWhileGoingBack = "RequestRenewaInfoViewModel_GoBack_ErrorWhileGoingBack";
	public const string RequestRenewaInfoViewModel_GoNextAsync_CouldNotLoadRenewalRequestDetails = "RequestRenewaInfoViewModel_GoNextAsync_CouldNotLoadRenewalRequestDetails";
	public const string RequestRenewaInfoViewModel_GoNextAsync_ErrorWhileGoingToNextStep = "RequestRenewaInfoViewModel_GoNextAsync_ErrorWhileGoingToNextStep";
	public const string RequestRenewaInfoViewModel_InitAsync_InitError = "RequestRenewaInfoViewModel_InitAsync_InitError";
	/// <summary>
	/// The three InitUnsafeAsync keys mention a pay parent with an id. How an id is placed into the
	/// text is not set in this class.
	/// </summary>
	public const string RequestRenewaInfoViewModel_InitUnsafeAsync_CouldNotFindPayParentWithId = "RequestRenewaInfoViewModel_InitUnsafeAsync_CouldNotFindPayParentWithId";
	public const string RequestRenewaInfoViewModel_InitUnsafeAsync_DownloadingPayParentDetails = "RequestRenewaInfoViewModel_InitUnsafeAsync_DownloadingPayParentDetails";
	public const string RequestRenewaInfoViewModel_InitUnsafeAsync_RenewalRequestCannotBeIssuedOnPayParentWithId = "RequestRenewaInfoViewModel_InitUnsafeAsync_RenewalRequestCannotBeIssuedOnPayParentWithId";
	/// <summary>
	/// Eight keys for the renewal-info view. TakeMpsvFromPreviousCert is the only one with a verb
	/// phrase; the rest label fields or headers.
	/// </summary>
	public const string RequestRenewalInfoView_Header_Certificate = "RequestRenewalInfoView_Header_Certificate";
	public const string RequestRenewalInfoView_PhoneNumber = "RequestRenewalInfoView_PhoneNumber";
	public const string RequestRenewalInfoView_PreviousCertificateSn = "RequestRenewalInfoView_PreviousCertificateSn";
	public const string RequestRenewalInfoView_PreviousCommercialCertificateSn = "RequestRenewalInfoView_PreviousCommercialCertificateSn";
	public const string RequestRenewalInfoView_RequestAcceptanceTime = "RequestRenewalInfoView_RequestAcceptanceTime";
	public const string RequestRenewalInfoView_RevocationPassword = "RequestRenewalInfoView_RevocationPassword";
	public const string RequestRenewalInfoView_SigningCertificateSn = "RequestRenewalInfoView_SigningCertificateSn";
	public const string RequestRenewalInfoView_TakeMpsvFromPreviousCert = "RequestRenewalInfoView_TakeMpsvFromPreviousCert";
	/// <summary>
	/// Four request-screen keys. ClientsCertificate is separate from ClientCertificateScreen_Title,
	/// and RequestScreen_Settings is separate from SettingsScreen_Title.
	/// </summary>
	public const string RequestScreen_ClientsCertificate = "RequestScreen_ClientsCertificate";
	public const string RequestScreen_NewRequest = "RequestScreen_NewRequest";
	public const string RequestScreen_RequestInProcess = "RequestScreen_RequestInProcess";
	public const string RequestScreen_Settings = "RequestScreen_Settings";
	public const string RequestScreenViewModel_SelectRequestAsync_ErrorWhileSelectingRequest = "RequestScreenViewModel_SelectRequestAsync_ErrorWhileSelectingRequest";
	/// <summary>
	/// The only key for the request-step converter. Created is the only step suffix given here, so
	/// any other step value needs its key from elsewhere.
	/// </summary>
	public const string RequestStepToStrKeyConverter_Convert_Created = "RequestStepToStrKeyConverter_Convert_Created";
	/// <summary>
	/// Nineteen request-view keys, sixteen of them under FillData for billing and payment fields.
	/// OperatorContact is split into Part1 and Part2 with a capital P.
	/// </summary>
	public const string RequestView_CaProcessing_Header = "RequestView_CaProcessing_Header";
	public const string RequestView_FillData_BillingData = "RequestView_FillData_BillingData";
	public const string RequestView_FillData_Card = "RequestView_FillData_Card";
	public const string RequestView_FillData_Cash = "RequestView_FillData_Cash";
	public const string RequestView_FillData_City = "RequestView_FillData_City";
	public const string RequestView_FillData_Country = "RequestView_FillData_Country";
	public const string RequestView_FillData_Header = "RequestView_FillData_Header";
	public const string RequestView_FillData_Header_Payment = "RequestView_FillData_Header_Payment";
	public const string RequestView_FillData_Header_PayParent = "RequestView_FillData_Header_PayParent";
	/// <summary>
	/// Card, Cash and Invoice under FillData are separate keys. A key built as
	/// "RequestView_FillData_" + a payment method name matches only when the name is spelled with
	/// this capitalisation.
	/// </summary>
	public const string RequestView_FillData_Invoice = "RequestView_FillData_Invoice";
	public const string RequestView_FillData_OrgIdentifier = "RequestView_FillData_OrgIdentifier";
	public const string RequestView_FillData_OrgName = "RequestView_FillData_OrgName";
	public const string RequestView_FillData_PaymentType = "RequestView_FillData_PaymentType";
	public const string RequestView_FillData_PostalCode = "RequestView_FillData_PostalCode";
	public const string RequestView_FillData_Street = "RequestView_FillData_Street";
	public const string RequestView_FillData_StreetNumber = "RequestView_FillData_StreetNumber";
	public const string RequestView_FillData_VatNumber = "RequestView_FillData_VatNumber";
	public const string RequestView_OperatorContact_Part1 = "RequestView_OperatorContact_Part1";
	public const string RequestView_OperatorContact_Part2 = "RequestView_OperatorContact_Part2";
	/// <summary>
	/// Eight keys for the save-issued-certificate view. KcIssuedWithSn and QcIssuedWithSn exist
	/// both bare and with a SingleRequest_ segment, giving four keys for two situations, and
	/// MultipleRequests_CertIssuedInfo covers the many-request case.
	/// </summary>
	public const string SaveIssuedCertificateView_KcIssuedWithSn = "SaveIssuedCertificateView_KcIssuedWithSn";
	public const string SaveIssuedCertificateView_MultipleRequests_CertIssuedInfo = "SaveIssuedCertificateView_MultipleRequests_CertIssuedInfo";
	public const string SaveIssuedCertificateView_QcIssuedWithSn = "SaveIssuedCertificateView_QcIssuedWithSn";
	public const string SaveIssuedCertificateView_RequestFinishedCanCloseInfo = "SaveIssuedCertificateView_RequestFinishedCanCloseInfo";
	public const string SaveIssuedCertificateView_SingleRequest_CertIssued = "SaveIssuedCertificateView_SingleRequest_CertIssued";
	public const string SaveIssuedCertificateView_SingleRequest_KcIssuedWithSn = "SaveIssuedCertificateView_SingleRequest_KcIssuedWithSn";
	public const string SaveIssuedCertificateView_SingleRequest_QcIssuedWithSn = "SaveIssuedCertificateView_SingleRequest_QcIssuedWithSn";
	public const string SaveIssuedCertificateView_Title = "SaveIssuedCertificateView_Title";
	/// <summary>
	/// Seven keys for the save-issued-certificate view model. CloseRequestAsync has a title key and
	/// a confirm-question key as a pair.
	/// </summary>
	public const string SaveIssuedCertificateViewModel_CloseRequestAsync_CloseRequest = "SaveIssuedCertificateViewModel_CloseRequestAsync_CloseRequest";
	public const string SaveIssuedCertificateViewModel_CloseRequestAsync_DoYouReallyWantToCloseRequest = "SaveIssuedCertificateViewModel_CloseRequestAsync_DoYouReallyWantToCloseRequest";
	public const string SaveIssuedCertificateViewModel_CopyCertificateSnToClipBoardAsync_Failed = "SaveIssuedCertificateViewModel_CopyCertificateSnToClipBoardAsync_Failed";
	public const string SaveIssuedCertificateViewModel_ExecuteAutoRunPluginsAsync_LoadingSmartCards = "SaveIssuedCertificateViewModel_ExecuteAutoRunPluginsAsync_LoadingSmartCards";
	public const string SaveIssuedCertificateViewModel_ExecutePluginAsync_ErrorWhileExecutingOutputPlugin = "SaveIssuedCertificateViewModel_ExecutePluginAsync_ErrorWhileExecutingOutputPlugin";
	public const string SaveIssuedCertificateViewModel_GoNextAsync_CertNotSaved = "SaveIssuedCertificateViewModel_GoNextAsync_CertNotSaved";
	public const string SaveIssuedCertificateViewModel_InitAsync_ErrorWhileLoadingRequest = "SaveIssuedCertificateViewModel_InitAsync_ErrorWhileLoadingRequest";
	/// <summary>
	/// Search has no prefix. SelectPayParentView_SearchPayParent and
	/// SelectApplicantDataSetView_BackToSearch are separate keys.
	/// </summary>
	public const string Search = "Search";
	/// <summary>
	/// A single required-field key for the secondary document.
	/// FillApplicantDataView_SecondaryDocument is the label key for the same field.
	/// </summary>
	public const string SecondaryIdentificationDocument_FieldIsRequired = "SecondaryIdentificationDocument_FieldIsRequired";
	/// <summary>
	/// The only SecurityManager key, for a login with no location set.
	/// CertificateManagementViewModel_Validate_RaLocationNotFilledIn_Error is a separate key for a
	/// similar case.
	/// </summary>
	public const string SecurityManager_LoginAsync_LocationNotSet = "SecurityManager_LoginAsync_LocationNotSet";
	/// <summary>
	/// Nine keys for the applicant data-set view. StreetAndHouseNumber is one key here, while other
	/// forms split street and number into two label keys.
	/// </summary>
	public const string SelectApplicantDataSetView_BackToSearch = "SelectApplicantDataSetView_BackToSearch";
	public const string SelectApplicantDataSetView_BirthNumber = "SelectApplicantDataSetView_BirthNumber";
	public const string SelectApplicantDataSetView_City = "SelectApplicantDataSetView_City";
	public const string SelectApplicantDataSetView_Confirm = "SelectApplicantDataSetView_Confirm";
	public const string SelectApplicantDataSetView_Country = "SelectApplicantDataSetView_Country";
	public const string SelectApplicantDataSetView_LoadDataFromCa = "SelectApplicantDataSetView_LoadDataFromCa";
	public const string SelectApplicantDataSetView_Name = "SelectApplicantDataSetView_Name";
	public const string SelectApplicantDataSetView_Pid = "SelectApplicantDataSetView_Pid";
	public const string SelectApplicantDataSetView_StreetAndHouseNumber = "SelectApplicantDataSetView_StreetAndHouseNumber";
	/// <summary>
	/// The only key under SelectApplicantDataSetViewModel, an error when no data set is chosen. It
	/// has no method segment.
	/// </summary>
	public const string SelectApplicantDataSetViewModel_ApplicantDataSetNotSelectedError = "SelectApplicantDataSetViewModel_ApplicantDataSetNotSelectedError";
	/// <summary>
	/// Five keys for the renewal certificate-selection dialog. Four are column headers, CommonName,
	/// SerialNumber, Type and Validity, separate from the
	/// CertificateManagementView_CertificateList_Header_ keys, which use Name instead of
	/// CommonName.
	/// </summary>
	public const string SelectCertificateForRenewalDialogContent_CommonName_Header = "SelectCertificateForRenewalDialogContent_CommonName_Header";
	public const string SelectCertificateForRenewalDialogContent_SelectCertificate = "SelectCertificateForRenewalDialogContent_SelectCertificate";
	public const string SelectCertificateForRenewalDialogContent_SerialNumber_Header = "SelectCertificateForRenewalDialogContent_SerialNumber_Header";
	public const string SelectCertificateForRenewalDialogContent_Type_Header = "SelectCertificateForRenewalDialogContent_Type_Header";
	public const string SelectCertificateForRenewalDialogContent_Validity_Header = "SelectCertificateForRenewalDialogContent_Validity_Header";
	/// <summary>
	/// Fourteen keys for the pay-parent selection view. PayParentPriceWithoutWat and
	/// PayParentPriceWithVat differ in more than one letter, so they share no leading run beyond
	/// "PayParentPriceWith".
	/// </summary>
	public const string SelectPayParentView_AllowedPayParents = "SelectPayParentView_AllowedPayParents";
	public const string SelectPayParentView_DisallowedPayParents = "SelectPayParentView_DisallowedPayParents";
	public const string SelectPayParentView_ElDocIconToolTip = "SelectPayParentView_ElDocIconToolTip";
	public const string SelectPayParentView_ElEmplConfirmationToolTip = "SelectPayParentView_ElEmplConfirmationToolTip";
	public const string SelectPayParentView_MethodicalInstructions_Documents = "SelectPayParentView_MethodicalInstructions_Documents";
	public const string SelectPayParentView_MethodicalInstructions_MethodicalInstructions = "SelectPayParentView_MethodicalInstructions_MethodicalInstructions";
	public const string SelectPayParentView_PayParentId = "SelectPayParentView_PayParentId";
	public const string SelectPayParentView_PayParentName = "SelectPayParentView_PayParentName";
	public const string SelectPayParentView_PayParentPriceWithoutWat = "SelectPayParentView_PayParentPriceWithoutWat";
	public const string SelectPayParentView_PayParentPriceWithVat = "SelectPayParentView_PayParentPriceWithVat";
	public const string SelectPayParentView_PayParentVat = "SelectPayParentView_PayParentVat";
	public const string SelectPayParentView_RequestAlreadySent = "SelectPayParentView_RequestAlreadySent";
	public const string SelectPayParentView_SearchPayParent = "SelectPayParentView_SearchPayParent";
	public const string SelectPayParentView_ShowMethodicalInstructionId = "SelectPayParentView_ShowMethodicalInstructionId";
	/// <summary>
	/// Eight keys for the pay-parent view model. Four belong to SelectIssueMethodAsync: IssueForm,
	/// two Button_ captions and IssueFormDescription, and IssueForm is a leading run of the other
	/// three.
	/// </summary>
	public const string SelectPayParentViewModel_GetPayParentsAsync_ErrorWhileDownloadingPayParents = "SelectPayParentViewModel_GetPayParentsAsync_ErrorWhileDownloadingPayParents";
	public const string SelectPayParentViewModel_GoNextAsync_DownloadingListOfMandatoryAttachments = "SelectPayParentViewModel_GoNextAsync_DownloadingListOfMandatoryAttachments";
	public const string SelectPayParentViewModel_GoNextAsync_NoPayParentSelected = "SelectPayParentViewModel_GoNextAsync_NoPayParentSelected";
	public const string SelectPayParentViewModel_GoNextAsync_SettingPayParentError = "SelectPayParentViewModel_GoNextAsync_SettingPayParentError";
	public const string SelectPayParentViewModel_SelectIssueMethodAsync_IssueForm = "SelectPayParentViewModel_SelectIssueMethodAsync_IssueForm";
	public const string SelectPayParentViewModel_SelectIssueMethodAsync_IssueForm_Button_Electronic = "SelectPayParentViewModel_SelectIssueMethodAsync_IssueForm_Button_Electronic";
	public const string SelectPayParentViewModel_SelectIssueMethodAsync_IssueForm_Button_Paper = "SelectPayParentViewModel_SelectIssueMethodAsync_IssueForm_Button_Paper";
	public const string SelectPayParentViewModel_SelectIssueMethodAsync_IssueFormDescription = "SelectPayParentViewModel_SelectIssueMethodAsync_IssueFormDescription";
	/// <summary>
	/// Sixteen request-card profile keys, one for each Profile_Request_ suffix except MANDATE.
	/// Adding a profile with a card text needs a member in both groups.
	/// </summary>
	public const string SelectRequestCard_Profile_DALNEVIO_ELB = "SelectRequestCard_Profile_DALNEVIO_ELB";
	public const string SelectRequestCard_Profile_DALNEVIO_FLEXIMS = "SelectRequestCard_Profile_DALNEVIO_FLEXIMS";
	public const string SelectRequestCard_Profile_DALNEVIO_REMOTESIGN = "SelectRequestCard_Profile_DALNEVIO_REMOTESIGN";
	public const string SelectRequestCard_Profile_EMPLOYEE = "SelectRequestCard_Profile_EMPLOYEE";
	public const string SelectRequestCard_Profile_EMPLOYEE_PROJECT = "SelectRequestCard_Profile_EMPLOYEE_PROJECT";
	public const string SelectRequestCard_Profile_GOVERNMENT_AUTHORITY_ORG = "SelectRequestCard_Profile_GOVERNMENT_AUTHORITY_ORG";
	public const string SelectRequestCard_Profile_LEGAL_ENTITY = "SelectRequestCard_Profile_LEGAL_ENTITY";
	public const string SelectRequestCard_Profile_NATURAL_PERSON = "SelectRequestCard_Profile_NATURAL_PERSON";
	public const string SelectRequestCard_Profile_NATURAL_PERSON_TITLE = "SelectRequestCard_Profile_NATURAL_PERSON_TITLE";
	public const string SelectRequestCard_Profile_PSEUDONYM = "SelectRequestCard_Profile_PSEUDONYM";
	public const string SelectRequestCard_Profile_RA_OPERATOR = "SelectRequestCard_Profile_RA_OPERATOR";
	public const string SelectRequestCard_Profile_REMOTESIGN_DESKTOP = "SelectRequestCard_Profile_REMOTESIGN_DESKTOP";
	public const string SelectRequestCard_Profile_REMOTESIGN_MOBILE = "SelectRequestCard_Profile_REMOTESIGN_MOBILE";
	public const string SelectRequestCard_Profile_ELVORIA_REMOTESIGN = "SelectRequestCard_Profile_ELVORIA_REMOTESIGN";
	public const string SelectRequestCard_Profile_SELF_EMPLOYED = "SelectRequestCard_Profile_SELF_EMPLOYED";
	public const string SelectRequestCard_Profile_SERVER = "SelectRequestCard_Profile_SERVER";
	/// <summary>
	/// Six keys for the dialog that selects a request from a card. Four are Item_ labels; SmartCard
	/// and Title are whole keys.
	/// </summary>
	public const string SelectRequestFromCardDialogContent_Item_KeyDetails = "SelectRequestFromCardDialogContent_Item_KeyDetails";
	public const string SelectRequestFromCardDialogContent_Item_Profile = "SelectRequestFromCardDialogContent_Item_Profile";
	public const string SelectRequestFromCardDialogContent_Item_RequestType = "SelectRequestFromCardDialogContent_Item_RequestType";
	public const string SelectRequestFromCardDialogContent_Item_SubjectCN = "SelectRequestFromCardDialogContent_Item_SubjectCN";
	public const string SelectRequestFromCardDialogContent_SmartCard = "SelectRequestFromCardDialogContent_SmartCard";
	public const string SelectRequestFromCardDialogContent_Title = "SelectRequestFromCardDialogContent_Title";
	/// <summary>
	/// Seven keys for the request-type view. CertTypeTitle and ChooseCertType both name the
	/// certificate type, and RequestType and RequestTypeWasNotChosen share a leading run, so a
	/// StartsWith test on the shorter matches both.
	/// </summary>
	public const string SelectRequestTypeView_CCSectionTitle = "SelectRequestTypeView_CCSectionTitle";
	public const string SelectRequestTypeView_CertTypeTitle = "SelectRequestTypeView_CertTypeTitle";
	public const string SelectRequestTypeView_ChooseCertType = "SelectRequestTypeView_ChooseCertType";
	public const string SelectRequestTypeView_QCSectionTitle = "SelectRequestTypeView_QCSectionTitle";
	public const string SelectRequestTypeView_RequestType = "SelectRequestTypeView_RequestType";
	public const string SelectRequestTypeView_RequestTypeWasNotChosen = "SelectRequestTypeView_RequestTypeWasNotChosen";
	public const string SelectRequestTypeView_TypeNotSpecifiedInfo = "SelectRequestTypeView_TypeNotSpecifiedInfo";
	/// <summary>
	/// Four keys for the request-type view model: two Failed keys under different method segments,
	/// a not-found text and a request-with-internal-id text.
	/// </summary>
	public const string SelectRequestTypeViewModel_GoNextAsync_Failed = "SelectRequestTypeViewModel_GoNextAsync_Failed";
	public const string SelectRequestTypeViewModel_InitAsync_CouldNotBeFound = "SelectRequestTypeViewModel_InitAsync_CouldNotBeFound";
	public const string SelectRequestTypeViewModel_InitAsync_RequestWithInternalId = "SelectRequestTypeViewModel_InitAsync_RequestWithInternalId";
	public const string SelectRequestTypeViewModel_SelectRequestTypeAsync_Failed = "SelectRequestTypeViewModel_SelectRequestTypeAsync_Failed";
	/// <summary>
	/// Two serial-number keys with no Attribute segment: FieldIsRequired and InvalidFormat.
	/// </summary>
	public const string SerialNumber_FieldIsRequired = "SerialNumber_FieldIsRequired";
	public const string SerialNumber_InvalidFormat = "SerialNumber_InvalidFormat";
	/// <summary>
	/// Seven keys for the connection-test view. Available and Unavailable differ in case at the
	/// point where they overlap, so an ordinal Contains("Available") matches only Available, while
	/// a case-insensitive test matches both.
	/// </summary>
	public const string ServerConnectionTestView_Available = "ServerConnectionTestView_Available";
	public const string ServerConnectionTestView_ConnectionStatus = "ServerConnectionTestView_ConnectionStatus";
	public const string ServerConnectionTestView_MainHeader = "ServerConnectionTestView_MainHeader";
	public const string ServerConnectionTestView_Pending = "ServerConnectionTestView_Pending";
	public const string ServerConnectionTestView_Refresh = "ServerConnectionTestView_Refresh";
	public const string ServerConnectionTestView_ServerName = "ServerConnectionTestView_ServerName";
	public const string ServerConnectionTestView_Unavailable = "ServerConnectionTestView_Unavailable";
	/// <summary>
	/// Five server-name keys, four with an uppercase segment and Storage in mixed case. A key built
	/// as "ServerConnectionTestViewModel_ServerName_" + a name must keep that case.
	/// </summary>
	public const string ServerConnectionTestViewModel_ServerName_BICA = "ServerConnectionTestViewModel_ServerName_BICA";
	public const string ServerConnectionTestViewModel_ServerName_MPSV = "ServerConnectionTestViewModel_ServerName_MPSV";
	public const string ServerConnectionTestViewModel_ServerName_QICA = "ServerConnectionTestViewModel_ServerName_QICA";
	public const string ServerConnectionTestViewModel_ServerName_SICA = "ServerConnectionTestViewModel_ServerName_SICA";
	public const string ServerConnectionTestViewModel_ServerName_Storage = "ServerConnectionTestViewModel_ServerName_Storage";
	/// <summary>
	/// Six keys for the print settings view. DeafultProtocolLanguage is written as it stands, and a
	/// key built with "Default" matches only DefaultCopyCount and DefaultPrinter.
	/// </summary>
	public const string SettingsPrintView_DeafultProtocolLanguage = "SettingsPrintView_DeafultProtocolLanguage";
	public const string SettingsPrintView_DefaultCopyCount = "SettingsPrintView_DefaultCopyCount";
	public const string SettingsPrintView_DefaultPrinter = "SettingsPrintView_DefaultPrinter";
	public const string SettingsPrintView_DirectPrint = "SettingsPrintView_DirectPrint";
	public const string SettingsPrintView_MainHeader = "SettingsPrintView_MainHeader";
	public const string SettingsPrintView_SaveChanges = "SettingsPrintView_SaveChanges";
	/// <summary>
	/// The only key for the print settings view model, an error when saving changes fails.
	/// </summary>
	public const string SettingsPrintViewModel_SaveChangesAsync_ErrorMessage = "SettingsPrintViewModel_SaveChangesAsync_ErrorMessage";
	/// <summary>
	/// Ten settings-screen keys: six Item_ entries, three Section_ entries and a Title.
	/// Item_Certificates and Item_UsedCertificates share no leading run past "Item_", so each is
	/// reached by its own member.
	/// </summary>
	public const string SettingsScreen_Item_Certificates = "SettingsScreen_Item_Certificates";
	public const string SettingsScreen_Item_Logout = "SettingsScreen_Item_Logout";
	public const string SettingsScreen_Item_Print = "SettingsScreen_Item_Print";
	public const string SettingsScreen_Item_ServerConnectionTest = "SettingsScreen_Item_ServerConnectionTest";
	public const string SettingsScreen_Item_Statistics = "SettingsScreen_Item_Statistics";
	public const string SettingsScreen_Item_UsedCertificates = "SettingsScreen_Item_UsedCertificates";
	public const string SettingsScreen_Section_MaintenanceAndTuning = "SettingsScreen_Section_MaintenanceAndTuning";
	public const string SettingsScreen_Section_Operator = "SettingsScreen_Section_Operator";
	public const string SettingsScreen_Section_OtherSettings = "SettingsScreen_Section_OtherSettings";
	public const string SettingsScreen_Title = "SettingsScreen_Title";
	/// <summary>
	/// Two settings-menu keys. Print here and SettingsScreen_Item_Print are separate keys, as are
	/// CertificateManagement here and Item_Certificates above.
	/// </summary>
	public const string SettingsScreenMenu_CertificateManagement = "SettingsScreenMenu_CertificateManagement";
	public const string SettingsScreenMenu_Print = "SettingsScreenMenu_Print";
	/// <summary>
	/// The only settings view-model key, an error when the settings cannot be left.
	/// </summary>
	public const string SettingsScreenViewModel_GoBackAsync_CannotLeaveSettingsError = "SettingsScreenViewModel_GoBackAsync_CannotLeaveSettingsError";
	/// <summary>
	/// A Message and Title pair for the dialog shown when an operator login is required. The method
	/// segment comes first with no class prefix.
	/// </summary>
	public const string ShowLoginRequiredDialogAsync_OperatorLoginRequired_Message = "ShowLoginRequiredDialogAsync_OperatorLoginRequired_Message";
	public const string ShowLoginRequiredDialogAsync_OperatorLoginRequired_Title = "ShowLoginRequiredDialogAsync_OperatorLoginRequired_Title";
	/// <summary>
	/// ShowRequestNotFoundDialogAsync_RequestNotFoundInAppDb and
	/// ThrowRequestNotFound_RequestWithIdWasNotFoundInAppDb further down are two keys for the same
	/// situation under different method segments.
	/// </summary>
	public const string ShowRequestNotFoundDialogAsync_RequestNotFoundInAppDb = "ShowRequestNotFoundDialogAsync_RequestNotFoundInAppDb";
	/// <summary>
	/// Twenty keys for the sign-and-send view. Seven Btn keys come with or without a Tooltip
	/// suffix, and AttachmentInfo is split into Part1 and Part2.
	/// </summary>
	public const string SignSendRequestView_AddAttachment = "SignSendRequestView_AddAttachment";
	public const string SignSendRequestView_AttachmentInfo_Part1 = "SignSendRequestView_AttachmentInfo_Part1";
	public const string SignSendRequestView_AttachmentInfo_Part2 = "SignSendRequestView_AttachmentInfo_Part2";
	public const string SignSendRequestView_AttachmentsSectionTitle = "SignSendRequestView_AttachmentsSectionTitle";
	public const string SignSendRequestView_AttachmentsTooltip = "SignSendRequestView_AttachmentsTooltip";
	public const string SignSendRequestView_BtnAction = "SignSendRequestView_BtnAction";
	public const string SignSendRequestView_BtnDelete = "SignSendRequestView_BtnDelete";
	public const string SignSendRequestView_BtnDeleteTooltip = "SignSendRequestView_BtnDeleteTooltip";
	public const string SignSendRequestView_BtnPreviewTooltip = "SignSendRequestView_BtnPreviewTooltip";
	public const string SignSendRequestView_BtnScan = "SignSendRequestView_BtnScan";
	public const string SignSendRequestView_BtnScanTooltip = "SignSendRequestView_BtnScanTooltip";
	public const string SignSendRequestView_BtnSignAndSend = "SignSendRequestView_BtnSignAndSend";
	public const string SignSendRequestView_BtnUpload = "SignSendRequestView_BtnUpload";
	public const string SignSendRequestView_BtnUploadTooltip = "SignSendRequestView_BtnUploadTooltip";
	public const string SignSendRequestView_ProtocolInfo = "SignSendRequestView_ProtocolInfo";
	public const string SignSendRequestView_ProtocolInfoBtnTooltip = "SignSendRequestView_ProtocolInfoBtnTooltip";
	public const string SignSendRequestView_ProtocolLanguage = "SignSendRequestView_ProtocolLanguage";
	public const string SignSendRequestView_ProtocolSectionTitle = "SignSendRequestView_ProtocolSectionTitle";
	public const string SignSendRequestView_RequestAlreadySent = "SignSendRequestView_RequestAlreadySent";
	public const string SignSendRequestView_ViewTitle = "SignSendRequestView_ViewTitle";
	/// <summary>
	/// Thirty-nine keys for the sign-and-send view model. AddOptionalAttachment_Failed and
	/// AddOptionalAttachmentAsync_MaxOptionalAttachmentCountReached differ in the method segment,
	/// with and without Async.
	/// </summary>
	public const string SignSendRequestViewModel_AddOptionalAttachment_Failed = "SignSendRequestViewModel_AddOptionalAttachment_Failed";
	public const string SignSendRequestViewModel_AddOptionalAttachmentAsync_MaxOptionalAttachmentCountReached = "SignSendRequestViewModel_AddOptionalAttachmentAsync_MaxOptionalAttachmentCountReached";
	public const string SignSendRequestViewModel_CantSendRequestWithoutRequiredAttachments = "SignSendRequestViewModel_CantSendRequestWithoutRequiredAttachments";
	public const string SignSendRequestViewModel_DeleteAttachmentAsync_CantDeleteRequiredAttachment = "SignSendRequestViewModel_DeleteAttachmentAsync_CantDeleteRequiredAttachment";
	public const string SignSendRequestViewModel_DeleteAttachmentAsync_ConfirmDeleteMessage = "SignSendRequestViewModel_DeleteAttachmentAsync_ConfirmDeleteMessage";
	public const string SignSendRequestViewModel_DeleteAttachmentAsync_DialogTitle = "SignSendRequestViewModel_DeleteAttachmentAsync_DialogTitle";
	public const string SignSendRequestViewModel_DeleteAttachmentAsync_Err = "SignSendRequestViewModel_DeleteAttachmentAsync_Err";
	public const string SignSendRequestViewModel_ErrDetail = "SignSendRequestViewModel_ErrDetail";
	/// <summary>
	/// Five GetAttachmentFromFileAsync keys: a size error, a dialog title, a general error and two
	/// file filters. The PDF and image filters are separate from
	/// CompletionViewModel_SaveInvoiceAsync_PdfFilter.
	/// </summary>
	public const string SignSendRequestViewModel_GetAttachmentFromFileAsync_AttachmentToBig = "SignSendRequestViewModel_GetAttachmentFromFileAsync_AttachmentToBig";
	public const string SignSendRequestViewModel_GetAttachmentFromFileAsync_DialogTitle = "SignSendRequestViewModel_GetAttachmentFromFileAsync_DialogTitle";
	public const string SignSendRequestViewModel_GetAttachmentFromFileAsync_Err = "SignSendRequestViewModel_GetAttachmentFromFileAsync_Err";
	public const string SignSendRequestViewModel_GetAttachmentFromFileAsync_ImageFilter = "SignSendRequestViewModel_GetAttachmentFromFileAsync_ImageFilter";
	public const string SignSendRequestViewModel_GetAttachmentFromFileAsync_PdfFilter = "SignSendRequestViewModel_GetAttachmentFromFileAsync_PdfFilter";
	public const string SignSendRequestViewModel_GetAttachmentUsingScanAsync_Err = "SignSendRequestViewModel_GetAttachmentUsingScanAsync_Err";
	public const string SignSendRequestViewModel_GetAttachmentUsingScanAsync_ScanNotSupported = "SignSendRequestViewModel_GetAttachmentUsingScanAsync_ScanNotSupported";
	/// <summary>
	/// HasAttachmentSuitableSize_ValueNotFound and OptionalAttachmentCountCheck_ValueNotFound share
	/// the situation word, but each method segment has its own key.
	/// </summary>
	public const string SignSendRequestViewModel_HasAttachmentSuitableSize_ValueNotFound = "SignSendRequestViewModel_HasAttachmentSuitableSize_ValueNotFound";
	/// <summary>
	/// The two CheckAllAttachmentsAreSeenOrShowAsync keys sit after HasAttachmentSuitableSize
	/// rather than in the C entries. Position has no effect on lookups.
	/// </summary>
	public const string SignSendRequestViewModel_CheckAllAttachmentsAreSeenOrShowAsync_AttachmentNotConfirmed = "SignSendRequestViewModel_CheckAllAttachmentsAreSeenOrShowAsync_AttachmentNotConfirmed";
	public const string SignSendRequestViewModel_CheckAllAttachmentsAreSeenOrShowAsync_ProtocolNotConfirmed = "SignSendRequestViewModel_CheckAllAttachmentsAreSeenOrShowAsync_ProtocolNotConfirmed";
	public const string SignSendRequestViewModel_InitAsync_DownloadingProtocol = "SignSendRequestViewModel_InitAsync_DownloadingProtocol";
	public const string SignSendRequestViewModel_InitAsync_LoadingAttachments = "SignSendRequestViewModel_InitAsync_LoadingAttachments";
	public const string SignSendRequestViewModel_OptionalAttachmentCountCheck_ValueNotFound = "SignSendRequestViewModel_OptionalAttachmentCountCheck_ValueNotFound";
	public const string SignSendRequestViewModel_PreviewAttachmentOrProtocolAsync_CantDisplayWithoutData = "SignSendRequestViewModel_PreviewAttachmentOrProtocolAsync_CantDisplayWithoutData";
	public const string SignSendRequestViewModel_PreviewAttachmentOrProtocolAsync_Failed = "SignSendRequestViewModel_PreviewAttachmentOrProtocolAsync_Failed";
	public const string SignSendRequestViewModel_PreviewAttachmentOrProtocolAsync_ShowingPreview = "SignSendRequestViewModel_PreviewAttachmentOrProtocolAsync_ShowingPreview";
	public const string SignSendRequestViewModel_ResetProtocolAfterLangChangeAsync_Failed = "SignSendRequestViewModel_ResetProtocolAfterLangChangeAsync_Failed";
	public const string SignSendRequestViewModel_SendingRequest = "SignSendRequestViewModel_SendingRequest";
	/// <summary>
	/// Eight SignAndSendAsync keys: Err, Failed, a checking message and five distinct *Failed keys.
	/// Err and Failed are separate, and a StartsWith test on "..._SignAndSendAsync_" matches all
	/// eight.
	/// </summary>
	public const string SignSendRequestViewModel_SignAndSendAsync_Err = "SignSendRequestViewModel_SignAndSendAsync_Err";
	public const string SignSendRequestViewModel_SignAndSendAsync_Failed = "SignSendRequestViewModel_SignAndSendAsync_Failed";
	public const string SignSendRequestViewModel_SignAndSendAsync_CheckingAttachments = "SignSendRequestViewModel_SignAndSendAsync_CheckingAttachments";
	public const string SignSendRequestViewModel_SignAndSendAsync_IsFilledCheckFailed = "SignSendRequestViewModel_SignAndSendAsync_IsFilledCheckFailed";
	public const string SignSendRequestViewModel_SignAndSendAsync_IsSeenCheckFailed = "SignSendRequestViewModel_SignAndSendAsync_IsSeenCheckFailed";
	public const string SignSendRequestViewModel_SignAndSendAsync_SendFailed = "SignSendRequestViewModel_SignAndSendAsync_SendFailed";
	public const string SignSendRequestViewModel_SignAndSendAsync_SignFailed = "SignSendRequestViewModel_SignAndSendAsync_SignFailed";
	public const string SignSendRequestViewModel_SignAndSendAsync_ZipCreationFailed = "SignSendRequestViewModel_SignAndSendAsync_ZipCreationFailed";
	/// <summary>
	/// Three SignAttachmentsAndProtocolsAsync keys: operator not logged in, OPRA QC not available
	/// and a wait message. DocumentSigner_OperatorNotLoggedIn above is a separate key for a similar
	/// situation.
	/// </summary>
	public const string SignSendRequestViewModel_SignAttachmentsAndProtocolsAsync_OperatorNotLoggedIn = "SignSendRequestViewModel_SignAttachmentsAndProtocolsAsync_OperatorNotLoggedIn";
	public const string SignSendRequestViewModel_SignAttachmentsAndProtocolsAsync_OpraQcNotAvailable = "SignSendRequestViewModel_SignAttachmentsAndProtocolsAsync_OpraQcNotAvailable";
	public const string SignSendRequestViewModel_SignAttachmentsAndProtocolsAsync_WaitDialogMessage = "SignSendRequestViewModel_SignAttachmentsAndProtocolsAsync_WaitDialogMessage";
	public const string SignSendRequestViewModel_TryCreateZipAsync_WaitDialogMessage = "SignSendRequestViewModel_TryCreateZipAsync_WaitDialogMessage";
	public const string SignSendRequestViewModel_ViewPreviewFailed = "SignSendRequestViewModel_ViewPreviewFailed";
	/// <summary>
	/// Nineteen smart-card requestor keys: five for RequestCardInReaderAsync and seven for each of
	/// the new- and old-operator-card methods. InsertCard is split into part1 to part3, and
	/// InsertCards is a separate whole key.
	/// </summary>
	public const string SmartCardRequestor_RequestCardInReaderAsync_InsertCard_part1 = "SmartCardRequestor_RequestCardInReaderAsync_InsertCard_part1";
	public const string SmartCardRequestor_RequestCardInReaderAsync_InsertCard_part2 = "SmartCardRequestor_RequestCardInReaderAsync_InsertCard_part2";
	public const string SmartCardRequestor_RequestCardInReaderAsync_InsertCard_part3 = "SmartCardRequestor_RequestCardInReaderAsync_InsertCard_part3";
	public const string SmartCardRequestor_RequestCardInReaderAsync_InsertCards = "SmartCardRequestor_RequestCardInReaderAsync_InsertCards";
	public const string SmartCardRequestor_RequestCardInReaderAsync_LoadingSmartCards = "SmartCardRequestor_RequestCardInReaderAsync_LoadingSmartCards";
	/// <summary>
	/// The seven new-card keys are InsertNewCard, its _New and _Pin suffixes, and part1 to part4. A
	/// StartsWith test on "..._InsertNewCard" matches all seven values.
	/// </summary>
	public const string SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard = "SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard";
	public const string SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard_New = "SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard_New";
	public const string SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard_part1 = "SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard_part1";
	public const string SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard_part2 = "SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard_part2";
	public const string SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard_part3 = "SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard_part3";
	public const string SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard_part4 = "SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard_part4";
	public const string SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard_Pin = "SmartCardRequestor_RequestNewOperatorCardInReaderAsync_InsertNewCard_Pin";
	/// <summary>
	/// Six old-card keys use the segment InserOldCard and one uses InsertOldCard. A StartsWith test
	/// on "..._InsertOldCard" matches only the base key, so the _Old, _Pin and part1 to part4 keys
	/// are reached only through their own members.
	/// </summary>
	public const string SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InserOldCard_Old = "SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InserOldCard_Old";
	public const string SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InserOldCard_part1 = "SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InserOldCard_part1";
	public const string SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InserOldCard_part2 = "SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InserOldCard_part2";
	public const string SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InserOldCard_part3 = "SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InserOldCard_part3";
	public const string SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InserOldCard_part4 = "SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InserOldCard_part4";
	public const string SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InserOldCard_Pin = "SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InserOldCard_Pin";
	public const string SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InsertOldCard = "SmartCardRequestor_RequestOldOperatorCardInReaderAsync_InsertOldCard";
	/// <summary>
	/// Four statistics-view keys and one view-model error key. Month and Year are separate labels,
	/// and ShowStatistic is singular while StatisticsViewModel_ShowStatistics_ErrorMessage uses a
	/// plural method segment.
	/// </summary>
	public const string StatisticsView_MainHeader = "StatisticsView_MainHeader";
	public const string StatisticsView_Month = "StatisticsView_Month";
	public const string StatisticsView_ShowStatistic = "StatisticsView_ShowStatistic";
	public const string StatisticsView_Year = "StatisticsView_Year";
	public const string StatisticsViewModel_ShowStatistics_ErrorMessage = "StatisticsViewModel_ShowStatistics_ErrorMessage";
	/// <summary>
	/// Two street keys, FieldIsRequired and Long. RequestView_FillData_Street and
	/// FillApplicantDataView_Street are separate label keys.
	/// </summary>
	public const string StreetAttribute_FieldIsRequired = "StreetAttribute_FieldIsRequired";
	public const string StreetAttribute_Long = "StreetAttribute_Long";
	/// <summary>
	/// Two keys led by a method segment, ThrowIfInvalidCaRequestId, with no class prefix: one for a
	/// missing CA request id and one for an invalid one.
	/// LoadRequestViewModel_ExecutePluginAsync_CouldNotGetCaRequestId is a separate key.
	/// </summary>
	public const string ThrowIfInvalidCaRequestId_RequestWithIdHasCaRequestIdWhichIsInvalid = "ThrowIfInvalidCaRequestId_RequestWithIdHasCaRequestIdWhichIsInvalid";
	public const string ThrowIfInvalidCaRequestId_RequestWithIdHasNoCaRequestId = "ThrowIfInvalidCaRequestId_RequestWithIdHasNoCaRequestId";
	public const string ThrowRequestNotFound_RequestWithIdWasNotFoundInAppDb = "ThrowRequestNotFound_RequestWithIdWasNotFoundInAppDb";
	/// <summary>
	/// TitleAfterAttribute and TitleBeforeAttribute each have only a Long key. There is no
	/// required-field or format key for either.
	/// </summary>
	public const string TitleAfterAttribute_Long = "TitleAfterAttribute_Long";
	/// <summary>
	/// Three title-bar keys: two environment labels, Dev and Test, and MpsvOffline. No key exists
	/// for other environment names, so a key built as "TitleBar_Environment_" + another name is not
	/// a member.
	/// </summary>
	public const string TitleBar_Environment_Dev = "TitleBar_Environment_Dev";
	public const string TitleBar_Environment_Test = "TitleBar_Environment_Test";
	public const string TitleBar_MpsvOffline = "TitleBar_MpsvOffline";
	public const string TitleBeforeAttribute_Long = "TitleBeforeAttribute_Long";
	/// <summary>
	/// Three tools-window keys: ForceGC, a debug-tools caption and a word-wrap label for the log
	/// stream. Like Debug_Bounds they are plain consts present in every build.
	/// </summary>
	public const string ToolsWindow_ForceGC = "ToolsWindow_ForceGC";
	public const string ToolsWindow_TALNEVO2DebugTools = "ToolsWindow_TALNEVO2DebugTools";
	public const string ToolsWindow_LogStream_WordWrap = "ToolsWindow_LogStream_WordWrap";
	/// <summary>
	/// Three used-certificates view keys: headers for commercial and qualified certificates and a
	/// main header. SettingsScreen_Item_UsedCertificates is the separate menu key.
	/// </summary>
	public const string UsedCertificatesView_CommercialCertificatesHeader = "UsedCertificatesView_CommercialCertificatesHeader";
	public const string UsedCertificatesView_MainHeader = "UsedCertificatesView_MainHeader";
	public const string UsedCertificatesView_QualifiedCertificatesHeader = "UsedCertificatesView_QualifiedCertificatesHeader";
	/// <summary>
	/// Five InitAsync keys for the validate-request view model. BillingTypeNotSetError,
	/// RequestTypeNotSetError and TwinsRequestTypeNotSetError each end in Error, and InternalError
	/// is a leading run of InternalErrorDetail, so a StartsWith test on it matches both.
	/// </summary>
	public const string ValidateRequestViewModel_InitAsync_BillingTypeNotSetError = "ValidateRequestViewModel_InitAsync_BillingTypeNotSetError";
	public const string ValidateRequestViewModel_InitAsync_InternalError = "ValidateRequestViewModel_InitAsync_InternalError";
	public const string ValidateRequestViewModel_InitAsync_InternalErrorDetail = "ValidateRequestViewModel_InitAsync_InternalErrorDetail";
	public const string ValidateRequestViewModel_InitAsync_RequestTypeNotSetError = "ValidateRequestViewModel_InitAsync_RequestTypeNotSetError";
	public const string ValidateRequestViewModel_InitAsync_TwinsRequestTypeNotSetError = "ValidateRequestViewModel_InitAsync_TwinsRequestTypeNotSetError";
	/// <summary>
	/// Three VAT attribute keys: FieldIsRequired, InvalidValue and Long.
	/// RequestView_FillData_VatNumber and Mandate_VAT_SerialNumber are separate keys with different
	/// casing of the same letters.
	/// </summary>
	public const string VatAttribute_FieldIsRequired = "VatAttribute_FieldIsRequired";
	public const string VatAttribute_InvalidValue = "VatAttribute_InvalidValue";
	public const string VatAttribute_Long = "VatAttribute_Long";
	/// <summary>
	/// ViewInitError has no separator after "View". It is separate from the InitError and InitAsync
	/// error keys under view-model prefixes.
	/// </summary>
	public const string ViewInitError = "ViewInitError";
	/// <summary>
	/// The only WebLinkHelper key, an unknown error when opening a link.
	/// </summary>
	public const string WebLinkHelper_OpenWebLink_UnknownError = "WebLinkHelper_OpenWebLink_UnknownError";
	/// <summary>
	/// WithoutVat is a separate key from RecapitulationViewModel_InitDortelorValues_WithoutVat.
	/// </summary>
	public const string WithoutVat = "WithoutVat";
}
