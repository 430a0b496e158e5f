using System.Collections.Generic;
using System.Windows.Threading;
using System.Xml.Linq;
using brareZa.ViewModels.MVVMBasics;
using InterfaceCommunications;
using InterfaceCommunications.Configuration;

namespace ConnectionAssistant.ApplicationConfigViewModels
{
  /// <summary>
  /// An application, with the ApplicationConfiguration.xml that describes its parameters: for all
  /// devices (the global settings), or for one device, on which it is active or not.
  /// </summary>
  public class ApplicationViewModel : ViewModelBase
  {
    public ApplicationViewModel(Dispatcher dispatcher, UsedApplication application, XDocument applicationConfigurationXML, IConfigImporter configImporter)
    {
      Dispatcher = dispatcher;
      Application = application;
      ApplicationConfigurationXML = applicationConfigurationXML;
      ConfigImporter = configImporter;
    }

    public ApplicationViewModel(ApplicationViewModel template, IDevice device)
      : this(template.Dispatcher, template.Application, template.ApplicationConfigurationXML, template.ConfigImporter)
    {
      Device = device;
    }

    public Dispatcher Dispatcher { get; private set; }
    public UsedApplication Application { get; private set; }
    public XDocument ApplicationConfigurationXML { get; private set; }
    public IConfigImporter ConfigImporter { get; private set; }

    /// <summary>
    /// The device, or null for the global settings.
    /// </summary>
    public IDevice Device { get; private set; }

    /// <summary>
    /// Whether the application is active on the device, so that its configuration is exported to
    /// the configuration it shares with the applications.
    /// </summary>
    public bool IsApplicationConfigExported
    {
      get
      {
        bool active;
        return Device != null && Device.ActiveApplications != null && Device.ActiveApplications.TryGetValue(Application.IdName, out active) && active;
      }
      set
      {
        if (Device.ActiveApplications == null)
          Device.ActiveApplications = new Dictionary<string, bool>();
        Device.ActiveApplications[Application.IdName] = value;
        RaisePropertyChanged("IsApplicationConfigExported");
      }
    }
  }
}
