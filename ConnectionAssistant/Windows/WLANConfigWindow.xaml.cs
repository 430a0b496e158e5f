/*
 * Closes this window when the WLANConfigViewModel in its DataContext raises CloseWLANConfig, and
 * moves that subscription whenever the DataContext is replaced.
 */
using System;
using System.Windows;
using ConnectionAssistant.WLANConfigViewModels;

namespace ConnectionAssistant.Windows
{
    /// <summary>
    /// Interaction logic for WLANConfigWindow.xaml
    /// </summary>
    public partial class WLANConfigWindow : Window
    {
        public WLANConfigWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the CloseWLANConfig subscription on the current view model only.
        /// </summary>
        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is WLANConfigViewModel)
            {
                var oldContext = e.OldValue as WLANConfigViewModel;
                // Without this, a replaced model would keep a handler into this window and could
                // still close it.
                oldContext.CloseWLANConfig -= OnCloseWLANConfig;
            }

            if (e.NewValue is WLANConfigViewModel)
            {
                var newContext = e.NewValue as WLANConfigViewModel;
                // Because the old model is released before the new one is attached, at most one
                // model is attached at a time.
                newContext.CloseWLANConfig += OnCloseWLANConfig;
            }
        }

        private void OnCloseWLANConfig(object sender, EventArgs eventArgs)
        {
            Close();
        }
    }
}
