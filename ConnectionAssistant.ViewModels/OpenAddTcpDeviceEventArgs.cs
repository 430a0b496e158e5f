/*
 * Carries an add-TCP-device view model to the handler that opens its window.
 */
namespace ConnectionAssistant.ViewModels
{
    using System;

    public class OpenAddTcpDeviceEventArgs : EventArgs
    {
        public OpenAddTcpDeviceEventArgs(AddTcpDeviceViewModel viewModel)
        {
            this.ViewModel = viewModel;
        }

        public AddTcpDeviceViewModel ViewModel { get; protected set; }
    }
}
