/*
 * Builds the list of applications that can be configured from an ApplicationConfiguration.xml in
 * the working directory, then from one in the importer's local config directory, and wraps each
 * valid Application element in an ApplicationViewModel. Built-in entries are added before
 * user-defined ones. Each entry receives the document it came from, which is kept in
 * ApplicationConfigurationXML or UserDefinedApplicationConfigurationXML. The importer and
 * dispatcher must be assigned before init runs, because the view models created there receive
 * them.
 */
using ConnectionAssistant.CommonViewModels;
using ConnectionAssistant.CommonViewModels.Helpers;
using InterfaceCommunications;
using InterfaceCommunications.Configuration;
using brareZa.ViewModels.MVVMBasics;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ConnectionAssistant.ApplicationConfigViewModels
{
  /// <summary>
  /// Event data that carries the ApplicationParametersViewModel an application configuration event
  /// refers to.
  /// </summary>
  public class ApplicationConfigurationEventArgs : EventArgs
  {
    public ApplicationConfigurationEventArgs(ApplicationParametersViewModel viewModel)
    {
      ViewModel = viewModel;
    }

    public ApplicationParametersViewModel ViewModel { get; private set; }
  }

  public class ApplicationConfigViewModel : WindowViewModel
  {
    protected ApplicationConfigViewModel()
    {

    }

    public ApplicationConfigViewModel(IConfigImporter importer, Dispatcher dispatcher, ConfigVariables configVariables) :
      this()
    {
      // LanguageString is static, so this sets the language for every
      // ApplicationParameterViewModel, not only for those this instance creates.
      ApplicationParameterViewModel.LanguageString = configVariables.Language;
      ConfigImporter = importer;
      Dispatcher = dispatcher;

      init();
    }

    private void init()
    {
      // The collection is created before either load, so both loads append to the same list in
      // order.
      UsedApplications = new ObservableCollection<ApplicationViewModel>();

      //Load application names, used by the evaluation application
      LoadApplicationNames();

      //Load user defined application names used by user defined software packages
      LoadUserApplicationNames();
    }

    /// <summary>
    /// Reads with DTD processing prohibited, no external resolver and whitespace dropped; a file
    /// that contains a DTD raises an XmlException, which is not caught here or anywhere on the
    /// constructor path.
    /// </summary>
    private static XDocument LoadXmlSafely(string path)
    {
      XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null, IgnoreWhitespace = true };
      using (XmlReader reader = XmlReader.Create(path, settings))
      {
        return XDocument.Load(reader);
      }
    }

    /// <summary>
    /// Adds one ApplicationViewModel per Application element that has both IdName and DisplayName;
    /// an element missing either attribute is skipped without notice.
    /// </summary>
    private void LoadApplicationConfiguration(XDocument doc, Boolean isUserDefined)
    {
      var applicationNames = doc.Descendants("Application");

      if (applicationNames != null)
      {
        foreach (var ApplName in applicationNames)
        {
          if ((ApplName.Attribute("IdName") != null) && (ApplName.Attribute("DisplayName") != null))
          {
            UsedApplication usedApplication = new UsedApplication(ApplName.Attribute("IdName").Value,
                                                                  ApplName.Attribute("DisplayName").Value,isUserDefined);

            // Picks the document that matches the entry's origin, so the ApplicationViewModel
            // reads its parameters from the same file the entry was listed in.
            XDocument xdoc = null;
            if (usedApplication.IsUserDefined)
            {
              xdoc = UserDefinedApplicationConfigurationXML;
            }
            else
            {
              xdoc = ApplicationConfigurationXML;
            }

            var applicationViewModel = new ApplicationViewModel(Dispatcher, usedApplication, xdoc, ConfigImporter);
            UsedApplications.Add(applicationViewModel);
          }
        }
      }
    }

    private void LoadApplicationNames()
    {
      // The path is relative, so it resolves against the process's current working directory; if
      // the file is absent, no built-in applications are listed.
      string applicationConfigurationPath = "ApplicationConfiguration.xml";
      if (System.IO.File.Exists(applicationConfigurationPath))
      {
        ApplicationConfigurationXML = LoadXmlSafely(applicationConfigurationPath);
        LoadApplicationConfiguration(ApplicationConfigurationXML, false);
      }
    }

    private void LoadUserApplicationNames()
    {
      // The user-defined file has the same name but lives in the importer's local configuration
      // directory; if it is missing, only the built-in entries remain.
      string applicationConfigurationPath = ConfigImporter.GetConfigDirectoryPath(ConfigLocation.Local) + "\\ApplicationConfiguration.xml";

      if (System.IO.File.Exists(applicationConfigurationPath))
      {
        UserDefinedApplicationConfigurationXML = LoadXmlSafely(applicationConfigurationPath);
        LoadApplicationConfiguration(UserDefinedApplicationConfigurationXML, true);
      }
    }

    public IConfigImporter ConfigImporter { get; protected set; }
    public Dispatcher Dispatcher { get; protected set; }

    public ObservableCollection<ApplicationViewModel> UsedApplications { get; set; }

    public XDocument ApplicationConfigurationXML { get; set; }
    public XDocument UserDefinedApplicationConfigurationXML { get; set; }
  }
}
