/*
 * Builds a Windows Forms menu strip from an XML node: Tab children become UCAD_Control items and
 * Spacer children become separators, added in document order, with colours from the shared
 * UCAD_Control settings.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

namespace BravoRa.Shell
{
    public class UCAD_MenuStrip : MenuStrip
    {
        public UCAD_MenuStrip(XmlNode node)
        {
            // Layout is suspended while items are added, and ResumeLayout and PerformLayout below
            // lay the strip out once at the end.
            this.SuspendLayout();

            ForeColor = UCAD_Control.settings.menuForeColor;
            BackColor = UCAD_Control.settings.menuBackColor;

            this.Dock = System.Windows.Forms.DockStyle.None;
            this.GripStyle = ToolStripGripStyle.Visible;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "menuStrip1";
            this.Text = "UCAD Menu Strip";
            this.Size = new System.Drawing.Size(806, 24);
            this.TabIndex = 0;
            this.AutoSize = true;
            this.Font = new Font("Verdana", 12, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));

            // Child nodes with any other name are ignored.
            foreach (XmlNode innerNode in node.ChildNodes)
            {
                if (innerNode.Name == "Tab")
                {
                    this.Items.Add(new UCAD_Control(innerNode));
                }
                if (innerNode.Name == "Spacer")
                {
                    this.Items.Add(new ToolStripSeparator());
                }
            }

            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
