/*
 * Tracks a single operator login session. LoginAsync checks the operator's smart card (unless
 * software certificates are allowed), verifies the certificate through the CA service, stores the
 * session, saves RA settings, then fetches RA restrictions, rejects denied cards and pushes the
 * restrictions into the in-memory configuration. The session lives in the public properties plus a
 * cached AuthenticationState, which GetAuthenticationState hands to the callback provider
 * registered in the constructor. Logins and invalidations both end in OnLoginSessionChanged, which
 * raises LoginSessionChanged and notifies that provider.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Models.SmartCards;
using ZALBERIO.Abstractions.Models.UserSettings;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Abstractions.Services.SmartCards;
using ZALBERIO.Abstractions.Services.UserSettings;
using ZALBERIO.Guard;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace ZALBERIO.Core.Services.Security;

internal static class SecurityExtensions
{
    /// <summary>
    /// Decodes the distinguished name as a comma-separated string, reading attribute values as
    /// UTF-8.
    /// </summary>
    public static string ToPrettyString(this X500DistinguishedName name)
    {
        return name.Decode(X500DistinguishedNameFlags.UseCommas | X500DistinguishedNameFlags.UseUTF8Encoding);
    }

    /// <summary>
    /// Lets a grouping be deconstructed, as in foreach (var (key, values) in groups); the grouping
    /// itself is the sequence of values.
    /// </summary>
    public static void Deconstruct<TKey, TValue>(this IGrouping<TKey, TValue> grouping, out TKey key,
        out IEnumerable<TValue> values)
    {
        key = grouping.Key;
        values = grouping;
    }
}

public class SecurityManager : IAuthenticationStateProvider
{
    private readonly ILogger<SecurityManager> _logger;
    private readonly ISmartCardProvider _cardProvider;
    private readonly IOptionsMonitor<SecurityAndCertificatesOptions> _options;
    private readonly DorteLorService _ca;
    private readonly CallbackAuthenticationStateProvider _authStateProvider;
    private readonly IInMemoryConfigurationProvider _config;
    private readonly IRaSettingsService _raSettingsService;
    /// <summary>
    /// Cached result of GetAuthenticationState; it is set to null on every invalidation so the next
    /// call builds a fresh state.
    /// </summary>
    protected AuthenticationState? _lastAuthState;

    public SecurityManager(ILogger<SecurityManager> logger,
        ISmartCardProvider cardProvider, IOptionsMonitor<SecurityAndCertificatesOptions> options, DorteLorService caService,
        CallbackAuthenticationStateProvider authStateProvider, IInMemoryConfigurationProvider config, IRaSettingsService raSettingsService)
    {
        _logger = logger;
        _cardProvider = cardProvider;
        _options = options;
        _ca = caService;
        _authStateProvider = authStateProvider;
        _config = config;
        _raSettingsService = raSettingsService;
        // From here on, the callback provider asks this instance for the current authentication
        // state.
        authStateProvider.ProvideCallback(GetAuthenticationState);
    }

    public event EventHandler? LoginSessionChanged;

    [MemberNotNullWhen(true, nameof(LoggedIn), nameof(CertificateUsedForLogin), nameof(RA), nameof(LoginSessionId))]
    public bool LoggedIn { get; private set; }
    public CertificatePair? CertificateUsedForLogin { get; private set; }
    public SmartCard? OperatorCard { get; private set; }
    public CodeRA? RA { get; private set; }
    public string? LoginSessionId { get; private set; }

    public void Logout()
    {
        InvalidateSession();
    }

    /// <summary>
    /// Clears the session and then notifies listeners, so they observe the logged-out state when
    /// the event fires.
    /// </summary>
    private void InvalidateSession()
    {
        LoggedIn = false;
        CertificateUsedForLogin = null;
        RA = null;
        LoginSessionId = null;
        _lastAuthState = null;
        OnLoginSessionChanged();
    }

    private void OnLoginSessionChanged()
    {
        // The event is raised before the provider is told, so subscribers see the change first.
        LoginSessionChanged?.Invoke(this, EventArgs.Empty);
        _authStateProvider.SessionChanged();
    }

    /// <summary>
    /// Throws after invalidating if nobody is logged in, if the operator reader holds no card, or
    /// if the card there is not the one used at login.
    /// </summary>
    private async Task EnsureValidLoginSession()
    {
        _logger.LogDebug("Ensuring valid login session");
        if (!LoggedIn)
        {
            _logger.LogError("No operator is logged in");
            InvalidateSession();
            throw new SecurityViolationException(SecurityViolationCode.NotLoggedIn, "No operator is logged in.");
        }

        // Tags every log entry in the rest of this check with the session id.
        using var scope = _logger.BeginScope("LoginSessionId: {LoginSessionId}", LoginSessionId);
        var card = await _cardProvider.GetSmartCardInfoAsync(_options.CurrentValue.OperatorReaderName);
        _logger.LogDebug("Operator card: {Card}", card);
        if (card is null)
        {
            _logger.LogError("No operator card is present in reader {OperatorReaderName}",
                _options.CurrentValue.OperatorReaderName);
            InvalidateSession();
            throw new SecurityViolationException(SecurityViolationCode.NoOperatorCard, "No operator card is present in reader.");
        }

        // Uses != on card objects, so the result depends on how the card types define equality.
        if (OperatorCard != card)
        {
            _logger.LogErrorJson("Operator card has changed while being logged in, expected card {ExpectedOperatorCard}, actual operator card {ActualOperatorCard}",
                OperatorCard, card);
            InvalidateSession();
            throw new SecurityViolationException(SecurityViolationCode.CardReplaced, "Operator card has changed while being logged in.");
        }

        _logger.LogDebug("Login session seems valid");
    }

    public AuthenticationState GetAuthenticationState()
    {
        if (!LoggedIn)
            return AuthenticationState.NotAuthenticated;

        // The first call after a login creates the state; later calls return the same instance
        // until InvalidateSession clears it.
        return _lastAuthState ??=
            new AuthenticationState(true, LoginSessionId, CertificateUsedForLogin, OperatorCard);
    }

    protected internal virtual async Task LoginAsync(OperatorInfoWithCertificate operatorInfo,
        CodeRA raCode,
        Func<Task>? onLoginCompleted)
    {
        ThrowHelper.ThrowIfNull(operatorInfo);
        ThrowHelper.ThrowIfNull(operatorInfo.Certificate);
        ThrowHelper.ThrowIfNull(raCode);

        // An existing session is dropped first, and its listeners are notified, before the new
        // login starts.
        if (LoggedIn)
            InvalidateSession();

        var cert = operatorInfo.Certificate;
        _logger.LogInformation("Logging in operator with certificate:\n{OperatorCertificate}", cert);

        // Order matters: the card check and certificate verification can throw before any session
        // state is written.
        var card = await VerifySmartCardAccessAsync();
        await ActualLoginAsync(cert, raCode);

        // The session must be stored before the restriction check, because that check reads
        // OperatorCard.
        UpdateSession(raCode, cert, card);
        await UpdateLoggedInRaData(operatorInfo, raCode);

        var restrictions = await _ca.GetDataForRaAsync();
        _logger.LogInformationJson("RaRestrictions: {Restrictions}", restrictions);
        VerifyUsedOperatorCardAgainstRaRestrictions(restrictions);

        UpdateRaRestrinctions(restrictions);

        _logger.LogInformation("Operator logged in, session id: {LoginSessionId}", LoginSessionId);

        // When no callback is given, a completed task is awaited instead, so the null case needs
        // no branch.
        await (onLoginCompleted?.Invoke() ?? Task.CompletedTask);

        // Listeners are notified only after the callback has finished.
        OnLoginSessionChanged();
    }

    private void UpdateSession(CodeRA raCode, CertificatePair cert, SmartCard? card)
    {
        // A new GUID per login, so every session gets its own id.
        LoginSessionId = Guid.NewGuid().ToString();
        CertificateUsedForLogin = cert;
        RA = raCode;
        OperatorCard = card;
        LoggedIn = true;
    }

    private async Task UpdateLoggedInRaData(OperatorInfoWithCertificate operatorInfo, CodeRA raCode)
    {
        // With no stored settings, the location comes from the operator's matching RA entry;
        // otherwise only Ra is replaced and the stored location is kept.
        var raSettings = _raSettingsService.GetRaSettings();
        if (raSettings is null)
        {
            // First throws if AvailableRaCodes has no entry whose Ra.Code equals raCode.Code.
            var location = operatorInfo.AvailableRaCodes.First(x => x.Ra.Code == raCode.Code).Location;
            await _raSettingsService.SaveRaSettingsAsync(new RaSettings(raCode, location));
        }
        else
        {
            await _raSettingsService.SaveRaSettingsAsync(raSettings with {Ra = raCode});
        }
    }

    /// <summary>
    /// Returns null when software certificates are allowed. Otherwise it requires a card in the
    /// operator reader and returns it.
    /// </summary>
    protected virtual async Task<SmartCard?> VerifySmartCardAccessAsync()
    {
        var opt = _options.CurrentValue;
        SmartCard? card = null;
        if (!opt.AllowSoftwareCertificateProvider)
        {
            // logging in with smart card
            card = await _cardProvider.GetSmartCardAsync(opt.OperatorReaderName);
            if (card is null)
            {
                _logger.LogError("No operator card is present in reader {OperatorReaderName}", opt.OperatorReaderName);
                throw new SecurityViolationException(SecurityViolationCode.NoOperatorCard,
                    "No operator card is present in the reader.");
            }

            // Rejects a card reported in a reader other than the configured operator reader.
            EnsureSwExpiration(card);
        }

        return card;
    }
    
    protected virtual async Task ActualLoginAsync(CertificatePair cert, CodeRA raCode)
    {
        // The commercial certificate is checked against the chosen RA; a false result ends the
        // login with NotOperatorCertificate.
        if (!await _ca.VerifyOperatorCertAsync(cert.CommercialCertificate, raCode))
        {
            _logger.LogError("Selected certificate is not operator certificate");
            throw new SecurityViolationException(SecurityViolationCode.NotOperatorCertificate,
                "Selected certificate is not operator certificate.");
        }
    }

    protected virtual void VerifyUsedOperatorCardAgainstRaRestrictions(RaRestrictions raRestrictions)
    {
        ThrowHelper.ThrowIfNull(raRestrictions);
        
        // Without a card, as on a software certificate login, there is nothing to match and the
        // check passes.
        if (OperatorCard is not null)
        {
            _logger.LogInformation(
                "Verifying operator smart card used for logging it is not blocked in RaRestrictions on BICA");
            // Card numbers are matched by prefix; for example, a restriction with Prefix "1234"
            // and DenyLogin true blocks card "12345678", while one with DenyLogin false blocks
            // nothing.
            if (raRestrictions.SmartCardRestrictions.Any(x =>
                    x.DenyLogin && OperatorCard.CardNumber.StartsWith(x.Prefix)))
            {
                _logger.LogError("Operator card {CardNumber} is not allowed for login", OperatorCard.CardNumber);
                throw new SecurityViolationException(SecurityViolationCode.CardNotAllowed);
            }
        }

        _logger.LogInformation(
            "Operator smart card used for logging is not blocked in RaRestrictions on BICA");
    }

    /// <summary>
    /// Passes the fetched restrictions to the in-memory configuration.
    /// </summary>
    protected virtual void UpdateRaRestrinctions(RaRestrictions? raRestrictions)
    {
        _config.UpdateRaRestrictions(raRestrictions);
    }

    private void EnsureSwExpiration(SmartCardInfo card)
    {
        ThrowHelper.ThrowIfNull(card);
        _logger.LogDebug("Ensuring operator card is eligible for login");
        // The reader names are compared case-insensitively with the invariant culture, so "Reader
        // A" matches "reader a".
        if (!card.ReaderName.Equals(_options.CurrentValue.OperatorReaderName, StringComparison.InvariantCultureIgnoreCase))
        {
            _logger.LogError("Operator card is not in operator card reader {OperatorReaderName}, but in reader {ReaderName}",
                _options.CurrentValue.OperatorReaderName, card.ReaderName);
            throw new SecurityViolationException(SecurityViolationCode.CardNotInOperatorReader, "Operator card is not in operator card reader.");
        }

        _logger.LogDebug("Operator card is eligible for login");
    }
}
