/*
 * Chooses and authenticates the operator for a weighing list. Select runs a fixed chain. A
 * PRODUCTION or SERVICE user in the instrument state is accepted without a dialog; otherwise the
 * user is picked in frmSelectUser and checked for lock, repeated selection, password presence and
 * expiry, then asked for the password. User data comes from per-user tables keyed by numeric field
 * ids, merged once in the constructor into dtUserSelection, which GetTableName later uses to map a
 * display name back to its table. Failed password attempts are counted in a static dictionary, so
 * counts outlive each User instance.
 */
using prepDATA20.Forms;
using prepDATA20.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace prepDATA20.Module.Tools.WeighingTool
{
    public class User
    {
        private DatabaseData databaseData;
        private DataTable dtUserSelection;

        private enum AccessLevel
        {
            ADMINISTRATOR = 0,
            QM = 1,
            STANDARD = 2,
            RESTRICTED = 3
        }

        /// <summary>
        /// Values are the numeric row ids in the user tables; GetStr turns them into the column
        /// names used after the tables are combined.
        /// </summary>
        private enum Id{
            USER_DISPLAYNAME                = 0,
            USER_PASSWORD                   = 1,
            USER_CREATE_USERTYPE            = 2,
            USER_PASSWORD_REQUIRED          = 25,
            USER_PASSWORD_EXPIRATIONTIME    = 17,
            USER_PASSWORD_LOGINATTEMPTS     = 18,
            USER_PASSWORD_LOCAL             = 54,
            USER_LOCKED                     = 55,
            USER_LOGINATTEMPDS              = 56,
            USER_PASSWORD_STARTTIME         = 57,

            /// <summary>
            /// 999 is the id of the extra row GetDtUserSelection adds to carry each user's table
            /// name.
            /// </summary>
            USER_TABLENAME    = 999
        }

        private string GetStr(Id id)
        {
            return ((int)id).ToString();
        }

        /// <summary>
        /// Keyed by "user@prepASH" and shared across all instances; a missing key counts as 1, so 1
        /// means no failed attempt yet.
        /// </summary>
        private static Dictionary<string, int> userAttempts = new Dictionary<string, int>();
        private static int maxAttempts = 3;

        public User(DatabaseData db)
        {
            databaseData = db;
            dtUserSelection = GetDtUserSelection();
        }

        /// <summary>
        /// Returns true when the user is accepted; userName can hold the chosen name even when
        /// false is returned, e.g. for a locked user. If the password dialog is not confirmed, flow
        /// falls through to the final false.
        /// </summary>
        public bool Select(in string actualUserName, out string userName)
        {
            userName = string.Empty;
            try
            {
                if (IsProductionUser(out userName)) { return true; }

                if (IsServiceUser(out userName)) { return true; }

                if (IsUserSelected(out userName) == false) { return false; }

                if (IsUserLocked(userName)) { return false; }

                // Re-selecting the user already in use skips every password check.
                if (userName == actualUserName) { return true; }

                if (IsUserWithPassword(userName) == false)
                {
                    if (IsPasswordRequired())
                    {
                        string warningText = "Accounts has no password. Please either disable the password requirement or set a new password on prepASH.";
                        MessageBox.Show(warningText, "Password Required", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                        return false;
                    }
                    else { return true; }
                }

                if (IsPasswordValid(userName) == false)
                {
                    string warningText = "The account password has expired. Please update password on prepASH.";
                    MessageBox.Show(warningText, "Password Expired", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    return false;
                }

                if (IsPasswortEnteredCorrect(userName))
                {
                    ClearLoginAttempts(userName);

                    return true;
                }
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while verifying the user.");
                MessageBox.Show("User could not be verified", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            return false;
        }

        private bool IsProductionUser(out string userName)
        {
            userName = GetPrepAshUser();

            return userName == "PRODUCTION";
        }

        private bool IsServiceUser(out string userName)
        {
            userName = GetPrepAshUser();

            return userName == "SERVICE";
        }

        private string GetPrepAshUser()
        {
            return databaseData.GetDtState().AsEnumerable().Select(row => row.Field<string>("user")).FirstOrDefault();
        }

        private bool IsUserSelected(out string userName)
        {
            userName = string.Empty;

            frmSelectUser frmSelectUser = new frmSelectUser(this);

            if (frmSelectUser.ShowDialog() == DialogResult.OK)
            {
                userName = frmSelectUser.ReturnValue;

                return true;
            }
            else { return false; }
        }

        public bool GetUserSelection(out DataTable dt)
        {
           // Only display name and user type are kept, i.e. columns "0" and "2", which are then
           // renamed for display.
           dt = dtUserSelection.Copy().DefaultView.ToTable(false, GetStr(Id.USER_DISPLAYNAME), GetStr(Id.USER_CREATE_USERTYPE));

            dt.Columns[GetStr(Id.USER_DISPLAYNAME)].ColumnName = "User";
            dt.Columns[GetStr(Id.USER_CREATE_USERTYPE)].ColumnName = "Type";

            return DtTools.IsNotEmpty(dt);
        }

        private DataTable GetDtUserSelection()
        {
            // The first column of each row names one user table.
            DataTable dtUserTableNames = databaseData.GetDtUserTableNames();
            DataTable dtCombined = null;

            foreach (DataRow dr in dtUserTableNames.Rows)
            {
                string tablename = dr[0].ToString();
                DataTable dtUser = databaseData.GetDtUser(tablename);

                dtUser.Columns.Remove("editable");
                // The added row carries id 999 and the table name, so the table can be found again
                // from the display name.
                dtUser.Rows.Add(999, tablename);


                DataRow accessLevelDr = dtUser.Select("id = " + GetStr(Id.USER_CREATE_USERTYPE)).FirstOrDefault();
                if (
                    accessLevelDr != null &&
                    int.TryParse(accessLevelDr.Field<string>("value"), out int levelId) && Enum.IsDefined(typeof(AccessLevel), levelId)
                    ) {
                    // Replaces the numeric user type with its enum name, e.g. "1" becomes "QM";
                    // numbers outside the enum stay as they are.
                    accessLevelDr["value"] = ((AccessLevel)levelId).ToString();
                }

                DataTable dtUserTransposed = DtTools.Transpose(dtUser);

                if (dtCombined == null)
                {
                    // Clone copies only the schema; the first user's row is imported below like
                    // every later one.
                    dtCombined = dtUserTransposed.Clone();
                }
                else
                {
                    foreach (DataColumn dc in dtUserTransposed.Columns)
                    {
                        if (!dtCombined.Columns.Contains(dc.ColumnName))
                        {
                            // Users with extra field ids widen the combined table; rows imported
                            // earlier get empty cells in the new columns.
                            dtCombined.Columns.Add(dc.ColumnName, dc.DataType);
                        }
                    }
                }

                // Only the first row of the transposed table becomes this user's entry.
                dtCombined.ImportRow(dtUserTransposed.Rows[0]);
            }

            dtCombined.Columns.RemoveAt(0);

            return dtCombined;
        }

        public bool IsUserLocked(string userName)
        {
            // Shows the lock message as a side effect before returning true.
            if (GetFieldValue(userName, Id.USER_LOCKED) == "true") {

                string warningText = "The account has been locked and must be unlocked on prepASH.";
                MessageBox.Show(warningText, "Account Locked", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return true;
            }

            return false;
        }

        public bool IsPasswordCorrect(string userName, string password)
        {
            return GetDecryptedPassword(userName) == password;
        }

        public void HandleInvalidPassword(string userName, out int remainingAttempts)
        {
            // The counter grows before the remaining count is computed: from 1 it becomes 2 and 2
            // attempts remain, and after the third failure the count is 4 and none remain.
            IncreaseLoginAttempts(userName, out remainingAttempts);
            if (remainingAttempts > 0)
            {
                string warningText = $"Incorrect password. You have {remainingAttempts} attempt(s) remaining.";
                MessageBox.Show(warningText, "Incorrect Password", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                string warningText = $"Incorrect password. The user is locked for this session.";
                MessageBox.Show(warningText, "Incorrect Password", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private bool IsUserWithPassword(string userName) 
        {
            // A password counts as set when its decrypted text is not empty.
            return GetDecryptedPassword(userName) != string.Empty; 
        }

        private bool IsPasswordRequired()
        {
            return GetGlobalUserField(Id.USER_PASSWORD_REQUIRED) == "true";
        }

        private bool IsPasswordValid(string userName)
        {
            // The stored start time is read as Unix seconds; the global expiration is either
            // "endless" or a number of days.
            long time = (long)Convert.ToDouble(GetFieldValue(userName, Id.USER_PASSWORD_STARTTIME));
            string passwordExpiration = GetGlobalUserField(Id.USER_PASSWORD_EXPIRATIONTIME);
            if (passwordExpiration == "endless")
            {
                return true;
            }

            // is still valid?
            long days = (long)Convert.ToDouble(passwordExpiration);
            // Example: start 1,000,000 with 30 days stays valid while now is below 1,000,000 +
            // 2,592,000 = 3,592,000.
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds() < (time + (days * 24 * 60 * 60)); 

        }

        private bool IsPasswortEnteredCorrect(string userName)
        {
           frmPassword frmPassword = new frmPassword(userName, this);
            return frmPassword.ShowDialog() == DialogResult.OK; 
        }

        private string GetDecryptedPassword(string userName)
        {
            string encryptedPassword = GetFieldValue(userName, Id.USER_PASSWORD);
            CryptoHandler cryptoHandler = new CryptoHandler();

            return cryptoHandler.DecryptHexString(encryptedPassword);
        }

        private void ClearLoginAttempts(string userName)
        {
            // Resets to 1, the same value a new key starts with.
            SaveLoginAttempts(userName, 1);
        }

        private void IncreaseLoginAttempts(string userName, out int remainingAttempts)
        {
            int currentLoginAttempts = GetUserLoginAttempts(userName);
            currentLoginAttempts += 1;

            SaveLoginAttempts(userName, currentLoginAttempts);

            remainingAttempts = GetRemainingAttempts(userName);
        }

        private void SaveLoginAttempts(string userName, int attempts)
        {
            string userKey = GetUserKey(userName);


            userAttempts[userKey] = attempts;
        }

        public int GetRemainingAttempts(string userName)
        {
            int attemptsTaken = GetUserLoginAttempts(userName);

            // Because counting starts at 1, remaining = 3 − count + 1; count 1 gives 3, count 4
            // gives 0.
            return maxAttempts - attemptsTaken + 1;
        }

        private int GetUserLoginAttempts(string userName)
        {
            string userKey = GetUserKey(userName);

            if (!userAttempts.ContainsKey(userKey))
            {
                userAttempts[userKey] = 1;
            }

            return userAttempts[userKey];
        }

        private string GetUserKey(string userName)
        {
            string prepAshName = PrepASH.Name;
            // Including the prepASH name keeps counts for the same user name on different
            // instruments apart.
            return userName + "@" + prepAshName;
        }

        private string GetFieldValue(string userName, Id id)
        {
            // Resolves the user's table by display name, then returns the value of the row whose
            // id matches, or null when none does.
            return databaseData.GetDtUser(GetTableName(userName)).AsEnumerable().Where(row => row.Field<Int64>("id") == (Int64)Convert.ToDouble(id)).Select(row => row.Field<string>("value")).FirstOrDefault();
        }
        private string GetTableName( string userName)
        {
            return dtUserSelection.AsEnumerable().Where(row => row.Field<string>(GetStr(Id.USER_DISPLAYNAME)) == userName).Select(row => row.Field<string>(GetStr(Id.USER_TABLENAME))).FirstOrDefault();
        }
        private string GetGlobalUserField(Id id)
        {
            // Global settings such as the password requirement and expiration come from the shared
            // table user_global_user.
            return databaseData.GetDtUser("user_global_user").AsEnumerable().Where(row => row.Field<Int64>("id") == (Int64)Convert.ToDouble(id)).Select(row => row.Field<string>("value")).FirstOrDefault();
        }



    }
}
