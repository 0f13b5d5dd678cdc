/*
 * Builds smart-card certificate renewal requests and drives the dialogs that decide whether a
 * renewal or a first request is made. CreateRenewalRequestAsync shows or reuses a wait dialog and
 * has the newcert service write a request into a temporary file. It then reads that file and hands
 * the bytes to CreateRenewalPlainRequestAsync, which looks up every previous certificate named in
 * the JSON request at the CA and converts it to plain-text form. The selection methods pick a
 * renewable certificate or a card through dialogs, and IsCardAllowedForRenewal checks card-number
 * prefixes from the RA options. A reflection helper rebuilds text objects so that their null
 * properties come from defaults.
 */
#region Usings

using System.Globalization;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using ValleTra.Abstractions.Dialogs;
using ZALBERIO.Abstractions.Models.Ca;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Models.Request.RequestRenewal;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Models.SmartCards;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.NewCertGenerator;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.Services.SmartCards;
using ZALBERIO.Core.Services.Request;
using ZALBERIO.Guard;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using static ZALBERIO.SR;

#endregion

namespace ZALBERIO.Abstractions.UI;

/// <summary>
/// Options are read through CurrentValue on each call, so configuration changes apply to the next
/// call without recreating the facade.
/// </summary>
public class CertificateRequestCreationFacade(
	ILogger<CertificateRequestCreationFacade> logger,
	IFileProvider fileProvider,
	INewCertGeneratorService newcert,
	DorteLorService caService,
	IRequestParsingService requestParser,
	ITalnevoDialogManager dialogManager,
	ICertificateService certificateService,
	IOptionsMonitor<RenewCertificateFromRaInPluginsOptions> renewOptions,
	ISmartCardProvider cardProvider,
	TimeProvider timeProvider,
	IOptionsMonitor<RaOptions> raOptions) : ICertificateRequestCreationFacade
{
	/// <inheritdoc />
	public async Task<RaInData> CreateRenewalRequestAsync(WaitDialogContainer wdc, string certificateSerialNumber, SmartCardInfo card,
		bool isOperatorReader = false, bool changeCard = false, Func<FileInfo, Task>? onGettingRequest = null)
	{
		logger.LogInformation("Renewal request creation started for certificate {Cert}", certificateSerialNumber);
		//it was not in dialog
		wdc.Dialog ??= await dialogManager.ShowDisposableWaitDialogAsync(x =>
		{
			x.Title = Get("PleaseWait");
			x.Message = Get("PluginsHelper_CreateRenewalRequestAsync_CreatingRequestInNewCert");
		});
		await wdc.ReopenIfClosedAsync();
		// The message is set again even when the dialog was just created, because a dialog reused
		// from the caller may be showing other text.
		wdc.Dialog.Message = Get("PluginsHelper_CreateRenewalRequestAsync_CreatingRequestInNewCert");
		// The temporary file is disposed in the finally block on every path, including the
		// exception thrown for a non-Ok status and the null return.
		TemporaryFile tf = new FileInfo(fileProvider.GetRandomFile("req"));
		try
		{
			NewCertResultStatus renewStatus = await newcert.CreateRenewalRequestAsync(card.ReaderName, isOperatorReader, changeCard,
				certificateSerialNumber, tf);
			// A failed status throws, while a missing output file returns null, so callers must
			// handle both outcomes.
			if (renewStatus != NewCertResultStatus.Ok)
			{
				logger.LogError("Error occured during NewCert create request process. Status: {Status}. Throwing exception", renewStatus);
				throw new NewCertGeneratorException(renewStatus);
			}
			// FileInfo caches its state from when it was built, so without Refresh a file written
			// by the service could still report that it does not exist.
			tf.FileInfo.Refresh();
			if (!tf.FileInfo.Exists)
			{
				logger.LogError("Request file was not created or newcert request generating was cancelled");
				// Null tells the caller that no request was produced, for example because
				// generation was cancelled.
				return null;
			}

			// The callback sees the file before it is read and before the temporary file is
			// disposed.
			if (onGettingRequest != null)
				await onGettingRequest(tf.FileInfo);
			byte[] data = await fileProvider.ReadFileAsync(tf.FileInfo);
			logger.LogInformation("NewCert process finished successfully, converting it to TALNEVO plain request format");
			data = await CreateRenewalPlainRequestAsync(card, data);
			logger.LogInformation("Request was created successfully");
			// The "Renewal" = "Client" property marks the result as a client renewal.
			return new RaInData(data)
			{
				AdditionalProperties =
				{
					{ "Renewal", "Client" }
				}
			};
		}
		finally
		{
			tf.Dispose();
		}
	}

	/// <inheritdoc />
	public async Task<byte[]> CreateRenewalPlainRequestAsync(SmartCardInfo card, byte[] request)
	{
		Newcert3RenewalRequest renReq = Encoding.UTF8.GetString(request).FromJson<Newcert3RenewalRequest>().OrThrow();
		// PreviousCertSn is hexadecimal and is looked up as a decimal string, for example "1A2B"
		// becomes "6699". ulong.Parse throws on non-hex text or more than 16 digits. IsQc chooses
		// the qualified or non-qualified lookup.
		CertificateDetails master = await caService.GetCertificateDetailsAsync(
			ulong.Parse(renReq.Master.PreviousCertSn, NumberStyles.HexNumber).ToString(),
			renReq.Master.IsQc ? CertificateType.Qualified : CertificateType.NonQualified);
		List<CertificateDetails> slaves = new();
		// Slave certificates are looked up one at a time, with one CA call each, and keep the
		// order they have in the request.
		foreach (Newcert3RenewalRequest.Certificate p in renReq.Slaves)
		{
			CertificateDetails details =
				await caService.GetCertificateDetailsAsync(ulong.Parse(p.PreviousCertSn, NumberStyles.HexNumber).ToString(),
					p.IsQc ? CertificateType.Qualified : CertificateType.NonQualified);
			slaves.Add(details);
		}

		// The master details are placed first in the sequence. The card number stored in the
		// request takes precedence over the one read from the card.
		string plainRequest = requestParser.ConvertNewcert3RenewalRequestToPlainRequest(renReq, slaves.Prepend(master),
			renReq.CardNumber ?? card.CardNumber,
			renReq.ChallengePassword);
		request = Encoding.UTF8.GetBytes(plainRequest);
		return request;
	}

	/// <inheritdoc />
	public async Task<CertificateRenewalDialogResult> SelectRenewalCertificateOrFirstCertificateAsync(SmartCard card,
		ICertificateRequestCreationFacade.SelectRenewalCertificateTexts? texts = null)
	{
		RenewCertificateFromRaInPluginsOptions renOptions = renewOptions.CurrentValue;
		// When renewal is disabled or the card's application id is not allowed, the
		// first-certificate result is returned without showing any dialog.
		if (!renOptions.IsEnabled || !renOptions.AllowedCardAppIds.Contains(card.AppId))
		{
			return new CertificateRenewalDialogResult.InitialCertificate();
		}

		// The current UTC time is taken once, so every certificate is measured against the same
		// instant.
		DateTime dateTime = timeProvider.GetUtcNow().DateTime;
		var filteredCerts = certificateService
			.FilterAndPairCertificates(card.GetCertificates())
			.Where(x =>
			{
				// The Qc certificate is preferred over Kc. TimeSpan.Days truncates toward zero, so
				// a certificate that expired 10 hours ago gives 0 and still passes. With a limit
				// of 30, 30 days and 23 hours gives 30 and is kept, while 31 days is excluded.
				int days = (x.Qc ?? x.Kc).OrThrow().NotAfter.Subtract(dateTime).Days;
				return days > -1 && days <= renOptions.CertificateExpirationDays;
			});
		// The filter is lazy, so Any runs it once here and the dialog enumerates it again.
		if (!filteredCerts.Any())
		{
			return new CertificateRenewalDialogResult.InitialCertificate();
		}

		// When no texts are passed, Default is merged with itself and returned as-is through the
		// reference check in MergeWithDefaults.
		texts = (texts ?? ICertificateRequestCreationFacade.SelectRenewalCertificateTexts.Default)
				.MergeWithDefaults(ICertificateRequestCreationFacade.SelectRenewalCertificateTexts.Default);
		return await dialogManager.ShowSelectCertificateForRenewalAsync(filteredCerts, texts.Title, texts.Message,
			texts.RenewButtonText, texts.FirstRequestButtonText);
	}

	/// <inheritdoc />
	public async Task<NamedSmartCard?> SelectCardAsync(WaitDialogContainer waitDialogContainer,
		ICertificateRequestCreationFacade.SelectCardTexts? texts = null)
	{
		texts = (texts ?? ICertificateRequestCreationFacade.SelectCardTexts.Default).MergeWithDefaults(ICertificateRequestCreationFacade.SelectCardTexts.Default);
		waitDialogContainer.Dialog ??=
			await dialogManager.ShowDisposableWaitDialogAsync(x =>
			{
				x.Title = texts.WaitDialogTitle;
				x.Message = texts.WaitDialogMessage;
			});
		await waitDialogContainer.ReopenIfClosedAsync();
		var cards = await cardProvider.GetPresentSmartCardsAsync(false, true);
		if (cards.Count == 0)
		{
			await dialogManager.ShowErrorDialogAsync(texts.CardNotFoundTitle, texts.CardNotFoundMessage, texts.SelectCardConfirm);
			return null;
		}

		// A single card is returned without a selection dialog. A null from the dialog means the
		// user cancelled. In every case the wait dialog stays in the container for the caller.
		if (cards.Count > 1)
		{
			NamedSmartCard? card =
				await dialogManager.ShowSelectSmartCardDialogAsync(cards, texts.SelectCardTitle, texts.SelectCardMessage,
					texts.SelectCardCancel, texts.SelectCardConfirm);
			if (card == null)
			{
				return null;
			}

			return card;
		}
		else
		{
			return cards[0];
		}
	}

	/// <inheritdoc />
	public bool IsCardAllowedForRenewal(SmartCardInfo card, bool checkForOperator)
	{
		logger.LogInformation("Checking if card {Card} is allowed for renewal", card.CardNumber);
		IReadOnlyCollection<SmartCardNumberPrefix> restrictions = raOptions.CurrentValue.Restrictions.SmartCardRestrictions;
		bool isDenied = false;
		// The first restriction whose prefix matches and whose deny flag applies decides the
		// result. checkForOperator chooses between the operator flag and the client flag. An empty
		// restriction list allows every card.
		foreach (SmartCardNumberPrefix restriction in restrictions)
		{
			logger.LogDebug("Checking card {Card} against restriction {Restriction}", card.CardNumber, restriction);
			if ((!checkForOperator && restriction.DenyClientCertificateRenewal &&
				 card.CardNumber.StartsWith(restriction.Prefix))
				|| (checkForOperator && restriction.DenyOperatorCertificateRenewal &&
					card.CardNumber.StartsWith(restriction.Prefix)))
			{
				isDenied = true;
				break;
			}
		}

		logger.LogInformation("Card {Card} is {Allowed} for renewal", card.CardNumber, isDenied ? "not allowed" : "allowed");
		return !isDenied;
	}
}

/// <summary>
/// Provides helpers for merging objects with their default values.
/// </summary>
internal static class ObjectMerger
{
	
	/// <summary>
	/// Merges an object with its default values.
	/// If the fields in the input object are null, they are replaced with the corresponding values from the default object.
	/// This method assumes that <typeparamref name="T"/> has at least one public constructor whose parameters match property names.
	/// </summary>
	/// <typeparam name="T">The type of the object to merge.</typeparam>
	/// <param name="input">The input object with possibly null properties.</param>
	/// <param name="defaults">The default object from which to take values for null properties.</param>
	/// <returns>A new instance of <typeparamref name="T"/> with merged values.</returns>
	/// <exception cref="InvalidOperationException">Thrown when the type does not have a public constructor or when a matching property is not found.</exception>
	public static T? MergeWithDefaults<T>(this T? input, T defaults) where T : class
	{
		// When input and defaults are the same object, defaults is returned directly and no copy
		// is made.
		if (ReferenceEquals(input, defaults))
		{
			return defaults;
		}

		// Get the first public constructor of the type
		ConstructorInfo? ctor = typeof(T).GetConstructors().FirstOrDefault();
		if (ctor == null)
		{
			throw new InvalidOperationException($"Type {typeof(T)} does not have a public constructor.");
		}

		// Prepare arguments for the constructor
		object?[] args = ctor.GetParameters().Select(p =>
			{
				// Find the property matching the constructor parameter
				PropertyInfo? prop = typeof(T).GetProperty(p.Name!, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
				if (prop == null)
				{
					throw new InvalidOperationException($"No matching property found for constructor parameter '{p.Name}' in type {typeof(T)}.");
				}

				// Get the values from the input and defaults using the property
				var inputValue = prop.GetValue(input);
				var defaultValue = prop.GetValue(defaults);

				// Return input value if not null, otherwise fallback to default
				return inputValue ?? defaultValue;
			})
			.ToArray();

		// Create a new instance using the constructor and provided arguments
		return (T?)ctor.Invoke(args);
	}
}
