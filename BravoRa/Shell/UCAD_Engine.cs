using System;
using System.Xml;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;

namespace BravoRa.Shell
{
    /// <summary>
    /// Menu entry built from one "Tab" XML node; may own a user control loaded by reflection from
    /// an assembly file in the current directory.
    /// </summary>
    public class UCAD_Control : ToolStripMenuItem
    {
        public static UCAD_Settings settings = new UCAD_Settings();
        private Assembly assembly = null;
        private UserControl userControl = null;

        private String assemblyName = "";
        public string controlLocation = "";

        public UCAD_Control(XmlNode node)
        {
            this.Click += new EventHandler(UCAD.button_Click);            
            this.Text = node.Attributes["text"].Value;

            this.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.AutoSize = true;

            this.Font = new Font("Verdana", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            //UCAD_Settings
            this.ForeColor = settings.menuForeColor;
            this.BackColor = settings.menuBackColor;


            try
            {
                assemblyName = node.Attributes["assemblyName"].Value;
                String solutionPath = GetSolutionDirectory();
                String fileName = solutionPath + assemblyName;

                assembly = Assembly.LoadFile(fileName);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            // Everything below depends on the assembly loaded above; if that load failed, assembly
            // is null and CreateInstance throws, so the item keeps no control but stays in the
            // menu.
            try
            {
                String objName = node.Attributes["objectName"].Value;

                // An empty objectName leaves userControl null, so the sizing step throws and is
                // logged, and an initial load would add null to the panel.
                if (objName != "")
                {
                    // CreateInstance returns null when the type name is not found in the assembly,
                    // which also leaves userControl null.
                    userControl = (UserControl)assembly.CreateInstance(objName);
                    this.Name = "button_" + objName;
                }



                try
                {
                    // A missing width or height attribute, or a non-integer value, is logged; a
                    // width set before the failure is kept.
                    userControl.Width = Int32.Parse(node.Attributes["width"].Value);
                    userControl.Height = Int32.Parse(node.Attributes["height"].Value);
                    userControl.Location = new Point(0, 0);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }

                try
                {
                    controlLocation = node.Attributes["location"].Value;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }

                try
                {
                    // A missing or non-boolean initLoad attribute is logged and the control is not
                    // shown at startup.
                    bool initLoad = Boolean.Parse(node.Attributes["initLoad"].Value);

                    if (initLoad)
                    {

                        // Only "Main", "Side" and "Bottom" are matched, case-sensitively; any
                        // other location shows nothing. Clearing first means the last entry with
                        // initLoad set for a panel wins.
                        switch (controlLocation)
                        {
                            case "Main":
                                UCAD.UCAD_Main_Panel.Controls.Clear();
                                UCAD.UCAD_Main_Panel.Controls.Add(userControl);
                                break;
                            case "Side":
                                UCAD.UCAD_Side_Panel.Controls.Clear();
                                UCAD.UCAD_Side_Panel.Controls.Add(userControl);
                                break;
                            case "Bottom":
                                UCAD.UCAD_Bottom_Panel.Controls.Clear();
                                UCAD.UCAD_Bottom_Panel.Controls.Add(userControl);
                                break;
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            // Nested "Tab" nodes become submenu items; other child nodes are ignored.
            foreach (XmlNode childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case "Tab":
                        DropDownItems.Add(new UCAD_Control(childNode));
                        break;
                }
            }
        }

        /// <summary>
        /// Resolves against the working directory, not the executable's folder, so assembly paths
        /// change if the process starts elsewhere.
        /// </summary>
        public static String GetSolutionDirectory()
        {
            String dir = System.IO.Directory.GetCurrentDirectory();

            // Under Mono a "\" path loads a second copy of DWEngine, which the exe already holds.
            return dir + System.IO.Path.DirectorySeparatorChar;
        }

        public UserControl GetUserControl()
        {
            return userControl;
        }
        public string GetControlLocation()
        {
            return controlLocation;
        }

    }

#if false // duplicate of BravoRa/Shell/UCAD_MenuStrip.cs, which builds
    public class UCAD_MenuStrip : MenuStrip
    {
        public UCAD_MenuStrip(XmlNode node)
        {
            this.SuspendLayout();

            this.ForeColor = UCAD_Settings.menuForeColor;
            this.BackColor = UCAD_Settings.menuBackColor;

            this.Dock = System.Windows.Forms.DockStyle.None;
            this.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "menuStrip1";
            this.Text = "UCAD Menu Strip";
            this.Size = new System.Drawing.Size(806, 24);
            this.TabIndex = 0;

            this.AutoSize = true;
            this.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));

            // Only "Tab" and "Spacer" children are used, in document order; any other node name is
            // skipped.
            foreach (XmlNode childNode in node.ChildNodes)
            {
                
                    switch (childNode.Name)
                    {
                        case "Tab":
                            Items.Add(new UCAD_ToolStripMenuItem(childNode));
                            break;                        
                        case "Spacer":
                            Items.Add(new ToolStripSeparator());
                            break;
                    }
                
            }

            // Pairs with SuspendLayout so items added above are laid out once at the end.
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
#endif
}
