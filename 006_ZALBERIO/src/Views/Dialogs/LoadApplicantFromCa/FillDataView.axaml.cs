/*
 * Collects an identity document's issuer, type and number and closes the dialog with a
 * PersonalIdentificationDocument, or with null on cancel. The constructor wires the view model's
 * commands to the Close callback.
 */
using System;
using Avalonia.Controls;
using CommunityToolkit.Mvvm.Input;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.Dialogs.LoadApplicantFromCa;
using ValleTra.Abstractions.Dialogs;

namespace ZALBERIO.Views.Dialogs.LoadApplicantFromCa;

public partial class FillDataView : UserControl, IDialog
{
	private readonly FillDataViewModel _vm;

	public FillDataView()
	{
		ThrowHelper.EnsureDesignTime();

		InitializeComponent();

		DataContext = _vm = new FillDataViewModel();
	}

	public FillDataView(FillDataViewModel vm)
	{
		DataContext = _vm = vm;

		InitializeComponent();

		// Null signals cancellation to whoever awaits the dialog.
		_vm.CancelCommand = new RelayCommand(() => Close?.Invoke(null));
		_vm.SearchCommand = new RelayCommand(() =>
		{
			// Invalid input leaves the dialog open.
			if (!_vm.IsValid())
			{
				return;
			}

			// The casts throw at run time unless DocumentIssuer holds a string and DocumentType
			// holds the enum type.
			Close?.Invoke(new PersonalIdentificationDocument
			{
				IssuingCountry = (string)_vm.DocumentIssuer,
				Type = (PersonalIdentificationDocumentType)_vm.DocumentType,
				Value = _vm.DocumentNumber
			});
		});
	}

	public FillDataViewModel Vm => _vm;

	/// <summary>
	/// Being required, Close must be set in the object initializer.
	/// </summary>
	public required CloseDialogCallback Close { get; set; }
}
