/*
 * Discovers validators by scanning the public types of the assembly that holds this provider for
 * concrete implementations of ICertificateRequestValidator, then creates each one through the
 * service provider. Types that fail to construct are logged and left out. Validator names are kept
 * unique by dropping any later instance whose Name is already taken.
 */
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.Request;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace ZALBERIO.Core.Services.Request
{
    public class ReflectionCertificateRequestValidatorProvider : ICertificateRequestValidatorProvider
    {
        private readonly ILogger<ReflectionCertificateRequestValidatorProvider> _logger;
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="serviceProvider"></param>
        public ReflectionCertificateRequestValidatorProvider(ILogger<ReflectionCertificateRequestValidatorProvider> logger,
                                                             IServiceProvider serviceProvider)
        {
            _logger = logger;
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Loads validators
        /// </summary>
        /// <returns></returns>
        public IReadOnlyList<ICertificateRequestValidator> LoadValidators()
        {
            List<ICertificateRequestValidator> validators = new();
            _logger.LogInformation("Discovering ICertificateRequestValidator implementations.");
            // Only the exported (public) types of this one assembly are considered, so validators
            // defined in other assemblies, or non-public ones, are never found.
            var validatorTypes = typeof(ReflectionCertificateRequestValidatorProvider)
                .Assembly.GetExportedTypes()
                .Where(p => !p.IsInterface
                         && !p.IsAbstract
                         && p.IsAssignableTo(typeof(ICertificateRequestValidator)))
                .ToList();
            _logger.LogInformation("Discovered {Count} ICertificateRequestValidator implementations.", validatorTypes.Count);
            foreach (Type type in validatorTypes)
            {
                _logger.LogInformation("Creating instance of {ValidatorType}.", type);
                ICertificateRequestValidator? validator = CreateInstance(type);
                if (validator != null)
                {
                    _logger.LogDebug("Instance of {ValidatorType} created.", type);
                    // Names are compared exactly, and whichever type is created first keeps the
                    // name, so which duplicate survives depends on the order GetExportedTypes
                    // returns.
                    var conflictingValidator = validators.FirstOrDefault(x => x.Name == validator.Name);
                    if (conflictingValidator != null)
                    {
                        // Double braces print literal braces. The first type and name are the
                        // newly created duplicate, and the second pair is the validator already
                        // kept.
                        _logger.LogWarning("Validator {{ Type: {ConflitValidatorType}, Name: {ConflictValidatorName} }} has same name as already discovered validator {{ Type: {ValidatorType}, Name: {ValidatorName} }}.",
                            validator.GetType().AssemblyQualifiedName,
                            validator.Name,
                            conflictingValidator.GetType().AssemblyQualifiedName,
                            conflictingValidator.Name);
                        continue;
                    }
                    validators.Add(validator);
                }

            }
            return validators;
        }

        /// <summary>
        /// Creates instance of validator.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private ICertificateRequestValidator? CreateInstance(Type type)
        {
            try
            {
                // ActivatorUtilities fills constructor parameters from the service provider, so a
                // validator may take injected dependencies. Any exception, such as one from an
                // unresolvable parameter, is logged by the catch and turned into null, which
                // LoadValidators skips.
                return (ActivatorUtilities.CreateInstance(_serviceProvider, type) as ICertificateRequestValidator);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error while creating instance of {ValidatorType}.", type.AssemblyQualifiedName);
                return null;
            }
        }
    }
}
