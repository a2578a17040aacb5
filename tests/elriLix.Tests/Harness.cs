using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace elriLix.Tests
{
    /// <summary>
    /// The brain's device file (VEXIQCDCLIB_DEVICE, set by the Makefile), the program's data
    /// folder and settings, and packages made for a test.
    /// </summary>
    static class Harness
    {
        public const string V2Brain = "check=2\nproduct=1\nhardware=2\nversion=2.1.3.0\nflags=1\nname=Robot\nradio=8,3,0\nport1=2,1,6,0,0\n";
        public const string V1Brain = "check=2\nproduct=1\nhardware=1\nversion=2.1.3.0\nflags=0\nname=Robot\nradio=8,3,0\nport1=2,1,6,0,0\n";

        public static string DeviceFile { get { return Environment.GetEnvironmentVariable("VEXIQCDCLIB_DEVICE"); } }
        public static string DataFolder { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RenteRo Utility"); } }
        public static string PublicFolder { get { return Path.Combine(DataFolder, "Public", "IQ"); } }
        public static string BetaFolder { get { return Path.Combine(DataFolder, "PublicBeta", "IQ"); } }

        /// <summary>The tests' build folder, which holds the program beside them.</summary>
        public static string Bin { get { return Path.GetDirectoryName(typeof(Harness).Assembly.Location); } }

        public static string Repo
        {
            get
            {
                string dir = Bin;
                while (!Directory.Exists(Path.Combine(dir, "stubs"))) { dir = Path.GetDirectoryName(dir); }
                return dir;
            }
        }

        /// <summary>Writes the brain; lines of <paramref name="extra"/> are appended.</summary>
        public static void Brain(string text, string extra = "")
        {
            File.WriteAllText(DeviceFile, text + extra);
        }

        public static string BrainValue(string key)
        {
            return File.ReadAllLines(DeviceFile).Where(l => l.StartsWith(key + "=")).Select(l => l.Substring(key.Length + 1)).FirstOrDefault();
        }

        /// <summary>
        /// Empties the data folder and puts the saved settings back to their defaults. Settings are
        /// saved against the program's own elriLix.exe.config, as under `mono elriLix.exe`: in the test
        /// host Mono's settings provider would take the host's config in its place.
        /// </summary>
        public static void Reset()
        {
            if (Directory.Exists(DataFolder)) { Directory.Delete(DataFolder, true); }
            const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
            object provider = typeof(System.Configuration.LocalFileSettingsProvider).GetField("impl", Private).GetValue(Properties.Settings.Default.Providers["LocalFileSettingsProvider"]);
            provider.GetType().GetMethod("CreateExeMap", Private).Invoke(provider, null);
            ((System.Configuration.ExeConfigurationFileMap)provider.GetType().GetField("exeMapCurrent", Private).GetValue(provider))
                .ExeConfigFilename = Path.Combine(Bin, "elriLix.exe.config");
            Properties.Settings.Default.Reset();
            Properties.Settings.Default.Reload();
        }

        /// <summary>
        /// Makes a package named like IQ_2_1_3_0 in <paramref name="folder"/>: a zip of one folder of
        /// that name holding firmware files named as RENTEROFileManager.parseFiles reads them.
        /// </summary>
        public static string Package(string folder, string name, string brainRev = "2_1_3", string motorRev = "1_6_0", bool withV2Brain = true)
        {
            string src = Path.Combine(Path.GetTempPath(), "pkg-" + Guid.NewGuid(), name);
            Directory.CreateDirectory(src);
            if (withV2Brain) { File.WriteAllText(Path.Combine(src, "IQ2Brain-4900-0-GUI-REV" + brainRev + ".bin"), "gui"); }
            File.WriteAllText(Path.Combine(src, "IQ2Brain-4900-0-MENU-REV" + brainRev + ".bin"), "menu");
            File.WriteAllText(Path.Combine(src, "IQBrain-2540-0-REV" + brainRev + ".bin"), "v1");
            File.WriteAllText(Path.Combine(src, "Motor-2560-0-REV" + motorRev + ".bin"), "motor");
            File.WriteAllText(Path.Combine(src, "Radio-3530-0-REV1_3_0.bin"), "radio");
            File.WriteAllText(Path.Combine(src, "Joystick-2530-0-REV1_4_0.bin"), "controller");
            Directory.CreateDirectory(folder);
            string zip = Path.Combine(folder, name + ".rentero");
            if (File.Exists(zip)) { File.Delete(zip); }
            ZipFile.CreateFromDirectory(Path.GetDirectoryName(src), zip);
            File.WriteAllText(Path.Combine(folder, name + ".txt"), "Notes of " + name);
            return zip;
        }
    }

    /// <summary>The download server stand-in (stubs/cdn/cdn.py) on a free loopback port.</summary>
    sealed class Cdn : IDisposable
    {
        static bool trusted;
        readonly Process process;
        public readonly int Port;
        public readonly string Root;

        public string Proxy { get { return "http://127.0.0.1:" + Port; } }

        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>A copy of the sample content that a test may change.</summary>
        public static string SampleCopy()
        {
            string root = Path.Combine(Path.GetTempPath(), "cdn-" + Guid.NewGuid());
            Process.Start(new ProcessStartInfo("cp", "-r \"" + Path.Combine(Harness.Repo, "stubs", "cdn", "sample") + "\" \"" + root + "\"") { UseShellExecute = false }).WaitForExit();
            return root;
        }

        public Cdn(string root = null, int port = 0, string user = "tester", string password = "secret")
        {
            Root = root ?? Path.Combine(Harness.Repo, "stubs", "cdn", "sample");
            Port = port == 0 ? FreePort() : port;
            string certs = Path.Combine(Harness.Repo, "tests", "run", "certs");
            process = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}\" --root \"{1}\" --port {2} --user {3} --password {4} --certs \"{5}\"",
                Path.Combine(Harness.Repo, "stubs", "cdn", "cdn.py"), Root, Port, user, password, certs))
            { UseShellExecute = false, RedirectStandardOutput = true });
            Assert.StartsWith("serving", process.StandardOutput.ReadLine());
            if (!trusted)
            {
                Process.Start(new ProcessStartInfo("cert-sync", "--quiet --user \"" + Path.Combine(certs, "ca.crt") + "\"") { UseShellExecute = false }).WaitForExit();
                trusted = true;
            }
        }

        /// <summary>Makes the program reach the stand-in through its saved proxy setting.</summary>
        public Cdn UseAsProxy()
        {
            Properties.Settings.Default.AutoProxy = false;
            Properties.Settings.Default.ProxyURI = Proxy;
            Properties.Settings.Default.Save();
            return this;
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }

    /// <summary>
    /// The main window on its own UI thread, as Program starts it. Handlers are called on that
    /// thread without waiting, so a modal dialog they open can be answered from the test.
    /// </summary>
    sealed class MainWindow : IDisposable
    {
        const BindingFlags All = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        public frmMiniMainForm Form;
        readonly Thread ui;

        public MainWindow(bool token = false)
        {
            ManualResetEvent shown = new ManualResetEvent(false);
            ui = new Thread(() =>
            {
                Form = new frmMiniMainForm();
                Form.Token = token;
                Form.Shown += (s, e) => shown.Set();
                try
                {
                    Application.Run(Form);
                }
                catch (NullReferenceException) when (Form.IsDisposed)
                {
                    // A device poll that was running when the window closed finds its controls gone.
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Assert.True(shown.WaitOne(60000), "main window did not open");
        }

        public T OnUI<T>(Func<T> f)
        {
            return (T)Form.Invoke(new Func<object>(() => f()));
        }

        public object Field(string name)
        {
            return OnUI(() => typeof(frmMiniMainForm).GetField(name, All).GetValue(Form));
        }

        public void SetField(string name, object value)
        {
            OnUI<object>(() => { typeof(frmMiniMainForm).GetField(name, All).SetValue(Form, value); return null; });
        }

        public string State { get { return Field("state").ToString(); } }

        public string Text(string control)
        {
            return OnUI(() => ((Control)typeof(frmMiniMainForm).GetField(control, All).GetValue(Form)).Text);
        }

        public bool Visible(string control)
        {
            return OnUI(() => ((Control)typeof(frmMiniMainForm).GetField(control, All).GetValue(Form)).Visible);
        }

        /// <summary>Calls a handler or method of the window on its thread and returns at once.</summary>
        public void Call(string method, params object[] args)
        {
            MethodInfo m = typeof(frmMiniMainForm).GetMethod(method, All);
            Form.BeginInvoke(new MethodInvoker(() => m.Invoke(Form, args)));
        }

        /// <summary>Clicks a control's handler as its Click event does.</summary>
        public void Click(string handler)
        {
            Call(handler, Form, EventArgs.Empty);
        }

        public void WaitFor(Func<bool> condition, string what, int seconds = 60)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out waiting for " + what + "; state " + State);
                Thread.Sleep(100);
            }
        }

        public void WaitState(string state, int seconds = 60)
        {
            WaitFor(() => State == state, state, seconds);
        }

        /// <summary>Waits for an open dialog whose type name is <paramref name="type"/>.</summary>
        public Form Dialog(string type)
        {
            return Dialog(f => f.GetType().Name == type, type);
        }

        public Form Dialog(Func<Form, bool> match, string what)
        {
            Form found = null;
            WaitFor(() => (found = OnUI(() => Application.OpenForms.Cast<Form>().FirstOrDefault(match))) != null, what);
            return found;
        }

        /// <summary>Answers an open file dialog with that path.</summary>
        public void ChooseFile(string path)
        {
            Form dialog = Dialog(f => f != Form && Controls(f).OfType<ComboBox>().Any(), "file dialog");
            OnUI<object>(() =>
            {
                Controls(dialog).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                return null;
            });
            Answer(dialog, OnUI(() => Controls(dialog).OfType<Button>().Select(b => b.Text.Replace("&", "")).First(t => t == "Save" || t == "Open")));
        }

        /// <summary>Clicks a link label as a user does.</summary>
        public void ClickLink(LinkLabel link)
        {
            Form.BeginInvoke(new MethodInvoker(() => typeof(LinkLabel).GetMethod("OnLinkClicked", All).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(null) })));
        }

        /// <summary>The version label, Info link and Get/Install link of a beta list's one entry.</summary>
        public Tuple<string, LinkLabel, LinkLabel> BetaRow(string table)
        {
            TableLayoutPanel t = Control<TableLayoutPanel>(table);
            return OnUI(() => Tuple.Create(t.Controls.Cast<Control>().Single(c => !(c is LinkLabel)).Text,
                t.Controls.OfType<LinkLabel>().Single(l => l.Tag == null), t.Controls.OfType<LinkLabel>().Single(l => l.Tag != null)));
        }

        /// <summary>The text a message box shows.</summary>
        public string MessageText(Form box)
        {
            return OnUI(() => (string)box.GetType().GetField("msgbox_text", All).GetValue(box));
        }

        /// <summary>Answers a dialog by clicking its button with that text.</summary>
        public void Answer(Form dialog, string button)
        {
            OnUI<object>(() =>
            {
                Button b = Controls(dialog).OfType<Button>().First(c => c.Text.Replace("&", "") == button);
                dialog.BeginInvoke(new MethodInvoker(b.PerformClick));
                return null;
            });
        }

        public static System.Collections.Generic.IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in Controls(c)) { yield return child; }
            }
        }

        /// <summary>Waits for the no-Internet screen and continues offline to the connect screen.</summary>
        public MainWindow Offline()
        {
            WaitState("NoWeb");
            Click("cmdMainButton_Click");
            return this;
        }

        public T Control<T>(string name) where T : Control
        {
            return OnUI(() => (T)Form.Controls.Find(name, true)[0]);
        }

        /// <summary>
        /// Clicks the item with that text in the open context menu of the window as its tracker does
        /// on a click: the menu closes, so that its Show returns and the window's thread can end.
        /// </summary>
        public void MenuClick(Func<Menu> menu, string item)
        {
            OnUI<object>(() =>
            {
                Menu open = menu();
                MenuItem m = open.MenuItems.Cast<MenuItem>().First(i => i.Text == item);
                object tracker = typeof(Menu).GetField("tracker", All).GetValue(open);
                Form.BeginInvoke(new MethodInvoker(() => tracker.GetType().GetMethod("ExecFocusedItem", All).Invoke(tracker, new object[] { open, m })));
                return null;
            });
        }

        /// <summary>Switches between basic and advanced view through the screen label's menu.</summary>
        public void SwitchView(string label = "lblScreen")
        {
            WaitFor(() => OnUI(() => Form.Controls.Find(label, true)[0].ContextMenu != null), "screen menu");
            OnUI<object>(() => { Form.Controls.Find(label, true)[0].ContextMenu.MenuItems[0].PerformClick(); return null; });
        }

        /// <summary>Right-clicks the brain in advanced view and clicks that item of its menu.</summary>
        public void BrainMenu(string item)
        {
            Call("pbAdvBrain_MouseClick", Form, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
            WaitFor(() => Field("menuAdv") != null, "brain menu");
            MenuClick(() => (Menu)Field("menuAdv"), item);
        }

        public string Log()
        {
            using (var r = new StreamReader(new FileStream((string)Field("logFileName"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return r.ReadToEnd();
            }
        }

        /// <summary>The text of a read-only frmInfo that is open, which is then closed.</summary>
        public string InfoText()
        {
            Form info = Dialog("frmInfo");
            return OnUI(() => { string t = Controls(info).OfType<TextBox>().First().Text; info.Close(); return t; });
        }

        public void Dispose()
        {
            try { OnUI<object>(() => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != Form).ToList()) { f.Close(); } return null; }); }
            catch (Exception) { }
            try
            {
                // Mono keeps the timers of a closed window ticking on the next window's thread,
                // and a tick still running restarts its timer: close once they stay stopped.
                System.Collections.Generic.List<FieldInfo> timers = typeof(frmMiniMainForm).GetFields(All).Where(f => f.FieldType == typeof(System.Windows.Forms.Timer)).ToList();
                for (int quiet = 0; quiet < 4; Thread.Sleep(300))
                {
                    bool ticking = OnUI(() => timers.Select(t => (System.Windows.Forms.Timer)t.GetValue(Form)).Where(t => t != null && t.Enabled).Select(t => { t.Stop(); return t; }).ToList().Count > 0);
                    quiet = ticking ? 0 : quiet + 1;
                }
                OnUI<object>(() =>
                {
                    typeof(frmMiniMainForm).GetField("downloadTaskCancelToken", All).SetValue(Form, null);
                    Form.Close();
                    return null;
                });
            }
            catch (Exception) { }
            ui.Join(10000);
        }
    }
}
