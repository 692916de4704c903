/*
 * Fills the sample list grid from the data manager's sample list, showing the first row as a fixed
 * "Reference" row and a group column that RefreshGroupNames can update later. Refresh stores the
 * grid and data manager and must run before RefreshGroupNames or GetDtExcel, which use those
 * shared fields. The grid is filled row by row with string values rather than bound to the table.
 * IsRefreshing is true while Refresh works.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using prepDATA20.Utility;

namespace prepDATA20.Module
{
    internal static class Samplelist
    {
        /// <summary>
        /// Stays true for the whole Refresh, including when an error is logged, and is reset at its
        /// end.
        /// </summary>
        public static bool IsRefreshing { get; private set; }

        private static DataManager dataManager;
        private static DataGridView dgv;
        private static DataTable dtSamplelist;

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
            IsRefreshing = true;
            dataManager  = refDataManager;
            dgv          = refDgv;

            try
            {
                // Only a grid with this name is filled; any other grid is stored but left
                // unchanged.
                if (dgv.Name == "dgvSamplelist")
                {
                    dtSamplelist = Get_DtDgvSamplelist();
                    Refresh_DataGridView();
                }
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while refreshing the samplelist dgv.");
            }

            IsRefreshing = false;
        }

        /// <summary>
        /// Copies group names by row index, so row i of the group table sets row i of the sample
        /// list, starting with the Reference row at index 0. Needs a prior Refresh and no more
        /// group rows than sample rows.
        /// </summary>
        public static void RefreshGroupNames()
        {
            DataTable dtGroupNames = StatisticEditor.GetDtGroupNames();
            for (int i = 0; i < dtGroupNames.Rows.Count; i++)
                dtSamplelist.Rows[i]["Group"] = dtGroupNames.Rows[i]["cluster"];

            Refresh_DataGridView();
        }

        /// <summary>
        /// Columns are cleared first, so the column block below runs on every refresh and the four
        /// columns and their style are rebuilt each time.
        /// </summary>
        private static void Refresh_DataGridView()
        {
            dgv.Columns.Clear();
            dgv.Rows.Clear();

            // An empty table leaves the grid with no columns and no rows.
            if (dtSamplelist.Rows.Count == 0) return;

            if (dgv.Columns.Count == 0)
            {
                dgv.Columns.AddRange(new DataGridViewColumn[]
                {
                    new DataGridViewTextBoxColumn { Name = "position", HeaderText = "Pos.",    MinimumWidth = 50  },
                    new DataGridViewTextBoxColumn { Name = "name",     HeaderText = "Sample",  MinimumWidth = 150 },
                    new DataGridViewTextBoxColumn { Name = "id",       HeaderText = "ID",      MinimumWidth = 50  },
                    new DataGridViewTextBoxColumn { Name = "cluster",  HeaderText = "Group",   MinimumWidth = 100 },
                });

                Set_CellStyle();
            }

            // Values are placed by position, so dtSamplelist's columns must come in the order
            // position, name, id, cluster; every value is shown as text.
            foreach (DataRow dr in dtSamplelist.Rows)
                dgv.Rows.Add(dr.ItemArray.Select(obj => obj.ToString()).ToArray());
        }

        private static void Set_CellStyle()
        {
            dgv.ColumnHeadersDefaultCellStyle.Font = new Font(
                dgv.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold);
            dgv.AutoSizeColumnsMode                = DataGridViewAutoSizeColumnsMode.AllCells;
            dgv.DefaultCellStyle.Alignment         = DataGridViewContentAlignment.MiddleLeft;
            dgv.DefaultCellStyle.WrapMode          = DataGridViewTriState.True;

            dgv.NotSortable();

            // Header cells use the grid font in bold without wrapping, while body cells wrap;
            // every column is read-only.
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle
            {
                Font     = new Font(dgv.Font, FontStyle.Bold),
                WrapMode = DataGridViewTriState.False
            };

            foreach (DataGridViewColumn col in dgv.Columns)
            {
                col.HeaderCell.Style.ApplyStyle(cellStyle);
                col.ReadOnly = true;
            }
        }

        private static DataTable Get_DtDgvSamplelist()
        {
            DataTable dt = dataManager.GetDtSamplelist();

            if (!DtTools.IsNullOrEmpty(dt))
            {
                // The clone has only string columns, so "R" and "" can be stored even where the
                // original column types would not accept them. Row 0 becomes the Reference row.
                dt = DtTools.GetCloneWithColumnsOfDataTypeString(in dt);
                dt.Rows[0]["position"] = "R";
                dt.Rows[0]["cluster"]  = "";
                dt.Rows[0]["name"]     = "Reference";

                if (dt.Columns.Contains("samplelistId"))
                    dt.Columns.Remove("samplelistId");

                // Columns are renamed to their display names; RefreshGroupNames writes to "Group"
                // and depends on this rename.
                dt.Columns["position"].ColumnName = "Pos.";
                dt.Columns["name"].ColumnName     = "Sample";
                dt.Columns["id"].ColumnName       = "ID";
                dt.Columns["cluster"].ColumnName  = "Group";
            }
            else
            {
                dt = new DataTable();
            }

            dt.TableName = "dtDgvSamplelist";
            return dt;
        }
    }
}
