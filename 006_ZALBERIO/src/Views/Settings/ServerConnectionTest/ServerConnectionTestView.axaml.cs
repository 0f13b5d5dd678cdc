/*
 * Avalonia view for the settings connection-test route; it binds a view model as DataContext and
 * starts that view model's async initialisation whenever the view is attached to the visual tree.
 */
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.VisualTree;
using ValleTra.Routing;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.Settings.ServerConnectionTest;

namespace ZALBERIO.Views.Settings.ServerConnectionTest;

[Route("/settings/serverConnectionTest")]
public partial class ServerConnectionTestView : UserControl
{
	private readonly ServerConnectionTestViewModel _vm;

	public ServerConnectionTestView()
	{
		ThrowHelper.EnsureDesignTime();
		DataContext = _vm = new ServerConnectionTestViewModel();
		InitializeComponent();
	}

	public ServerConnectionTestView(ServerConnectionTestViewModel vm)
	{
		DataContext = _vm = vm;
		InitializeComponent();
		// Only this constructor subscribes, so a view built without arguments never initialises
		// its view model.
		AttachedToVisualTree += OnAttachedToVisualTree;
	}

	private void OnAttachedToVisualTree(object? sender, VisualTreeAttachmentEventArgs e)
	{
		// The handler returns void, so the task is discarded and its exceptions go unobserved
		// here.
		_ = InitAsync();
	}

	private async Task InitAsync()
	{
		await _vm.InitAsync();
	}
}
