using ConnectionAssistant.CommonViewModels.ViewServiceInterfaces;
using Microsoft.Win32;

namespace ConnectionAssistant.ViewServices
{
    /// <summary>
    /// Lets the user choose a file (an existing one, or the name of a new one) in a file dialog.
    /// </summary>
    public class DialogUserFileSelection : IUserFileSelection
    {
        public string UserSelectFile(string pattern)
        {
            return UserSelectFile(pattern, null);
        }

        /// <summary>
        /// The file chosen, or null when the user cancels.
        /// </summary>
        public string UserSelectFile(string pattern, string directoryPath)
        {
            OpenFileDialog dialog = new OpenFileDialog { Filter = pattern, InitialDirectory = directoryPath, CheckFileExists = false };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
