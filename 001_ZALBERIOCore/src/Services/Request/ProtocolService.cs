/*
 * Builds the body for a BICA GetProtocol call from a request model and turns base64 protocol data
 * into a PDF attachment. The body comes from one builder chain fed with the PKCS#10 parser, the
 * localizer, the current authentication state and the current RA options. The conversion decodes
 * the data, names the file after the protocol type and the master's CA request id, and maps the
 * protocol type to an attachment type.
 */
using ZALBERIO.Abstractions.Models.Attachments;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Core.Services.Request.Parsers;
using ZALBERIO.Guard;
using ValleTra.Abstractions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using RAConnection.BICA.Builders;
using RAConnection.BICA.GetProtocol;
using System;

namespace ZALBERIO.Core.Services.Request
{
    public class ProtocolService : IProtocolService
    {
        private readonly ILogger<ProtocolService> _logger;
        private readonly IPKCS10Parser _pkcs10Parser;
        private readonly IStringLocalizer _stringLocalizer;
        private readonly IAuthenticationStateProvider _authStateProvider;
        private readonly IOptionsMonitor<ZALBERIO.Abstractions.Models.Security.RaOptions> _raOptions;

        public ProtocolService(ILogger<ProtocolService> logger, IPKCS10Parser pkcs10Parser, IStringLocalizer stringLocalizer, IAuthenticationStateProvider authStateProvider, IOptionsMonitor<ZALBERIO.Abstractions.Models.Security.RaOptions> raOptions)
        {
            _logger = logger;
            _pkcs10Parser = pkcs10Parser;
            _stringLocalizer = stringLocalizer;
            _authStateProvider = authStateProvider;
            _raOptions = raOptions;
        }

        /// <summary>
        /// Fills fields required for GetProtocol request
        /// </summary>
        /// <param name="request">Request input</param>
        /// <returns></returns>
        public GetProtocolBodyData PrepareBicaGetProtocolBodyData(RequestModel request, bool includeSensitiveData)
        {
            // The authentication state and RA options are fetched at each call, so the body
            // reflects the current user and settings; includeSensitiveData reaches only
            // SetReqCertProperties.
            return new GetProtocolBodyDataBuilder()
            .SetApplicantInfo(request)
            .SetOrganizationInfo(request)
            .SetMasterRequestInfo(request, _pkcs10Parser)
            .SetSlaveRequestInfo(request, _pkcs10Parser)
            .SetGeneralInfo(request, _authStateProvider.GetAuthenticationState(), _raOptions.CurrentValue)
            .SetReqCertProperties(request, _stringLocalizer, includeSensitiveData)
            .SetMasterCertificateInfo(request)
            .SetSlaveCertificateInfo(request)
            .SetCertRevokeInfo(request)
            .Build();
        }

        public Attachment BicaProtocolDataToAttachment(string protocolDataBase64, BicaProtocolType protocolType, RequestModel request)
        {
            ThrowHelper.ThrowIfStringIsNullOrWhitespace(protocolDataBase64, nameof(protocolDataBase64));
            // A TakeOver protocol for a master with no CaRequestId gets the name TakeOver_UNKNOWN;
            // the .pdf extension is passed separately to AttachmentFile.
            string protocolFileName = $"{protocolType}_{request.MasterRequest.RequestInfo.CaRequestId ?? "UNKNOWN"}";

            // Convert.FromBase64String throws FormatException for input that is not valid base64,
            // and this happens before the protocol type is checked.
            byte[] protocolData = Convert.FromBase64String(protocolDataBase64);
            AttachmentFile file = new AttachmentFile(protocolFileName, FILE_EXTENXION_PDF, protocolData);

            // Delivery maps to ProtocolPickUp, and any other BicaProtocolType value throws
            // InvalidOperationException after the data has already been decoded.
            AttachmentType attachmentType = protocolType switch
            {
                BicaProtocolType.TakeOver => AttachmentType.ProtocolTakeOver,
                BicaProtocolType.Delivery => AttachmentType.ProtocolPickUp,
                _ => throw new InvalidOperationException($"Invalid protocolType {protocolType}")
            };

            return new Attachment(file, attachmentType);
        }

        public const string FILE_EXTENXION_PDF = ".pdf";
    }
}
