/*
 * Starts the WPF application by building one MainViewModel for the whole process and wiring its
 * window-request events to handlers that open modal configuration windows. On startup it checks a
 * named mutex. The first instance shows the main window. A later instance brings the running
 * instance's window forward and shuts down. The UI language is picked from the current UI culture
 * before the view model is built. Unhandled exceptions from any thread are moved to the UI thread,
 * reported in a dialog, and end the process.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using ConnectionAssistant.ApplicationConfigViewModels;
using ConnectionAssistant.LoggingConfigViewModels;
using ConnectionAssistant.ResBSConfigViewModels;
using ConnectionAssistant.ViewModels;
using ConnectionAssistant.ViewServices;
using ConnectionAssistant.WLANConfigViewModels;
using ConnectionAssistant.Windows;

namespace ConnectionAssistant
{
    /// <summary>
    /// Interaction logic for App.xaml.
    /// </summary>
    public partial class App : Application
    {
        public static MainWindow Instance { get; private set; }

        /// <summary>
        /// The one view model shared by the event handlers, the crash report, CloseAll and the main
        /// window. It is created in the constructor, so it exists before Application_Startup runs.
        /// </summary>
        MainViewModel mainViewModel = null;

        /// <summary>
        /// Show command passed to ShowWindow so a minimized window of the running instance is
        /// restored to its normal size and position.
        /// </summary>
        private const int SW_SHOWNORMAL = 1;

        /// <summary>
        /// Win32 calls used by a second instance to raise the window of the instance already
        /// running.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern bool ShowWindow(IntPtr hWnd, Int32 cmdShow);

        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Initializes a new instance of App class.
        /// </summary>
        /// 
        public App()
        {
            // Subscribed before the view model is built, so an exception during its construction
            // is also reported; that is why the handler checks mainViewModel for null.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;

            // The language is resolved first, and GetSeltavanCulture also sets the current
            // thread's UI culture as a side effect.
            mainViewModel = new MainViewModel(
                GetSeltavanCulture(),
                Dispatcher,
                new DialogUserFileSelection(),
                new MessageService());

            // For each event below, the handler builds a window with the event's view model as
            // DataContext, and ShowDialog blocks until the user closes it.
            mainViewModel.ScanResultViewModel.OpenApplicationConfigurationWindow += OpenApplicationConfigurationWindow;
            mainViewModel.OpenLoggingConfig += OpenLoggingConfigWindow;
            mainViewModel.InterfaceConfigurationViewModel.OpenAccessPointConfig += OpenAccessPointConfigWindow;
            mainViewModel.InterfaceConfigurationViewModel.OpenWLANConfig += OpenWLANConfigWindow;
            mainViewModel.InterfaceConfigurationViewModel.OpenResBSFileConfig += OpenResBSFileConfig;
            mainViewModel.OpenSpaLoggingConfig += OpenSpaLoggingConfig;
            mainViewModel.OpenAddTcpDevice += OpenAddTcpDevice;

            Console.WriteLine("################# App done...");
        }

        private void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            // Runs for any unhandled exception in the domain and shows the report dialog centered
            // on the main window before the process ends. The window is made on the UI thread, where
            // an exception of another thread is handed over.
            if (!Dispatcher.CheckAccess())
            {
                // Invoke blocks the failing thread while the dialog runs and the process exits, so
                // that thread never continues past this point.
                Dispatcher.Invoke(() => CurrentDomainOnUnhandledException(sender, unhandledExceptionEventArgs));
                return;
            }
            // The config importer is passed only when the view model exists; an exception thrown
            // while it was being built arrives here with mainViewModel still null.
            var window = new UnhandledExceptionWindow
            {
                Owner = MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                DataContext = new ViewModels.UnhandledErrorViewModel(
                    (Exception)unhandledExceptionEventArgs.ExceptionObject,
                    new MessageService(), mainViewModel != null ? mainViewModel.ConfigImporter : null)
            };

            window.ShowDialog();

            // Environment.Exit using because of possible DispatcherUnhandledException
            Environment.Exit(-1);
        }

        private void OpenAddTcpDevice(object sender, OpenAddTcpDeviceEventArgs e)
        {
            var window = new AddTcpDeviceWindow
            {
                DataContext = e.ViewModel
            };

            window.ShowDialog();
        }

        private void OpenSpaLoggingConfig(object sender, OpenSpaConfigEventArgs e)
        {
            var window = new SpaConfigWindow
            {
                DataContext = e.ViewModel
            };
            window.ShowDialog();
        }

        private void OpenLoggingConfigWindow(object sender, LoggingConfigVmEventArgs e)
        {
            var loggingConfigWindow = new LoggingConfigWindow
            {
                DataContext = e.LoggingConfigViewModel
            };
            loggingConfigWindow.ShowDialog();
        }

        private void OpenApplicationConfigurationWindow(object sender, ApplicationConfigurationEventArgs applicationConfigurationEventArgs)
        {
            var applicationConfigurationWindow = new ApplicationConfigurationWindow
            {
                DataContext = applicationConfigurationEventArgs.ViewModel
            };
            applicationConfigurationWindow.ShowDialog();
        }

        private void OpenAccessPointConfigWindow(object sender, AccessPointConfigVmEventArgs e)
        {
            var accessPointConfigWindow = new AccessPointConfigWindow
            {
                DataContext = e.AccessPointConfigViewModel
            };
            accessPointConfigWindow.ShowDialog();
        }

        private void OpenWLANConfigWindow(object sender, WLANConfigVmEventArgs e)
        {
            var wLANConfigWindow = new WLANConfigWindow
            {
                DataContext = e.WLANConfigViewModel
            };
            wLANConfigWindow.ShowDialog();
        }

        private void OpenResBSFileConfig(object sender, ResBSConfigVmEventArgs e)
        {
            var resBSConfigWindow = new ResBSConfigWindow
            {
                DataContext = e.ResBSConfigViewModel
            };
            resBSConfigWindow.ShowDialog();
        }

       

        /// <summary>
        /// Can be called from any thread: Invoke runs the work on the UI thread and waits for it.
        /// Scanning stops and the error list is hidden before Shutdown ends the application.
        /// </summary>
        public void CloseAll()
        {
            this.Dispatcher.Invoke(() =>
            {
                mainViewModel.StopScan();
                mainViewModel.ShowErrorList = false;
                this.Shutdown();
            });
        }

        /// <summary>
        /// Created with initiallyOwned true when the class is first used. The first process creates
        /// the mutex and owns it; a later process only opens the existing mutex without ownership.
        /// </summary>
        static Mutex singleInstanceMutex = new Mutex(true, "AnyUniqueStringToYourApp");

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // A zero timeout tests without waiting. In the first process the owning thread
            // re-enters the mutex and gets true. In a later process another process holds the
            // mutex, so the result is false.
            if (singleInstanceMutex.WaitOne(TimeSpan.Zero))
            {
                var mainWindow = new MainWindow(mainViewModel);
                mainWindow.Show();
            }
            else
            {
                // Every process with this executable's name that has a main window is restored and
                // brought to the front.
                Process[] processes = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
                foreach (Process prc in processes.Where(p => p.MainWindowHandle != IntPtr.Zero))
                {
                    App.SetForegroundWindow(prc.MainWindowHandle);
                    ShowWindow(prc.MainWindowHandle, App.SW_SHOWNORMAL);
                }

                // Shutting down before any window is shown ends the second instance.
                Current.Shutdown();
            }
        }

        /// <summary>
        /// Gets current language off current culture. 
        /// </summary>
        public static MainViewModel.LanguageType GetSeltavanCulture()
        {
            // Example: a UI culture of de-AT gives "de", upper-cased to "DE", so the thread
            // switches to de-DE and German is returned. Cultures such as en-US or fr-FR get the
            // invariant culture and English.
            try
            {
                if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToUpper() == "DE")
                {
                    // Set to default Language DE
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
                    return MainViewModel.LanguageType.German;
                }
                else
                {
                    // Set to default Language EN
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
                    return MainViewModel.LanguageType.English;
                }
            }
            catch (Exception e)
            {
                // Any exception while reading or setting the culture falls back to German.
                return MainViewModel.LanguageType.German;
            }
        }


    }
}
