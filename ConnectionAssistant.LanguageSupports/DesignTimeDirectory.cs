/*
 * Supplies a fixed absolute path to the translation XML for use under the designer.
 */
namespace ConnectionAssistant.LanguageSupports
{
    public static class DesignTimeDirectory
    {
        public static string GetLanguageSupportFile()
        {
            return "D:\\tfs_agent\\_work\\23\\s\\ConnectionAssistant\\LanguageSupport\\Languages.xml";
        }
    }
}
