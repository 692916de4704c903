/*
 * Shows sample list metadata (name, creation date and author) in a data-bound grid. Refresh keeps
 * the grid and data manager, builds the table and binds it. Get_DataTable and GetDtExcel rely on
 * that earlier call.
 */
using prepDATA20.Utility;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace prepDATA20.Module
{
    internal static class Samplelistinformation
    {
        private static DataManager dataManager;
        private static DataGridView dgv;
        private static DataTable dtSamplelistInfo;

        /// <summary>
        /// Supplies no report table; callers get null.
        /// </summary>
        public static DataTable GetDtReport() { return null; }

        public static DataTable GetDtExcel()
        {
            return DataGridViewExtensions.GetDtExcel(dgv);
        }

        public static void Refresh(ref DataGridView refDgv, ref DataManager refDataManager)
        {
            dataManager = refDataManager;
            dgv         = refDgv;

            try
            {
                // Only a grid with this name is styled and bound; any other grid is stored but
                // left unchanged.
                if (dgv.Name == "dgvSamplelistInfo")
                {
                    dtSamplelistInfo = Get_DtDgvSamplelistInfo();
                    Set_CellStyle();
                    dgv.DataSource = dtSamplelistInfo;
                }
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while refreshing the samplelistinformation dgv.");
            }
        }

        /// <summary>
        /// A copy is returned, so callers cannot change the bound table; Copy throws when no
        /// Refresh has set the table.
        /// </summary>
        public static DataTable Get_DataTable()
        {
            return dtSamplelistInfo.Copy();
        }

        private static void Set_CellStyle()
        {
            dgv.AutoSizeColumnsMode                = DataGridViewAutoSizeColumnsMode.AllCells;
            dgv.ColumnHeadersDefaultCellStyle.Font = new Font(
                dgv.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold);

            dgv.NotSortable();
        }

        private static DataTable Get_DtDgvSamplelistInfo()
        {
            DataTable dt = Get_DtSamplelistInfo();

            if (!DtTools.IsNullOrEmpty(dt))
            {
                // Unix-second columns are converted to local time before the renaming.
                DtTools.Convert_UnixSeconds_To_LocalDateTime(ref dt, true);
                dt.Columns["samplelistName"].ColumnName = "Name";
                dt.Columns["creationDate"].ColumnName   = "Created";
                dt.Columns["author"].ColumnName         = "Author";
            }
            else
            {
                dt = new DataTable();
            }

            dt.TableName = "dtDgvSamplelistInfo";
            return dt;
        }

        /// <summary>
        /// DefaultView.ToTable(true, ...) keeps only the three columns and drops rows that are
        /// duplicates within them, so repeated entries for one sample list collapse into one row.
        /// An empty source returns null, which the caller turns into an empty table.
        /// </summary>
        private static DataTable Get_DtSamplelistInfo()
        {
            DataTable dt = dataManager.GetDtSamplelistinformation();
            if (!DtTools.IsNullOrEmpty(dt))
            {
                string[] columns = new string[] { "samplelistName", "creationDate", "author" };
                return dt.DefaultView.ToTable(true, columns);
            }
            return null;
        }
    }
}
