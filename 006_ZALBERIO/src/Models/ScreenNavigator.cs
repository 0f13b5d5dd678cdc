/*
 * Keeps screen navigation in step with a separate view navigator: the base NavigationManager
 * handles routing and the back stack for screen routes only, and every move first clears the
 * current control of both navigators. Going up either moves only the view navigator, when the
 * current screen and the previous view share a route token, or moves both back stacks together
 * after checking that they agree, throwing when they do not.
 */
using Avalonia.Controls;
using ValleTra.AvaloniaUI.Navigation;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.ViewModels;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace ZALBERIO.Models
{
    public class ScreenNavigator : NavigationManager, IScreenNavigator
    {
        private readonly IViewNavigator _viewNavigator;

        public ScreenNavigator(
            ILoggerFactory loggerFactory,
            IServiceProvider serviceProvider,
            IViewNavigator viewNavigator)
            : base(loggerFactory, serviceProvider)
        {
            // Runs before any navigation so the inherited route list holds screen routes only and
            // other routes no longer resolve here.
            RouteTemplates.RemoveAll(x => !Routes.IsScreenRoute(x)); // Only keep Screen routes
            _viewNavigator = viewNavigator;
        }

        object IScreenNavigator.CurrentControl
        {
            get => CurrentControl;
            set
            {
                // The as cast means a value that is not a UserControl sets the control to null
                // rather than throwing.
                CurrentControl = value as UserControl;
                OnPropertyChanged(); // Trigger property changed event
            }
        }

        private NavigatableObject? CurrentNavObject => CurrentNavigatableObject as NavigatableObject?;

        public void Clear()
        {
            CurrentControl = null;
            ClearBackStack();
        }

        public override void NavigateTo(string route, bool skipBackStackPush)
        {
            OnNavigating();
            base.NavigateTo(route, skipBackStackPush);
        }

        /// <summary>
        /// The one-argument overload always passes skipBackStackPush as true.
        /// </summary>
        public override void NavigateTo(string route) => NavigateTo(route, true);

        public override void NavigateUp() // NavigateBack to Screen. If possible, should move back.
        {
            if (CurrentNavObject is not NavigatableObject currScreenObj)
                return;
            // Screen and view routes are compared by the token SecondOrDefault picks from each
            // route template; null stands for no current or previous entry.
            var currScreenFirstToken = currScreenObj.RouteTemplate.Tokens.SecondOrDefault()?.Token;

            var previousViewFirstToken = _viewNavigator.PeekBackStack() is NavigatableObject previousView
                ? previousView.RouteTemplate.Tokens.SecondOrDefault()?.Token
                : null;

            // The same token means the previous view belongs to the current screen, so only the
            // view navigator steps back.
            if (currScreenFirstToken == previousViewFirstToken)
            {
                _viewNavigator.NavigateUp();
                return;
            }

            var previousScreenFirstToken = _backStack.TryPeek(out var x)
                ? x.RouteTemplate.Tokens.SecondOrDefault()?.Token
                : null;

            // Otherwise the view navigator's previous entry must match the screen's previous
            // entry; a mismatch throws with both stacks rendered as graph strings.
            if (previousViewFirstToken != previousScreenFirstToken)
            {
                throw new InvalidOperationException(
                    $"ViewNavigator and ScreenNavigator are out of sync!\n" +
                    $"ScreenGraph: {BuildGraphString()}\n" +
                    $"ViewGraph: {_viewNavigator.BuildGraphString()}"
                );
            }

            if (!CanNavigateUp)
                return;

            // Both controls are cleared first, then the screen and after it the view step back.
            OnNavigating();
            base.NavigateUp();
            _viewNavigator.NavigateUp();
        }

        public string BuildGraphString()
        {
            StringBuilder sb = new();

            // Reversing the enumeration lists entries oldest first when the stack yields newest
            // first; for example, A then B stacked with current C gives "A -> B -> C".
            foreach (var o in _backStack.AsEnumerable().Reverse())
            {
                sb.Append(o.RouteTemplate.ToString());
                sb.Append(" -> ");
            }

            sb.Append(CurrentNavObject?.RouteTemplate.ToString() ?? "null");

            return sb.ToString();
        }

        private void OnNavigating()
        {
            CurrentControl = null;
            _viewNavigator.CurrentControl = null;
        }
    }
}
