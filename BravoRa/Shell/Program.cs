/*
 * Runs the application's message loop with a new GameForm as its main window.
 */
using System;
using System.Windows.Forms;

namespace BravoRa.Shell
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new GameForm());
        }
    }
}
