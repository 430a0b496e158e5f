using System.Windows.Input;
using ConnectionAssistant.LanguageSupports;
using brareZa.ViewModels.MVVMBasics;

namespace ConnectionAssistant.CommonViewModels
{
    /// <summary>
    /// Stellt ein ViewModel für einen Befehl dar.
    /// Dieses Ableiten von diesem ViewModel soll nicht verwendet werden!
    /// </summary>
    public class CommandViewModel : ViewModelBase
    {
        /// <summary>
        /// Text and info text are kept as keys and only translated when they are read.
        /// </summary>
        private string _infotext;
        private readonly bool _noLanguageSupport;
        public string _text;

        public ICommand Command { get; set; }

        /// <summary>
        /// Parameter zum Ausführen des Befehls.
        /// </summary>
        public string Parameter { get; set; }

        /// <summary>
        /// Gibt den Text zurück, welcher auf der Schaltfläche zum Ausführen des Befehls dargestellt  wird.
        /// </summary>
        public string Text
        {
            get
            {
                if (_noLanguageSupport)
                {
                    // The raw text is returned unchanged, so it must already be the final display
                    // text rather than a catalogue key.
                    return _text;
                }
                // The text is looked up again on every read, so a binding that re-reads this
                // property shows the new language after a switch.
                return LanguageSupport.GetTranslation(_text);
            }
        }

        /// <summary>
        /// Breite der Befehlsschaltfläche.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Gibt den Infotext zurück, welcher angezeigt wird, wenn der Benutzer mit der Maus über den Knopf fährt.
        /// </summary>
        public string Infotext
        {
            // The info text is always translated; the noLanguageSupport flag does not apply to it.
            get { return LanguageSupport.GetTranslation(_infotext); }
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="cmd">Befehl.</param>
        /// <param name="param">Parameter zum Ausführen des Befehls.</param>
        /// <param name="text">Befehlstext.</param>
        /// <param name="width">Breite der Schaltfläche.</param>
        /// <param name="infotext">Infotext.</param>
        /// <param name="noLanguageSupport">Gibt an, ob dieser Befehl übersetzt wird.</param>
        public CommandViewModel(ICommand cmd, string param, string text, int width, string infotext,
                                bool noLanguageSupport)
        {
            // Parameter is assigned last, but nothing in this constructor depends on the order of
            // these assignments.
            Command = cmd;
            _text = text;
            Width = width;
            _infotext = infotext;
            _noLanguageSupport = noLanguageSupport;
            Parameter = param;
        }
    }
}
