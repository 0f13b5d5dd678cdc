/*
 * PSD2 organization categories, valued 0 to 3 in declaration order.
 */
namespace ZALBERIO.Abstractions.Models.Request;

public enum Psd2OrganizationType
{
    PrivateOrganization,
    GovernmentEntity,
    BusinessEntity,
    NonCommercialEntity
}
