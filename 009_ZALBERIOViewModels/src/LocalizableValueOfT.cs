namespace ZALBERIO.ViewModels
{
    /// <summary>
    /// Represents a value that requires localization based on a key, allowing for dynamic language support.
    /// </summary>
    /// <typeparam name="T">The type of the value to be stored.</typeparam>
    /// <param name="Value">The value to be stored.</param>
    /// <param name="ResxKey">The key used to retrieve the localized value from resources.</param>
    public record LocalizableValue<T>(T Value, string ResxKey)
    {
        /// <summary>
        /// Implicitly converts a <see cref="LocalizableValue{T}"/> to its underlying value of type <typeparamref name="T"/>.
        /// </summary>
        /// <param name="value">The <see cref="LocalizableValue{T}"/> instance to convert.</param>
        /// <returns>The underlying value of the specified type <typeparamref name="T"/>.</returns>
        public static implicit operator T(LocalizableValue<T> value) => value != null ? value.Value : default;
    }
}
