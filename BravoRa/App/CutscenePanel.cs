/*
 * Builds a scrolling, sunken-bordered WinForms panel for one XML node: the node's name becomes a
 * section label on the panel, and each of its attributes becomes an AttributeNode kept in
 * attributeNodes, in the node's attribute order.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;

namespace BravoRa.App
{
    /// <summary>
    /// This class holds a panel and the AttributeNodes of one XML node
    /// </summary>

    public class CutscenePanel
    { 
        public string                panelName = "";
        public Panel                 panel = new Panel();
        public List<AttributeNode>   attributeNodes = new List<AttributeNode>();

        public CutscenePanel() { }

        public CutscenePanel(XmlNode node, Point location, Size size)                       
        {
            panel = CreatePanel(location, size);

            // rowLocation is static, so it is shared by every panel; it is set back to topOfPage
            // here, before any of this panel's nodes is built.
            AttributeNode.rowLocation = AttributeNode.topOfPage;

            panelName   =   node.Name;
            AttributeNode sectionNode = new AttributeNode(panel, panelName);            
            panel.Controls.Add(sectionNode.label);

            for (int i = 0; i < node.Attributes.Count; i++)
            {
                AttributeNode attribute = new AttributeNode(panel, node.Attributes[i]);
                attributeNodes.Add(attribute);
            }
        }

        /// <summary>
        /// AutoScroll adds scroll bars when the content runs past the given size.
        /// </summary>
        private Panel CreatePanel(Point location, Size size)
        {
            return new Panel
            {
                Location        = location,
                Size            = size,
                BorderStyle     = BorderStyle.Fixed3D,
                AutoScroll      = true,
            };
        }
    }
}
