using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// ConfigMan.exe started as its user starts it, in an AppDomain of its own, from a copy of the
    /// program in an installation layout: the program in apimw/dlls/Release, the D-PDU API
    /// stand-in in apimw/dlls/VECOM, where d-pduapi.ini then lives too. Its window is worked
    /// through its controls, found by name.
    /// </summary>
    internal sealed class ConfigManWindow : IDisposable
    {
        readonly AppDomain domain_;
        readonly Thread thread_;
        readonly WindowDriver driver_;

        /// <summary>
        /// Copies the program and the stand-in into a new folder; returns the folder of the
        /// D-PDU API, which holds d-pduapi.ini.
        /// </summary>
        internal static string Install()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "apimw", "dlls");
            string program = Path.Combine(root, "Release");
            string api = Path.Combine(root, "VECOM");
            Directory.CreateDirectory(Path.Combine(program, "Templates"));
            Directory.CreateDirectory(api);
            foreach (string file in Directory.GetFiles(PduApiStandIn.BinDir).Concat(Directory.GetFiles(Path.Combine(PduApiStandIn.BinDir, "Templates"))))
                File.Copy(file, file.Replace(PduApiStandIn.BinDir, program));
            File.Copy(typeof(ConfigManWindow).Assembly.Location, Path.Combine(program, "Tests.dll"));
            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(PduApiStandIn.LibraryPath)))
                File.Copy(file, Path.Combine(api, Path.GetFileName(file)));
            return api;
        }

        internal ConfigManWindow(string apiDir)
        {
            string program = Path.Combine(Path.GetDirectoryName(apiDir), "Release");
            domain_ = AppDomain.CreateDomain("ConfigMan", null, new AppDomainSetup { ApplicationBase = program });
            thread_ = new Thread(() => domain_.ExecuteAssembly(Path.Combine(program, "ConfigMan.exe")));
            thread_.SetApartmentState(ApartmentState.STA);
            thread_.Start();
            driver_ = (WindowDriver)domain_.CreateInstanceFromAndUnwrap(Path.Combine(program, "Tests.dll"), typeof(WindowDriver).FullName);
            driver_.WaitForWindow();
        }

        internal string Title { get { return driver_.Get(null, "Text"); } }
        internal string Text(string control) { return driver_.Get(control, "Text"); }
        internal bool Checked(string control) { return bool.Parse(driver_.Get(control, "Checked")); }
        internal bool Enabled(string control) { return bool.Parse(driver_.Get(control, "Enabled")); }
        internal string[] Items(string control) { return driver_.Items(control); }
        internal void Set(string control, string property, object value) { driver_.Set(control, property, value); }
        internal void Click(string button) { driver_.Click(button); }
        internal void PressEscape() { driver_.PressEscape(); }

        /// <summary>
        /// Waits for the list to show something, as after connecting to a module.
        /// </summary>
        internal string[] WaitForItems(string control)
        {
            for (int i = 0; i < 300 && 0 == Items(control).Length; i++)
                Thread.Sleep(100);
            return Items(control);
        }

        /// <summary>
        /// Whether the window closed and the program ended.
        /// </summary>
        internal bool Closed { get { return thread_.Join(10000); } }

        public void Dispose()
        {
            if (!thread_.Join(0))
            {
                driver_.Close();
                thread_.Join(10000);
            }
            AppDomain.Unload(domain_);
        }
    }

    /// <summary>
    /// Lives in ConfigMan's AppDomain and acts on its window's controls on the window's thread.
    /// </summary>
    public class WindowDriver : MarshalByRefObject
    {
        Form form_;

        public void WaitForWindow()
        {
            // the window is ready once its Load handler has put the version into the title
            for (int i = 0; i < 600; i++)
            {
                form_ = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
                if (form_ != null && form_.IsHandleCreated && (bool)form_.Invoke((Func<bool>)(() => form_.Text.Contains(" - V"))))
                    return;
                Thread.Sleep(100);
            }
            throw new TimeoutException("ConfigMan's window didn't open");
        }

        T OnWindow<T>(Func<T> action)
        {
            return (T)form_.Invoke(action);
        }

        Control Find(string name)
        {
            return (name == null) ? form_ : form_.Controls.Find(name, true)[0];
        }

        public string Get(string control, string property)
        {
            return OnWindow(() => { Control c = Find(control); return c.GetType().GetProperty(property).GetValue(c, null).ToString(); });
        }

        public void Set(string control, string property, object value)
        {
            OnWindow(() => { Control c = Find(control); c.GetType().GetProperty(property).SetValue(c, value, null); return true; });
        }

        public string[] Items(string control)
        {
            return OnWindow(() =>
            {
                Control c = Find(control);
                if (c is ListView)
                    return ((ListView)c).Items.Cast<ListViewItem>().Select(item => string.Join("|", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray())).ToArray();
                ListControl list = (ListControl)c;
                System.Collections.IList items = (c is ComboBox) ? (System.Collections.IList)((ComboBox)c).Items : ((ListBox)c).Items;
                return items.Cast<object>().Select(item => list.GetItemText(item)).ToArray();
            });
        }

        public void Click(string button)
        {
            OnWindow(() => { ((Button)Find(button)).PerformClick(); return true; });
        }

        public void PressEscape()
        {
            OnWindow(() => typeof(Form).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form_, new object[] { Keys.Escape }));
        }

        public void Close()
        {
            OnWindow(() => { form_.Close(); return true; });
        }
    }
}
