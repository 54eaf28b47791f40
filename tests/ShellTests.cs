using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BravoRa.App;
using BravoRa.Game;
using BravoRa.Shell;
using Xunit;

namespace BravoRa.Tests
{
    // The shell: menu and panels from the shipped _xml/UCAD.xml (J1), the Installer (J2).
    public class ShellTests
    {
        [Fact]
        public void J1_MenuFromShippedXml_FillsPanels_AndClickShowsTab()
        {
            // The shell reads _xml/UCAD.xml and DWEngine.dll from the working directory.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            UCAD ucad = new UCAD();
            ucad.CreateControl(); // loads, as when GameForm shows it

            MenuStrip menu = ucad.Controls.OfType<UCAD_MenuStrip>().Single();
            Assert.Equal(new[] { "Game", "Instructions", "Compiler", "Survey", "", "Tools" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
            Assert.IsType<ToolStripSeparator>(menu.Items[4]);
            ToolStripItemCollection tools = ((UCAD_Control)menu.Items[5]).DropDownItems;
            Assert.Equal(new[] { "Terrain", "Weapons", "Content", "Web" }, tools.Cast<ToolStripItem>().Select(i => i.Text));

            Assert.IsType<BravoRaGame>(UCAD.UCAD_Main_Panel.Controls.Cast<Control>().Single());
            Assert.IsType<CompilerControl>(UCAD.UCAD_Side_Panel.Controls.Cast<Control>().Single());
            Assert.IsType<InstructionControl>(UCAD.UCAD_Bottom_Panel.Controls.Cast<Control>().Single());

            tools[3].PerformClick();
            Assert.IsType<BravoRa_WebLauncherControl>(UCAD.UCAD_Bottom_Panel.Controls.Cast<Control>().Single());
            ucad.Dispose(); // stops the game view's frame timer, which other tests' DoEvents would run
        }

        // Started without the DirectX and XNA keys (the registry an empty folder but for the .NET 2.0 key), only the
        // Installer shows, with those two buttons; each opens its download page in the browser.
        [Fact]
        public void J2_MissingKeys_InstallerHoldsTheirButtonsOnly_EachOpensItsPage()
        {
            string registry = Path.Combine(Path.GetTempPath(), "J2-registry");
            if (Directory.Exists(registry)) Directory.Delete(registry, true);
            Directory.CreateDirectory(Path.Combine(registry, "LocalMachine/software/microsoft/net framework setup/ndp/v2.0.50727"));
            string machineRegistry = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            ToolsTests.BrowserOnPath();
            // Mono keeps each registry key it has opened for the life of the domain: the form is built in a new one.
            AppDomain domain = AppDomain.CreateDomain("J2", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(BuildGameForm);
                Assert.Equal("installer only: labelInstall labelDirections buttonDownloadDirectX buttonDownloadXNA", domain.GetData("shown"));
                Assert.True(ToolsTests.WaitFor(() => File.Exists("iexplore.log") && File.ReadAllLines("iexplore.log").Length == 2));
                Assert.Equal(new[] { "http://msdn.microsoft.com/xna/", "http://www.microsoft.com/directx/" }, File.ReadAllLines("iexplore.log").OrderBy(url => url));
            }
            finally
            {
                AppDomain.Unload(domain);
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", machineRegistry);
                File.Delete("iexplore.log");
            }
        }

        static void BuildGameForm()
        {
            GameForm form = new GameForm();
            Installer installer = GameForm.installer;
            string[] names = installer.Controls.Cast<Control>().Select(c => typeof(Installer).GetFields().Single(f => f.GetValue(installer) == c).Name).ToArray();
            AppDomain.CurrentDomain.SetData("shown", (form.Controls.Cast<Control>().SequenceEqual(new Control[] { installer }) ? "installer only: " : "") + string.Join(" ", names));
            foreach (Button button in installer.Controls.OfType<Button>())
                ToolsTests.Click(button);
        }
    }
}
