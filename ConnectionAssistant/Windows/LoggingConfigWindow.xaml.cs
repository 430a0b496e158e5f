/*
 * Closes the logging configuration window when its LoggingConfigViewModel raises
 * CloseLoggingConfig. On every DataContext change the handler is removed from the previous view
 * model and added to the new one, so a discarded view model cannot close the window.
 */
using System;
using System.Windows;
using ConnectionAssistant.LoggingConfigViewModels;

namespace ConnectionAssistant.Windows
{
    /// <summary>
    /// Interaction logic for LoggingConfigWindow.xaml
    /// </summary>
    public partial class LoggingConfigWindow : Window
    {
        public LoggingConfigWindow()
        {
            InitializeComponent();
            
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is LoggingConfigViewModel)
            {
                var oldContext = e.OldValue as LoggingConfigViewModel;
                oldContext.CloseLoggingConfig -= OnCloseLoggingConfig;
            }

            if (e.NewValue is LoggingConfigViewModel)
            {
                var newContext = e.NewValue as LoggingConfigViewModel;
                newContext.CloseLoggingConfig += OnCloseLoggingConfig;
            }
        }

        /// <summary>
        /// Raised by the view model; sender and arguments are ignored.
        /// </summary>
        private void OnCloseLoggingConfig(object sender, EventArgs eventArgs)
        {
            Close();
        }

        
    }
}
