/*
 * Sets up a WPF window that, once loaded, puts an image from the application's embedded resources
 * into a picture box, writes a console line when closed, and has its close button hand closing
 * over to the App's CloseAll.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.IO;

namespace ConnectionAssistant
{
    /// <summary>
    /// Interaktionslogik für NothingFoundWindow.xaml
    /// </summary>
    public partial class NothingFoundWindow : Window
    {
        public delegate void CloseRequestedEventhandler();
        public delegate void ClosedEventhandler();
        public delegate void HiddenEventhandler();



        public NothingFoundWindow()
        {
            InitializeComponent();


            this.Closed += delegate(object o, EventArgs e)
            {
                Console.WriteLine("################   NothingFoundWindow closed");
            };
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            // The pack URI names an image compiled into the ConnectionAssistant assembly as a
            // resource, so no file on disk is read.
            Stream str = Application.GetResourceStream(new Uri(@"pack://application:,,,/ConnectionAssistant;component/Images/radar.gif")).Stream;
            // The control takes a System.Drawing.Bitmap built from the resource stream, not a WPF
            // image source.
            this.pictureBoxLoading.Image = new System.Drawing.Bitmap(str);

        }

        //------------------------------------------------------------------------------------------
        // Event handler
        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            // Marking the routed event handled stops it bubbling to parent elements before
            // CloseAll runs.
            e.Handled = true;
            (System.Windows.Application.Current as App).CloseAll();
        }


    }
}
