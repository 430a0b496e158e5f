using System.Windows.Input;

namespace brareZa.ViewModels.MVVMBasics
{
    /// <summary>
    /// simple ViewModel for a command, contains a command and a text
    /// </summary>
    public class CommandViewModel: ViewModelBase
    {
        /// <summary>
        /// Starts as true, so new commands are allowed until this is set otherwise.
        /// </summary>
        private bool _allowed = true;
        /// <summary>
        /// the name of the image in the resources
        /// </summary>
        public string ImageName { get; set; }

        /// <summary>
        /// the command of this ViewModel
        /// </summary>
        public ICommand Command { get; private set; }

        /// <summary>
        /// the text of this grouping
        /// </summary>
        public string Text { get; set; }

        public string Infotext { get; set; }
        
        /// <summary>
        /// Width is stored as given; this class does not check it.
        /// </summary>
        public int Width { get; set; }

        public bool Allowed
        {
            get
            {
                return _allowed;
            }
            set
            {
                if (_allowed == value)
                {
                    return;
                }
                _allowed = value;
                RaisePropertyChanged("Allowed");
            }
        }
        /// <summary>
        /// creates a new instance of this class
        /// </summary>
        /// <param name="cmd">my command</param>
        /// <param name="param">my parameter for the command</param>
        /// <param name="text">my text</param>
        public CommandViewModel(ICommand cmd, string param, string text, int width, string infotext, string imageName)
        {
            Command = cmd;
            Text = text;
            Width = width;
            Infotext = infotext;
            Parameter = param;
            ImageName = imageName;
        }

        
        public string Parameter
        {
            get;
            private set;
        }
        
    }
}
