using System;

namespace ValleTra.Routing
{
    /// <summary>
    ///     Custom attribute specifying routing template for the class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class RouteAttribute : Attribute
    {
        /// <summary>
        ///     Creates an instance of <see cref="RouteAttribute" />.
        /// </summary>
        /// <param name="route">Routing template</param>
        public RouteAttribute(string route)
        {
            // Only one template is allowed per class, and a derived class does not get its base
            // class's template.
            Route = route;
        }

        /// <summary>
        ///     A value specifying the template of the route that will be matched to this class. Value cannot be null or empty
        ///     string.
        /// </summary>
        public string Route { get; }
    }
}
