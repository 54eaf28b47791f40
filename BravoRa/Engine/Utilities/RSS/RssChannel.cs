/*
 * Parses an RSS channel element: its title and link from child elements, and one RssItem per item
 * child in document order. Items returns a read-only wrapper, so callers cannot add or remove
 * entries.
 */
using System.Collections.Generic;
using System.Xml;


namespace BravoRa.Engine.Utilities.RSS
{
    public class RssChannel
    {
        readonly string title;
        readonly string link;

        List<RssItem> items;

        public string Title
        {
            get { return title; }
        }

        public string Link
        {
            get { return link; }
        }

        public IList<RssItem> Items
        {
            get { return items.AsReadOnly(); }
        }

        internal RssChannel(XmlNode channelNode)
        {
            this.items = new List<RssItem>();

            // Unlike RssItem, a missing title or link child makes SelectSingleNode return null,
            // and InnerText then throws.
            this.title = channelNode.SelectSingleNode("title").InnerText;
            this.link = channelNode.SelectSingleNode("link").InnerText;

            XmlNodeList itemNodes = channelNode.SelectNodes("item");
            foreach (XmlNode itemNode in itemNodes)
            {
                this.items.Add(new RssItem(itemNode));
            }
        }
    }

}
