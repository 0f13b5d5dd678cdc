namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    ///     Specifies that when a method returns <see cref="ReturnValue" />, the parameter will not be null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    internal sealed class NotNullWhenAttribute : Attribute
    {
        /// <summary>
        ///     Creates an instance of <see cref="NotNullWhenAttribute" />.
        /// </summary>
        /// <param name="returnValue">The return value condition.</param>
        public NotNullWhenAttribute(bool returnValue)
        {
            // Declared in this namespace and kept internal because nullable analysis finds the
            // attribute by its full name, and .NET Standard 2.0 does not provide it.
            ReturnValue = returnValue;
        }

        /// <summary>
        ///     Gets the return value condition.
        /// </summary>
        public bool ReturnValue { get; }
    }
}
