/*
 * Holds a certificate request: a required master request, optional slave requests, applicant and
 * organization data, attachments, validation errors and workflow state. Status answers such as
 * issued, sent or rejected combine the RequestStep value with the CA request objects of the master
 * and each slave. AdditionalData is a string key/value store read by the renewal and plugin-origin
 * members. It also stores completed RA-out plugin ids as a JSON array. ToAnonymizedJson serialises
 * the whole model and then masks personal identifiers and, optionally, attachment bytes.
 */
using System.Collections.Immutable;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using ZALBERIO.Abstractions.Models.Attachments;
using ZALBERIO.Abstractions.Models.PayParent;
using ZALBERIO.Abstractions.Services.CA;

// ReSharper disable NonAsciiCharacters

namespace ZALBERIO.Abstractions.Models.Request;

public class RequestModel
{
    public int Id { get; set; }
    public string? CommonName { get; set; }
    public required CertificateRequestModel MasterRequest { get; set; }
    /// <summary>
    /// Reads through MasterRequest.RequestInfo, so it reflects whatever CA request object the
    /// master currently holds.
    /// </summary>
    public string? MasterRequestCaId => MasterRequest.RequestInfo.CaRequestId;

    public Applicant? ApplicantInfo { get; set; }

    public LegalEntity? OrganizationInfo { get; set; }

    public ActingOnBehalfPerson? ActingOnBehalf { get; set; }

    public AdditionalCertificateInfo? AdditionalCertificateInfo { get; set; }


    public AvailablePayParent? SelectedPayParent { get; set; }

    public string? PayParentIdFromRequest { get; set; }

    public Psd2? Psd2Attributes { get; set; }
    public bool WebCertificateTransparency { get; set; }

    public bool CopyEmailToCertificate { get; set; }

    public Renewal? CertificateRenewal { get; set; }

    public Profile? CertificateProfile { get; set; }

    public string? DortelorCardNumber { get; set; }

    public PaymentType Payment { get; set; }

    public List<AdditionalHardware>? HardwareSoldWithCertificate { get; set; }

    public RequestStep State { get; set; }

    public RequestStep ActualState { get; set; }

    public string? MandateId { get; set; }

    /// <summary>
    /// Keys read here include "Renewal", "Renewal:ChangeCard", "CompletedRaOutPlugins" and
    /// PLUGIN_ORIGIN. Renaming a key breaks the matching members.
    /// </summary>
    public Dictionary<string, string> AdditionalData { get; set; } = [];

    public List<CertificateRequestModel> SlaveRequests { get; set; } = [];

    public List<Attachment> Attachments { get; set; } = [];
    public List<RequestValidationError> ValidationErrors { get; set; } = [];

    public System.Globalization.CultureInfo? DocumentantionLanguage { get; set; }

    public bool ShouldHaveProformaInvoice { get; set; }
    public uint ProformaInvoiceRequestCounter { get; set; } = 0;
    public string? ProformaInvoicePrice { get; set; }

    /// <summary>
    /// Derived from Attachments, and excluded from JSON so the proforma invoice is not serialised
    /// twice.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public Attachment? ProformaInvoice => Attachments.FirstOrDefault(a => a.Type == AttachmentType.PROFORMA_INVOICE);

    public Dictionary<string, EmailVerificationStatus> EmailVerifications { get; } = new Dictionary<string, EmailVerificationStatus>();

    /// <summary>
    /// The step check comes first: WaitForCa_CertIssued, or any step at or after SaveCert by enum
    /// order, counts as issued. Otherwise the master and every slave must hold an IssuedCaRequest.
    /// With no slaves, the master alone decides.
    /// </summary>
    public bool IsIssued()
    {
        var issued = State switch
        {
            RequestStep.WaitForCa_CertIssued or >= RequestStep.SaveCert
                => true,
            _ => false
        };

        if (issued)
        {
            return issued;
        }


        if (MasterRequest.RequestInfo is not IssuedCaRequest)
        {
            return false;
        }

        issued = true;
        foreach (var slaveRequest in SlaveRequests)
        {
            if (slaveRequest.RequestInfo is not IssuedCaRequest)
            {
                issued = false;
                break;
            }
        }

        return issued;
    }

    /// <summary>
    /// Relies on RequestStep declaration order: every step at or after WaitForCa counts as
    /// sent, so reordering the enum changes this.
    /// </summary>
    public bool IsSent => State >= RequestStep.WaitForCa;
    public bool IsNotSent => !IsSent;


    /// <summary>
    /// True when IsEid reports true for the master's billing type or for any slave's.
    /// </summary>
    public bool IsIdentityCertificateRequest()
    {
        return MasterRequest.BillingType.IsEid()
               || SlaveRequests.Any(x => x.BillingType.IsEid());
    }

    /// <summary>
    /// A null ApplicantInfo counts as not verified.
    /// </summary>
    public bool IdentityProviderVerificationCompleted()
    {
        return ApplicantInfo is { IdpVerified: true };
    }

    /// <summary>
    /// A null master BillingType counts as not a mandate request.
    /// </summary>
    public bool IsMandateRequest()
    {
        var value = MasterRequest.BillingType?.IsMandate();
        return value.HasValue && value.Value;
    }

    /// <summary>
    /// Only the key's presence matters, so any value, even an empty one, marks a renewal.
    /// </summary>
    public bool IsRenewal => AdditionalData.ContainsKey("Renewal");

    public bool IsOperatorRenewal
    {
        get
        {
            if (AdditionalData.TryGetValue("Renewal", out var value))
            {
                // Only the value "operator", in any letter case, makes this an operator renewal.
                return value?.Equals("operator", StringComparison.InvariantCultureIgnoreCase) ?? false;
            }

            return false;
        }
    }

    /// <summary>
    /// The change-card flag counts only on a renewal, and only when its value parses as a boolean
    /// true ("true" in any case). A missing or unparseable value gives false.
    /// </summary>
    public bool IsRenewalWithCardChange =>
        IsRenewal && AdditionalData.TryGetValue("Renewal:ChangeCard", out var value) &&
        bool.TryParse(value, out var changeCard) && changeCard;

    /// <summary>
    /// With no slaves, the master's state alone decides. Otherwise the master and every slave must
    /// hold a RejectedCaRequest.
    /// </summary>
    public bool AllRequestsAreInRejectedState()
    {
        var masterRejected = MasterRequest.RequestInfo is RejectedCaRequest;
        if (SlaveRequests.Count == 0)
        {
            return masterRejected;
        }

        return SlaveRequests.All(x => x.RequestInfo is RejectedCaRequest) && masterRejected;
    }

    public const string PLUGIN_ORIGIN = "PluginOrigin";

    /// <summary>
    /// A fresh node is built on each read because a JsonNode can have only one parent. Reusing one
    /// instance for several fields would throw when it is attached a second time.
    /// </summary>
    private static JsonNode AnonymizedValue => JsonNode.Parse("\"ANONYMIZED\"")!;

    /// <summary>
    /// Read, modify and write back through the JSON string. Because the list is a set, adding an id
    /// twice leaves one entry.
    /// </summary>
    public void AddCompletedRaOutPlugin(string pluginId)
    {
        var plugins = GetCompletedPluginsList();
        plugins.Add(pluginId);
        AdditionalData["CompletedRaOutPlugins"] = JsonSerializer.Serialize(plugins);
    }

    public bool IsRaOutPluginCompleted(string pluginId)
    {
        var plugins = GetCompletedPluginsList();
        return plugins.Contains(pluginId);
    }

    /// <summary>
    /// Removing an absent id changes nothing in the set. The key is still rewritten, so it is
    /// created as "[]" if it was missing.
    /// </summary>
    public void RemoveCompletedRaOutPlugin(string pluginId)
    {
        var plugins = GetCompletedPluginsList();
        plugins.Remove(pluginId);
        AdditionalData["CompletedRaOutPlugins"] = JsonSerializer.Serialize(plugins);
    }

    /// <summary>
    /// Returns a new set on each call, so changes to it persist only when written back as Add and
    /// Remove do. A missing value, one that fails IsNullOrEmpty, or JSON "null" all give an empty
    /// set.
    /// </summary>
    public HashSet<string> GetCompletedPluginsList()
    {
        HashSet<string>? plugins = null;
        if (AdditionalData.TryGetValue("CompletedRaOutPlugins", out var pluginsValue) &&
            !pluginsValue.IsNullOrEmpty())
        {
            plugins = JsonSerializer.Deserialize<HashSet<string>>(pluginsValue);
        }

        plugins ??= [];
        return plugins;
    }


    /// <summary>
    /// Write-once: once the key exists, even with an empty value, setting the origin again throws.
    /// </summary>
    public void SetPluginOrigin(string origin)
    {
        if (AdditionalData.ContainsKey(PLUGIN_ORIGIN))
        {
            throw new InvalidOperationException($"PluginOrigin is already set for request with id {Id}.");
        }

        AdditionalData[PLUGIN_ORIGIN] = origin;
    }

    /// <summary>
    /// Throws InvalidOperationException when the origin is missing or fails IsNullOrEmpty.
    /// </summary>
    public string GetPluginOrigin()
    {
        return GetPluginOriginOrThrow();
    }

    /// <summary>
    /// A copy of the default options with the naming policy cleared, so properties keep their C#
    /// names. AnonymizeJsonObject looks them up by those names, such as "Attachments" and
    /// "ApplicantInfo".
    /// </summary>
    private static readonly JsonSerializerOptions _jsonSerializerOptions =
        new(JsonExtensions.DefaultJsonOptions)
        {
            PropertyNamingPolicy = null
        };


    /// <summary>
    /// If serialisation yields a null node, the result is "{}".
    /// </summary>
    public string ToAnonymizedJson(bool includeAttachmentsData = false)
    {
        var jsonNode = JsonSerializer.SerializeToNode(this, _jsonSerializerOptions);
        if (jsonNode == null)
        {
            return "{}";
        }

        var jobject = jsonNode.AsObject();
        AnonymizeJsonObject(includeAttachmentsData, jobject, this);
        return jobject.ToJsonString(_jsonSerializerOptions);
    }

    /// <summary>
    /// Decisions come from the model, and edits go into the JSON object. The JSON is expected to
    /// have been serialised from the same request, so that the indexed nodes exist.
    /// </summary>
    public static void AnonymizeJsonObject(bool includeAttachmentsData, JsonObject jobject, RequestModel request)
    {
        
        if (!includeAttachmentsData)
        {
            // The `with` copies leave the request's own attachments untouched. Only the serialised
            // form loses SignedData and the file bytes.
            var modifiedAttachments = request.Attachments.Select(x =>
                x with { SignedData = null, File = x.File with { Data = ImmutableArray<byte>.Empty } });
            jobject["Attachments"] =
                JsonSerializer.SerializeToNode(modifiedAttachments, _jsonSerializerOptions);
        }

        if (request.ApplicantInfo != null)
        {
            // The applicant's birth number is always masked. The identification document value is
            // masked only when that document exists.
            jobject["ApplicantInfo"]["BirthNumber"] = AnonymizedValue;
            if (request.ApplicantInfo.PrimaryIdentificationDocument != null)
            {
                jobject["ApplicantInfo"]["PrimaryIdentificationDocument"]["Value"] = AnonymizedValue;    
            }
        }

        if (request.ActingOnBehalf?.PrimaryIdentificationDocument != null)
        {
            jobject["ActingOnBehalf"]["PrimaryIdentificationDocument"]["Value"] = AnonymizedValue;
        }
    }

    /// <summary>
    /// Shared by GetPluginOrigin. A missing key and a value that fails IsNullOrEmpty are treated
    /// alike.
    /// </summary>
    private string GetPluginOriginOrThrow()
    {
        var found = AdditionalData.TryGetValue(PLUGIN_ORIGIN, out var pluginOrigin);
        if (!found || pluginOrigin.IsNullOrEmpty())
        {
            throw new InvalidOperationException($"PluginOrigin is not set for request with id {Id}.");
        }

        return pluginOrigin!;
    }
}
