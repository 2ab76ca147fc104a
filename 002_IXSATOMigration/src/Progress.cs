/*
 * A fixed status dialog with no control box. lblStatus and pbMigrate are visible at first.
 * cmdClose, lblCompleted and pbLogo start hidden. lblCompleted and pbLogo overlap the area of
 * lblStatus and pbMigrate, so another part of the program swaps which group is visible. cmdClose
 * only closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IXSATO_Migration
{
    /// <summary>
    /// Shows the migration's status and progress. Migrate's ToggleProgressForm finds lblStatus,
    /// pbMigrate, cmdClose, lblCompleted and pbLogo among its direct children by name.
    /// </summary>
    public class Progress : Form
    {
        private IContainer components = null;
        private Label lblStatus;
        private ProgressBar pbMigrate;
        private Button cmdClose;
        private Label lblCompleted;
        private PictureBox pbLogo;

        public Progress()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblStatus = new Label();
            this.pbMigrate = new ProgressBar();
            this.cmdClose = new Button();
            this.lblCompleted = new Label();
            this.pbLogo = new PictureBox();
            ((ISupportInitialize)(this.pbLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new Point(12, 20);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(460, 20);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "Loading Migration Queries...";
            // 
            // pbMigrate
            // 
            this.pbMigrate.Location = new Point(12, 50);
            this.pbMigrate.Name = "pbMigrate";
            this.pbMigrate.Size = new Size(460, 23);
            this.pbMigrate.TabIndex = 1;
            // 
            // cmdClose
            // 
            this.cmdClose.Location = new Point(397, 90);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new Size(75, 23);
            this.cmdClose.TabIndex = 2;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Visible = false;
            this.cmdClose.Click += new EventHandler(this.cmdClose_Click);
            // 
            // lblCompleted
            // 
            this.lblCompleted.Location = new Point(60, 30);
            this.lblCompleted.Name = "lblCompleted";
            this.lblCompleted.Size = new Size(412, 40);
            this.lblCompleted.TabIndex = 3;
            this.lblCompleted.Text = "The migration completed successfully.";
            this.lblCompleted.Visible = false;
            // 
            // pbLogo
            // 
            this.pbLogo.Image = new Bitmap(32, 32);
            this.pbLogo.Location = new Point(12, 30);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new Size(32, 32);
            this.pbLogo.TabIndex = 4;
            this.pbLogo.TabStop = false;
            this.pbLogo.Visible = false;
            // 
            // Progress
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(484, 125);
            this.ControlBox = false;
            this.Controls.Add(this.pbLogo);
            this.Controls.Add(this.lblCompleted);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.pbMigrate);
            this.Controls.Add(this.lblStatus);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "Progress";
            this.Text = "IXSATO Migration";
            ((ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "IXSATO Migration Tool", MessageBoxButtons.OK);
            }
        }
    }
}
