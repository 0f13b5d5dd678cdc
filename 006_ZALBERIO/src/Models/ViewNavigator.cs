/*
 * Navigates views through the inherited NavigationManager after dropping the screen route
 * templates. It exposes the current control through IViewNavigator and raises Navigated for each
 * navigation the base class reports.
 */
using Avalonia.Controls;
using ValleTra.AvaloniaUI.Navigation;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.ViewModels;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Text;

namespace ZALBERIO.Models
{
    /// <summary>
    /// Navigates the views inside a screen: every route but the screen routes, which the
    /// ScreenNavigator keeps.
    /// </summary>
    public class ViewNavigator : NavigationManager, IViewNavigator
    {
        public ViewNavigator(ILoggerFactory loggerFactory, IServiceProvider serviceProvider)
            : base(loggerFactory, serviceProvider)
        {
            RouteTemplates.RemoveAll(Routes.IsScreenRoute); // Screen routes belong to the ScreenNavigator
        }

        public event EventHandler<NavigationEventArgs> Navigated;

        object IViewNavigator.CurrentControl
        {
            get => CurrentControl;
            // A value that is not a UserControl clears the current control rather than throwing.
            set => CurrentControl = value as UserControl;
        }

        private NavigatableObject? CurrentNavObject => CurrentNavigatableObject as NavigatableObject?;

        public void Clear()
        {
            CurrentControl = null;
            ClearBackStack();
        }

        public string BuildGraphString()
        {
            StringBuilder sb = new();

            // The back stack is written in reverse of its enumeration order, each entry followed
            // by " -> ", with the current route last; entries enumerated as B, A give "A -> B ->
            // C" when C is current.
            foreach (var o in _backStack.AsEnumerable().Reverse())
            {
                sb.Append(o.RouteTemplate.ToString());
                sb.Append(" -> ");
            }

            // After Clear there is no current object, so the graph ends with "null".
            sb.Append(CurrentNavObject?.RouteTemplate.ToString() ?? "null");

            return sb.ToString();
        }

        protected override void OnNavigated(string route, string routeWithoutQuery)
            => Navigated?.Invoke(this, new NavigationEventArgs(route, routeWithoutQuery));
    }
}
