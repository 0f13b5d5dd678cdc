/*
 * Exposes a ViewModel property; whenever it is set, a class-wide change observer copies it into
 * the control's DataContext so the XAML bindings follow it.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Reactive;
using ZALBERIO.ViewModels.Request;

namespace ZALBERIO.CustomControls;

public partial class RequestProcessTree : UserControl
{
	public static readonly DirectProperty<RequestProcessTree, RequestProcessTreeViewModel> ViewModelProperty =
		AvaloniaProperty.RegisterDirect<RequestProcessTree, RequestProcessTreeViewModel>(nameof(ViewModel), o => o.ViewModel,
			(o,
				v) => o.ViewModel = v);

	static RequestProcessTree()
	{
		// One subscription in the static constructor serves every instance; the sender check
		// applies each change to its own control.
		ViewModelProperty.Changed.Subscribe(new AnonymousObserver<AvaloniaPropertyChangedEventArgs<RequestProcessTreeViewModel>>(p =>
		{
			if (p.Sender is RequestProcessTree control) control.DataContext = p.NewValue.Value;
		}));
	}

	public RequestProcessTree()
	{
		InitializeComponent();
	}

	private RequestProcessTreeViewModel _viewModel;

	public RequestProcessTreeViewModel ViewModel
	{
		get
		{
			return _viewModel;
		}
		set
		{
			// Raises the change notification only when the value differs, which drives the
			// DataContext update above.
			SetAndRaise(ViewModelProperty, ref _viewModel, value);
		}
	}
}
