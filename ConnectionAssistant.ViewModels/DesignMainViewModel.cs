/*
 * Builds a main view model whose interface communication is a stub object, assigned after the base
 * constructor runs.
 */
using ConnectionAssistant.ViewModels.Design;

namespace ConnectionAssistant.ViewModels
{
    public class DesignMainViewModel : MainViewModel
    {
        #region Constructor
        public DesignMainViewModel() : base(false)
        {
            InterfaceCommunication = new InterfaceCommunicationStub();
        }
        #endregion
    }
}
