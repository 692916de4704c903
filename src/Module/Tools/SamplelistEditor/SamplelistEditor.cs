/*
 * Builds an empty sample list table, and hands export and import calls to a SamplelistExport and a
 * SamplelistImport that share the same DatabaseData reference. CreateDtSamplelistTemplate yields a
 * reference row at position 0, then one row per sample. The other public methods only forward
 * their arguments and return the helper's result.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace prepDATA20.Module.Tools.SamplelistEditor
{
    internal class SamplelistEditor
    {
        private SamplelistExport samplelistExport;
        private SamplelistImport samplelistImport;
        public SamplelistEditor(ref DatabaseData refDatabaseData)
        {
            samplelistExport = new SamplelistExport(ref refDatabaseData);
            samplelistImport = new SamplelistImport(ref refDatabaseData);
        }
        public bool CreateDtSamplelistTemplate(in int sampleCount, out DataTable dt)
        {   
            dt = new DataTable();
            try
            {
                dt.Columns.Add("samplelistId", typeof(string));
                dt.Columns.Add("position", typeof(string));
                dt.Columns.Add("name", typeof(string));
                dt.Columns.Add("id", typeof(string));
                dt.Columns.Add("cluster", typeof(string));

                // The reference row comes first at position "0", so samples take positions 1 to
                // sampleCount; sampleCount 3 gives four rows: Reference, Sample 1, Sample 2,
                // Sample 3.
                dt.Rows.Add("", "0", "Reference", "-", "-");

                // For sampleCount 0 or below the loop does not run and only the reference row
                // remains.
                for (int i = 1; i <= sampleCount; i++)
                {
                    dt.Rows.Add("", i, $"Sample {i}", "-", "-");
                }

                return true; 
            }
            catch (Exception ex)
            {
                // On an exception the message is shown and false is returned, with dt keeping
                // whatever columns and rows were added before it.
                MessageBox.Show(ex.Message.ToString());
            }
            return false;
        }
        public bool ExportToDrive(in DataTable dt, in string name, in string author)
        {
            return samplelistExport.ExportToDrive(in dt, in name, in author);
        }
        public bool ExportToPrepASH(in DataTable dt, in string name, in string author)
        {
            return samplelistExport.ExportToPrepASH(in dt, in name, in author);
        }
        public bool ImportFromDrive(out DataTable dt, out string name, out string author)
        {
            return samplelistImport.ImportFromDrive(out dt, out name, out author);
        }
        public bool ImportFromPrepASH(out DataTable dt, out string name, out string author)
        {
            return samplelistImport.ImportFromPrepASH(out dt, out name, out author);
        }
    }

}
