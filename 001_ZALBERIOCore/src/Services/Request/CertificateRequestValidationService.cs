/*
 * Runs certificate requests through named validators and collects their errors. Validators come
 * from the injected provider once, at construction, and the names in RequiredForAllCerts are
 * resolved against them at that point. The disabled list and the regex-keyed type-specific map are
 * read from the options monitor on every call. ValidateRequests is the broadest entry point: it
 * checks the twin pairing rules between a master and its slaves, then sends each request through
 * ValidateSingle. ValidateSingle runs the required set and then the set that matches the request's
 * billing type. Every validator run goes through Validate, so a disabled name yields no errors
 * wherever it is used.
 */
using System.Diagnostics.CodeAnalysis;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Guard;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace ZALBERIO.Core.Services.Request
{
    public class CertificateRequestValidationService : ICertificateRequestValidationService
    {
        private readonly ILogger _logger;
        private readonly ICertificateRequestValidatorProvider _validatorProvider;
        /// <summary>
        /// Read through CurrentValue at each use, so changes to Disabled and CertSpecific apply to
        /// later calls; RequiredForAllCerts is read only during construction.
        /// </summary>
        private readonly IOptionsMonitor<ValidatorsOptions> _options;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="validatorProvider"></param>
        public CertificateRequestValidationService(ILogger<CertificateRequestValidationService> logger,
                                                   ICertificateRequestValidatorProvider validatorProvider,
                                                   IOptionsMonitor<ValidatorsOptions> options)
        {
            _logger = logger;
            _validatorProvider = validatorProvider;
            _options = options;

            // AllValidators must be filled before LoadRequiredValidators runs, because the name
            // lookup it uses searches AllValidators.
            AllValidators = _validatorProvider.LoadValidators();
            RequiredValidators = LoadRequiredValidators();
        }

        /// <summary>
        /// List of all available validators.
        /// </summary>
        public IReadOnlyList<ICertificateRequestValidator> AllValidators { get; private set; }

        /// <summary>
        /// List of validators marked as required.
        /// </summary>
        public IReadOnlyList<ICertificateRequestValidator> RequiredValidators { get; private set; }

        /// <summary>
        /// Gets validator by name. Case-sensitive.
        /// </summary>
        /// <param name="validatorName"></param>
        /// <returns></returns>
        public ICertificateRequestValidator? this[string validatorName]
            => AllValidators.FirstOrDefault(x => x.Name == validatorName);

        /// <summary>
        /// Validates request using given validator.
        /// </summary>
        /// <param name="validator"></param>
        /// <param name="certificateRequest"></param>
        /// <returns></returns>
        public IReadOnlyList<RequestValidationError> Validate(ICertificateRequestValidator validator, CertificateRequestModel certificateRequest)
        {
            // A disabled validator is skipped without running and contributes an empty result, so
            // callers cannot tell it apart from a validator that found nothing.
            if (!IsEnabled(validator.Name))
                return Array.Empty<RequestValidationError>();

            _logger.LogInformation("Validating request with validator {ValidatorName}.", validator.Name);
            var result = validator.Validate(certificateRequest);
            _logger.LogInformation("Validation with validator {ValidatorName} completed with {ErrorCount} errors.", validator.Name, result.Count);
            _logger.LogDebug("Validation errors: {Errors}", result);
            return result;
        }

        /// <summary>
        /// Validates request using all required validators.
        /// </summary>
        /// <param name="certificateRequest"></param>
        /// <returns></returns>
        public IReadOnlyList<RequestValidationError> ValidateRequired(CertificateRequestModel certificateRequest)
        {
            RequiredValidators.ThrowIfNullOrEmpty(nameof(RequiredValidators));
            // The capacity of 10 is only an initial size; the list grows as validators add errors,
            // and the errors keep the order of RequiredValidators.
            var errorBuilder = new List<RequestValidationError>(10);
            foreach (var validator in RequiredValidators)
            {
                errorBuilder.AddRange(Validate(validator, certificateRequest));
            }
            return errorBuilder;
        }

        /// <summary>
        /// Uses types of validators specified for request cert type loaded from settings.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public IReadOnlyList<RequestValidationError> ValidateRequestForBillingType(CertificateRequestModel request)
        {
            _logger.LogInformation("Validating request based on type");
            var type = request.BillingType.ToBillingTypeString();
            // Finding no matching key is not an error: the request gets an empty result and the
            // loop below is skipped. The same happens when a matched key names a validator that
            // cannot be found and throwing is off.
            if (!TryGetCertSpecificValidators(type, out var specificValidators))
            {
                return Array.Empty<RequestValidationError>();
            }

            var errorBuilder = new List<RequestValidationError>(10);

            foreach (var validator in specificValidators)
            {
                errorBuilder.AddRange(Validate(validator, request));
            }

            _logger.LogInformation("Request validated as type {CertificateBillingType} with {Errors} errors", type, errorBuilder.Count);

            return errorBuilder;
        }

        /// <summary>
        /// Validates request for twins.
        /// </summary>
        /// <param name="master"></param>
        /// <param name="slaves"></param>
        /// <returns></returns>
        public (IReadOnlyList<RequestValidationError> masterErrors, Dictionary<CertificateRequestModel, IReadOnlyList<RequestValidationError>> slaveErrors)
            ValidateRequests(CertificateRequestModel master, IEnumerable<CertificateRequestModel> slaves)
        {
            // When the master is QcTwins, there must be exactly one slave and it must be KcTwins.
            // For example, a QcTwins master with two KcTwins slaves passes the first two checks
            // and stops at TooManyRequestsError. Each failure returns one critical BillingType
            // error for the master and an empty slave map, without running any validator.
            if (master.BillingType.IsQcTwins())
            {
                // The slaves sequence is enumerated several times here and below, so a deferred
                // sequence is re-evaluated on each pass.
                if (!slaves.Any())
                {
                    return new(new RequestValidationError[]
                        {
                            RequestValidationError.Critical(nameof(CertificateRequestModel.BillingType),
                            "CertificateRequestValidationService_ValidateTwins_NotEnoughRequestsError")
                        }, new());
                }
                else if (!slaves.First().BillingType.IsKcTwins())
                {
                    return new(new RequestValidationError[]
                        {
                            RequestValidationError.Critical(nameof(CertificateRequestModel.BillingType),
                            "CertificateRequestValidationService_ValidateTwins_SlaveRequestNotTwinsError")
                        }, new());
                }
                else if (slaves.Skip(1).Any())
                {
                    return new(new RequestValidationError[]
                        {
                            RequestValidationError.Critical(nameof(CertificateRequestModel.BillingType),
                            "CertificateRequestValidationService_ValidateTwins_TooManyRequestsError")
                        }, new());
                }
            }

            // A KcTwins slave is allowed only under a QcTwins master, so a standard master with
            // one KcTwins slave returns InvalidMasterRequestType.
            if (slaves.Any(x => x.BillingType.IsKcTwins() && !master.BillingType.IsQcTwins()))
            {
                return new(new RequestValidationError[]
                    {
                        RequestValidationError.Critical(nameof(CertificateRequestModel.BillingType),
                        "CertificateRequestValidationService_ValidateRequests_InvalidMasterRequestType")
                    }, new());
            }

            var masterErrors = ValidateSingle(master);

            // Each slave is validated independently, and slaves with no errors are left out, so an
            // empty dictionary means every slave passed. ToDictionary throws if two slaves compare
            // equal as keys.
            var slaveErrors = slaves
                .Select(x => new KeyValuePair<CertificateRequestModel, IReadOnlyList<RequestValidationError>>(x, ValidateSingle(x)))
                .Where(x => x.Value.Count != 0)
                .ToDictionary();

            return new(masterErrors, slaveErrors);
        }

        /// <summary>
        /// Validates a single request.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public IReadOnlyList<RequestValidationError> ValidateSingle(CertificateRequestModel request)
        {
            // ValidateRequired and ValidateRequestForBillingType are both called as soon as
            // ValidateSingleInternal runs; ToList copies their combined errors into one list, with
            // the required ones first.
            return ValidateSingleInternal(request).ToList();
        }

        /// <summary>
        /// Validates a single request internally.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        private IEnumerable<RequestValidationError> ValidateSingleInternal(CertificateRequestModel request)
        {
            return ValidateRequired(request).Concat(ValidateRequestForBillingType(request));
        }

        /// <summary>
        /// Checks if validator is enabled.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private bool IsEnabled(string name)
        {
            // The reserved entry "All" switches off every validator and is checked before the
            // per-name match. Both comparisons are exact and case-sensitive, like the lookup in
            // the indexer.
            if (_options.CurrentValue.Disabled.Contains("All"))
            {
                _logger.LogWarning("All request validators are disabled.");
                return false;
            }
            if (_options.CurrentValue.Disabled.Contains(name))
            {
                _logger.LogWarning("Request validator {ValidatorName} is disabled.", name);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Resolves validators names specified in options as required.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="ValidatorNotFoundException"></exception>
        private List<ICertificateRequestValidator> LoadRequiredValidators()
        {
            // Runs once, from the constructor. A name that does not resolve is logged and dropped,
            // unless ThrowOnMissingRequiredValidator is set; in that case the ThrowHelper call is
            // made, and any exception escapes the constructor.
            var validators = new List<ICertificateRequestValidator>(_options.CurrentValue.RequiredForAllCerts.Length);
            foreach (string validatorName in _options.CurrentValue.RequiredForAllCerts)
            {
                if (this[validatorName] is not ICertificateRequestValidator validator)
                {
                    _logger.LogError("Required validator {ValidatorName} not found.", validatorName);
                    if (_options.CurrentValue.ThrowOnMissingRequiredValidator)
                    {
                        ThrowHelper.ThrowValidatorNotFoundException_RequiredValidator(validatorName);
                    }
                    continue;
                }
                validators.Add(validator);
            }
            return validators;
        }

        /// <summary>
        /// Resolves validators names specified in options for given cert type.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="validators"></param>
        /// <returns></returns>
        /// <exception cref="ValidatorNotFoundException"></exception>
        private bool TryGetCertSpecificValidators(string type, [NotNullWhen(returnValue: true)] out List<ICertificateRequestValidator>? validators)
        {
            // Keys are regular expressions tested with Regex.IsMatch, which is unanchored, so a
            // key of QC matches any type string containing QC. Only the first matching key in the
            // dictionary's enumeration order is used, and later matching keys are ignored.
            var dict = _options.CurrentValue.CertSpecific;
            foreach (string key in dict.Keys)
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(type, key))
                {
                    string[] validatorNames = dict[key];
                    validators = new List<ICertificateRequestValidator>(validatorNames.Length);
                    for (int i = 0; i < validatorNames.Length; i++)
                    {
                        // Resolution is all-or-nothing: if any listed name is missing and throwing
                        // is off, the whole list for that key is discarded and false is returned,
                        // so no type-specific validator runs for the request.
                        if (this[validatorNames[i]] is not ICertificateRequestValidator validator)
                        {
                            _logger.LogError("Cert specific validator {ValidatorName} not found.", validatorNames[i]);
                            if (_options.CurrentValue.ThrowOnMissingCertSpecificValidator)
                            {
                                ThrowHelper.ThrowValidatorNotFoundException(validatorNames[i]);
                            }
                            validators = default;
                            return false;
                        }
                        validators.Add(validator);
                    }
                    return true;
                }
            }
            validators = default;
            return false;
        }
    }
}
