namespace ConnectionAssistant.ApplicationConfigViewModels
{
  /// <summary>
  /// An application of ApplicationConfiguration.xml: the one shipped, or one the user defined.
  /// </summary>
  public class UsedApplication
  {
    public UsedApplication(string idName, string displayName, bool isUserDefined)
    {
      IdName = idName;
      DisplayName = displayName;
      IsUserDefined = isUserDefined;
    }

    public string IdName { get; private set; }
    public string DisplayName { get; private set; }
    public bool IsUserDefined { get; private set; }
  }
}
