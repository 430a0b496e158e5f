/*
 * Lets the view model close this window: on each DataContext change the close handler leaves the
 * old AddTcpDeviceViewModel's CloseWindow event and joins the new one's, so raising that event
 * calls Close.
 */
using System;
using System.Windows;
using ConnectionAssistant.ViewModels;

namespace ConnectionAssistant.Windows
{
    /// <summary>
    /// Interaction logic for AddTcpDeviceWindow.xaml
    /// </summary>
    public partial class AddTcpDeviceWindow
    {
        public AddTcpDeviceWindow()
        {
            InitializeComponent();
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Detaching means a replaced view model can no longer close this window; null or other
            // types are skipped.
            if (e.OldValue is AddTcpDeviceViewModel)
            {
                var oldContext = e.OldValue as AddTcpDeviceViewModel;
                oldContext.CloseWindow -= ViewModelOnCloseWindow;
            }

            if (e.NewValue is AddTcpDeviceViewModel)
            {
                var newContext = e.NewValue as AddTcpDeviceViewModel;
                newContext.CloseWindow += ViewModelOnCloseWindow;
            }
        }

        private void ViewModelOnCloseWindow(object sender, EventArgs eventArgs)
        {
            Close();
        }
    }
}
