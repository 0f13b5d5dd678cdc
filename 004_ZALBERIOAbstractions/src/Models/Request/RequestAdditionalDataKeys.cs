/*
 * String keys for a request's additional data entries.
 */
namespace ZALBERIO.Abstractions.Models.Request;

public static class RequestAdditionalDataKeys
{
    public const string RECOMMENDED_PAYPARENT_ID = "RecommendedPayParentId";
    public const string MANDATE_ID = "MandateId";
    public const string MANDATE_NAME = "MandateName";
    public const string MANDATE_CONFIGURATION_INFO = "MandateConfigurationInfo";
    public const string RENEWAL = "Renewal";
    /// <summary>
    /// Built from RENEWAL, so its value is "Renewal:ChangeCard" and it shares that prefix.
    /// </summary>
    public const string RENEWAL_CHANGE_CARD = RENEWAL + ":ChangeCard";
}
