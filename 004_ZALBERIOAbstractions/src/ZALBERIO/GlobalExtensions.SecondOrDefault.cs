namespace ZALBERIO;

public static partial class GlobalExtensions
{
	/// <summary>
	/// The second item, or the default when there is none (ScreenNavigator compares routes by it).
	/// </summary>
	public static TSource? SecondOrDefault<TSource>(this IEnumerable<TSource?> source)
	{
		ArgumentNullException.ThrowIfNull(source);

		return source.Skip(1).FirstOrDefault();
	}
}
