using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using prepDATA20.Module;
using prepDATA20.Utility;

namespace prepDATA20
{
    /// <summary>
    /// Lists the analyses of the opened source, newest first. The one the user picks is loaded
    /// through the given action, and the dialog then closes with OK.
    /// </summary>
    public partial class frmSelectData : Form
    {
        private readonly Action<string> LoadData;

        internal frmSelectData(string sourceName, ref DatabaseData databaseData, Action<string> LoadData)
        {
            InitializeComponent();
            this.Text = $"Select Data - {sourceName}";
            this.LoadData = LoadData;

            DataTable dt = databaseData.GetDtMeasurementinformation();
            if (dt.Rows.Count > 0)
                dt = dt.AsEnumerable().OrderByDescending(row => Convert.ToInt64(row["startDate"])).CopyToDataTable();
            dt = dt.DefaultView.ToTable(false, "measurementId", "measurementName", "startDate", "endDate", "user");
            DtTools.Convert_UnixSeconds_To_LocalDateTime(ref dt, true);
            dgvSelectData.DataSource = dt;
            btnOpen.Enabled = dt.Rows.Count > 0;
        }

        private void dgvSelectData_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // The columns are made anew with each binding (also when the form is first shown).
            dgvSelectData.Columns["measurementId"].Visible = false;
            dgvSelectData.Columns["measurementName"].HeaderText = "Analysis";
            dgvSelectData.Columns["startDate"].HeaderText = "Start";
            dgvSelectData.Columns["endDate"].HeaderText = "End";
            dgvSelectData.Columns["user"].HeaderText = "User";
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            if (dgvSelectData.CurrentRow == null) return;

            LoadData(dgvSelectData.CurrentRow.Cells["measurementId"].Value.ToString());
            DialogResult = DialogResult.OK;
            Close();
        }

        private void dgvSelectData_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
                btnOpen_Click(sender, e);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
