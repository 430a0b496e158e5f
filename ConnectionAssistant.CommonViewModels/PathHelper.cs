/*
 * Answers requests for the common application data path by handing them to an
 * ELDAVANConfigImporter. Both the shared PathHelper and its importer are created on first use and
 * then reused, so every call through Instance reaches the same importer.
 */
namespace ConnectionAssistant.CommonViewModels
{
    public class PathHelper
    {

    #region ReadOnly Property

        /// <summary>
        /// Singleton instance.
        /// </summary>
        private static PathHelper _instance = null;
        /// <summary>
        /// IConfigImporter object.
        /// </summary>
        private InterfaceCommunications.Configuration.IConfigImporter _configImporter = null;

    #endregion

    #region Property

        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static PathHelper Instance
        {
            get
            {
                // The constructor is protected, so code outside this class and its subclasses
                // reaches PathHelper only through this property.
                if (_instance == null)
                {
                    _instance = new PathHelper();
                }
                return _instance;
            }
        }
        /// <summary>
        /// IConfigImporter object.
        /// </summary>
        private InterfaceCommunications.Configuration.IConfigImporter ConfigImporter
        {
            get
            {
                if (_configImporter == null)
                {
                    // This is the only place that fixes the concrete importer type; the rest of
                    // the class sees only the IConfigImporter interface.
                    _configImporter = new InterfaceCommunications.ELDAVAN.Configuration.ELDAVANConfigImporter();
                }
                return _configImporter;
            }
        }

    #endregion

    #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        protected PathHelper()
        {

        }

    #endregion

    #region Method

        /// <summary>
        /// Gets the common application data path.
        /// </summary>
        /// <returns>path</returns>
        public string GetCommonAppDataPath()
        {
            // The path is returned as the importer gives it, with no changes made here.
            return this.ConfigImporter.GetCommonAppDataPath();
        }

    #endregion

    }
}
