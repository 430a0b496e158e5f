using System.Windows.Input;

namespace ConnectionAssistant.CommonViewModels
{
    /// <summary>
    /// Stellt ein ViewModel für einen Fortsetzenbefehl dar.
    /// </summary>
    public class GoOnCommandViewModel : CommandViewModel
    {
        /// <summary>
        /// Konstruktor.
        /// Erstellt einen Fortsetzenbefehl.
        /// </summary>
        /// <param name="cmd">Der Comnmand.</param>
        /// <param name="text">Text auf der Schaltfläche.</param>
        public GoOnCommandViewModel(ICommand cmd, string param, string text) : base(cmd, param, text, 200, "", false)
        {
        }

        /// <summary>
        /// Konstruktor.
        /// Erstellt einen Fortsetzenbefehl.
        /// </summary>
        /// <param name="cmd">Der Comnmand.</param>
        /// <param name="text">Text auf der Schaltfläche.</param>
        /// <param name="width">Breite der Schaltfläche.</param>
        public GoOnCommandViewModel(ICommand cmd, string param, string text, int width)
            : base(cmd, param, text, width, "", false)
        {
        }

        /// <summary>
        /// Konstruktor.
        /// Erstellt einen Fortsetzenbefehl.
        /// </summary>
        /// <param name="cmd">Der Comnmand.</param>
        /// <param name="text">Text auf der Schaltfläche.</param>
        /// <param name="width">Breite der Schaltfläche.</param>
        /// <param name="infotext">Infotext.</param>
        public GoOnCommandViewModel(ICommand cmd, string param, string text, int width, string infotext)
            : base(cmd, param, text, width, infotext, false)
        {
        }

        /// <summary>
        /// Konstruktor.
        /// Erstellt einen Fortsetzenbefehl.
        /// </summary>
        /// <param name="cmd">Der Comnmand.</param>
        /// <param name="text">Text auf der Schaltfläche.</param>
        /// <param name="width">Breite der Schaltfläche.</param>
        /// <param name="infotext">Infotext.</param>
        /// <param name="noLanguageSupport">Gibt an, ob dieser Befehl übersetzt wird.</param>
        public GoOnCommandViewModel(ICommand cmd, string param, string text, int width, string infotext,
                                    bool noLanguageSupport)
            : base(cmd, param, text, width, infotext, noLanguageSupport)
        {
        }
    }
}
