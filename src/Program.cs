/*
 * Starts the program: visual styles on, then Home runs as the main window on an STA thread until
 * it closes.
 */
using System;
using System.Windows.Forms;

namespace SMS_Export
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Home());
        }
    }
}
