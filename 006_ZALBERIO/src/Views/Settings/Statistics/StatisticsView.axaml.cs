/*
 * Avalonia control for the statistics settings route that binds a StatisticsViewModel and calls
 * its Init whenever the control attaches to the visual tree; the parameterless constructor,
 * guarded by ThrowHelper.EnsureDesignTime, creates its own view model.
 */
using Avalonia;
using Avalonia.Controls;
using ValleTra.Routing;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.Settings.Statistics;

namespace ZALBERIO.Views.Settings.Statistics
{
    [Route("/settings/statistics")]
    public partial class StatisticsView : UserControl
    {
        private readonly StatisticsViewModel _vm;

        public StatisticsView()
        {
            ThrowHelper.EnsureDesignTime();
            DataContext = _vm = new StatisticsViewModel();
            InitializeComponent();
        }

        public StatisticsView(StatisticsViewModel vm)
        {
            DataContext = _vm = vm;
            InitializeComponent();
            // Only this constructor subscribes, so Init runs on every attach, including
            // re-attaches, and never for the design-time instance.
            AttachedToVisualTree += OnAttachedToVisualTree;
        }

        private void OnAttachedToVisualTree(object? sender, VisualTreeAttachmentEventArgs e)
        {
            _vm.Init();
        }
    }
}
