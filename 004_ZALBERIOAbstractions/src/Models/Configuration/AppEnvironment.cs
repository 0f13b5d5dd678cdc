/*
 * Three deployment environments; every other name aliases Dev, Test or Prod.
 */
namespace ZALBERIO.Abstractions.Models.Configuration;

public enum AppEnvironment
{
    Dev,
    Test,
    Prod,
    Development = Dev,
    Develop = Dev,
    FutureProduction = Test,
    Production = Prod
}
