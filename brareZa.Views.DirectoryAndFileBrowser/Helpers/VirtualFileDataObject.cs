using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace brareZa.Views.DirectoryAndFileBrowser.Helpers
{
    /// <summary>
    /// The data of a drag of files that exist only as content (the device's files) to the
    /// Explorer: each file's content is written into a temporary folder under its name and
    /// dragged as a file drop. The end action learns the effect the target performed.
    /// </summary>
    public class VirtualFileDataObject
    {
        private readonly Action<VirtualFileDataObject> _startAction;
        private readonly Action<VirtualFileDataObject> _endAction;
        private IEnumerable<FileDescriptor> _files = new FileDescriptor[0];

        /// <summary>
        /// A file: its name, length, change time and the action that writes its content.
        /// </summary>
        public class FileDescriptor
        {
            public string Name { get; set; }
            public long? Length { get; set; }
            public DateTime? ChangeTimeUtc { get; set; }
            public Action<Stream> StreamContents { get; set; }
        }

        public VirtualFileDataObject(Action<VirtualFileDataObject> startAction, Action<VirtualFileDataObject> endAction)
        {
            _startAction = startAction;
            _endAction = endAction;
        }

        /// <summary>
        /// The effect of the drop, once it is done.
        /// </summary>
        public DragDropEffects? PerformedDropEffect { get; private set; }

        public void SetData(IEnumerable<FileDescriptor> files)
        {
            _files = files.ToList();
        }

        public static DragDropEffects DoDragDrop(DependencyObject dragSource, VirtualFileDataObject dataObject, DragDropEffects allowedEffects)
        {
            if (dataObject._startAction != null)
            {
                dataObject._startAction(dataObject);
            }
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            List<string> paths = new List<string>();
            foreach (FileDescriptor file in dataObject._files)
            {
                string path = Path.Combine(folder, file.Name);
                using (FileStream stream = File.Create(path))
                {
                    file.StreamContents(stream);
                }
                if (file.ChangeTimeUtc.HasValue)
                {
                    File.SetLastWriteTimeUtc(path, file.ChangeTimeUtc.Value);
                }
                paths.Add(path);
            }
            DragDropEffects effect = DragDrop.DoDragDrop(dragSource, new DataObject(DataFormats.FileDrop, paths.ToArray()), allowedEffects);
            dataObject.PerformedDropEffect = effect;
            if (dataObject._endAction != null)
            {
                dataObject._endAction(dataObject);
            }
            return effect;
        }
    }
}
