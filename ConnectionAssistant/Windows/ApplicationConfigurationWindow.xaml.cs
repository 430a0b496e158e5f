/*
 * Closes the application configuration window when its ApplicationParametersViewModel raises
 * CloseWindow, so the view model needs no reference to the window. The DataContextChanged handler
 * moves the CloseAppParaWindow subscription from the old view model to the new one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ConnectionAssistant.ApplicationConfigViewModels;

namespace ConnectionAssistant.Windows
{
    /// <summary>
    /// Interaction logic for ApplicationConfigurationWindow.xaml
    /// </summary>
    public partial class ApplicationConfigurationWindow : Window
    {
        public ApplicationConfigurationWindow()
        {
            InitializeComponent();
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Removing the handler from the outgoing view model stops it from closing this window
            // once it is replaced; a null or other DataContext type skips both branches.
            if (e.OldValue is ApplicationParametersViewModel)
            {
                var oldContext = e.OldValue as ApplicationParametersViewModel;
                oldContext.CloseWindow -= CloseAppParaWindow;
            }

            if (e.NewValue is ApplicationParametersViewModel)
            {
                var newContext = e.NewValue as ApplicationParametersViewModel;
                newContext.CloseWindow += CloseAppParaWindow;

            }
        }

        private void CloseAppParaWindow(object sender, EventArgs eventArgs)
        {
            Close();
        }
    }
}
