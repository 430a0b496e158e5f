/*
 * A WPF dialog that displays an information message and a file path, then closes when its button
 * is clicked. It uses itself as its own data context, so bindings can read its three string
 * dependency properties, which callers set before showing it.
 */
using System.Windows;
using System.Windows.Controls;


namespace ConnectionAssistant.Windows
{
    /// <summary>
    /// Interaction logic for ShowFilePathDialog.xaml
    /// </summary>
    public partial class ShowFilePathDialog : Window
    {
        public ShowFilePathDialog()
        {
            // Making the window its own DataContext lets bindings that name no source resolve
            // against InformationText, FilePath and DialogTitle.
            this.DataContext = this;
            InitializeComponent();
        }

        /// <summary>
        /// The default value is the property's own name, so an unset property displays
        /// "InformationText".
        /// </summary>
        public static readonly DependencyProperty InformationTextProperty =
        DependencyProperty.Register("InformationText", typeof(string), typeof(ShowFilePathDialog),
            new PropertyMetadata("InformationText"));

        public string InformationText
        {
          get { return (string)GetValue(InformationTextProperty); }
          set { SetValue(InformationTextProperty, value); }
        }

        public static readonly DependencyProperty FilePathProperty =
        DependencyProperty.Register("FilePath", typeof(string), typeof(ShowFilePathDialog),
            new PropertyMetadata("FilePath"));

        public string FilePath
        {
          get { return (string)GetValue(FilePathProperty); }
          set { SetValue(FilePathProperty, value); }
        }


        public static readonly DependencyProperty DialogTitleProperty =
        DependencyProperty.Register("DialogTitle", typeof(string), typeof(ShowFilePathDialog),
            new PropertyMetadata("DialogTitle"));
        public string DialogTitle
        {
            get { return (string)GetValue(DialogTitleProperty); }
            set { SetValue(DialogTitleProperty, value); }
        }

        /// <summary>
        /// Closing without setting DialogResult makes ShowDialog return false.
        /// </summary>
        void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();

        }
    }
}
