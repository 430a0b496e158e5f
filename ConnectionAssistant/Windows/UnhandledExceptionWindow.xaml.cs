using System.Windows;

namespace ConnectionAssistant.Windows
{
    /// <summary>
    /// Interaction logic for UnhandledExceptionWindow.xaml: the report of an exception that
    /// nothing handled, shown before the program ends.
    /// </summary>
    public partial class UnhandledExceptionWindow : Window
    {
        public UnhandledExceptionWindow()
        {
            InitializeComponent();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
