using System;
using System.Data;
using System.Windows.Forms;
using prepDATA20.Module;
using prepDATA20.Module.Tools.SamplelistEditor;

namespace prepDATA20.Tools.SamplelistEditor
{
    internal class SamplelistEditor
    {
        #region Global variable and class
        public DataTable dtSamplelist;
        public SamplelistExport samplelistExport;
        public SamplelistImport samplelistImport;
        #endregion

        #region Form events

        public SamplelistEditor(ref DatabaseData refDatabaseData)
        {
            dtSamplelist = new DataTable();
            samplelistExport = new SamplelistExport(refDatabaseData);
            samplelistImport = new SamplelistImport(refDatabaseData);
        }
        #endregion

        #region Functions

        public void LoadSamplelistTemplate(int sampleCount = 29)
        {
            var dtNew = new DataTable();
            dtNew.Columns.Add("samplelistId", typeof(string));
            dtNew.Columns.Add("select", typeof(bool));
            dtNew.Columns.Add("position", typeof(string));
            dtNew.Columns.Add("name", typeof(string));
            dtNew.Columns.Add("id", typeof(string));
            dtNew.Columns.Add("cluster", typeof(string));

            dtNew.Rows.Add("", true, "0", "Reference", "-", "-");
            for (int i = 1; i <= sampleCount; i++)
                dtNew.Rows.Add("", false, i, "", "", "");

            dtSamplelist = dtNew.Copy();
        }

        public void Export()
        {
            DataTable dtCopy = dtSamplelist.Clone();
            foreach (DataRow dr in dtSamplelist.Rows)
                if (dr.Field<bool?>("select") == true)
                    dtCopy.ImportRow(dr);

            // The reference row (row 0) is no sample: with it ticked, fewer than two selected rows
            // means no sample was chosen, without it fewer than one.
            bool isReferenceSelected = dtSamplelist.Rows[0].Field<bool?>("select") == true;
            if (dtCopy.Rows.Count < (isReferenceSelected ? 2 : 1))
            {
                MessageBox.Show("No samples are selected.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The selection flag is not part of the exported list.
            dtCopy.Columns.Remove("select");
            // Import displays the reference position as "R", so it is written back as "0" before
            // export.
            if (isReferenceSelected)
                dtCopy.Rows[0]["position"] = "0";

            samplelistExport.Export(dtCopy);
        }

        public bool Import()
        {
            // A list that does not fit the template leaves the current one as it was.
            DataTable dtCurrent = dtSamplelist;
            try
            {
                if (!samplelistImport.Import(out DataTable dtImportedSamplelist)) return false;

                // The template is rebuilt first, so rows missing from the file come back empty and
                // unselected.
                LoadSamplelistTemplate();
                foreach (DataRow dr in dtImportedSamplelist.Rows)
                {
                    // Row index equals position because the template puts position i at row i. A
                    // position above the template's sample count (29 by default) throws, is logged
                    // below and the current list is put back.
                    int position = Convert.ToInt32(dr["position"]);
                    dtSamplelist.Rows[position]["name"] = dr["name"];
                    dtSamplelist.Rows[position]["id"] = dr["id"];
                    dtSamplelist.Rows[position]["cluster"] = dr["cluster"];
                    dtSamplelist.Rows[position]["select"] = true;
                }
                dtSamplelist.Rows[0]["position"] = "R";

                return true;
            }
            catch (Exception ex)
            {
                SessionLogger.LogErrorAndShowMessageBox(ex, "An error occurred while importing samplelist.");
                dtSamplelist = dtCurrent;
            }
            return false;
        }
        #endregion
    }
}
