using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace ZALBERIO;

public static partial class GlobalExtensions
{
	public static bool IsNullOrEmpty([NotNullWhen(false)] this string? s) => string.IsNullOrEmpty(s);

	public static bool Not(this bool value) => !value;

	/// <summary>
	/// Passes the value to the function and returns its result, e.g. x?.Let(f) for a null-safe call.
	/// </summary>
	public static TResult Let<T, TResult>(this T value, Func<T, TResult> func) => func(value);

	/// <summary>
	/// Runs the action on the value and returns the value, so calls can be chained.
	/// </summary>
	public static T Apply<T>(this T value, Action<T> action)
	{
		action(value);
		return value;
	}

	public static byte[] FromBase64(this string base64) => Convert.FromBase64String(base64);

	/// <summary>
	/// Puts the separator between chunks of the given size, e.g. "12345678" with 3 gives "123 456 78".
	/// </summary>
	public static string SpaceOut(this string str, int chunkSize, string separator)
	{
		var sb = new StringBuilder(str.Length + str.Length / chunkSize * separator.Length);
		for (int i = 0; i < str.Length; i += chunkSize)
		{
			if (i > 0)
				sb.Append(separator);
			sb.Append(str, i, Math.Min(chunkSize, str.Length - i));
		}
		return sb.ToString();
	}

	/// <summary>
	/// The second item, or the default when there is none (ScreenNavigator compares routes by it).
	/// </summary>
	public static TSource? SecondOrDefault<TSource>(this IEnumerable<TSource?> source)
	{
		ArgumentNullException.ThrowIfNull(source);

		return source.Skip(1).FirstOrDefault();
	}
}
