/*
 * Looks up a named resource for the current app's theme variant and returns it as a brush,
 * wrapping a bare color in a solid brush.
 */
using Avalonia;
using Avalonia.Media;

namespace ZALBERIO
{
	public static class ApplicationExtensions
	{
		public static IBrush? GetColor(this Application? app, string name)
		{
			// A null app, a missing resource, or a resource that is neither a Color nor a brush
			// gives null.
			if (!(app?.TryGetResource(name, Application.Current?.ActualThemeVariant, out var color) ?? false))
			{
				return null;
			}

			if (color is global::Avalonia.Media.Color solidColor)
			{
				return new SolidColorBrush(solidColor, 1.0);
			}

			return color as IBrush;
		}
	}
}
