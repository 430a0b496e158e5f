/*
 * A window that closes itself when its SpaConfigViewModel raises CloseSpaConfig. The subscription
 * follows DataContext: the old view model is unhooked and the new one is hooked, so only the
 * current view model can close this window.
 */
using ConnectionAssistant.ViewModels;
using System;
using System.Windows;

namespace ConnectionAssistant.Windows
{
    /// <summary>
    /// Interaction logic for SpaConfigWindow.xaml
    /// </summary>
    public partial class SpaConfigWindow : Window
    {
        public SpaConfigWindow()
        {
            InitializeComponent();
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unhooking the previous view model stops it from closing this window after it has
            // been replaced.
            if (e.OldValue is SpaConfigViewModel)
            {
                var oldVm = e.OldValue as SpaConfigViewModel;
                oldVm.CloseSpaConfig -= CloseSpaConfig;
            }

            if (e.NewValue is SpaConfigViewModel)
            {
                var vm = e.NewValue as SpaConfigViewModel;
                vm.CloseSpaConfig += CloseSpaConfig;
            }
        }

        /// <summary>
        /// Any raise of CloseSpaConfig closes the window, whatever the sender or arguments.
        /// </summary>
        private void CloseSpaConfig(object sender, EventArgs eventArgs)
        {
            Close();
        }
    }
}
