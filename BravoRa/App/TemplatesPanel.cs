/*
 * A fixed-size panel laid out in code with two list boxes, one for templates and one for
 * subtemplates, each headed by a bold label and followed by a row of small buttons. Picking a row
 * in the templates list swaps in the ContentPanel at the same index of panelTemplate and removes
 * any ContentPanel shown before, so after each selection change at most one is on view.
 * listBoxTemplates is public, so it can be filled from outside this class; rows and panels are
 * matched only by index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace BravoRa.App
{
    /// <summary>
    /// Derives from Panel, so the constructor configures this instance itself and adds the child
    /// controls to its own Controls collection.
    /// </summary>
    public class TemplatesPanel : Panel
    {
        /// <summary>
        /// Holds one ContentPanel per row of listBoxTemplates, matched by position: row 2 shows
        /// panelTemplate[2].
        /// </summary>
        List<ContentPanel> panelTemplate = new List<ContentPanel>();
        /// <summary>
        /// Copy of listBoxTemplates.SelectedIndex from the last selection change, -1 when nothing
        /// is selected.
        /// </summary>
        int currentTemplatePanel;

        Label                   labelTemplates;
        public ListBox          listBoxTemplates;
        private Button          buttonTemplatesNew;
        private Button          buttonTemplatesSave;
        private Button          buttonTemplatesLoad;
        private Button          buttonTemplateDelete;
        private Button          buttonTemplateClone;
        private Label           labelSubTemplates;
        private ListBox         listBoxSubTemplates;
        private Button          buttonSubTemplatesToLibrary;
        private Button          buttonSubTemplatesNew;
        private Button          buttonSubTemplatesLoad;
        private Button          buttonSubTemplatesSave;

        /// <summary>
        /// Every child control is created first, then configured, then added in one pass at the
        /// end, so the property blocks below may run in any order: each control already exists when
        /// its block is reached.
        /// </summary>
        public TemplatesPanel()
        {
            buttonTemplatesSave = new Button();
            buttonSubTemplatesToLibrary = new Button();
            labelTemplates = new Label();
            buttonTemplatesNew = new Button();
            labelSubTemplates = new Label();
            listBoxSubTemplates = new ListBox();
            buttonTemplateDelete = new Button();
            buttonSubTemplatesNew = new Button();
            listBoxTemplates = new ListBox();
            buttonSubTemplatesLoad = new Button();
            buttonTemplateClone = new Button();
            buttonSubTemplatesSave = new Button();
            buttonTemplatesLoad = new Button();
            // Layout is put off while properties are set, so the panel is not laid out again after
            // each change; ResumeLayout and PerformLayout at the end of the constructor lay it out
            // once.
            SuspendLayout();
            // 
            // panelTemplates
            // 
            this.BorderStyle    = System.Windows.Forms.BorderStyle.Fixed3D;
            // At (0, 0) the panel sits at its parent's top-left corner until the parent moves it.
            this.Location       = new System.Drawing.Point(0, 0);
            this.Name           = "panelTemplates";
            // 300 by 175 pixels; the lists start at y 41 and are 95 high, so they end at y 136,
            // just above the button rows.
            this.Size           = new System.Drawing.Size(300, 175);
            this.TabIndex       = 14;
            // 
            // buttonTemplatesLoad
            // 
            buttonTemplatesLoad.Location    = new Point(171, 139);
            // The Name strings matter only for lookup by name, such as Controls.Find; they do not
            // affect layout.
            buttonTemplatesLoad.Name        = "buttonTemplatesLoad";
            buttonTemplatesLoad.Size        = new System.Drawing.Size(40, 22);
            // TabIndex values only set the order in which Tab moves focus; listBoxTemplates at 0
            // and listBoxSubTemplates at 1 come first.
            buttonTemplatesLoad.TabIndex    = 9;
            buttonTemplatesLoad.Text        = "Load";
            // True lets the system's visual style paint the button background instead of
            // BackColor.
            buttonTemplatesLoad.UseVisualStyleBackColor = true;
            // 
            // buttonTemplatesNew
            // 
            buttonTemplatesNew.Location     = new Point(125, 139);
            buttonTemplatesNew.Name         = "buttonTemplatesNew";
            buttonTemplatesNew.Size         = new System.Drawing.Size(40, 22);
            buttonTemplatesNew.TabIndex     = 14;
            buttonTemplatesNew.Text         = "New";
            buttonTemplatesNew.UseVisualStyleBackColor = true;
            // 
            // buttonTemplatesSave
            // 
            buttonTemplatesSave.Location    = new Point(217, 139);
            buttonTemplatesSave.Name        = "buttonTemplatesSave";
            buttonTemplatesSave.Size        = new System.Drawing.Size(40, 22);
            buttonTemplatesSave.TabIndex    = 10;
            buttonTemplatesSave.Text        = "Save";
            buttonTemplatesSave.UseVisualStyleBackColor = true;
            // 
            // buttonSubTemplatesToLibrary
            // 
            buttonSubTemplatesToLibrary.Location    = new Point(64, 170);
            buttonSubTemplatesToLibrary.Name        = "buttonSubTemplatesToLibrary";
            buttonSubTemplatesToLibrary.Size        = new System.Drawing.Size(118, 22);
            buttonSubTemplatesToLibrary.TabIndex    = 12;
            buttonSubTemplatesToLibrary.Text        = "Copy To Library";
            // False here, unlike the other buttons, so this button paints with its BackColor.
            buttonSubTemplatesToLibrary.UseVisualStyleBackColor = false;
            buttonSubTemplatesToLibrary.Click += new EventHandler(buttonAddToLibrary_Click);
            // 
            // labelTemplates
            // 
            labelTemplates.AutoSize         = true;
            // AutoSize is set, so the label resizes itself to fit this 12-point bold text and the
            // Size given below is replaced.
            labelTemplates.Font             = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelTemplates.Location         = new System.Drawing.Point(6, 18);
            labelTemplates.Name             = "labelTemplates";
            labelTemplates.Size             = new System.Drawing.Size(92, 20);
            labelTemplates.TabIndex         = 12;
            labelTemplates.Text             = "Templates";
            // 
            // labelSubTemplates
            //             
            labelSubTemplates.AutoSize      = true;
            labelSubTemplates.Font          = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelSubTemplates.Location      = new System.Drawing.Point(128, 18);
            labelSubTemplates.Name          = "labelSubTemplates";
            labelSubTemplates.Size          = new System.Drawing.Size(124, 20);
            labelSubTemplates.TabIndex      = 19;
            labelSubTemplates.Text          = "SubTemplates";
            // 
            // listBoxSubTemplates
            // 
            listBoxSubTemplates.BackColor       = System.Drawing.Color.FromArgb(224, 224, 224);
            // Both lists draw maroon text on light grey 224, 224, 224.
            listBoxSubTemplates.ForeColor       = System.Drawing.Color.Maroon;
            // FormattingEnabled lets each item's shown text go through the Format event instead of
            // only its ToString.
            listBoxSubTemplates.FormattingEnabled = true;
            listBoxSubTemplates.Location        = new System.Drawing.Point(133, 41);
            listBoxSubTemplates.Name            = "listBoxSubTemplates";
            listBoxSubTemplates.Size            = new System.Drawing.Size(120, 95);
            listBoxSubTemplates.TabIndex        = 1;
            // 
            // buttonTemplateDelete
            // 
            buttonTemplateDelete.Location   = new Point(64, 142);
            buttonTemplateDelete.Name       = "buttonTemplateDelete";
            buttonTemplateDelete.Size       = new System.Drawing.Size(46, 22);
            buttonTemplateDelete.TabIndex   = 15;
            buttonTemplateDelete.Text       = "Delete";
            buttonTemplateDelete.UseVisualStyleBackColor = true;
            // 
            // buttonSubTemplatesNew
            // 
            buttonSubTemplatesNew.Location  = new Point(125, 142);
            buttonSubTemplatesNew.Name      = "buttonSubTemplatesNew";
            buttonSubTemplatesNew.Size      = new System.Drawing.Size(40, 22);
            buttonSubTemplatesNew.TabIndex  = 17;
            buttonSubTemplatesNew.Text      = "New";
            buttonSubTemplatesNew.UseVisualStyleBackColor = true;
            // 
            // listBoxTemplates
            // 
            listBoxTemplates.BackColor  = System.Drawing.Color.FromArgb(224, 224, 224);
            listBoxTemplates.ForeColor  = System.Drawing.Color.Maroon;
            listBoxTemplates.FormattingEnabled = true;
            listBoxTemplates.Location = new System.Drawing.Point(10, 41);
            listBoxTemplates.Name = "listBoxTemplates";
            listBoxTemplates.Size = new System.Drawing.Size(104, 95);
            listBoxTemplates.TabIndex = 0;
            // Hooked after the list is configured; the handler below swaps the shown ContentPanel
            // each time the selection changes.
            listBoxTemplates.SelectedIndexChanged += new EventHandler(listBoxTemplateObjects_SelectedIndexChanged);
            // 
            // buttonSubTemplatesLoad
            // 
            buttonSubTemplatesLoad.Location = new Point(171, 142);
            buttonSubTemplatesLoad.Name     = "buttonSubTemplatesLoad";
            buttonSubTemplatesLoad.Size     = new System.Drawing.Size(40, 22);
            buttonSubTemplatesLoad.TabIndex = 15;
            buttonSubTemplatesLoad.Text     = "Load";
            buttonSubTemplatesLoad.UseVisualStyleBackColor = true;
            // 
            // buttonTemplateClone
            // 
            buttonTemplateClone.Location    = new Point(10, 142);
            buttonTemplateClone.Name        = "buttonTemplateClone";
            buttonTemplateClone.Size        = new System.Drawing.Size(48, 22);
            buttonTemplateClone.TabIndex    = 14;
            buttonTemplateClone.Text        = "Clone";
            buttonTemplateClone.UseVisualStyleBackColor = true;
            // 
            // buttonSubTemplatesSave
            // 
            buttonSubTemplatesSave.Location     = new Point(217, 142);
            buttonSubTemplatesSave.Name         = "buttonSubTemplatesSave";
            buttonSubTemplatesSave.Size         = new System.Drawing.Size(40, 22);
            buttonSubTemplatesSave.TabIndex     = 16;
            buttonSubTemplatesSave.Text         = "Save";
            buttonSubTemplatesSave.UseVisualStyleBackColor = true;
            // 
            // TemplatesPanel
            // 
            Controls.Add(labelSubTemplates);
            // Where controls overlap, those added earlier are drawn in front of those added later,
            // since the first entry of the Controls collection is at the top of the z-order.
            Controls.Add(listBoxSubTemplates);
            Controls.Add(buttonTemplateDelete);
            Controls.Add(buttonSubTemplatesToLibrary);
            Controls.Add(buttonSubTemplatesNew);
            Controls.Add(labelTemplates);
            Controls.Add(listBoxTemplates);
            Controls.Add(buttonSubTemplatesLoad);
            Controls.Add(buttonTemplateClone);
            Controls.Add(buttonSubTemplatesSave);
            Controls.Add(buttonTemplatesLoad);
            Controls.Add(buttonTemplatesNew);
            Controls.Add(buttonTemplatesSave);
            // False defers the layout pass to PerformLayout on the next line, so it happens once,
            // after every child is in place.
            ResumeLayout(false);
            PerformLayout();
        }

        private void buttonAddToLibrary_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Rebuilds what the panel shows from the current selection each time, instead of tracking
        /// which ContentPanel was shown before.
        /// </summary>
        private void listBoxTemplateObjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The loop below walks backward because RemoveAt shifts later controls down one index,
            // and a forward walk would skip the control just after each removal.
            currentTemplatePanel = listBoxTemplates.SelectedIndex;
            // The panel shown for the previous selection goes, so only the selected row's shows.
            for (int i = Controls.Count - 1; i >= 0; i--)
                if (Controls[i] is ContentPanel)
                    Controls.RemoveAt(i);

            // SelectedIndex is -1 when nothing is selected, for example after the items are
            // cleared; a row added without a panel shows none.
            if (currentTemplatePanel != -1 && currentTemplatePanel < panelTemplate.Count)
            {
                // Added at the end of Controls, so the panel sits at the back of the z-order,
                // behind the lists and buttons. Example: with two panels, index 1 shows
                // panelTemplate[1]; index 2 fails the bounds test and shows nothing.
                this.Controls.Add(panelTemplate[currentTemplatePanel]);
            }
        }
    }
}
