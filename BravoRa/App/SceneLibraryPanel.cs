/*
 * A panel that lists scene entries by name and keeps a parallel list of ContentPanel objects.
 * Entry i in the list box always pairs with panelContent[i], and load, delete and clone all update
 * both lists together to keep that pairing. Loading reads the children of an XML "level" element
 * into both lists. Saving asks each panel, in list order, to write itself under a new "level"
 * element. Changing the selection swaps which ContentPanel is shown as a child control of this
 * panel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml;

namespace BravoRa.App
{
    public class SceneLibraryPanel : Panel
    {
        /// <summary>
        /// Parallel to listBoxSceneLibrary.Items: the same index names and holds one entry, so any
        /// insert or removal must happen in both.
        /// </summary>
        public List<ContentPanel> panelContent;
        /// <summary>
        /// Copied from the list box's SelectedIndex, so it is -1 when nothing is selected.
        /// </summary>
        public int currentContentPanel;

        /// <summary>
        /// Both dialogs live as long as the panel and are reused on every load or save.
        /// </summary>
        private OpenFileDialog fdlg = new OpenFileDialog();
        private SaveFileDialog sfdl = new SaveFileDialog();

        public ListBox listBoxSceneLibrary;
        private Label labelSceneLibrary;
        private Button buttonSceneLibraryDelete;
        private Button buttonSceneLibraryClone;
		private Button buttonAddToSubTemplates;

        public SceneLibraryPanel()
        {
            panelContent = new List<ContentPanel>();

			buttonAddToSubTemplates = new Button();
            labelSceneLibrary = new Label();
			buttonSceneLibraryDelete = new Button();
            listBoxSceneLibrary = new ListBox();
			buttonSceneLibraryClone = new Button();

            SuspendLayout();
            // 
            // panelScenLibrary
            // 
            BorderStyle = BorderStyle.Fixed3D;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "panelSceneLibrary";
            this.Size = new System.Drawing.Size(300, 200);
            this.TabIndex = 1;
            this.Controls.Add(buttonAddToSubTemplates);
            this.Controls.Add(labelSceneLibrary);
			this.Controls.Add(buttonSceneLibraryDelete);
			this.Controls.Add(listBoxSceneLibrary);
			this.Controls.Add(buttonSceneLibraryClone);
			// 
            // labelSceneLibrary
            // 
            labelSceneLibrary.AutoSize = true;
            labelSceneLibrary.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelSceneLibrary.Location = new System.Drawing.Point(6, 10);
            labelSceneLibrary.Name = "labelSceneLibrary";
            labelSceneLibrary.Size = new System.Drawing.Size(114, 20);
            labelSceneLibrary.TabIndex = 13;
            labelSceneLibrary.Text = "SceneLibrary";
            // 
            // buttonSceneLibraryClone
            // 
            buttonSceneLibraryClone.Location = new System.Drawing.Point(12, 139);
            buttonSceneLibraryClone.Name = "buttonSceneLibraryClone";
            buttonSceneLibraryClone.Size = new System.Drawing.Size(46, 22);
            buttonSceneLibraryClone.TabIndex = 12;
            buttonSceneLibraryClone.Text = "Clone";
            buttonSceneLibraryClone.UseVisualStyleBackColor = true;
            buttonSceneLibraryClone.Click += new System.EventHandler(ObjectLibraryClone_Click);
            // 
            // buttonSceneLibraryDelete
            // 
            buttonSceneLibraryDelete.Location = new System.Drawing.Point(64, 139);
            buttonSceneLibraryDelete.Name = "buttonSceneLibraryDelete";
            buttonSceneLibraryDelete.Size = new System.Drawing.Size(46, 22);
            buttonSceneLibraryDelete.TabIndex = 13;
            buttonSceneLibraryDelete.Text = "Delete";
            buttonSceneLibraryDelete.UseVisualStyleBackColor = true;
            buttonSceneLibraryDelete.Click += new System.EventHandler(ObjectLibraryDelete_Click);
            // 
            // ListBoxSceneLibrary
            // 
            listBoxSceneLibrary.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right));
            // The anchor set just above stretches the list box with the panel on all four sides
            // when the panel is resized.
            listBoxSceneLibrary.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            listBoxSceneLibrary.ForeColor = System.Drawing.Color.Maroon;
            listBoxSceneLibrary.FormattingEnabled = true;
            listBoxSceneLibrary.Location = new System.Drawing.Point(10, 38);
            listBoxSceneLibrary.Name = "listBoxSceneLibrary";
            listBoxSceneLibrary.Size = new System.Drawing.Size(245, 95);
            listBoxSceneLibrary.TabIndex = 0;
            // Selection changes drive which ContentPanel is shown (see
            // ObjectLibrary_SelectedIndexChanged).
            listBoxSceneLibrary.SelectedIndexChanged += new System.EventHandler(ObjectLibrary_SelectedIndexChanged);
            // 
            // buttonAddToSubTemplates
            // 
            buttonAddToSubTemplates.Location = new System.Drawing.Point(136, 8);
            buttonAddToSubTemplates.Name = "buttonAddToSubTemplates";
            buttonAddToSubTemplates.Size = new System.Drawing.Size(118, 22);
            buttonAddToSubTemplates.TabIndex = 19;
            buttonAddToSubTemplates.Text = "To SubTemplates";
            buttonAddToSubTemplates.UseVisualStyleBackColor = false;
			ResumeLayout(false);
            PerformLayout();
        }

        private void ObjectLibraryLoad_Click(object sender, EventArgs e)
        {
            fdlg.Title = "BravoRa - Open";
            fdlg.InitialDirectory = @"$(ProjectDir)";
            fdlg.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
            fdlg.FilterIndex = 1;
            // RestoreDirectory puts the process's current directory back after the dialog closes,
            // so relative paths used elsewhere still resolve from the same place.
            fdlg.RestoreDirectory = true;

            string fileName = "";
            if (fdlg.ShowDialog() == DialogResult.OK)
            {
                fileName = fdlg.FileName;
                // Both lists are reset before reading, so the first node read lands at index 0 in
                // each and the pairing starts out aligned.
                panelContent = new List<ContentPanel>();
                listBoxSceneLibrary.Items.Clear();
                ObjectLibrary_SelectedIndexChanged(sender, e); // the panel shown for an old entry goes with it

                try
                {
                    System.Xml.XmlDocument xDoc = new XmlDocument();
                    // With no resolver, loading fetches no external DTDs or entities referenced by
                    // the file.
                    xDoc.XmlResolver = null;
                    xDoc.Load(fileName);
                    // Only top-level nodes named "level" are read; their direct children become
                    // entries. For example, a level holding room, a comment and door gives the
                    // entries "room" and "door" and two panels.
                    XmlNodeList xDocList = xDoc.ChildNodes;
                    XmlNodeList levelNodes;
                    foreach (XmlNode node in xDocList)
                    {
                        if (node.Name == "level")
                        {
                            levelNodes = node.ChildNodes;
                            foreach (XmlNode tempNode in levelNodes)
                            {
                                if (tempNode.Name != "#comment")
                                {
                                    listBoxSceneLibrary.Items.Add(tempNode.Name);
                                    // Every new panel gets the same location and size, taken from
                                    // ContentPanel's static members.
                                    panelContent.Add(new ContentPanel(tempNode, ContentPanel.location, ContentPanel.size));
                                }
                                //else ignore the name if it is a comment.
                            }
                        }
                    }
                }
                catch
                {
                    // Any failure while loading or parsing surfaces as this generic exception;
                    // entries added before the failure stay in both lists.
                    Debug.WriteLine("Error reading xml");
                    throw new Exception("Error reading XML");
                }
            }
        }

        private void ObjectLibrarySave_Click(object sender, EventArgs e)
        {
            sfdl.Title = "BravoRa - Save";
            sfdl.InitialDirectory = @"$(ProjectDir)";
            sfdl.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
            sfdl.FilterIndex = 1;
            sfdl.RestoreDirectory = true;

            string fileName = "";
            if (sfdl.ShowDialog() == DialogResult.OK)
            {
                fileName = sfdl.FileName;
                // A null encoding makes XmlTextWriter write UTF-8.
                XmlTextWriter writer = new XmlTextWriter(fileName, null);
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                writer.WriteStartElement("level");

                // The level's name attribute is always the fixed text "TestLevel", whatever file
                // was loaded.
                writer.WriteAttributeString("name", "TestLevel");
                // Panels are written in list order, so a reload reproduces the same order in the
                // list box.
                for (int i = 0; i < panelContent.Count; i++)
                {
                    panelContent[i].ToXml(writer);
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                // Closing the writer flushes and releases the file; until then the file stays
                // locked.
                writer.Close();
            }
        }

        private void ObjectLibrary_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also called directly after a load clears the list, when SelectedIndex is -1.
            currentContentPanel = listBoxSceneLibrary.SelectedIndex;
            // The panel shown for the previous selection goes, so only the selected entry's shows.
            for (int i = Controls.Count - 1; i >= 0; i--)
                if (Controls[i] is ContentPanel)
                    Controls.RemoveAt(i);
            // With no selection no panel is shown at all.
            if (currentContentPanel != -1)
            {
				// The panel becomes a child control of this panel, placed by the location it was
				// given when created.
				this.Controls.Add(panelContent[currentContentPanel]);
			}
        }

        private void ObjectLibraryDelete_Click(object sender, EventArgs e)
        {
			int index = listBoxSceneLibrary.SelectedIndex;
			if (index != -1)
			{
				// Removing at the same index from both lists keeps entry i paired with
				// panelContent[i].
				listBoxSceneLibrary.Items.RemoveAt(index);
				panelContent.RemoveAt(index);
			}
        }

        private void ObjectLibraryClone_Click(object sender, EventArgs e)
        {
            int index = listBoxSceneLibrary.SelectedIndex;
            if (index != -1)
            {
                // The clone is appended at the end of both lists. For example, with three entries
                // and index 1 selected, the copy becomes index 3 in each, named by the clone's
                // panelName.
                ContentPanel tempContentPanel = panelContent[index].Clone();
                panelContent.Add(tempContentPanel);
                listBoxSceneLibrary.Items.Add(tempContentPanel.panelName);
            }
        }
    }
}
