/*
 * Declares the interfaces through which view-model code can request message boxes, a file-path
 * dialog and a file choice without referring to a concrete window.
 */
#pragma warning disable 1591
#pragma warning disable 1587
#pragma warning disable 1572
#pragma warning disable 1573

namespace ConnectionAssistant.CommonViewModels.ViewServiceInterfaces
{
    using System.Diagnostics.Contracts;
    using System.Windows;

    public interface IMessageService
    {
        void ShowErrorMessage(string title, string text);

        /// <summary>
        /// Only the warning returns a MessageBoxResult, so a caller can branch on the user's
        /// answer.
        /// </summary>
        MessageBoxResult ShowWarningMessage(string title, string text);

        void ShowFilePathDialog(string title, string text, string filePath);
    }

    public interface IUserFileSelection
    {
        string UserSelectFile(string pattern);

        string UserSelectFile(string pattern,string directoryPath);
    }
}
