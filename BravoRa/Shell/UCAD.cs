using System;
using System.Windows.Forms;
using System.Xml;
using BravoRa.Engine;
using BravoRa.Engine.Utilities;

namespace BravoRa.Shell
{
    /// <summary>
    /// The shell GameForm hosts: the menu strip built from _xml/UCAD.xml above the Side (left),
    /// Bottom and Main panels that the menu's Tabs fill. The panels are static so the Tabs reach
    /// them; library controls reach this shell through UCADInterfaceControl.
    /// </summary>
    public class UCAD : UserControl, IUCAD
    {
        public static string _UCAD_FormName;
        public static UserControl _UCAD_Self;
        public static Panel UCAD_Main_Panel;
        public static Panel UCAD_Side_Panel;
        public static Panel UCAD_Bottom_Panel;

        public UCAD()
        {
            BackColor = UCAD_Control.settings.UserControlBackColor;
            ForeColor = UCAD_Control.settings.UserControlForeColor;
            UCAD_Main_Panel = new Panel();
            UCAD_Main_Panel.Dock = DockStyle.Fill;
            UCAD_Side_Panel = new Panel();
            UCAD_Side_Panel.Dock = DockStyle.Left;
            UCAD_Side_Panel.Width = 360;
            UCAD_Bottom_Panel = new Panel();
            UCAD_Bottom_Panel.Dock = DockStyle.Bottom;
            UCAD_Bottom_Panel.Height = 200;
            UCAD_ChildForm = GameForm.childForm;
            UCADInterfaceControl._UCAD_Interface = this;

            // Docked last to first: the menu (added on load) on top, then the bottom and left panels, Main fills the rest.
            Controls.Add(UCAD_Main_Panel);
            Controls.Add(UCAD_Side_Panel);
            Controls.Add(UCAD_Bottom_Panel);
        }

        /// <summary>
        /// The Tabs fill the panels as the menu is built, once the panels have handles: the game view
        /// (the first Tab) then gets its handle, and so initializes the engine, as it lands in its panel;
        /// the Tabs after it need that (the compiler reads the engine's challenges). A shell that the
        /// Installer replaced never loads.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            XmlDocument menuXml = new XmlDocument();
            menuXml.Load("_xml/UCAD.xml");
            UCAD_MenuStrip menuStrip = new UCAD_MenuStrip(menuXml.DocumentElement);
            menuStrip.Dock = DockStyle.Top;
            Controls.Add(menuStrip);
        }

        /// <summary>
        /// A clicked Tab shows its control in its panel; a Tab with no location (a sub-menu) shows nothing.
        /// </summary>
        public static void button_Click(object sender, EventArgs e)
        {
            UCAD_Control tab = (UCAD_Control)sender;
            Panel panel = null;
            switch (tab.GetControlLocation())
            {
                case "Main": panel = UCAD_Main_Panel; break;
                case "Side": panel = UCAD_Side_Panel; break;
                case "Bottom": panel = UCAD_Bottom_Panel; break;
            }
            if (panel != null)
            {
                panel.Controls.Clear();
                panel.Controls.Add(tab.GetUserControl());
            }
        }

        public Form UCAD_ParentForm { get; set; }
        public Form UCAD_ChildForm { get; set; }
        public UserControl UCAD_Self { get { return _UCAD_Self; } set { _UCAD_Self = value; } }
        public string UCAD_FormName { get { return _UCAD_FormName; } set { _UCAD_FormName = value; } }
        Panel IUCAD.UCAD_Main_Panel { get { return UCAD_Main_Panel; } set { UCAD_Main_Panel = value; } }
        public Panel UCAD_Left_Panel { get { return UCAD_Side_Panel; } set { UCAD_Side_Panel = value; } }
        Panel IUCAD.UCAD_Bottom_Panel { get { return UCAD_Bottom_Panel; } set { UCAD_Bottom_Panel = value; } }
        public Panel UCAD_Top_Panel { get; set; }
        public Panel RandomVar { get; set; }

        public void LeftPanelCollapse() { UCAD_Side_Panel.Hide(); }
        public void LeftPanelExpand() { UCAD_Side_Panel.Show(); }
        public void BottomPanelCollapse() { UCAD_Bottom_Panel.Hide(); }
        public void BottomPanelExpand() { UCAD_Bottom_Panel.Show(); }
        // The shell has no right panel.
        public void RightPanelCollapse() { }
        public void RightPanelExpand() { }
    }
}
