using System;

namespace ValleTra.Routing
{
    /// <summary>
    ///     Attribute for instructing Reflection Router that the annotated parameter should be populated with the data from the
    ///     Route.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class FromRouteAttribute : Attribute
    {
        /// <summary>
        ///     Creates an instance of <see cref="FromRouteAttribute" />.
        /// </summary>
        public FromRouteAttribute()
        {
        }

        /// <summary>
        ///     Creates an instance of <see cref="FromRouteAttribute" />.
        /// </summary>
        /// <param name="name">Name of route parameter to which to map the annotated parameter to</param>
        public FromRouteAttribute(string name) : this()
        {
            // Router reads this name from the constructor arguments. A property marked through the
            // parameterless constructor is filled only when the route yields exactly one parameter
            // whose runtime type matches the property.
            Name = name;
        }

        /// <summary>
        ///     Gets the name of the parameter of <see cref="Route" /> to map annotated parameter to.
        /// </summary>
        public string Name { get; }
    }
}
