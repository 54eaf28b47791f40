using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using CSTextEditor;

namespace BravoRa.App
{
    /// <summary>
    /// A scrolling panel for editing one XML element. It shows the element name as a heading,
    /// builds one AttributeNode per attribute, and ToXml writes the edited values back as an
    /// element of the same name. Clone builds a detached copy from the existing AttributeNodes.
    /// </summary>
    public class ContentPanel : Panel
    {
        public static Point location = new Point(285, 15);
        public static Size size = new Size(700, 700);

        public XmlNode node;

        public string panelName = "";

        public List<AttributeNode> attributeNodes = new List<AttributeNode>();

        public ContentPanel() { }
        public ContentPanel(XmlNode contentNode, Point location, Size size)
        {
            this.node = contentNode;

            this.Location = location;
            this.Size = size;
            this.BorderStyle = BorderStyle.Fixed3D;
            this.AutoScroll = true;

            // AttributeNode.rowLocation is static and shared by all panels, so it is reset to
            // topOfPage before this panel's nodes are built.
            AttributeNode.rowLocation = AttributeNode.topOfPage;

            this.panelName = contentNode.Name;
            AttributeNode sectionNode = new AttributeNode(this, panelName);
            this.Controls.Add(sectionNode.label);

            for (int i = 0; i < contentNode.Attributes.Count; i++)
            {
                AttributeNode attribute = new AttributeNode(this, contentNode.Attributes[i]);
                attributeNodes.Add(attribute);
            }
        }

        public ContentPanel Clone()
        {
            // The clone gets no XmlNode and no heading label; ToXml still works on it because it
            // writes only panelName and the text of the nodes.
            ContentPanel clone = new ContentPanel();
            clone.panelName = panelName;
            clone.Location = this.Location;
            clone.Size = this.Size;
            clone.BorderStyle = BorderStyle.Fixed3D;
            clone.AutoScroll = true;

            AttributeNode.rowLocation = AttributeNode.topOfPage;

            for (int i = 0; i < attributeNodes.Count; i++)
            {
                AttributeNode attribute = attributeNodes[i].Clone(clone);
                clone.attributeNodes.Add(attribute);
            }

            return clone;
        }

        public void ToXml(XmlTextWriter settingsFile)
        {
            settingsFile.WriteStartElement(this.panelName);

            for (int j = 0; j < attributeNodes.Count; j++)
            {
                // Each label's text becomes an attribute name and its text box's text becomes the
                // value, in the order the attributes were read.
                settingsFile.WriteAttributeString(attributeNodes[j].label.Text, attributeNodes[j].textBox.Text);
            }

            settingsFile.WriteEndElement();
        }
    }
}
