/*
 * Wraps one RSS channel element: its title and link text plus an RssItem for each item child, all
 * exposed through read-only properties.
 */
using System.Xml;
using System.Collections.Generic;
using BravoRa.Engine.Utilities.RSS;

namespace BravoRa.Engine.Networking
{
    public class RssChannel
    {
        private readonly string title;
        private readonly string link;
        private List<RssItem> items;

        public string Title { get { return this.title; } }
        public string Link { get { return this.link; } }
        /// <summary>
        /// Returns a read-only wrapper, so callers cannot add or remove items.
        /// </summary>
        public IList<RssItem> Items { get { return this.items.AsReadOnly(); } }

        internal RssChannel(XmlNode channelNode)
        {
            this.items = new List<RssItem>();
            // title and link children are required: SelectSingleNode returns null for a missing
            // one and reading InnerText then throws.
            this.title = channelNode.SelectSingleNode("title").InnerText;
            this.link = channelNode.SelectSingleNode("link").InnerText;

            XmlNodeList ItemsList = channelNode.SelectNodes("item");
            foreach (XmlNode i in ItemsList) {
                this.items.Add(new RssItem(i));
            }
        }
    }
}
