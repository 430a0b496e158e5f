using System;

namespace ConnectionAssistant.CommonViewModels
{
    /// <summary>
    /// Event-Argument für den Event ErrorOccured.
    /// </summary>
    public class ErrorViewModelEventArgs : EventArgs
    {
        /// <summary>
        /// Wraps the error view model that is passed along with the ErrorOccured event.
        /// </summary>
        public ErrorViewModelEventArgs(ErrorViewModel errorViewModel)
        {
            this.ErrorViewModel = errorViewModel;
        }

        /// <summary>
        /// Fehler-ViewModel.
        /// </summary>
        public ErrorViewModel ErrorViewModel { get; private set; }
    }
}
