/*
 * Closes the ResBS configuration window when its ResBSConfigViewModel raises CloseResBSConfig, and
 * rewires that subscription from the old view model to the new one whenever the DataContext
 * changes. Hovering the warning image asks the main view model to show its error list.
 */
using ConnectionAssistant.ResBSConfigViewModels;
using ConnectionAssistant.ViewModels;
using System;
using System.Windows;
using System.Windows.Input;

namespace ConnectionAssistant.Windows
{
    /// <summary>
    /// Interaction logic for ResBSConfigWindow.xaml
    /// </summary>
    public partial class ResBSConfigWindow : Window
    {
        public ResBSConfigWindow()
        {
            InitializeComponent();
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is ResBSConfigViewModel)
            {
                var oldContext = e.OldValue as ResBSConfigViewModel;
                oldContext.CloseResBSConfig -= OnCloseResBSConfig;
            }

            if (e.NewValue is ResBSConfigViewModel)
            {
                var newContext = e.NewValue as ResBSConfigViewModel;
                newContext.CloseResBSConfig += OnCloseResBSConfig;
            }
        }

        private void OnCloseResBSConfig(object sender, EventArgs eventArgs)
        {
            Close();
        }

        /// <summary>
        /// Acts only when DataContext is an InterfaceConfigurationViewModel; with a
        /// ResBSConfigViewModel or null DataContext the cast gives null and the method returns
        /// without effect.
        /// </summary>
        private void warningImage_MouseEnter(object sender, MouseEventArgs e)
        {
            var viewModel = DataContext as InterfaceConfigurationViewModel;

            if (viewModel == null) return;

            viewModel.MainViewModel.ShowErrorList = true;
        }
    }
}
