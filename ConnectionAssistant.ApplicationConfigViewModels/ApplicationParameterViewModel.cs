using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ConnectionAssistant.CommonViewModels;
using brareZa.ViewModels.MVVMBasics;
using InterfaceCommunications;
using InterfaceCommunications.Configuration;

namespace ConnectionAssistant.ApplicationConfigViewModels
{
  /// <summary>
  /// One parameter of an application, as ApplicationConfiguration.xml describes it:
  /// &lt;Parameter IdName="..." Type="UInt32" Default="..." [Min Max Format]&gt; with its Name (and the
  /// Value names of an Enum) in German and English. Its value is the one the device's, or else
  /// the global, application settings hold, else the default.
  /// </summary>
  public class ApplicationParameterViewModel : ViewModelBase
  {
    /// <summary>
    /// The language of the names: German, English or Japanese (ConfigVariables.Language).
    /// </summary>
    public static string LanguageString { get; set; }

    /// <summary>
    /// Throws where the description or the stored value doesn't fit the parameter's type.
    /// </summary>
    public ApplicationParameterViewModel(XElement parameter, string appIdName, IDevice device, IConfigImporter configImporter)
    {
      IdName = (string)parameter.Attribute("IdName");
      XElement name = parameter.Element("Name");
      Name = name == null ? IdName : ParameterViewModel.Text(name, LanguageString);
      string defaultValue = (string)parameter.Attribute("Default") ?? "";
      Dictionary<uint, string> names = ParameterViewModel.ValueNames(parameter, LanguageString);
      ValueViewModelBase value = ParameterViewModel.CreateValue((ValueTypes)Enum.Parse(typeof(ValueTypes), (string)parameter.Attribute("Type")),
        (string)parameter.Attribute("Format"), defaultValue, defaultValue, (int?)parameter.Attribute("Min") ?? 0, (int?)parameter.Attribute("Max") ?? 0,
        names.Keys.Cast<object>().ToArray(), names);
      value.ShowValue = true;

      Dictionary<string, Dictionary<string, string>> settings = device != null ? device.ApplicationSettings : configImporter.GetGlobalApplicationSettings();
      Dictionary<string, string> appSettings;
      string stored;
      if (settings != null && settings.TryGetValue(appIdName, out appSettings) && appSettings.TryGetValue(IdName, out stored))
      {
        value.Value = stored;
      }
      Values = new List<ValueViewModelBase> { value };
    }

    public string IdName { get; private set; }

    public string Name { get; private set; }

    public List<ValueViewModelBase> Values { get; private set; }

    /// <summary>
    /// The value as it is stored in the settings and parameter files, and read back.
    /// </summary>
    public string ValueString
    {
      get { return Values[0].Value; }
    }
  }
}
