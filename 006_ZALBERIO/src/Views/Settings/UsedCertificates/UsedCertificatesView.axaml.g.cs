#pragma warning disable 0105
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Styling;
using Avalonia.Controls.Diagnostics;
using ValleTra.Routing;
using ZALBERIO.ViewModels.Settings.UsedCertificates;
#pragma warning restore 0105

namespace ZALBERIO.Views.Settings.UsedCertificates
{
    [Route("/settings/usedCertificates")]
    public partial class UsedCertificatesView : Avalonia.Controls.UserControl
    {
        private readonly UsedCertificatesViewModel _vm;
        public UsedCertificatesView()
        {
            ZALBERIO.Guard.ThrowHelper.EnsureDesignTime();
            DataContext = _vm = new ZALBERIO.ViewModels.Settings.UsedCertificates.UsedCertificatesViewModel();
            InitializeComponent();
        }

        public UsedCertificatesView(UsedCertificatesViewModel vm)
        {
            DataContext = _vm = vm;
            InitializeComponent();
            AttachedToVisualTree += OnAttachedToVisualTree;
        }

        private void OnAttachedToVisualTree(object? sender, VisualTreeAttachmentEventArgs e)
        {
            _vm.Init();
        }
    }
}
