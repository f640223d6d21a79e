/*
 * Starts the program by running MainForm on a single-threaded apartment thread.
 */
using System;
using System.Windows.Forms;

namespace 传感器监控软件
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
