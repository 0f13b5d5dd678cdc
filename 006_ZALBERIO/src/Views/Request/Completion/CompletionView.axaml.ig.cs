/*
 * Routed view for the finish step of a request; it uses one view model as both its DataContext and
 * the target that receives the request id when parameters are set.
 */
#nullable disable
using ValleTra.Abstractions.Navigation;
using ValleTra.Routing;
using ZALBERIO.Guard;
using ZALBERIO.ViewModels.Request.Completion;
using Avalonia.Data;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Controls;
using Avalonia.Media;
using System;
using Avalonia.Controls.Documents;
namespace ZALBERIO.Views.Request.Completion {
    [RouteAttribute("/request/{requestId:int}/finish")]
    public partial class CompletionView: UserControl, IRoutable {
private readonly CompletionViewModel _vm;        public CompletionView()
        {
            ThrowHelper.EnsureDesignTime();
            // Assigning both in one expression keeps _vm and DataContext on the same instance.
            DataContext = _vm = new CompletionViewModel();
            InitializeComponent();
        }

        public CompletionView(CompletionViewModel vm)
        {
            DataContext = _vm = vm;
            InitializeComponent();
        }
        /// <summary>
        /// Tied to the requestId segment of the route template, which is constrained to int.
        /// </summary>
        [FromRouteAttribute("requestId")]public Int32 RequestId {get;set;}
        
        public void OnParametersSet()
        {
        _vm.InitAsync(RequestId);
        }
    }
}
