/*
 * Shows a form for editing one stored settings row: the sender name, the default account choice,
 * and the Gmail, Hotmail and Yahoo! logins. On load the row is read through the table adapter,
 * bound fields fill themselves, and the password boxes, which are not bound, get decrypted copies
 * of the stored password columns. On OK the boxes are encrypted back into that row, all edits are
 * saved, and only then is the chosen default account checked against the saved values. Every step
 * reads and writes Rows[0] of the Application table, so the table must hold at least one row.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace ElroRix
{
    public partial class AccountSettings : Form
    {
        public string ConnectionString = "";
        public string InstallationDirectory = "";

        /// <summary>
        /// Field initializers run first, so ConnectionString is always empty here and the Utilities
        /// values are used; assigning the public fields later does not change the adapter's
        /// connection, which is set only once below.
        /// </summary>
        public AccountSettings()
        {
            InitializeComponent();
            if (ConnectionString == String.Empty)
            {
                Utilities u = new Utilities();
                ConnectionString = u.IXSATOConnectionString;
                InstallationDirectory = u.IXSATOInstallationDirectory;
            }
            applicationTableAdapter.Connection.ConnectionString = ConnectionString;
        }

        /// <summary>
        /// Order matters: encryption must come before EndEdit and Update, or the password columns
        /// would be saved with their old values.
        /// </summary>
        private void cmdClose_Click(object sender, EventArgs e)
        {
            try
            {
                //Encryption of the passwords before saving.
                EncryptPasswords();
                
                applicationBindingSource.EndEdit();    
                applicationTableAdapter.Update(ixsatoDataSet2.Application);

                string sMessage = string.Empty;
                // The settings are already saved by this point. A warning, or a check that
                // failed, keeps the form open.
                bool isChecked = IsValidDefaultEmailAccount(ref sMessage);
                if (sMessage.Length > 0)
                {
                    MessageBox.Show(sMessage, @"Email Account Validation");
                }
                else if (isChecked)
                {
                    this.Close();
                }
            }
            catch (Exception x)
            {
                // The dialog stays open after an error, because Close is only reached on the
                // success path.
                MessageBox.Show("Message: " + x.Message + "\r\nData:" + x.Data.ToString());
            }
            
        }

        /// <summary>
        /// Fill must run before the combo binding and the decryption, since both read the row just
        /// loaded.
        /// </summary>
        private void AccountSettings_Load(object sender, EventArgs e)
        {
            DataTable dtCBox = null;

            try 
	        {
                applicationTableAdapter.Fill(ixsatoDataSet2.Application);
                // The combo gets its list from this table, which has four entries where the
                // designer had three fixed ones; Yahoo! Mail Plus is value 4.
                dtCBox = new DataTable();

                // The columns are created with no type, so each Value is stored as text such as
                // "1" and is parsed back with Convert.ToInt32 during validation.
                dtCBox.Columns.Add(@"Value");
                dtCBox.Columns.Add(@"Display");
                dtCBox.Rows.Add(1, "Gmail");
                dtCBox.Rows.Add(2, "Hotmail");
                dtCBox.Rows.Add(3, "Yahoo Mail");
                dtCBox.Rows.Add(4, "Yahoo! Mail Plus");

                this.cmbDefault.DisplayMember = "Display";
                this.cmbDefault.ValueMember = "Value";
                this.cmbDefault.DataSource = dtCBox;

                // The binding is added after DataSource is set, so the DefaultAccount value of the
                // row can be matched against the items already in the list.
                this.cmbDefault.DataBindings.Add("SelectedValue", this.applicationBindingSource, "DefaultAccount", true);

                //Decryption of the passwords.
                DecryptPasswords();
	        }
	        catch (Exception x)
	        {
		        MessageBox.Show ("Message: " + x.Message + "\r\nData:" + x.Data.ToString());
	        }
            
        }

        /// <summary>
        /// Follows the same encrypt-then-save order as OK, but saves through the manager's
        /// UpdateAll and does no default-account check.
        /// </summary>
        private void applicationBindingNavigatorSaveItem_Click_1(object sender, EventArgs e)
        {
            EncryptPasswords();
            this.Validate();
            this.applicationBindingSource.EndEdit();
            this.tableAdapterManager.UpdateAll(this.ixsatoDataSet2);
        }

        private void miClose_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"Account Settings Close", System.Windows.Forms.MessageBoxButtons.OK);
            }
        }

        private void miHelpAccountSettings_Click(object sender, EventArgs e)
        {
            try
            {
                // The help path is joined without a separator, so InstallationDirectory has to end
                // with one.
                HTMLHelp.HtmlHelp(this.Handle.ToInt32(), InstallationDirectory + "IXSATOHelp.chm", 15u, 240u);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"Account Settings Form Closing", System.Windows.Forms.MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Closes without saving; edits stay only in this form's in-memory dataset.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"Account Settings Cancel", System.Windows.Forms.MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Returns false only when an exception is caught; a failed check returns true and sets
        /// sMessage instead, and the caller treats a non-empty message as the stop signal.
        /// </summary>
        private bool IsValidDefaultEmailAccount(ref string sMessage)
        {
            try
            {
                // A null SelectedValue converts to 0, so no case matches and the check passes with
                // no message.
                switch (Convert.ToInt32(this.cmbDefault.SelectedValue))
                {
                    //Gmail
                    case 1:
                        // These checks read the stored columns, so the password columns hold the
                        // encrypted text written by EncryptPasswords and not what is in the boxes.
                        if (this.ixsatoDataSet2.Application.Rows[0]["GmailAccount"].ToString().Length == 0 ||
                            this.ixsatoDataSet2.Application.Rows[0]["GmailPWD"].ToString().Length == 0)
                        {
                            sMessage = "You have chosen Gmail as your default email account, however, the username and password have not been completed.  Please correct this issue and try again.";
                        }
                        break;
                    //Hotmail
                    case 2:
                        if (this.ixsatoDataSet2.Application.Rows[0]["HotmailAccount"].ToString().Length == 0 ||
                            this.ixsatoDataSet2.Application.Rows[0]["HotmailPWD"].ToString().Length == 0)
                        {
                            sMessage = "You have chosen Hotmail as your default email account, however, the username and password have not been completed.  Please correct this issue and try again.";
                        }
                        break;
                    // Regular Yahoo!Mail Account
                    case 3:
                        // For value 3, an empty YahooPWD only fails the check when IsYahooPlus is
                        // false; with account "a@b", an empty password and IsYahooPlus true, no
                        // message is set.
                        if (this.ixsatoDataSet2.Application.Rows[0]["YahooAccount"].ToString().Length == 0 ||
                            (this.ixsatoDataSet2.Application.Rows[0]["YahooPWD"].ToString().Length == 0 && (Boolean)this.ixsatoDataSet2.Application.Rows[0]["IsYahooPlus"] == false))
                        {
                            sMessage = "You have chosen Yahoo! mail as your default email account, however, the username and password have not been completed.  Please correct this issue and try again.";
                        }
                        break;
                    //Yahoo! Plus Account
                    case 4:
                        // For value 4 the password condition flips: an empty YahooPWD fails only
                        // when IsYahooPlus is true.
                        if (this.ixsatoDataSet2.Application.Rows[0]["YahooAccount"].ToString().Length == 0 ||
                            (this.ixsatoDataSet2.Application.Rows[0]["YahooPWD"].ToString().Length == 0 && (Boolean)this.ixsatoDataSet2.Application.Rows[0]["IsYahooPlus"] == true))
                        {
                            sMessage = "You have chosen Yahoo! Plus as your default email account, however, the username and password have not been completed.  Please correct this issue and try again.";
                        }
                        break;
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"Account Settings IsValidDefaultEmailAccount", System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }
        }

        /// <summary>
        /// Writes the result into the row directly, not through the bindings, because the password
        /// boxes have no data binding.
        /// </summary>
        private Boolean EncryptPasswords()
        {
            try
            {
                string sPWD = "";

                ElroRix.CSEncryptDecrypt.EncryptString(this.txtYahooPWD.Text, ref sPWD);
                this.ixsatoDataSet2.Application.Rows[0]["YahooPWD"] = sPWD;

                // sPWD is reset before each call, so a call that leaves it unset cannot copy the
                // previous account's value into the next column.
                sPWD = "";
                ElroRix.CSEncryptDecrypt.EncryptString(this.txtHotmailPWD.Text, ref sPWD);
                this.ixsatoDataSet2.Application.Rows[0]["HotmailPWD"] = sPWD;

                sPWD = "";
                ElroRix.CSEncryptDecrypt.EncryptString(this.txtGmailPassword.Text, ref sPWD);
                this.ixsatoDataSet2.Application.Rows[0]["GmailPWD"] = sPWD;

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"Account Settings Cancel", System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }
        }

        /// <summary>
        /// Runs the reverse of EncryptPasswords on the same three columns, so the boxes show plain
        /// text while the row keeps the encrypted form.
        /// </summary>
        private Boolean DecryptPasswords()
        {
            try
            {
                string sPWD = "";
                // ToString turns a DBNull column into an empty string, which is what gets passed
                // to DecryptString.
                string sEncrpt = this.ixsatoDataSet2.Application.Rows[0]["YahooPWD"].ToString();

                ElroRix.CSEncryptDecrypt.DecryptString(sEncrpt, ref sPWD);
                this.txtYahooPWD.Text = sPWD;

                sPWD = "";
                sEncrpt = this.ixsatoDataSet2.Application.Rows[0]["HotmailPWD"].ToString();

                ElroRix.CSEncryptDecrypt.DecryptString(sEncrpt, ref sPWD);
                this.txtHotmailPWD.Text = sPWD;

                sPWD = "";
                sEncrpt = this.ixsatoDataSet2.Application.Rows[0]["GmailPWD"].ToString();

                ElroRix.CSEncryptDecrypt.DecryptString(sEncrpt, ref sPWD);
                this.txtGmailPassword.Text = sPWD;

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"Account Settings Cancel", System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }
        }
    }
}
