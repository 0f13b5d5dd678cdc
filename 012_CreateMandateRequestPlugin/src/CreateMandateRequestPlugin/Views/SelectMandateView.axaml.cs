/*
 * Avalonia dialog view for choosing a mandate, bound to a SelectMandateViewModel. Setting Close or
 * ForceCloseDialog stores the callback here and passes it on to the view model, which can then
 * close the dialog itself.
 */
using Avalonia.Controls;
using CreateMandateRequestPlugin.ViewModels;
using ValleTra.Abstractions.Dialogs;
using ValleTra.AvaloniaUI.Controls;
using ZALBERIO.Guard;

namespace CreateMandateRequestPlugin.Views
{
    public partial class SelectMandateView : UserControl, IDialog, ZALBERIO.Abstractions.UI.IInPlaceDialog
    {
        /// <summary>
        /// Starts as a no-op, so calling Close before a host assigns one does nothing.
        /// </summary>
        private CloseDialogCallback _close = (r) => { };
        private readonly SelectMandateViewModel _vm;
        private CloseDialogCallback _forceCloseDialog = _ => { };

        /// <summary>
        /// Dialogventil bezárását végrehajtó metódus.
        /// </summary>
        public CloseDialogCallback Close
        {
            get => _close;
            set
            {
                _close = value;
                // Needs the view-model constructor, because the designer constructor leaves _vm
                // unset.
                _vm!.Close = value;
            }
        }

        public SelectMandateView()
        {
            ThrowHelper.EnsureDesignTime();
            // This view model is only the data context and is not stored in _vm.
            DataContext = new SelectMandateViewModel();
            InitializeComponent();
        }

        public SelectMandateView(SelectMandateViewModel vm)
        {
            _vm = vm;
            // Set before InitializeComponent so the markup loads with this view model already as
            // its context.
            DataContext = vm;

            InitializeComponent();
        }

        /// <summary>
        /// Dialogventil bezárását végrehajtó metódus.
        /// </summary>
        public CloseDialogCallback ForceCloseDialog
        {
            get => _forceCloseDialog;
            set
            {
                _forceCloseDialog = value;
                _vm!.ForceCloseDialog = value;
            }
        }
    }
}
