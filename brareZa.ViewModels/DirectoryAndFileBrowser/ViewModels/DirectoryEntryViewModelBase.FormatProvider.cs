/*
 * Supplies the custom formatter used by the view models' Size and Date. String.Format asks the
 * provider for an ICustomFormatter and passes each argument to it.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using brareZa.ViewModels.DirectoryAndFileBrowser.Interfaces;
using brareZa.ViewModels.MVVMBasics;

namespace brareZa.ViewModels.DirectoryAndFileBrowser.ViewModels
{
    public partial class DirectoryEntryViewModelBase
    {
         public class DirectoryEntryViewModelBaseFormatProvider : IFormatProvider
         {
             public object GetFormat(Type formatType)
             {
                 if(formatType==typeof(ICustomFormatter))
                 {
                     return new CustomFormatter();
                 }
                 return null;
             }
         }

        private class CustomFormatter: ICustomFormatter
        {
            public string Format(string format, object obj, IFormatProvider formatProvider)
            {
                if (obj == null)
                {
                    return string.Empty;
                }
                // Only a long with no format string is treated as a byte count. E.g. 1536000
                // divides twice to 1.536 with index 2, giving "1.536 MB", while exactly 1000 stays
                // "1000" because the test is strictly greater.
                if (string.IsNullOrEmpty(format) && obj.GetType() == typeof(long))
                {
                    double calcSize = (long)obj;

                    string[] sizes = { "", " kB", " MB", " GB", " TB" };

                    int index = 0;

                    for (; calcSize > 1000; calcSize /= 1000)
                    {
                        index++;
                    }

                    return String.Format("{0:0.###}{1}", calcSize, sizes[index]);
                }
                else
                {
                    // Other values use their own format with the current culture.
                    IFormattable formattable = obj as IFormattable;
                    if (formattable != null)
                    {
                        return formattable.ToString(format, CultureInfo.CurrentCulture);
                    }
                    return obj.ToString();
                }
            }
        }
    }
}
