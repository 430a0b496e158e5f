using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace ConnectionAssistant.CommonViewModels.Helpers
{
    /// <summary>
    /// Klasse um bezüglich der XML-Objekte einfacher arbeiten zu können.
    /// </summary>
    public class XmlDoc
    {
        #region Properties
        /// <summary>
        /// Das Xml-Element.
        /// </summary>
        public XElement Xml { get; set; }

        /// <summary>
        /// Der Namensraum.
        /// </summary>
        public XNamespace Namespace { get; set; }

        /// <summary>
        /// Wird zurückgegeben, ob das Dokument geladen ist.
        /// </summary>
        public bool IsLoaded
        {
            get { return this.Xml != null; }
        }
        #endregion

        #region Construction
        /// <summary>
        /// Standardkonstruktor.
        /// </summary>
        public XmlDoc()
        {
            Xml = null;
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="xElement">Erstes Xml-Element.</param>
        public XmlDoc(XElement xElement)
        {
            Xml = xElement;
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="path">Pfad zur XML-Datei.</param>
        public XmlDoc(string path)
        {
            LoadFromFile(path);
        }
        #endregion

        #region XML Save/Load
        /// <summary>
        /// Lädt das Xml-Element mit den Parametern aus einer XML-Datei.
        /// </summary>
        /// <param name="path">Pfad zur XML-Datei.</param>
        /// <returns>False im Fehlerfall, sonst true.</returns>
        protected bool LoadFromFile(string path)
        {
            try
            {
                // Whitespace is preserved, so a string value read later keeps any surrounding
                // spaces or line breaks.
                this.Xml = XElement.Load(path, LoadOptions.PreserveWhitespace);
                if (this.Xml != null)
                {
                    // A document without a namespace gets XNamespace.None; the ?? fallback applies
                    // only if the call returned null.
                    Namespace = this.Xml.GetDefaultNamespace() ?? String.Empty;
                }
            }
            catch (Exception)
            {
                // Any load error is swallowed here, and only IsLoaded reports it.
                this.Xml = null;
            }
            return IsLoaded;
        }

        /// <summary>
        /// Speichert das Xml-Element in einer XML-Datei ab.
        /// </summary>
        public void Save(string fullPath)
        {
            var settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding();
            settings.Indent = true;
            settings.IndentChars = "\t";

            string directoryName = Path.GetDirectoryName(fullPath);
            if (!string.IsNullOrEmpty(directoryName)
                && !Directory.Exists(directoryName))
            {
                // If the directory cannot be created, nothing is written and the caller learns of
                // it.
                Directory.CreateDirectory(directoryName);
            }
            // Encoding is set to a new UTF8Encoding(), which writes no byte-order mark.
            XmlWriter wr = XmlWriter.Create(fullPath, settings);
            try
            {
                // Throws if Xml is null, for example on an object whose load failed.
                this.Xml.Save(wr);
            }
            finally
            {
                wr.Close();
            }
        }
        #endregion
    }
}
