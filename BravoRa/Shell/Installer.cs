using System.Diagnostics;
using System.Windows.Forms;

namespace BravoRa.Shell
{
    /// <summary>
    /// The panel GameForm.CheckSupport puts in place of the shell when a prerequisite's registry key
    /// is missing; CheckSupport keeps the two labels and adds back the download button of each missing one.
    /// </summary>
    public class Installer : FlowLayoutPanel
    {
        public Label labelInstall = new Label();
        public Label labelDirections = new Label();
        public Button buttonDownloadDotNet = new Button();
        public Button buttonDownloadDirectX = new Button();
        public Button buttonDownloadXNA = new Button();

        public Installer()
        {
            Dock = DockStyle.Fill;
            FlowDirection = FlowDirection.TopDown;
            labelInstall.AutoSize = labelDirections.AutoSize = true;
            buttonDownloadDotNet.AutoSize = buttonDownloadDirectX.AutoSize = buttonDownloadXNA.AutoSize = true;
            labelInstall.Text = "Some software this program needs is not installed.";
            labelDirections.Text = "Download and install each item below, then start the program again.";
            buttonDownloadDotNet.Text = "Download .NET Framework 2.0";
            buttonDownloadDirectX.Text = "Download DirectX";
            buttonDownloadXNA.Text = "Download XNA Framework 2.0";
            // Each button opens its download page in the browser, as the web launcher opens its page.
            buttonDownloadDotNet.Click += (sender, e) => Process.Start("iexplore", "http://www.microsoft.com/net/");
            buttonDownloadDirectX.Click += (sender, e) => Process.Start("iexplore", "http://www.microsoft.com/directx/");
            buttonDownloadXNA.Click += (sender, e) => Process.Start("iexplore", "http://msdn.microsoft.com/xna/");
            Controls.AddRange(new Control[] { labelInstall, labelDirections, buttonDownloadDotNet, buttonDownloadDirectX, buttonDownloadXNA });
        }
    }
}
