/*
 * Saves a finished weighing list to the database in two tables: one header row of list and balance
 * metadata, and one row per weighed position. Save builds the header from WeighingData and the
 * balance, derives an MD5 identifier from the concatenated header values, and inserts the header.
 * It then copies the list table, stamps every row with that identifier, rewrites the first
 * position and the checkweigher mark, and inserts the rows one by one. All SQL is built as
 * strings, with single quotes doubled.
 */
using System;
using System.Data;
using System.Reflection;
using prepDATA20.Utility;

namespace prepDATA20.Module.Tools.WeighingTool.Source
{
    /// <summary>
    /// Header record for one saved list. Every field is a string, including the Unix-seconds
    /// creation time and the formatted program version, so the fields can be concatenated for the
    /// identifier and quoted straight into SQL.
    /// </summary>
    public class ExternalWeighinglistInformation
    {
        public string externalWeighinglistId { get; set; }
        public string name { get; set; }
        public string methodId { get; set; }
        public string samplelistId { get; set; }
        public string samplePlate { get; set; }
        public string creationDate { get; set; }
        public string author { get; set; }
        public string balanceTyp { get; set; }
        public string balanceSerialnumber { get; set; }
        public string balanceSoftware { get; set; }
        public string balanceLastAdjustment { get; set; }
        public string prepDataVersion { get; set; }
    }

    public class ExternalWeighinglist
    {
        public void Save(WeighingData data, Peripherals peripherals)
        {
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            var info = new ExternalWeighinglistInformation
            {
                name = data.weighinglistName,
                methodId = data.methodId,
                samplelistId = data.samplelistId,
                samplePlate = data.samplePlate,
                author = data.userName,
                balanceTyp = peripherals.balance.GetModel(),
                balanceSerialnumber = peripherals.balance.GetSerialNumber(),
                balanceSoftware = peripherals.balance.GetFirmwareVersion(),
                balanceLastAdjustment = peripherals.balance.lastAdjustment.ToString(),
                prepDataVersion = $"{version.Major}.{version.Minor}.{version.Build}",
                creationDate = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(),
            };
            // This runs after every other field is set, because all of them feed the hash. Since
            // creationDate has one-second resolution, two saves of identical data within the same
            // second get the same identifier.
            info.externalWeighinglistId = CreateExternalWeighinglistId(info);
            InsertInfo(info);

            // Works on a copy, so the added column and the rewritten values do not change the
            // caller's table.
            DataTable dtWeighinglist = data.dtWeighinglist.Copy();
            if (!dtWeighinglist.Columns.Contains("externalWeighinglistId"))
            {
                dtWeighinglist.Columns.Add("externalWeighinglistId", typeof(string));
            }
            dtWeighinglist.Columns["externalWeighinglistId"].SetOrdinal(0);

            // The first row's position is forced to "0"; this throws if the list has no rows.
            dtWeighinglist.Rows[0]["position"] = "0";
            foreach (DataRow dataRow in dtWeighinglist.Rows)
            {
                dataRow["externalWeighinglistId"] = info.externalWeighinglistId;
                // A cell holding exactly "✘" becomes "1"; anything else, including an empty or
                // DBNull cell, becomes "0".
                dataRow["cw"] = dataRow["cw"].ToString() == "✘" ? "1" : "0";
            }

            InsertData(in dtWeighinglist);
        }

        private string CreateExternalWeighinglistId(ExternalWeighinglistInformation info)
        {
            // Concatenates the eleven header fields with no separator and hashes the result; a
            // null field adds nothing to the string.
            return HashTools.CreateMD5(
                info.name + 
                info.methodId + 
                info.samplelistId + 
                info.samplePlate + 
                info.creationDate + 
                info.author + 
                info.balanceTyp +
                info.balanceSerialnumber +
                info.balanceSoftware +
                info.balanceLastAdjustment +
                info.prepDataVersion);
        }

        private void InsertInfo(ExternalWeighinglistInformation info)
        {
            // Every value is quoted after Escape. A null value makes Escape return null, which
            // interpolates as empty, so the column gets '' rather than NULL.
            string queryString = $"INSERT INTO externalweighinglistinformation " +
                $"(externalWeighinglistId, name, methodId, samplelistId, sampleplate, creationDate, author, " +
                $"balanceTyp, balanceSerialnumber, balanceSoftware, balanceLastAdjustment, prepDataVersion) " +
                $"VALUES ('{Escape(info.externalWeighinglistId)}', '{Escape(info.name)}', '{Escape(info.methodId)}', '{Escape(info.samplelistId)}', '{Escape(info.samplePlate)}', '{Escape(info.creationDate)}', '{Escape(info.author)}', " +
                $"'{Escape(info.balanceTyp)}', '{Escape(info.balanceSerialnumber)}', '{Escape(info.balanceSoftware)}', '{Escape(info.balanceLastAdjustment)}', '{Escape(info.prepDataVersion)}')";

            DatabaseManager.ExecuteNonQuery(queryString);
        }

        /// <summary>
        /// Doubles single quotes, which is how SQL embeds a quote in a literal, so O'Neil becomes
        /// O''Neil; null stays null.
        /// </summary>
        private string Escape(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Issues one INSERT per row in table order, each through its own ExecuteNonQuery call; the
        /// cw column is written to checkweigher.
        /// </summary>
        private void InsertData(in DataTable dt)
        {
            foreach (DataRow row in dt.Rows)
            {
                string queryString = $"\r\n" +
                $"                    INSERT INTO externalweighinglist (externalWeighinglistId, position, name, id, cluster, net, tare, tare2, checkweigher) " +
                $"VALUES ({ToSqlValue(row["externalWeighinglistId"])}, {ToSqlValue(row["position"])}, {ToSqlValue(row["name"])}, {ToSqlValue(row["id"])}, {ToSqlValue(row["cluster"])}, {ToSqlValue(row["net"])}, {ToSqlValue(row["tare"])}, {ToSqlValue(row["tare2"])}, {ToSqlValue(row["cw"])})";
                DatabaseManager.ExecuteNonQuery(queryString);
            }
        }

        /// <summary>
        /// Unlike Escape, this returns the bare keyword NULL for null, DBNull or whitespace-only
        /// values. Other values are trimmed, their quotes doubled, and wrapped in quotes, so " 12.5
        /// " becomes '12.5'.
        /// </summary>
        private string ToSqlValue(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return "NULL";
            }
            string text = value.ToString().Trim();
            if (string.IsNullOrEmpty(text))
            {
                return "NULL";
            }
            return "'" + text.Replace("'", "''") + "'";
        }
    }
}
