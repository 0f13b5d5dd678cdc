/*
 * Two-value enum: PCA is 0 and HCA is 1.
 */
namespace ZALBERIO.Abstractions.Models.Request.TALNEVO;

public enum Hierarchical
{
    PCA, HCA
}
