/*
 * Holds the observable state behind a title bar: visibility flags and key strings for two alert
 * banners, an optional title, and window size and breakpoint values. Every setter goes through
 * SetProperty, which stores the value and raises a change notification only when it differs from
 * the current one, so bound views refresh on real changes. The class computes nothing itself;
 * callers set each value.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZALBERIO.ViewModels
{
    public class TitleBarState
        : ObservableObject
    {
        #region Members

        private bool _environmentAlertIsVisible;
        private bool _mpsvAlertIsVisible;
        /// <summary>
        /// Both alert texts are kept as the key strings given; this class does no lookup of them.
        /// </summary>
        private string _environmentAlertTextResxKey;
        private string _mpsvAlertTextResxKey;

        private bool _showTitle;
        private string _title;

        private bool _showCurrentBreakpointInfo;
        private string _currentBreakpointInfo;
        /// <summary>
        /// Width and height accept any double, including zero or negative, with no checks here.
        /// </summary>
        private double _windowWidth, _windowHeight;
        private string _breakpointString;
        /// <summary>
        /// Breakpoint, BreakpointString and CurrentBreakpointInfo are separate fields; nothing here
        /// keeps them in step, so whoever changes one must also set the others.
        /// </summary>
        private double _breakpoint;

        #endregion Members

        public bool EnvironmentAlertIsVisible
        {
            get => _environmentAlertIsVisible;
            set => SetProperty(ref _environmentAlertIsVisible, value);
        }

        public bool MpsvAlertIsVisible
        {
            get => _mpsvAlertIsVisible;
            set => SetProperty(ref _mpsvAlertIsVisible, value);
        }

        public string EnvironmentAlertTextResxKey
        {
            get => _environmentAlertTextResxKey;
            set => SetProperty(ref _environmentAlertTextResxKey, value);
        }

        public string MpsvAlertTextResxKey
        {
            get => _mpsvAlertTextResxKey;
            set => SetProperty(ref _mpsvAlertTextResxKey, value);
        }

        public bool ShowTitle
        {
            get => _showTitle;
            set => SetProperty(ref _showTitle, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool ShowCurrentBreakpointInfo
        {
            get => _showCurrentBreakpointInfo;
            set => SetProperty(ref _showCurrentBreakpointInfo, value);
        }

        public string CurrentBreakpointInfo
        {
            get => _currentBreakpointInfo;
            set => SetProperty(ref _currentBreakpointInfo, value);
        }

        public double WindowWidth
        {
            get => _windowWidth;
            set => SetProperty(ref _windowWidth, value);
        }

        public double WindowHeight
        {
            get => _windowHeight;
            set => SetProperty(ref _windowHeight, value);
        }

        public string BreakpointString
        {
            get => _breakpointString;
            set => SetProperty(ref _breakpointString, value);
        }

        public double Breakpoint
        {
            get => _breakpoint;
            set => SetProperty(ref _breakpoint, value);
        }
    }
}
