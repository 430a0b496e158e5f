/*
 * Backs an interface configuration user control: it exposes the MainViewModel reached through its
 * InterfaceConfigurationViewModel DataContext and makes menu item popups open upward.
 */
using ConnectionAssistant.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ConnectionAssistant.Windows
{
    /// <summary>
    /// Interaction logic for InterfaceConfigurationWindow.xaml
    /// </summary>
    public partial class InterfaceConfigurationWindow : UserControl
    {
        /// <summary>
        /// Requires DataContext to be an InterfaceConfigurationViewModel; otherwise the as cast
        /// yields null and reading MainViewModel throws NullReferenceException.
        /// </summary>
        public MainViewModel ViewModel
        {
            get
            {
                return (DataContext as InterfaceConfigurationViewModel).MainViewModel;
            }
        }

        public InterfaceConfigurationWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The menu item's template must contain a Popup named PART_Popup, or popup is null when
        /// Placement is set.
        /// </summary>
        private void MenuItem_Loaded(object sender, RoutedEventArgs e)
        {
            MenuItem mItem = sender as MenuItem;

            // Find the popup of current menu item
            System.Windows.Controls.Primitives.Popup popup = mItem.Template.FindName("PART_Popup", mItem) as System.Windows.Controls.Primitives.Popup;

            // Set the Placement 
            popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
        }

        private void InterfaceShortInfo_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
