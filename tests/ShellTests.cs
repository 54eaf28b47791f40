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

        [Fact]
        public void J2_MissingKeys_InstallerHoldsTheirButtonsOnly()
        {
            string reg = "/etc/mono/registry/LocalMachine/software/microsoft/";
            string[] keys = { reg + "net framework setup/ndp/v2.0.50727", reg + "directx", reg + "xna/framework/v2.0" };
            bool[] had = keys.Select(Directory.Exists).ToArray();
            Directory.CreateDirectory(keys[0]);
            foreach (string key in keys.Skip(1).Where(Directory.Exists))
                Directory.Delete(key, true);
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // Mono keeps each registry key it has opened for the life of the domain: the form is built in a new one.
            AppDomain domain = AppDomain.CreateDomain("J2", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(BuildGameForm);
                Assert.Equal("installer only: labelInstall labelDirections buttonDownloadDirectX buttonDownloadXNA", domain.GetData("shown"));
            }
            finally
            {
                AppDomain.Unload(domain);
                for (int i = 0; i < keys.Length; i++)
                    if (had[i]) Directory.CreateDirectory(keys[i]);
                    else if (i == 0) Directory.Delete(keys[0]);
            }
        }

        static void BuildGameForm()
        {
            GameForm form = new GameForm();
            Installer installer = GameForm.installer;
            string[] names = installer.Controls.Cast<Control>().Select(c => typeof(Installer).GetFields().Single(f => f.GetValue(installer) == c).Name).ToArray();
            AppDomain.CurrentDomain.SetData("shown", (form.Controls.Cast<Control>().SequenceEqual(new Control[] { installer }) ? "installer only: " : "") + string.Join(" ", names));
        }
    }
}
