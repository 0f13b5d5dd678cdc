// Stands in for the [Time] attribute of MethodTimer.Fody. Its weaver is not served, so the
// attribute only marks methods and adds no timing.
namespace MethodTimer;

[AttributeUsage(AttributeTargets.Method)]
public class TimeAttribute : Attribute
{
}
