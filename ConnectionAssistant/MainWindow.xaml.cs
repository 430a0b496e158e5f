namespace ConnectionAssistant
{
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using ConnectionAssistant.CommonViewModels;
	using ConnectionAssistant.DeviceViewModels;
	using ConnectionAssistant.LanguageSupports;
	using ConnectionAssistant.ViewModels;
	using InterfaceCommunications;

	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		#region Fields (3)

		/// <summary>
		/// Registered as attached with owner Window, but the callback casts the target to
		/// MainWindow. The default of true matches the constructor showing NothingFoundWindow right
		/// away.
		/// </summary>
		public static readonly DependencyProperty ShowNothingFoundWindowProperty =
			DependencyProperty.RegisterAttached("ShowNothingFoundWindow", typeof (bool), typeof (Window),
			                                    new PropertyMetadata(true, ShowNothingFoundWindowChangedCallback));

		private MainViewModel _mainViewModel;

		private SplashScreen _splashScreen;

		#endregion Fields

		#region Constructors (1)

		/// <summary>
		/// Constructor for MainWindow, acts as view (view model pattern) and holds both the underlying main view model
		/// instance as well as the nothing found window, which is shown right away.
		/// </summary>
		/// <param name="mv">The configured main view model.</param>
		public MainWindow(MainViewModel mv)
		{
			// DataContext and NothingFoundWindow are set before InitializeComponent, so the change
			// callback can use NothingFoundWindow if the property changes while the XAML loads.
			this.DataContext = mv;
			_mainViewModel = mv;
			this.NothingFoundWindow = new NothingFoundWindow {DataContext = mv};
			this.NothingFoundWindow.Show();
			ShowSplash();
			InitializeComponent();
		}

		#endregion Constructors

		#region Properties (2)

		public NothingFoundWindow NothingFoundWindow { get; protected set; }

		public int SplashWaitTime
		{
			get { return _mainViewModel.ConfigVariables.SplashWaitTime; }
		}

		#endregion Properties

		#region Methods (7)

		// Public Methods (3)

		/// <summary>
		/// Asks to save changed devices, closes the interface and stores the scan and window settings.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// The save prompt appears only when at least one device has changed.
			if (_mainViewModel.ScanResultViewModel.DeviceInfos.Where(device => device.DeviceChanged).Any())
			{
				MessageBoxResult result =
					_mainViewModel.MessageService.ShowWarningMessage(
					                                                 LanguageSupport.GetTranslation("SaveChanges"),
					                                                 LanguageSupport.GetTranslation("SaveChangesWarning"));
				if (result == MessageBoxResult.Yes)
				{
					// Duplicate names block closing only when the user chose to save; other
					// answers close without this check.
					if (_mainViewModel.ScanResultViewModel.DeviceInfos.Where(device => device.DoubleNameExist).Any())
					{
						_mainViewModel.AddError(-1, "SaveChanges", "NameInUseShort", "NameInUseLong", true);
						// Returning here skips closing the interface and saving settings, so the
						// window and view model stay usable.
						e.Cancel = true;
						return;
					}
					_mainViewModel.TryToSaveChanges();
				}
			}
			Console.WriteLine("bye");
			_mainViewModel.CloseInterface();
			(Application.Current as App).CloseAll();

			_mainViewModel.ConfigVariables.ScanTCP = _mainViewModel.ScanResultViewModel.ScanTCP;
			_mainViewModel.ConfigVariables.ScanUSB = _mainViewModel.ScanResultViewModel.ScanUSB;
			_mainViewModel.ConfigVariables.ScanManualIps = _mainViewModel.ScanResultViewModel.ScanManualIps;
			// Whole pixels are stored, e.g. 1023.6 becomes 1023.
			_mainViewModel.ConfigVariables.WindowWidth = Math.Floor(this.ActualWidth);
			_mainViewModel.ConfigVariables.WindowHeight = Math.Floor(this.ActualHeight);
			_mainViewModel.ConfigVariables.Save();

			// This is reached only when closing isn't cancelled, so a cancelled attempt keeps the
			// view model for the next try.
			_mainViewModel = null;
			base.OnClosing(e);
		}

		/// <summary>
		/// Maintains ShowNothingFoundWindow attached dependency property, changes the display logic based on returned
		/// value.
		/// </summary>
		/// <param name="dependencyObject">The caller of this method.</param>
		/// <param name="dependencyPropertyChangedEventArgs">Command to determine how to respond.</param>
		private static void ShowNothingFoundWindowChangedCallback(DependencyObject dependencyObject,
		                                                          DependencyPropertyChangedEventArgs
			                                                          dependencyPropertyChangedEventArgs)
		{
			// The main window is shown only when the value changes to false; true leaves it as it
			// is.
			if ((bool) dependencyPropertyChangedEventArgs.NewValue)
			{
				(dependencyObject as MainWindow).NothingFoundWindow.Show();
			}
			else
			{
				(dependencyObject as MainWindow).NothingFoundWindow.Hide();
				(dependencyObject as MainWindow).Show();
			}
		}

		/// <summary>
		/// Accessor to the dependency object get.
		/// </summary>
		/// <param name="obj">The dependency object.</param>
		/// <returns>The current state of ShowNothingFoundWindow.</returns>
		public static bool GetShowNothingFoundWindow(DependencyObject obj)
		{
			return (bool) obj.GetValue(ShowNothingFoundWindowProperty);
		}

		/// <summary>
		/// Mutator for the dependency property.
		/// </summary>
		/// <param name="obj">The dependency object.</param>
		/// <param name="value">The value of which to set ShowNothingFoundWindow.</param>
		public static void SetShowNothingFoundWindow(DependencyObject obj, bool value)
		{
			obj.SetValue(ShowNothingFoundWindowProperty, value);
		}

		/// <summary>
		/// The manual IP entry's search: scans the network.
		/// </summary>
		private void StartScan_Click(object sender, RoutedEventArgs e)
		{
			_mainViewModel.StartScan();
		}

		/// <summary>
		/// Displays the splash image.  If the configured wait time is greater than zero, the splash
		/// fades out over that time.
		/// </summary>
		private void ShowSplash()
		{
			_splashScreen = new SplashScreen("samteclogo1.png");
			_splashScreen.Show(false);
			// Show(false) doesn't close the splash by itself, so a wait time of zero or less
			// closes it at once. The value is milliseconds, e.g. 1500 fades over 1.5 s.
			if (SplashWaitTime > 0)
			{
				_splashScreen.Close(new TimeSpan(0, 0, 0, 0, SplashWaitTime));
			}
			else
			{
				_splashScreen.Close(TimeSpan.Zero);
			}
		}

		#endregion Methods
	}
}
