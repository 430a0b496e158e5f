using brareZa.ViewModels.MVVMBasics;

namespace ConnectionAssistant.CommonViewModels.Helpers
{
    /// <summary>
    /// Base of the helper objects that bound views observe: it raises their property changes.
    /// </summary>
    public abstract class NotifyPropertyBase : ViewModelBase
    {
    }
}
