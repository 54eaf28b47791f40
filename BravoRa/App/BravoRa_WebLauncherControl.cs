/*
 * A user control filled by one flat button; clicking it starts the browser executable named
 * iexplore on a fixed web address, without waiting for or watching the process.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace BravoRa.App
{
    public partial class BravoRa_WebLauncherControl : UserControl
    {
        public BravoRa_WebLauncherControl()
        {
            InitializeComponent();
        }

        private void buttonTheBravoRaProject_Click(object sender, EventArgs e)
        {
            new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "iexplore",
                    Arguments = "http://www.studio.example/"
                },
                EnableRaisingEvents = false
            }.Start();
        }
    }
}
