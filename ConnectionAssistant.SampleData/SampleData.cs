/*
 * Creates a MainViewModel with its parameterless constructor and exposes it through a settable
 * property.
 */
using ConnectionAssistant.ViewModels;

namespace ConnectionAssistant.SampleData
{
    public class SampleData
    {
        public MainViewModel EmptyMainViewModel { get; set; }
        public SampleData()
        {
            EmptyMainViewModel = new MainViewModel();
        }
    }
}
