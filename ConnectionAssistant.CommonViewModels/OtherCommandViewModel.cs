using System.Windows.Input;

namespace ConnectionAssistant.CommonViewModels
{
    /// <summary>
    /// Stellt ein ViewModel für einen Button mit Text und Bild dar.
    /// </summary>
    public class OtherCommandViewModel : CommandViewModel
    {
        /// <summary>
        /// Name des anzuzeigenden Bildes.
        /// </summary>
        public string ImageName { get; private set; }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="imageName">Name des anzuzeigenden Bilds.</param>
        /// <param name="cmd">Der Command.</param>
        /// <param name="text">Text auf der Schaltfläche.</param>
        public OtherCommandViewModel(string imageName, ICommand cmd, string param, string text) : base(cmd, param, text, 200, "", false)
        {
            // Every constructor stores the image name after the base constructor has run, so the
            // base class never sees it.
            ImageName = imageName;
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="imageName">Name des anzuzeigenden Bilds.</param>
        /// <param name="cmd">Der Command.</param>
        /// <param name="text">Text auf der Schaltfläche.</param>
        /// <param name="width">Breite der Schaltfläche.</param>
        public OtherCommandViewModel(string imageName, ICommand cmd, string param, string text, int width)
            : base(cmd, param, text, width, "", false)
        {
            // This constructor has the same default info text and translation behavior as the
            // shorter one, but takes a width of its own.
            ImageName = imageName;
        }
        
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="imageName">Name des anzuzeigenden Bilds.</param>
        /// <param name="cmd">Der Command.</param>
        /// <param name="text">Text auf der Schaltfläche.</param>
        /// <param name="width">Breite der Schaltfläche.</param>
        /// <param name="infotext">Infotext.</param>
        public OtherCommandViewModel(string imageName, ICommand cmd, string param, string text, int width, string infotext)
            : base(cmd, param, text, width, infotext, false)
        {
            // Here the info text is given explicitly and is translated; the text is translated
            // too, because noLanguageSupport is false.
            ImageName = imageName;
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="imageName">Name des anzuzeigenden Bilds.</param>
        /// <param name="cmd">Der Command.</param>
        /// <param name="text">Text auf der Schaltfläche.</param>
        /// <param name="width">Breite der Schaltfläche.</param>
        /// <param name="infotext">Infotext.</param>
        /// <param name="noLanguageSupport">Gibt an, ob dieser Befehl übersetzt wird.</param>
        public OtherCommandViewModel(string imageName, ICommand cmd, string param, string text, int width, string infotext, bool noLanguageSupport)
            : base(cmd, param, text, width, infotext, noLanguageSupport)
        {
            // Only this constructor allows the button text to be shown untranslated; the info text
            // is still translated.
            ImageName = imageName;
        }
        
    }
}
