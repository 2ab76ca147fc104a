using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace ElroRix
{
    /// <summary>
    /// Tools > Options: the additional email recipients and the Application row's CopySender,
    /// ReportPreview and DefaultEmailFormat settings.
    /// </summary>
    public partial class Options : Form
    {
        public string InstallationDirectory = "";
        public string ConnectionString = "";
        public Microsoft.Office.Interop.Outlook.Application OutlookApp;
        public bool RecipientsHaveChanged;

        public Options()
        {
            InitializeComponent();
        }

        private void Options_Load(object sender, EventArgs e)
        {
            DataTable DT = null;

            try
            {
                // The designer creates the connections with no connection string, so it must be
                // set before Fill.
                this.emailRecipientsTableAdapter.Connection.ConnectionString = this.ConnectionString;
                this.applicationTableAdapter.Connection.ConnectionString = this.ConnectionString;
                this.emailRecipientsTableAdapter.Fill(this.ixsatoDataSet2.EmailRecipients);
                this.applicationTableAdapter.Fill(this.ixsatoDataSet2.Application);

                // The grid is unbound: each grid row keeps the recipient row it shows in its Tag.
                foreach (DataRow row in this.ixsatoDataSet2.EmailRecipients.Rows)
                {
                    this.dgvRecipients.Rows[this.dgvRecipients.Rows.Add(row["RecipientName"], row["EmailAddress"], row["BCC"])].Tag = row;
                }

                DT = new DataTable();
                DT.Columns.Add("Value", typeof(int));
                DT.Columns.Add("Display");
                DT.Rows.Add((int)CopySender.DoNotCopy, "Do not copy the sender");
                DT.Rows.Add((int)CopySender.CCSender, "CC the sender");
                DT.Rows.Add((int)CopySender.BCCSender, "BCC the sender");
                DT.Rows.Add((int)CopySender.ToSenderBCCRecipients, "To the sender, BCC the recipients");
                this.cmbCopySender.DisplayMember = "Display";
                this.cmbCopySender.ValueMember = "Value";
                this.cmbCopySender.DataSource = DT;
                // Formatting is enabled so the selected value converts to and from the column
                // type.
                this.cmbCopySender.DataBindings.Add("SelectedValue", this.applicationBindingSource, "CopySender", true);

                // The HTML body exists only for Outlook, as in EmailReport_Load.
                DT = new DataTable();
                // The Value column has no type, so the format values are held as text, matching
                // the string DefaultEmailFormat column.
                DT.Columns.Add("Value");
                DT.Columns.Add("Display");
                DT.Rows.Add((int)ExportFormat.PDF, "Adobe PDF Attachment");
                DT.Rows.Add((int)ExportFormat.Word, "Microsoft Word Attachment");
                DT.Rows.Add((int)ExportFormat.Excel, "Microsoft Excel Attachment");
                if (this.OutlookApp != null)
                {
                    DT.Rows.Add((int)ExportFormat.HTML, "HTML Email (Body)");
                }
                this.cmbEmailFormat.DisplayMember = "Display";
                this.cmbEmailFormat.ValueMember = "Value";
                this.cmbEmailFormat.DataSource = DT;
                this.cmbEmailFormat.DataBindings.Add("SelectedValue", this.applicationBindingSource, "DefaultEmailFormat", true);

                // The Application table must hold at least one row, or this throws. Only "1"
                // checks the box; null or any other text leaves it clear.
                this.chkPreviewFirst.Checked = this.ixsatoDataSet2.Application.Rows[0]["ReportPreview"].ToString() == "1";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString());
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Validate commits the focused control's pending edit before the values are read.
                this.Validate();
                this.dgvRecipients.EndEdit();
                List<DataRow> kept = new List<DataRow>();
                foreach (DataGridViewRow gridRow in this.dgvRecipients.Rows)
                {
                    // The grid's blank new row is not a recipient.
                    if (gridRow.IsNewRow)
                    {
                        continue;
                    }
                    DataRow row = gridRow.Tag as DataRow;
                    if (row == null)
                    {
                        // A grid row with no Tag was added by the user, so it gets a new recipient
                        // row with a negative id.
                        row = this.ixsatoDataSet2.EmailRecipients.NewRow();
                        this.ixsatoDataSet2.EmailRecipients.Rows.Add(row);
                    }
                    // Only changed values are written, so that an unchanged recipient is not saved.
                    foreach (DataGridViewCell cell in gridRow.Cells)
                    {
                        // An empty cell is null and leaves the row's value unchanged. A new row's
                        // BCC therefore stays at its default of false.
                        if (cell.Value != null && !cell.Value.Equals(row[cell.OwningColumn.DataPropertyName]))
                        {
                            row[cell.OwningColumn.DataPropertyName] = cell.Value;
                        }
                    }
                    kept.Add(row);
                }
                // The recipients whose rows the user deleted from the grid.
                foreach (DataRow row in this.ixsatoDataSet2.EmailRecipients.Select())
                {
                    if (!kept.Contains(row))
                    {
                        row.Delete();
                    }
                }
                this.ixsatoDataSet2.Application.Rows[0]["ReportPreview"] = this.chkPreviewFirst.Checked ? "1" : "0";
                // This pushes the combo boxes' bound values into the Application row before the
                // save.
                this.applicationBindingSource.EndEdit();

                // This must be read before UpdateAll, because saving accepts the changes and
                // GetChanges then returns null.
                this.RecipientsHaveChanged = this.ixsatoDataSet2.EmailRecipients.GetChanges() != null;
                this.tableAdapterManager.UpdateAll(this.ixsatoDataSet2);
                // The form closes only after a successful save. On an error it stays open with the
                // user's edits.
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Message: " + ex.Message + "\r\nData:" + ex.Data.ToString(), "Options", MessageBoxButtons.OK);
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Options Cancel", MessageBoxButtons.OK);
            }
        }
    }
}
