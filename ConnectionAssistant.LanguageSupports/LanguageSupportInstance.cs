using System;
using System.Windows.Markup;

namespace ConnectionAssistant.LanguageSupports
{
    /// <summary>
    /// Usable in markup with the key as the constructor argument.
    /// </summary>
    [MarkupExtensionReturnType(typeof(string))]
    public class LanguageSupportInstance : MarkupExtension
    {
        private readonly string _toTranslate;

        /// <summary>
        /// Initializes a new instance of the <see cref="LanguageSupportInstance" /> class.
        /// </summary>
        /// <param name="toTranslate">To translate.</param>
        public LanguageSupportInstance(string toTranslate)
        {
            this._toTranslate = toTranslate;
        }

        /// <summary>
        /// When implemented in a derived class, returns an object that is provided as the value of the target property for this markup extension.
        /// </summary>
        /// <param name="serviceProvider">A service provider helper that can provide services
        /// for the markup extension.</param>
        /// <returns>
        /// The object value to set on the property where the extension is applied.
        /// </returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returns a plain string, not a binding. Screens already loaded keep their old text
            // after CurrentLanguage changes. A null or empty key gives an empty string.
            return LanguageSupport.GetTranslation(this._toTranslate);
        }
    }
}
