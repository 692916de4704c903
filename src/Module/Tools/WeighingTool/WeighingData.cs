/*
 * Collects the selections for one weighing-in list: prepASH, sample plate, sample list, method,
 * user and list name. Each is set through its own Select or Edit method, which shows dialogs and
 * keeps the old value when it returns false. Once a sample list is loaded, CreateWeighinglist
 * derives dtWeighinglist from it with empty result columns, and Save hands this object with the
 * peripherals to ExternalWeighinglist. IsInfoComplete and IsWeighinglistComplete let callers check
 * readiness before saving.
 */
using prepDATA20.Forms;
using prepDATA20.Module.Tools.WeighingTool.Source;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace prepDATA20.Module.Tools.WeighingTool
{
    public class WeighingData
    {
        private DatabaseData databaseData;
        private Source.Peripherals peripherals;

        public DataTable dtSamplelist { get; private set; }
        public DataTable dtWeighinglist { get; private set; }

        public string prepAshName { get; set; }


        public string samplelistName { get; private set; }
        public string samplelistId { get; private set; }

        public string methodName { get; private set; }
        public string methodId { get; private set; }

        public string userName { get; private set; }

        public string weighinglistName { get; private set; }

        public string samplePlate { get; private set; }

        public CheckWeigher checkWeigher;

        public bool methodHasTare2 { get; private set; }

        /// <summary>
        /// All names start empty, so IsInfoComplete stays false until each is chosen; both tables
        /// stay null until a sample list is selected.
        /// </summary>
        public WeighingData(DatabaseData databaseData, Source.Peripherals peripherals)
        {
            this.databaseData = databaseData;
            this.peripherals = peripherals;

            checkWeigher = new CheckWeigher();
            prepAshName        = string.Empty;
            samplelistName     = string.Empty;
            samplelistId       = string.Empty;
            methodName         = string.Empty;
            methodId           = string.Empty;
            userName           = string.Empty;
            weighinglistName   = string.Empty;
            samplePlate        = string.Empty;
            methodHasTare2     = false;
        }

        public bool IsInfoComplete()
        {
            // The two ids are not part of this check.
            return new[] { prepAshName, samplelistName, methodName, userName, weighinglistName, samplePlate }.All(s => !string.IsNullOrEmpty(s));
        }

        public bool IsWeighinglistComplete()
        {
            // Needs CreateWeighinglist to have run; only net and tare are required, so tare2 and
            // cw may stay empty, and an empty list counts as complete.
            foreach (DataRow row in dtWeighinglist.Rows)
            {
                if (string.IsNullOrEmpty(row["net"].ToString()) || string.IsNullOrEmpty(row["tare"].ToString()))
                {
                    return false;
                }
            }
            return true;
        }

        public bool CreateWeighinglist()
        {
            // Without a loaded, non-empty sample list nothing changes and false is returned.
            if (dtSamplelist != null && dtSamplelist.Rows.Count > 0)
            {
                DataTable dt = Utility.DtTools.GetCloneWithColumnsOfDataTypeString(dtSamplelist.Copy());

                // Only the first sample row is changed here; the other rows keep their positions.
                dt.Rows[0]["position"] = "R";
                // The result columns start empty and are filled per sample; IsWeighinglistComplete
                // checks net and tare.
                dt.Columns.Add("net", typeof(string));
                dt.Columns.Add("tare", typeof(string));
                dt.Columns.Add("tare2", typeof(string));
                dt.Columns.Add("cw", typeof(string));

                dtWeighinglist = dt;

                return true;
            }
            else { return false; }
        }

        public bool Save()
        {
            try
            {
                // Errors from saving are caught below, logged and shown, and turn into false.
                ExternalWeighinglist externalWeighingList = new ExternalWeighinglist();
                externalWeighingList.Save(this, peripherals);

                string informationText = $"Weighing list has been saved.";
                MessageBox.Show(informationText, "Success", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return true;
                
            }
            catch (Exception ex)
            {
                SessionLogger.LogErrorAndShowMessageBox(ex, "An error occurred while saving the weighing list.");
                return false;
            }
        }

        public bool SelectPrepAsh()
        {
            // Returns true only when a prepASH different from the current one is chosen;
            // reselecting it, cancelling, or a PRODUCTION user all give false.
            bool selected = PrepASH.Select("Select prepASH");
            if (selected)
            {
                // The lists come from and go to the instrument, also after a backup file was open.
                DatabaseManager.IsLocalDatabase = false;
                string prepAshUser = databaseData.GetDtState().AsEnumerable().Select(row => row.Field<string>("user")).FirstOrDefault();
                if (prepAshUser == "PRODUCTION")
                {
                    // Checked before prepAshName is updated, so a blocked instrument leaves the
                    // previous choice in place.
                    string warningText = $"The production user is active on this prepASH.\r\n" +
                                         $"This user is not permitted to create a weighing-in list.";
                    MessageBox.Show(warningText, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    return false;
                }

                string currentPrepAshName = PrepASH.Name;

                if (currentPrepAshName != prepAshName)
                {
                    prepAshName = currentPrepAshName;

                    return true;
                }
            }
            return false;
        }

        public bool SelectSamplePlate(string plate)
        {
            samplePlate = plate;

            // The plate type is also pushed to the prep station peripherals.
            peripherals.prepStation.plate.type = plate;

            return true;
        }

        public object[] GetSamplePlateSelection()
        {
            // The hardware row with id 5 decides the offered plates: "229" offers 12 and 29, "219"
            // offers 19, and anything else, including a missing row, offers 12.
            string hardware = GetDtSystemHardwareinformation().AsEnumerable().Where(row => row.Field<Int64>("id") == 5).Select(row => row.Field<string>("value")).FirstOrDefault();
            if (hardware == "229"){ return new object[] { "12", "29" }; }
            if (hardware == "219") { return new object[] { "19" }; }
            return new object[] { "12" };
        }

        public bool SelectSamplelist()
        {
            SelectSamplelist selectSamplelist = new SelectSamplelist(databaseData);
            // The plate chosen earlier is handed to the sample list dialog.
            string plate = samplePlate;
            if (selectSamplelist.Select(in plate, out DataTable samples, out string sampleListName, out string sampleListId))
            {
                samplelistName = sampleListName;
                samplelistId = sampleListId;
                dtSamplelist = samples;
                return true;
            }
            else return false;
        }

        public bool EditListName(string name)
        {
            try
            {
                // Names are compared exactly against the existing external weighing lists; on a
                // duplicate the earlier name is kept, while an exception clears it.
                if (GetDtExternalweighinglistinformation().AsEnumerable().Any(row => row.Field<string>("name") == name))
                {
                    MessageBox.Show("List Name already exists.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    return false;
                }

                weighinglistName = name;

                return true;
            }
            catch (Exception ex)
            {
                weighinglistName = string.Empty;
                SessionLogger.LogErrorAndShowMessageBox(ex, "An error occurred while verifying if weighing-in list already exists.");
                return false;
            }
        }

        public bool SelectUser(in string actualUserName)
        {
            // A fresh User is built on each call, but its failed-attempt counts are static and
            // carry over.
            User user = new User(databaseData);
            if (user.Select(in actualUserName, out string selectedUserName))
            {
                userName = selectedUserName;
                return true;
            }
            else return false;
        }

        public bool SelectMethod()
        {
            SelectMethod selectMethod = new SelectMethod(databaseData);
            if (selectMethod.Select(out DataTable method, out string currentMethodName, out string currentId, out bool hasTare2))
            {
                methodName = currentMethodName;
                methodId = currentId;
                // The check-weigher is refreshed from the chosen method's table, and SampleData
                // reads it when setting cw.
                checkWeigher.Refresh(in method);
                methodHasTare2 = hasTare2;
                return true;
            }
            else return false;
        }

        public DataTable GetDtExternalweighinglistinformation()
        {
            return databaseData.GetDtExternalweighinglistinformation();
        }

        public DataTable GetDtSystemHardwareinformation()
        {
            return databaseData.GetDtSystemHardwareinformation();
        }
    }
}
