/*
 * Avalonia dialog view that shows a SelectApplicantDataSetViewModel, exposes it as Vm, and must be
 * given a Close callback when created.
 */
using Avalonia.Controls;
using ValleTra.Abstractions.Dialogs;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.Dialogs.LoadApplicantFromCa;
namespace ZALBERIO.Views.Dialogs.LoadApplicantFromCa;

public partial class SelectApplicantDataSetView : UserControl, IDialog
{
    public SelectApplicantDataSetView()
    {
        ThrowHelper.EnsureDesignTime();
        InitializeComponent();
    }

    private readonly SelectApplicantDataSetViewModel _vm;

    public SelectApplicantDataSetView(SelectApplicantDataSetViewModel vm)
    {
        // Assigning DataContext before InitializeComponent gives the loaded markup its view model
        // from the start.
        DataContext = _vm = vm;
        InitializeComponent();
    }
    
    public SelectApplicantDataSetViewModel Vm => _vm;
    /// <summary>
    /// Being required, every creator must set this in an object initializer.
    /// </summary>
    public required CloseDialogCallback Close { get; set; }
}
