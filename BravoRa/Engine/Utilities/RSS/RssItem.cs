/*
 * Captures an RSS item's title, description and link text from its child elements. Each field
 * stays null when its child is absent, so callers must handle null. The fields are readonly and
 * are set only in the internal constructor.
 */
using System.Xml;


namespace BravoRa.Engine.Utilities.RSS
{
    public class RssItem
    {
        readonly string title;
        readonly string description;
        readonly string link;

        public string Title
        {
            get { return title; }
        }

        public string Description
        {
            get { return description; }
        }

        public string Link
        {
            get { return link; }
        }

        internal RssItem(XmlNode itemNode)
        {
            XmlNode titleNode = itemNode.SelectSingleNode("title");
            // Only direct children named title match, and when several exist SelectSingleNode
            // takes the first.
            if (titleNode != null)
            {
                this.title = titleNode.InnerText;
            }

            XmlNode descriptionNode = itemNode.SelectSingleNode("description");
            if (descriptionNode != null)
            {
                this.description = descriptionNode.InnerText;
            }

            XmlNode linkNode = itemNode.SelectSingleNode("link");
            if (linkNode != null)
            {
                this.link = linkNode.InnerText;
            }
        }
    }

}
