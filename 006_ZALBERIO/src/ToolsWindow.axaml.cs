using Avalonia.Controls;
using ZALBERIO.ViewModels.Tools;

namespace ZALBERIO;

/// <summary>
/// The debug tools window (F3): the current log file, reloaded on demand, and a forced GC.
/// </summary>
public partial class ToolsWindow : Window
{
    public ToolsWindow(LogStreamViewModel viewModel)
    {
        DataContext = viewModel;
        InitializeComponent();
        Opened += (_, _) => viewModel.LoadLogFile();
        Closed += (_, _) => viewModel.Dispose();
    }
}
