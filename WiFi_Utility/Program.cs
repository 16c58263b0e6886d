/*
 * Starts the Windows Forms application with visual styles and runs Form1, the module search
 * window, on an STA thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace WiFi_Utility
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
