/*
 * Closes this window when its AccessPointConfigViewModel raises CloseAccessPointConfig, so the
 * view model can end the dialog without holding a reference to the window. The handler moves along
 * with the DataContext as it changes.
 */
using System;
using System.Windows;
using ConnectionAssistant.ViewModels;

namespace ConnectionAssistant.Windows
{
    /// <summary>
    /// Interaction logic for AccessPointConfigWindow.xaml
    /// </summary>
    public partial class AccessPointConfigWindow : Window
    {
        public AccessPointConfigWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the CloseAccessPointConfig subscription on the current view model only.
        /// </summary>
        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is AccessPointConfigViewModel)
            {
                var oldContext = e.OldValue as AccessPointConfigViewModel;
                // Unsubscribing the outgoing model stops it from closing this window later, and
                // drops the reference its event held to the window.
                oldContext.CloseAccessPointConfig -= OnCloseAccessPointConfig;
            }

            if (e.NewValue is AccessPointConfigViewModel)
            {
                var newContext = e.NewValue as AccessPointConfigViewModel;
                // A DataContext of any other type, or null, leaves no subscription, so no view
                // model can close the window this way.
                newContext.CloseAccessPointConfig += OnCloseAccessPointConfig;
            }
        }

        private void OnCloseAccessPointConfig(object sender, EventArgs eventArgs)
        {
            Close();
        }
    }
}
