/*
 * Keeps a two-way FileName string in step with the selected file of a
 * DirectoryAndFileBrowserViewModel, and handles in-place renaming, double-click navigation into
 * folders, dropping files in for upload and dragging files out as virtual files. Setting ViewModel
 * makes it the DataContext and subscribes SelectedFileChanged to its PropertyChanged, which writes
 * the selection's full path into FileName. Setting FileName goes the other way through
 * changeSelectedFile, so either side can drive the selection. A FileName set before any view model
 * exists is held in _fileNameVal and applied when one arrives. Drops reach xx through the vm and e
 * fields, and drags out build a VirtualFileDataObject whose stream is opened lazily from the
 * DirectoryAccessor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ComponentModel;
using brareZa.ViewModels.DirectoryAndFileBrowser.ViewModels;
using brareZa.ViewModels.DirectoryAndFileBrowser.Interfaces;
using brareZa.Views.DirectoryAndFileBrowser.Helpers;
using System.IO;
using System.Threading;
namespace brareZa.Views.DirectoryAndFileBrowser.Controls
{
    /// <summary>
    /// Interaction logic for FileBrowser.xaml
    /// </summary>
    public partial class FileBrowser : UserControl
    {
        /// <summary>
        /// FileName value received while ViewModel was still null; ViewModelChangedCallBack applies
        /// it once and then clears it back to null.
        /// </summary>
        private string _fileNameVal = null;
        public DirectoryAndFileBrowserViewModel ViewModel
        {
            get { return (DirectoryAndFileBrowserViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }
        /// <summary>
        /// Each new value becomes the DataContext and gets SelectedFileChanged subscribed, while
        /// the previous view model is unsubscribed.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
          DependencyProperty.Register("ViewModel", typeof(DirectoryAndFileBrowserViewModel), typeof(FileBrowser)
          , new FrameworkPropertyMetadata(null, ViewModelChangedCallBack));
        public static void ViewModelChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            FileBrowser fb = obj as FileBrowser;
            // The previous view model is found through DataContext, which this callback sets to
            // each new value, so the handler is removed from the right instance.
            DirectoryAndFileBrowserViewModel oldVM = fb.DataContext as DirectoryAndFileBrowserViewModel;
            if (oldVM != null)
            {
                oldVM.PropertyChanged -= fb.SelectedFileChanged;
            }
            fb.DataContext = args.NewValue;
            DirectoryAndFileBrowserViewModel newVM = fb.DataContext as DirectoryAndFileBrowserViewModel;
            // The pending name is applied before the handler is attached, so selection changes it
            // causes synchronously do not write FileName back during setup.
            if (fb._fileNameVal != null)
            {
                fb.changeSelectedFile(fb._fileNameVal);
                fb._fileNameVal = null;
            }
            if (newVM != null)
            {
                newVM.PropertyChanged += fb.SelectedFileChanged;
            }
        }
        private void SelectedFileChanged(object sender, PropertyChangedEventArgs args)
        {
            // PropertyChanged fires for every view model property; only SelectedFile changes are
            // mirrored into FileName.
            if (args.PropertyName != "SelectedFile")
            {
                return;
            }

            if (ViewModel.SelectedFile == null)
            {
                FileName = "";
            }
            else
            {
                // The full path is plain concatenation with no separators added, e.g. root "C:/r/"
                // + path "d/" + name "a.txt" gives "C:/r/d/a.txt", the same form
                // changeSelectedFile compares against.
                FileName = ViewModel.DirectoryAccessor.RootDirEntry.Path + ViewModel.SelectedFile.Path + ViewModel.SelectedFile.FileName;
            }
            Console.WriteLine(FileName);
        }
        public string FileName
        {
            get { return (string)GetValue(FileNameProperty); }
            set { SetValue(FileNameProperty, value); }
        }
        /// <summary>
        /// Binds two-way by default, so a bound source sees paths written by SelectedFileChanged,
        /// and values from the source select files here.
        /// </summary>
        public static readonly DependencyProperty FileNameProperty =
          DependencyProperty.Register("FileName", typeof(string), typeof(FileBrowser)
          , new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, FileNameChanged));
        private static void FileNameChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            FileBrowser fb = obj as FileBrowser;
            if (fb == null)
            {
                return;
            }
            string val = (string)args.NewValue;
            // With no view model yet there is nothing to select in, so the value is parked until
            // ViewModelChangedCallBack runs.
            if (fb.ViewModel == null)
            {
                fb._fileNameVal = val;
                return;
            }

            fb.changeSelectedFile(val);
        }
        /// <summary>
        /// Calls SelectFile only when the requested path differs from the current selection; a
        /// FileName echoed back from SelectedFileChanged equals the built path, so no further
        /// SelectFile happens and the two handlers do not loop.
        /// </summary>
        private void changeSelectedFile(string to)
        {
            if (to != "" && ViewModel.SelectedFile == null)
            {
                ViewModel.SelectFile(to);
            }
            // An empty string with a selection present differs from any built path, so
            // SelectFile("") is passed on to the view model.
            if (ViewModel.SelectedFile != null && to != ViewModel.DirectoryAccessor.RootDirEntry.Path + ViewModel.SelectedFile.Path + ViewModel.SelectedFile.FileName)
            {
                ViewModel.SelectFile(to);
            }
        }
        public FileBrowser()
        {
            InitializeComponent();
        }

        private void ListViewItem_DoubleClick(object sender, MouseButtonEventArgs args)
        {
            // Double-clicking a folder entry expands the current directory node and makes the
            // folder the current directory; files do nothing.
            if (ViewModel.SelectedFile != null && ViewModel.SelectedFile.Type == DirectoryEntryType.Directory)
            {
                (ViewModel.SelectedDirectory as DirectoryEntryDirectoryViewModel).IsExpanded = true;
                ViewModel.SelectedDirectory = ViewModel.SelectedFile;
            }
        }

        /// <summary>
        /// Acts only when Focusable turns true; BeginInvoke defers Focus until the dispatcher has
        /// finished its current work.
        /// </summary>
        private void TextBox_FocusableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
            {
                return;
            }
            TextBox tb = sender as TextBox;
            if (tb == null)
            {
                return;
            }
            if (!tb.Focusable)
            {
                tb.Focusable = true;
            }
            System.Threading.Thread.Sleep(100);
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                tb.Focus();
            }));
        }

        /// <summary>
        /// Leaving the rename box or pressing Return ends edit mode on the selected file.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            ViewModel.SelectedFile.EditMode = false;
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ViewModel.SelectedFile.EditMode = false;
            }
        }

        /// <summary>
        /// Fields that hand the view model and drop arguments from ListView_Drop to xx, which reads
        /// them during the drop.
        /// </summary>
        private DirectoryAndFileBrowserViewModel vm = null;
        private DragEventArgs e = null;

        /// <summary>
        /// Runs on the UI thread while the drop lasts, as its data is only there then; the uploads
        /// run on threads of their own. Handles two drop forms: plain file paths (FileDrop), each
        /// opened and uploaded under its own name, and virtual files such as mail attachments
        /// (FileGroupDescriptorW + FileContents).
        /// </summary>
        private void xx()
        {
            Console.WriteLine("xx");
            string[] x = e.Data.GetFormats();
            foreach (string t in x)
            {
                Console.WriteLine(t);
            }
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // With autoConvert true, any format convertible to FileDrop is accepted; each
                // entry is a full path whose last segment becomes the upload name.
                string[] er = e.Data.GetData(DataFormats.FileDrop, true) as string[];
                
                foreach (string s in er)
                {
                    string fname = System.IO.Path.GetFileName(s);
                    FileStream fs;
                    // only read; a file that can't be read, or a folder, is left out
                    try
                    {
                        fs = new FileStream(s, FileMode.Open, FileAccess.Read);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    Console.WriteLine("file=" + s);
                    Console.WriteLine("fname = " + fname);
                    // CreateFile closes the stream when its upload is done
                    vm.CreateFile(fname, fs);
                }
            }
            // Virtual files carry their name in FileGroupDescriptorW and their bytes in
            // FileContents, so both formats are read.
            if (e.Data.GetDataPresent("FileContents", false))
            {
                Stream fsz = e.Data.GetData("FileGroupDescriptorW") as Stream;
                string realName = "";
                byte[] fi = new byte[fsz.Length];
                fsz.Read(fi, 0, fi.Length);
                // Takes every second byte from index 76 as a char until a zero byte, so only one
                // byte of each two-byte unit goes into the name.
                for (int i = 76; fi[i] != 0;i += 2)
                {
                    realName += Convert.ToChar(fi[i]);
                }

                try
                {
                    Object FileContents = e.Data.GetData("FileContents", true);
                    if (FileContents == null)
                    {
                        return;
                    }

                    Stream ms = FileContents as Stream;
                    // The upload runs on a separate thread so the drop handler returns promptly;
                    // exceptions while fetching the contents are swallowed and nothing is
                    // uploaded.
                    Thread nThread = new Thread(() =>
                    {
                        vm.CreateFile(realName, ms);
                    }
                    );
                    nThread.Start();
                }
                catch (Exception)
                {
                }
            }
        }
        private void ListView_Drop(object sender, DragEventArgs e)
        {
            // Drops whose sender is this control itself are ignored.
            if (sender == this)
            {
                return;
            }
            vm = this.ViewModel;
            this.e = e;
            xx();
        }
        private Point startPoint;

        private void ListView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Remembered so PreviewMouseMove can measure how far the pointer has travelled while
            // the button is held.
            startPoint = e.GetPosition(null);
        }
        private void ListView_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Point mousePos = e.GetPosition(null);
            Vector diff = startPoint - mousePos;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // A drag starts only after the system minimum distance on either axis; with a
                // minimum of 4 pixels, a 5-pixel sideways move starts it and a 3-pixel one does
                // not.
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                        Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    ListView lv = sender as ListView;
                    if (lv == null)
                    {
                        return;
                    }
                    ListViewItem lvi = FindAnchestor<ListViewItem>((DependencyObject)e.OriginalSource);
                    if (lvi == null)
                    {
                        return;
                    }
                    // The item under the pointer is found by walking up from the clicked element
                    // to its ListViewItem; only file view models can be dragged.
                    DirectoryEntryFileViewModel item = lv.ItemContainerGenerator.ItemFromContainer(lvi) as DirectoryEntryFileViewModel;
                    if (item == null)
                    {
                        return;
                    }

                    DirectoryAndFileBrowserViewModel vm = ViewModel;
                    Stream innerStream = null;
                    bool error = false;
                    // Shared by the end action and StreamContents: innerStream is opened once and
                    // closed only when the target reports a Move.
                    VirtualFileDataObject virtualFileDataObject = new VirtualFileDataObject(null, (vfdo) =>
                    {
                        var df = vfdo.PerformedDropEffect;
                        if (DragDropEffects.Move == df && df.HasValue)
                        {
                            if (innerStream != null)
                            {
                                innerStream.Close();
                            }
                        }
                    });

                    // One descriptor per drag, named after the item and sized from its entry; the
                    // bytes are produced only when the target asks for them.
                    virtualFileDataObject.SetData(new[]
                        {
                            new VirtualFileDataObject.FileDescriptor
                            {
                                Name = item.FileName,
                                Length = item.Entry.Size,
                                ChangeTimeUtc = DateTime.Now,
                                StreamContents = stream =>
                                {
                                    // The first request changes to the item's directory and opens
                                    // the file; later requests reuse the same stream.
                                    if (innerStream == null)
                                    {
                                        Console.WriteLine("Path = " + item.Path);
                                        vm.DirectoryAccessor.ChangeDir(item.Path);
                                        Console.WriteLine("File = " + item.Entry.FileName);
                                        innerStream = vm.DirectoryAccessor.OpenFile(item.Entry);
                                        Console.WriteLine("Closing...");
                                        vm.DirectoryAccessor.CloseFile(item.Entry);
                                        Console.WriteLine("done...");
                                    }
                                    // If the file could not be opened, error is set and nothing is
                                    // written to the target stream.
                                    if (innerStream == null)
                                    {
                                        error = true;
                                        return;
                                    }
                                    // Rewinding lets a second request for the contents get the
                                    // whole file again, not just what is left after an earlier
                                    // read.
                                    innerStream.Seek(0, SeekOrigin.Begin);
                                    // Copies in chunks of 640,000 bytes.
                                    var buffer = new byte[640 * 1000];
                                    var read = 1;
                                    // read starts at 1 to enter the loop, which ends when Read
                                    // returns 0; the last Write then writes zero bytes.
                                    while (read > 0)
                                    {
                                        read = innerStream.Read(buffer, 0, buffer.Length);
                                        stream.Write(buffer, 0, read);
                                    }
                                    
                                }
                            }
                        });

                    try
                    {
                        // Only Move is offered as the effect; exceptions thrown during the drag
                        // are swallowed.
                        if (!error)
                            VirtualFileDataObject.DoDragDrop(this, virtualFileDataObject, DragDropEffects.Move);
                    }
                    catch (Exception) { }

                }
            }

        }
        /// <summary>
        /// Checks current itself first, then each visual parent; e.g. a TextBlock inside a
        /// ListViewItem yields that ListViewItem, and null is returned once the root is passed.
        /// </summary>
        static T FindAnchestor<T>(DependencyObject current) where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }
                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }

        private void ListView_DragEnter(object sender, DragEventArgs e)
        {
            Console.WriteLine("ListView_DragEnter");
            // Only FileDrop data from another source is shown as Copy; data offering FileContents
            // without FileDrop is shown as None here.
            if (!e.Data.GetDataPresent(DataFormats.FileDrop) || sender == e.Source)
            {
                Console.WriteLine("ListView_DragEnter - None");
                e.Effects = DragDropEffects.None;
                return;
            }
            
            Console.WriteLine("ListView_DragEnter - Copy");
            e.Effects = DragDropEffects.Copy;
        }
    }
}
