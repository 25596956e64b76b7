using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ELectureConsole;
using Xunit;

namespace ELecture.Tests
{
    /// <summary>
    /// A program's main window, shown, with its own timers, and a watcher that answers the
    /// dialogs it opens: message boxes are read and closed, other dialogs are handed to the
    /// test's handler for their type.
    /// </summary>
    public class WindowHarness : IDisposable
    {
        Form m_Window;
        public List<string> m_Messages = new List<string>();
        public Action<string> m_OnMessage;
        public Dictionary<string, Action<Form>> m_Dialogs = new Dictionary<string, Action<Form>>();
        List<Form> m_Seen = new List<Form>();
        Exception m_Failure;
        System.Windows.Forms.Timer m_Watcher = new System.Windows.Forms.Timer();

        public WindowHarness(Form window)
        {
            m_Window = window;
            m_Window.Show();
            m_Watcher.Interval = 50;
            m_Watcher.Tick += Watch;
            m_Watcher.Start();
        }

        void Watch(object sender, EventArgs e)
        {
            // Dialogs the program shows again (the answer and profile dialogs) count anew.
            m_Seen.RemoveAll(delegate (Form form) { return !form.Visible; });
            foreach (Form form in ToList(Application.OpenForms))
            {
                if (form == m_Window || m_Seen.Contains(form) || !form.Visible)
                    continue;
                m_Seen.Add(form);
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                {
                    string sText = (string)text.GetValue(form);
                    m_Messages.Add(sText);
                    // Answered with its first button: OK, or Yes.
                    ((Button[])Field(form, "buttons"))[0].PerformClick();
                    if (m_OnMessage != null)
                        m_Window.BeginInvoke(new MethodInvoker(delegate { m_OnMessage(sText); }));
                }
                else if (m_Dialogs.ContainsKey(form.GetType().Name))
                {
                    // Run from the message loop, not inside this timer's tick: a handler may open
                    // another modal dialog, and the watcher must go on ticking under it.
                    Action<Form> handler = m_Dialogs[form.GetType().Name];
                    form.BeginInvoke(new MethodInvoker(delegate
                    {
                        try
                        {
                            handler(form);
                        }
                        catch (Exception failure)
                        {
                            // The dialog is closed so that the test goes on; the failure is
                            // reported when the window is disposed.
                            m_Failure = failure;
                            form.Close();
                        }
                    }));
                }
            }
        }

        static List<Form> ToList(FormCollection forms)
        {
            List<Form> list = new List<Form>();
            foreach (Form form in forms)
                list.Add(form);
            return list;
        }

        /// <summary>
        /// Runs the program's messages until the condition holds.
        /// </summary>
        public void WaitFor(Func<bool> condition, int nSeconds = 10)
        {
            DateTime end = DateTime.Now.AddSeconds(nSeconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out; messages shown: " + string.Join(" / ", m_Messages));
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static object Field(object obj, string sName)
        {
            return obj.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(obj);
        }

        /// <summary>
        /// Types the file's name into Mono's open or save dialog and presses its Open or Save
        /// button.
        /// </summary>
        public static void ChooseFile(Form dlg, string sFile)
        {
            object fileDialog = Field(dlg, "owner");
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", flags).GetValue(fileDialog)).Text = sFile;
            ((Button)typeof(FileDialog).GetField("openSaveButton", flags).GetValue(fileDialog)).PerformClick();
        }

        public static void SetText(Form form, string sControl, string sText)
        {
            ((Control)Field(form, sControl)).Text = sText;
        }

        public static void Call(object obj, string sMethod, params object[] args)
        {
            obj.GetType().GetMethod(sMethod, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(obj, args);
        }

        /// <summary>
        /// Clicks a button of the main window or of a dialog through its handler.
        /// </summary>
        public static void Click(object obj, string sHandler)
        {
            Call(obj, sHandler, obj, EventArgs.Empty);
        }

        public virtual void Dispose()
        {
            m_Watcher.Stop();
            m_Window.Dispose();
            if (m_Failure != null)
                throw m_Failure;
        }
    }

    /// <summary>
    /// The console's window as its Main makes it (Program.g_MainForm), pointed at a test server.
    /// </summary>
    public class ConsoleHarness : WindowHarness
    {
        public FormMain m_Form;

        public ConsoleHarness(int nPort) : base(Create())
        {
            m_Form = Program.g_MainForm;
            m_Form.m_sServerIP = "127.0.0.1";
            m_Form.m_nServerPort = nPort;
            m_Form.m_sCurrentLanguage = "English";
        }

        static FormMain Create()
        {
            Program.g_MainForm = new FormMain();
            // The program looks for lang.lang beside its executable, the test host here; the
            // shipped file is loaded first, so Load finds its language already there.
            Program.g_MainForm.m_Local.Load(Path.Combine(TestPaths.Root, "ELectureConsole", "lang.lang"));
            return Program.g_MainForm;
        }

        /// <summary>
        /// Logs in through the Login button and the login dialog.
        /// </summary>
        public void Login(string sUsername, string sPassword)
        {
            m_Dialogs["MainLogin"] = delegate (Form dlg)
            {
                SetText(dlg, "textBoxUsername", sUsername);
                SetText(dlg, "textBoxPassword", sPassword);
                Click(dlg, "buttonLogin_Click");
            };
            Click(m_Form, "buttonLogin_Click");
        }

        public ListView Lectures
        {
            get { return (ListView)Field(m_Form, "listViewAVLectures"); }
        }

        /// <summary>
        /// Selects the lecture's row and clicks the button (Subscribe or Attend).
        /// </summary>
        public void ClickOnLecture(string sTitle, string sHandler)
        {
            foreach (ListViewItem item in Lectures.Items)
            {
                if (item.Text == sTitle)
                    item.Selected = true;
            }
            Click(m_Form, sHandler);
        }

        public string RowStatus(string sTitle)
        {
            foreach (ListViewItem item in Lectures.Items)
            {
                if (item.Text == sTitle)
                    return item.SubItems[3].Text;
            }
            return null;
        }

        public override void Dispose()
        {
            m_Form.Stop();
            base.Dispose();
        }
    }
}
