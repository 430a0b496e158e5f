namespace ConnectionAssistant.UserControls
{
	using System.Windows.Controls;

	/// <summary>
	/// Interaction logic for AppConfigHoverControl.xaml
	/// </summary>
	public partial class AppConfigHoverControl : UserControl
	{
		/// <summary>
		/// Hover control for the app config view model.
		/// </summary>
		public AppConfigHoverControl()
		{
			// Named elements from the XAML are null until this call.
			InitializeComponent();
		}
	}
}
