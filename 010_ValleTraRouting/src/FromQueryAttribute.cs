using System;

namespace ValleTra.Routing
{
    /// <summary>
    ///     Attribute for instructing the reflection router that a property should be populated with the value from query
    ///     parameter
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class FromQueryAttribute : Attribute
    {
        /// <summary>
        ///     Creates an instance of <see cref="FromQueryAttribute" />.
        /// </summary>
        /// <param name="name">Name of query parameter to which to map the annotated parameter to.</param>
        /// <param name="defaultValue">
        ///     Default value to which to set the annotated parameter to in case the query parameter was not
        ///     found or it couldn't be parsed.
        /// </param>
        public FromQueryAttribute(string name, object defaultValue)
        {
            // Router reads the name and default by position from these constructor arguments, so
            // their order must stay as it is.
            Name = name;
            // For non-nullable property types the default is turned into text and parsed, so its
            // ToString must parse back. For example, 5 becomes "5".
            DefaultValue = defaultValue;
        }

        /// <summary>
        ///     Gets the name of the parameter to map annotated parameter to.
        /// </summary>
        public string Name { get; }

        /// <summary>
        ///     Gets the default value to which to set the annotated parameter to in case the query parameter was not found
        ///     or it couldn't be parsed.
        /// </summary>
        public object DefaultValue { get; }
    }
}
