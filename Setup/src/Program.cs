/*
 * Runs the setup window's message loop with visual styles enabled until the window closes.
 */
using System;
using System.Windows.Forms;

namespace Setup
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());
        }
    }
}
