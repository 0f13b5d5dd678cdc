/*
 * Supported languages Cs, En and Sk, valued 0, 1 and 2.
 */
namespace ZALBERIO.Abstractions.Models.Configuration;

public enum Language
{
    Cs,

    En,

    Sk
}
