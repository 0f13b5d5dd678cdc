using System;

namespace ZALBERIO.Abstractions.UI
{
    /// <summary>
    /// Provides data regarding routing navigation.
    /// </summary>
    public class NavigationEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are stored as given, with no null check and no check that they agree with
        /// each other.
        /// </summary>
        public NavigationEventArgs(string newRouteTemplate, string routeTemplateWithoutQuery)
        {
            this.NewRoute = newRouteTemplate;
            this.RouteTemplateWithoutQuery = routeTemplateWithoutQuery;
        }

        /// <summary>
        /// Gets the new route to which we are navigating.
        /// </summary>
        public string NewRoute { get; }

        /// <summary>
        /// Gets the new route without the query string part.
        /// </summary>
        public string RouteTemplateWithoutQuery { get; }
    }
}
