/*
 * A dialog that must be shown with a Migrate form as its Owner, because OK casts Owner to Migrate.
 * Cancel closes through DialogResult.Cancel and leaves IsValidated as it was.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IXSATO_Migration
{
    /// <summary>
    /// Asks for the previous database's password and sets its owner Migrate's IsValidated to
    /// whether it matches the owner's password.
    /// </summary>
    public class Password : Form
    {
        private IContainer components = null;
        private Label label1;
        private TextBox txtPassword;
        private Button cmdOK;
        private Button cmdCancel;

        public Password()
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
            this.label1 = new Label();
            this.txtPassword = new TextBox();
            this.cmdOK = new Button();
            this.cmdCancel = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(260, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Please enter the password of the previous database:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new Point(15, 35);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(290, 20);
            this.txtPassword.TabIndex = 1;
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new Point(149, 66);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new Size(75, 23);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.Location = new Point(230, 66);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(75, 23);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // Password
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new Size(320, 101);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Password";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "IXSATO Password";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                // If Owner is not a Migrate, the cast throws and the catch shows the error. The
                // dialog then stays open.
                Migrate owner = (Migrate)this.Owner;
                // String == is an exact, case-sensitive ordinal match, so "secret" does not equal
                // "Secret".
                owner.IsValidated = this.txtPassword.Text == owner.password;
                if (owner.IsValidated == false)
                {
                    MessageBox.Show(this, "The password is not correct.", "IXSATO Password", MessageBoxButtons.OK);
                }
                // The dialog closes even on a wrong password. The owner then reads IsValidated as
                // false.
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "IXSATO Password", MessageBoxButtons.OK);
            }
        }
    }
}
