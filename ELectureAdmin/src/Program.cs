using System;
using System.Windows.Forms;

namespace ELectureAdmin
{
    static class Program
    {
        public static FormMain g_MainForm;

        [STAThread]
        static void Main()
        {
            // SetCompatibleTextRenderingDefault must run before any window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            g_MainForm = new FormMain();
            // The server's settings (port, connection string, archive folder, language) are read
            // before the window loads.
            g_MainForm.ReadRegistry();
            Application.Run(g_MainForm);
        }
    }
}
