using System;
using System.Windows.Forms;

using BravoRa.Game.Controllers;
using BravoRa.Engine.Globals;
using BravoRa.Engine.Utilities;
using Microsoft.Xna.Framework;

namespace BravoRa.App
{
    public partial class TerrainModControl : UserControl
    {
        public TerrainModControl()
        {
            InitializeComponent();
            // The boxes open with amount 5, radius 2 and position (21, 0, 45); the end boxes are
            // not set here.
            amountBox.Text = "5";
            radiusBox.Text = "2";
            positionBox1.Text = "21";
            positionBox2.Text = "0";
            positionBox3.Text = "45";
        }

        private void Enter_Click(object sender, EventArgs e)
        {
            // An empty box is written back as "0", so the user also sees the value that was used.
            if (amountBox.Text == "")//check if nothing was entered in the amount box
                amountBox.Text = "0";
            // float.Parse follows the current culture and throws on text that is not a number;
            // nothing here catches it.
            float amount = float.Parse(amountBox.Text);//get the amount of mod 
            if (positionBox1.Text == "")//check if nothing was entered in one textbox
                positionBox1.Text = "0";
            if (positionBox2.Text == "")//check if nothing was entered in one textbox
                positionBox2.Text = "0";
            if (positionBox3.Text == "")//check if nothing was entered in one textbox
                positionBox3.Text = "0";
            if (end1.Text == "")//check if nothing was entered in one textbox
                end1.Text = "0";
            if (end2.Text == "")//check if nothing was entered in one textbox
                end2.Text = "0";
            if (end3.Text == "")//check if nothing was entered in one textbox
            end3.Text = "0";
            Vector3 position = new Vector3(float.Parse(positionBox1.Text), float.Parse(positionBox2.Text), float.Parse(positionBox3.Text));//the position for the modification, maded from 3 textboxes
            Vector3 endPos = new Vector3(float.Parse(end1.Text), float.Parse(end2.Text), float.Parse(end3.Text));//the end position for the modification, maded from 3 textboxes
            if (radiusBox.Text == "")//check if nothing was entered in the radius box
                radiusBox.Text = "0";
            // The cast cuts toward zero: 2.9 gives 2 and -1.5 gives -1.
            int radius = (int)float.Parse(radiusBox.Text);//get the radius which to change, a decimal one cut to whole cells
            TerrainModRequest request = new TerrainModRequest(amount, position,endPos, radius, Enums_Engine.TerrainModType.ADDITIVE);//make a terrain mod request
            GameController.NonControllerBasedTerrainMod(request);//call the non-controller based method
        }

    }
}
