/*
 * Shows the applicant-data form for the request whose id comes from the route, with the view model
 * as data context. When OnParametersSet runs, the view model loads data for RequestId, and once
 * loaded the view focuses a title box suited to the current breakpoint.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.Request.ApplicantData;
using ValleTra.Abstractions.Navigation;
using ValleTra.Routing;
using Microsoft.Extensions.DependencyInjection;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using AVVI94.Breakpoints.Avalonia.Controls;

namespace ZALBERIO.Views.Request.ApplicantData;

[Route("/request/{requestId:int}/fillData/applicant")]
public partial class FillApplicantDataView : UserControl, IRoutable
{
    private readonly ApplicantDataViewModel _vm;

    /// <summary>
    /// Для разработки в превью Визуального конструктора
    /// </summary>
    public FillApplicantDataView()
    {
        ThrowHelper.EnsureDesignTime();

        InitializeComponent();
    }

    public FillApplicantDataView(ApplicantDataViewModel vm)
    {
        // The view model is also kept in a field for the Loaded handler and Init.
        DataContext = _vm = vm;
        InitializeComponent();
        Loaded += FillApplicantDataView_Loaded;
    }

    [FromRoute("requestId")]
    public int RequestId { get; set; }

    private void FillApplicantDataView_Loaded(object? sender, RoutedEventArgs e)
    {
        // Requests that can't be edited get no initial focus.
        if (!_vm.CanEditRequest)
        {
            return;
        }
        // At any breakpoint other than XS, or when the XS box can't take focus, focus goes to
        // TbTitleBeforeS.
        if (this.GetCurrentBreakpoint() == "XS" && TbTitleBeforeXS.Focusable)
        {
            TbTitleBeforeXS.Focus();
        }
        else
        {
            if (TbTitleBeforeS.Focusable)
            {
                TbTitleBeforeS.Focus();
            }
        }
    }


    /// <summary>
    /// The task is discarded, so this returns without waiting for InitAsync to finish.
    /// </summary>
    public void OnParametersSet() => _ = Init();

    private async Task Init() => await _vm.InitAsync(RequestId);
}
