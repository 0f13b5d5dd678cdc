/*
 * Holds one value per environment. Value returns the Dev, Test or Prod copy, and returns default
 * of T for any other enum value.
 */
namespace ZALBERIO.Abstractions.Models.Configuration;

public class EnvSpecificValue<T>
{
    public T DevValue { get; set; }
    public T TestValue { get; set; }
    public T ProdValue { get; set; }

    public T Value(AppEnvironment environment) =>
        environment switch
        {
            AppEnvironment.Dev => DevValue,
            AppEnvironment.Test => TestValue,
            AppEnvironment.Prod => ProdValue,
            _ => default
        };
}
