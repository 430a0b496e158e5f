using System;
using System.IO;
using System.Windows.Input;
using brareZa.ViewModels.MVVMBasics;
using ConnectionAssistant.CommonViewModels.ViewServiceInterfaces;
using ConnectionAssistant.LanguageSupports;
using InterfaceCommunications.Configuration;

namespace ConnectionAssistant.ViewModels
{
    /// <summary>
    /// The report of an exception that nothing handled, before the program ends: it shows the
    /// exception and saves it as a file whose path it then shows.
    /// </summary>
    public class UnhandledErrorViewModel : ViewModelBase
    {
        private readonly IMessageService _messageService;
        private readonly IConfigImporter _configImporter;

        public UnhandledErrorViewModel(Exception exception, IMessageService messageService, IConfigImporter configImporter)
        {
            Exception = exception;
            _messageService = messageService;
            _configImporter = configImporter;
        }

        public Exception Exception { get; private set; }

        public string Message
        {
            get { return Exception.Message; }
        }

        public string Details
        {
            get { return Exception.ToString(); }
        }

        /// <summary>
        /// Saves the report into the configuration directory of the program (or the temporary
        /// directory, when the configuration isn't there yet) and shows its path.
        /// </summary>
        public ICommand SaveReportCommand
        {
            get
            {
                return new RelayCommand(param =>
                {
                    string directory = _configImporter != null ? _configImporter.GetConfigDirectoryPath(ConfigLocation.Local) : Path.GetTempPath();
                    Directory.CreateDirectory(directory);
                    string path = Path.Combine(directory, "ErrorReport_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt");
                    File.WriteAllText(path, DateTime.Now + Environment.NewLine + Details);
                    _messageService.ShowFilePathDialog(LanguageSupport.GetTranslation("ErrorReport"), LanguageSupport.GetTranslation("ErrorReportSaved"), path);
                });
            }
        }
    }
}
