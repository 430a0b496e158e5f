/*
 * Edits the parameters of one selected application, either for a specific device or globally, and
 * writes them to the device, the global settings or an XML file. LoadApplicationParameters must
 * run first: it sets SelectedApplication, whose IdName the write, save and load commands rely on,
 * and it fills ApplicationParameters from the configuration document, filtered by the device's
 * hardware type. The save and load commands share filePathForApplicationParameters, so a file
 * chosen for one becomes the default for the other. Failures are reported through ErrorHappened
 * rather than thrown, and both the write and finish commands end by raising CloseWindow.
 */
using ConnectionAssistant.CommonViewModels;
using InterfaceCommunications;
using InterfaceCommunications.Configuration;
using brareZa.ViewModels.MVVMBasics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Data;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace ConnectionAssistant.ApplicationConfigViewModels
{
  public class ApplicationParametersViewModel : WindowViewModel
  {
    public event EventHandler CloseWindow;
    public event EventHandler<ErrorViewModelEventArgs> ErrorHappened;

    public ApplicationParametersViewModel(Dispatcher dispatcher, XDocument xdoc, IConfigImporter configImporter)
    {
      //Attributes
      SelectedApplication = null;
      filePathForApplicationParameters = string.Empty;

      // Assigning through the property setter also creates ApplicationParametersView, so the view
      // exists from construction onward; later loads clear this same collection instead of
      // replacing it, which keeps that view bound.
      ApplicationParameters = new ObservableCollection<ApplicationParameterViewModel>();
      Dispatcher = dispatcher;
      ConfigImporter = configImporter;
      _applicationConfigXML = xdoc;

      //Commands
      CommandList.Add(new GoOnCommandViewModel(HideApplicationConfigurationWindowCommand, null,
                                                         "FinishConfig", 250));
      CommandList.Add(new OtherCommandViewModel("/Icons/browserShow.gif", WriteApplicationParametersCommand, null,
                                                         "ConfigureApplication", 250));
      CommandList.Add(new OtherCommandViewModel("/Icons/import.gif", SelectFileToSaveApplicationParametersCommand, null,
                                                         "SaveasApplication", 250));
      CommandList.Add(new OtherCommandViewModel("/Icons/load.png", LoadApplicationParametersFromFileCommand, null,
                                                         "LoadApplication", 250));
    }

    /// <summary>
    /// With a device, parameters are filtered by its hardware type and written to its
    /// ApplicationSettings; without one, they go to the importer's global settings.
    /// </summary>
    public ApplicationParametersViewModel(Dispatcher dispatcher, XDocument xdoc, IConfigImporter configImporter, IDevice device)
      : this(dispatcher, xdoc, configImporter)
    {
      Device = device;
    }

    public Dispatcher Dispatcher { get; protected set; }
    public IDevice Device { get; protected set; }
    public UsedApplication SelectedApplication { get; protected set; }
    public IConfigImporter ConfigImporter  { get; protected set; }

    protected virtual void OnCloseWindow()
    {
      // Copying the delegate to a local first means a handler removed between the null check and
      // the call cannot leave a null invocation.
      EventHandler copy = CloseWindow;
      if (copy != null)
        copy(this, EventArgs.Empty);
    }

    private ICollectionView _applicationParametersView;
    public ICollectionView ApplicationParametersView
    {
      get { return _applicationParametersView; }
      set
      {
        _applicationParametersView = value;
        RaisePropertyChanged("ApplicationParametersView");
      }
    }

    private ObservableCollection<ApplicationParameterViewModel> _applicationParameters;
    public ObservableCollection<ApplicationParameterViewModel> ApplicationParameters
    {
      get { return _applicationParameters; }
      set
      {
        _applicationParameters = value;

        // The default view is rebuilt whenever the collection is replaced, so
        // ApplicationParametersView always wraps the current instance.
        ApplicationParametersView = CollectionViewSource.GetDefaultView(ApplicationParameters);

        RaisePropertyChanged("ApplicationParameters");
      }
    }

    /// <summary>
    /// Copy the current parameter values into the given application settings
    /// </summary>
    private void FillApplicationSettings(ref Dictionary<string, string> appSettings)
    {
      // The indexer overwrites existing keys and adds new ones, while keys without a matching
      // parameter keep their old value; for example, {"A":"1","B":"2"} with parameter A set to "5"
      // becomes {"A":"5","B":"2"}. The dictionary is mutated in place, so callers that pass a
      // stored dictionary update it directly.
      for (int i = 0; i < ApplicationParameters.Count; i++)
      {
        ApplicationParameterViewModel apv = ApplicationParameters[i];
        appSettings[apv.IdName] = apv.ValueString;
      }
    }

    /// <summary>
    /// Load the application specific parameters from stored xml files
    /// </summary>
    public Boolean LoadApplicationParameters(UsedApplication application)
    {
      Boolean result = true;

      // Invoke runs the body synchronously on the dispatcher's thread, so the UI-bound collection
      // is changed on its own thread and result holds its final value when the method returns.
      Dispatcher.Invoke(
      new Action(
      delegate
      {
        SelectedApplication = application;
        // GetElementParameters must be called after SelectedApplication is set. A duplicate IdName
        // in the document makes it throw outside the try below, so that exception propagates from
        // Invoke.
        var parametersElements = GetElementParameters(application, _applicationConfigXML, Device);

        ApplicationParameters.Clear();

        if (parametersElements != null)
        {
          foreach (var element in parametersElements)
          {
            try
            {
              // The query is lazy, so constructor exceptions surface during the foreach;
              // parameters already added from that element stay, and the remaining Parameters
              // elements are still processed.
              var paramColl = from parameter in element.Descendants("Parameter")
                              select new ApplicationParameterViewModel(parameter,SelectedApplication.IdName, Device, ConfigImporter);

              foreach (var paramitem in paramColl)
              {
                ApplicationParameters.Add(paramitem);
              }
            }
            catch (Exception)
            {
              ErrorViewModel errorViewModel = new ErrorViewModel(-1, "LoadParameter",
                                                                 "ParameterValueConflictShort",
                                                                 "ParameterValueConflictLong", true);
              //Raise Event to show it in the GUI
              if(ErrorHappened!=null)
                ErrorHappened(this, new ErrorViewModelEventArgs(errorViewModel));
              // A single failing element marks the whole load as failed, but it does not stop the
              // loop.
              result = false;
            }
          }
        }
      }
      )
      );

      return result;
    }

    /// <summary>
    /// Returns null when the application is not found or has no Parameters element, which the
    /// caller checks for. With a device, only Parameters whose VCIType equals the enum member name
    /// of device.HardwareType are kept; without one, only Parameters that have no VCIType at all.
    /// The Where result is lazy and is evaluated when the caller enumerates it.
    /// </summary>
    public static IEnumerable<XElement> GetElementParameters(UsedApplication application, XDocument xdoc, IDevice device)
    {
      IEnumerable<XElement> result = null;
      var applicationElement = xdoc.Descendants("Application").SingleOrDefault(element => element.Attribute("IdName").Value.Equals(application.IdName));
      if ((applicationElement != null) && (applicationElement.Descendants("Parameters").Any()))
      {
        if (device != null)
        {
          result = applicationElement.Descendants("Parameters").Where(ele => ele.Attribute("VCIType") != null &&
                                                                              ele.Attribute("VCIType").Value.Equals(Enum.GetName(typeof(DeviceHardwareType), device.HardwareType)));
        }
        else
          result = applicationElement.Descendants("Parameters").Where(ele => ele.Attribute("VCIType") == null);
      }

      return result;
    }

    string filePathForApplicationParameters;
    XDocument _applicationConfigXML;

    /// <summary>
    /// The file's Name must equal SelectedApplication.IdName, compared case-sensitively. Otherwise
    /// a WrongApplicationParameters error is raised and nothing is changed.
    /// </summary>
    private void LoadApplicationParametersFromFile()
    {
      if (File.Exists(filePathForApplicationParameters))
      {
        try
        {
          // Read, deserialization and assignment errors all land in the catch below and are
          // reported as a single LoadParametersFromFile error.
          using (FileStream fStream = new FileStream(filePathForApplicationParameters, FileMode.Open, FileAccess.Read))
          using (XmlReader reader = XmlReader.Create(fStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
          {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ELDAVANConfig.ApplicationParametersTypeApplication));
            var applParTypeApplication  = (ELDAVANConfig.ApplicationParametersTypeApplication)xmlSerializer.Deserialize(reader);

            //Check the application name, if the applicationparameters file contains the correct application parameters
            if (String.Compare(SelectedApplication.IdName,applParTypeApplication.Name)!=0)
            {
              //Throw Error event for not valid application parameters
              ErrorViewModel errorViewModel = new ErrorViewModel(-1, "WrongApplicationParameters",
                                                                 "WrongApplicationParametersShort",
                                                                 "WrongApplicationParametersLong", true);
              if(ErrorHappened!=null)
                ErrorHappened(this, new ErrorViewModelEventArgs(errorViewModel));
            }
            else
            {

              // Each file entry sets the first parameter with the same IdName. Names not present
              // in the current list are ignored, and an empty or null value leaves the current
              // value untouched. Only Values[0] is written.
              foreach (var param in applParTypeApplication.Parameter)
              {
                for (int idx = 0; idx < ApplicationParameters.Count; idx++)
                {
                  if (String.Compare(param.Name, ApplicationParameters[idx].IdName) == 0)
                  {
                    //Parameter exist
                    if (String.IsNullOrEmpty(param.Value))
                    {
                      //Value does not exist
                      break;
                    }
                    //Set Parameter
                    ApplicationParameters[idx].Values[0].Value = param.Value;
                    break;
                  }
                }
              }
            }
          }
        }
        catch (Exception)
        {
          //Throw Error event
          ErrorViewModel errorViewModel = new ErrorViewModel(-1, "LoadParametersFromFile",
                                                             "LoadApplicationParametersShort",
                                                             "LoadApplicationParametersLong", true);
          if(ErrorHappened!=null)
                ErrorHappened(this, new ErrorViewModelEventArgs(errorViewModel));
        }

      }
      else
      {
        //Throw Error event
        ErrorViewModel errorViewModel = new ErrorViewModel(-1, "LoadParametersFromFile",
                                                           "FileDoesNotExistShort",
                                                           "FileDoesNotExistLong", true);
        if(ErrorHappened!=null)
                ErrorHappened(this, new ErrorViewModelEventArgs(errorViewModel));
      }
    }

    /// <summary>
    /// Each parameter is stored under its IdName with its ValueString, the same pair
    /// FillApplicationSettings uses, so a saved file can be loaded back by name.
    /// </summary>
    private void SaveApplicationParametersIntoFile()
    {
      ELDAVANConfig.ApplicationParametersTypeApplication applParTypeAppl = new ELDAVANConfig.ApplicationParametersTypeApplication();
      applParTypeAppl.Name = SelectedApplication.IdName;

      List<ELDAVANConfig.ApplicationParametersTypeApplicationParameter> appParTypeApplicationParameterList = new List<ELDAVANConfig.ApplicationParametersTypeApplicationParameter>();

      foreach (var param in ApplicationParameters)
      {
        ELDAVANConfig.ApplicationParametersTypeApplicationParameter appParTypeApplicationParameter = new ELDAVANConfig.ApplicationParametersTypeApplicationParameter();
        appParTypeApplicationParameter.Name = param.IdName;
        appParTypeApplicationParameter.Value = param.ValueString;
        appParTypeApplicationParameterList.Add(appParTypeApplicationParameter);
      }
      applParTypeAppl.Parameter = appParTypeApplicationParameterList.ToArray();

      try
      {
        //Serialize applParTypeAppl to XML File
        using (FileStream fStream = new FileStream(filePathForApplicationParameters, FileMode.Create))
        {
          XmlSerializer xmlSerializer = new XmlSerializer(typeof(ELDAVANConfig.ApplicationParametersTypeApplication));
          xmlSerializer.Serialize(fStream, applParTypeAppl);
        }
      }
      catch (Exception)
      {
        //Throw Error event
        ErrorViewModel errorViewModel = new ErrorViewModel(-1, "SaveParametersToFile",
                                                           "SaveApplicationParametersShort",
                                                           "SaveApplicationParametersLong", true);
        if(ErrorHappened!=null)
          ErrorHappened(this, new ErrorViewModelEventArgs(errorViewModel));
      }
    }

    /// <summary>
    /// Each get returns a new RelayCommand. An OpenFileDialog with CheckFileExists disabled serves
    /// as the save picker, so a new file name can be typed.
    /// </summary>
    public ICommand SelectFileToSaveApplicationParametersCommand
    {
      get
      {
        return new RelayCommand(p =>
        {
          OpenFileDialog dlg = new OpenFileDialog();
          dlg.Multiselect = false;
          // Turning off the existence check is what allows a not-yet-existing file to be chosen as
          // the save target.
          dlg.CheckFileExists = false;
          dlg.FileName = filePathForApplicationParameters;
          dlg.Filter = "*.xml|*.xml";
          if (dlg.ShowDialog() == true)
          {
            // The chosen path is remembered and offered as the default the next time either dialog
            // opens.
            filePathForApplicationParameters = dlg.FileName;
            SaveApplicationParametersIntoFile();
          }
        });
      }
    }

    public ICommand LoadApplicationParametersFromFileCommand
    {
      get
      {
        return new RelayCommand(p =>
        {
          OpenFileDialog dlg = new OpenFileDialog();
          dlg.Multiselect = false;
          // Here the dialog insists on an existing file, although
          // LoadApplicationParametersFromFile still checks again and reports a missing file.
          dlg.CheckFileExists = true;
          dlg.FileName = filePathForApplicationParameters;
          dlg.Filter = "*.xml|*.xml";
          if (dlg.ShowDialog() == true)
          {
            filePathForApplicationParameters = dlg.FileName;
            LoadApplicationParametersFromFile();
          }
        });
      }
    }

    /// <summary>
    /// This command write the application parameters
    /// </summary>
    public ICommand WriteApplicationParametersCommand
    {
      get
      {
        return new RelayCommand(param =>
          {
            // The device branches differ only in where the dictionary comes from: a new outer
            // dictionary, the existing entry updated in place, or a new entry for this
            // application.
            if (Device != null)
            {
              if (Device.ApplicationSettings == null)
              {
                Device.ApplicationSettings = new Dictionary<string, Dictionary<string, string>>();

                Dictionary<string, string> appSettings = new Dictionary<string, string>();
                FillApplicationSettings(ref appSettings);
                Device.ApplicationSettings[SelectedApplication.IdName] = appSettings;
              }
              else
                if (Device.ApplicationSettings.Keys.Contains(SelectedApplication.IdName))
                {
                  Dictionary<string, string> appSettings = Device.ApplicationSettings[SelectedApplication.IdName];
                  FillApplicationSettings(ref appSettings);
                }
                else
                {
                  Dictionary<string, string> appSettings = new Dictionary<string, string>();
                  FillApplicationSettings(ref appSettings);
                  Device.ApplicationSettings[SelectedApplication.IdName] = appSettings;
                }
            }
            else
            {
              //Get the global application settings and check if they has values
              var apps = ConfigImporter.GetGlobalApplicationSettings();
              Dictionary<string, string> appSettings;
              if(!apps.TryGetValue(SelectedApplication.IdName,out appSettings))
                  appSettings = new Dictionary<string, string>();

              FillApplicationSettings(ref appSettings);

              //write the application settings directly to the file
              if (appSettings.Any())
              {
                apps[SelectedApplication.IdName] = appSettings;
                ConfigImporter.SetGlobalApplicationSettings(apps);
              }
            }

            // The window closes after every write, whichever target was used.
            OnCloseWindow();
          });
      }
    }

    /// <summary>
    /// This command hides the Application Configuration window again
    /// </summary>
    public ICommand HideApplicationConfigurationWindowCommand
    {
      get
      {
        // Closes the window without writing anything, so edits not yet written through the write
        // command stay only in this view model.
        return new RelayCommand(param =>
          {
            OnCloseWindow();
          });
      }
    }
  }
}
