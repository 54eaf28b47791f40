using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace BravoRa.App
{
    /// <summary>
    /// One row of an editor panel (ContentPanel, CutscenePanel): a label with an attribute's name
    /// and a text box with its value. Rows are placed one under the other from rowLocation.
    /// </summary>
    public class AttributeNode
    {
        public static int topOfPage = 16;
        public static int rowLocation = topOfPage;
        const int rowHeight = 25;

        public Label label = new Label();
        public TextBox textBox = new TextBox();

        // A header row: only the label, which the panel adds itself
        public AttributeNode(Control parent, string header)
        {
            label.Text = header;
            label.AutoSize = true;
            label.Location = new Point(10, rowLocation);
            rowLocation += rowHeight;
        }

        public AttributeNode(Control parent, XmlAttribute attribute)
            : this(parent, attribute.Name, attribute.Value)
        {
        }

        AttributeNode(Control parent, string name, string value)
            : this(parent, name)
        {
            textBox.Text = value;
            textBox.Location = new Point(150, label.Top);
            textBox.Width = 300;
            parent.Controls.Add(label);
            parent.Controls.Add(textBox);
        }

        public AttributeNode Clone(ContentPanel panel)
        {
            return new AttributeNode(panel, label.Text, textBox.Text);
        }
    }
}
