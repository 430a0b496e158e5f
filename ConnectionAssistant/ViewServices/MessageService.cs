/*
 * Turns the view models' messages into modal WPF windows: message boxes for errors and warnings,
 * and a ShowFilePathDialog for file paths. Each call returns only after the user closes what it
 * shows.
 */
using System.Windows;
using ConnectionAssistant.CommonViewModels.ViewServiceInterfaces;
using ConnectionAssistant.Windows;

namespace ConnectionAssistant.ViewServices
{
    /// <summary>
    /// The view models' messages, as message boxes and the file path dialog.
    /// </summary>
    public class MessageService : IMessageService
    {
        public void ShowErrorMessage(string title, string text)
        {
            // OK is the only button, so there is no choice to report and the result is dropped.
            MessageBox.Show(text, title, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public MessageBoxResult ShowWarningMessage(string title, string text)
        {
            // YesNo buttons, so the caller learns from the returned result which of the two the
            // user chose.
            return MessageBox.Show(text, title, MessageBoxButton.YesNo, MessageBoxImage.Warning);
        }

        public void ShowFilePathDialog(string title, string text, string filePath)
        {
            ShowFilePathDialog dialog = new ShowFilePathDialog { DialogTitle = title, InformationText = text, FilePath = filePath };
            dialog.ShowDialog();
        }
    }
}
