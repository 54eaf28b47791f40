/*
 * A control with four buttons, each of which sets the attack mode of the first human in the
 * engine's object library to a different AttackType: Gun to EARTH, Grenade to FIRE, GpuAttack to
 * WATER and TerrainMod to TERRAIN.
 */
namespace BravoRa.App
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using BravoRa.Engine;
    using BravoRa.Engine.Globals;

    using Microsoft.Xna.Framework;


    public class WeaponsControl : UserControl
    {
        private Button buttonGun;
        private Button buttonTerrainMod;
        private Button buttonGpuAttack;
        private Button buttonGrenade;
        private Label labelWeapons;
        private IContainer components = null;

        public WeaponsControl()
        {
            InitializeComponent();
        }


        private void buttonGun_Click(object sender, EventArgs e)
        {
            // Indexing humans[0] requires at least one human in the library; an empty list throws
            // on click.
            BravoRaEngine.objectLibrary.humans[0].AttackMode(Enums_Engine.AttackType.EARTH);
        }

        private void buttonGrenade_Click(object sender, EventArgs e)
        {
            // The button labelled "Grenade" selects AttackType.FIRE.
            BravoRaEngine.objectLibrary.humans[0].AttackMode(Enums_Engine.AttackType.FIRE);
        }

        private void buttonGpuAttack_Click(object sender, EventArgs e)
        {
            // The button labelled "GpuAttack" selects AttackType.WATER.
            BravoRaEngine.objectLibrary.humans[0].AttackMode(Enums_Engine.AttackType.WATER);
        }

        private void buttonTerrainMod_Click(object sender, EventArgs e)
        {
            BravoRaEngine.objectLibrary.humans[0].AttackMode(Enums_Engine.AttackType.TERRAIN);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays the buttons out left to right as Gun, Grenade, GpuAttack and TerrainMod, each 75
        /// wide and 81 apart (x = 3, 84, 165, 246), under the label.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonGun = new Button();
            this.buttonTerrainMod = new Button();
            this.buttonGpuAttack = new Button();
            this.buttonGrenade = new Button();
            this.labelWeapons = new Label();
            this.SuspendLayout();
            // 
            // buttonGun
            // 
            this.buttonGun.Location = new System.Drawing.Point(3, 34);
            this.buttonGun.Name = "buttonGun";
            this.buttonGun.Size = new System.Drawing.Size(75, 23);
            this.buttonGun.TabIndex = 0;
            this.buttonGun.Text = "Gun";
            this.buttonGun.UseVisualStyleBackColor = true;
            this.buttonGun.Click += new EventHandler(this.buttonGun_Click);
            // 
            // buttonTerrainMod
            // 
            this.buttonTerrainMod.Location = new System.Drawing.Point(246, 34);
            this.buttonTerrainMod.Name = "buttonTerrainMod";
            this.buttonTerrainMod.Size = new System.Drawing.Size(75, 23);
            this.buttonTerrainMod.TabIndex = 1;
            this.buttonTerrainMod.Text = "TerrainMod";
            this.buttonTerrainMod.UseVisualStyleBackColor = true;
            this.buttonTerrainMod.Click += new EventHandler(this.buttonTerrainMod_Click);
            // 
            // buttonGpuAttack
            // 
            this.buttonGpuAttack.Location = new System.Drawing.Point(165, 34);
            this.buttonGpuAttack.Name = "buttonGpuAttack";
            this.buttonGpuAttack.Size = new System.Drawing.Size(75, 23);
            this.buttonGpuAttack.TabIndex = 2;
            this.buttonGpuAttack.Text = "GpuAttack";
            this.buttonGpuAttack.UseVisualStyleBackColor = true;
            this.buttonGpuAttack.Click += new EventHandler(this.buttonGpuAttack_Click);
            // 
            // buttonGrenade
            // 
            this.buttonGrenade.Location = new System.Drawing.Point(84, 34);
            this.buttonGrenade.Name = "buttonGrenade";
            this.buttonGrenade.Size = new System.Drawing.Size(75, 23);
            this.buttonGrenade.TabIndex = 3;
            this.buttonGrenade.Text = "Grenade";
            this.buttonGrenade.UseVisualStyleBackColor = true;
            this.buttonGrenade.Click += new EventHandler(this.buttonGrenade_Click);
            // 
            // labelWeapons
            // 
            this.labelWeapons.AutoSize = true;
            this.labelWeapons.Location = new System.Drawing.Point(4, 4);
            this.labelWeapons.Name = "labelWeapons";
            this.labelWeapons.Size = new System.Drawing.Size(90, 13);
            this.labelWeapons.TabIndex = 4;
            this.labelWeapons.Text = "Weapons System";
            // 
            // WeaponsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.labelWeapons);
            this.Controls.Add(this.buttonGrenade);
            this.Controls.Add(this.buttonGpuAttack);
            this.Controls.Add(this.buttonTerrainMod);
            this.Controls.Add(this.buttonGun);
            this.Name = "WeaponsControl";
            this.Size = new System.Drawing.Size(325, 60);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
