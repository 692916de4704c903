/*
 * Saves a finished weighing list to the SQLite database as one header record plus one record per
 * weighed row. Save fills a header from the list data, the balance and the program version. It
 * derives an id by hashing that header and inserts the header. It then stamps that id on every row
 * of the weighing table before inserting the rows, so each row links to its header. All SQL is
 * built as text, with each value passed through Quote.
 */
using prepDATA20.Utility;
using System;
using System.Data;
using System.Data.SQLite;
using System.Reflection;

namespace prepDATA20.Module.Tools.WeighingTool
{
    public class ExternalWeighinglist
    {
        public void Save(WeighingData data, Peripherals peripherals)
        {
            Version v = Assembly.GetExecutingAssembly().GetName().Version;
            ExternalWeighinglistInformation information = new ExternalWeighinglistInformation()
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
                prepDataVersion = string.Format("{0}.{1}.{2}", v.Major, v.Minor, v.Build),
                creationDate = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString()
            };
            // Set only after every other field, creationDate included, is filled, since they all
            // feed the hash; identical inputs within the same second give the same id.
            information.externalWeighinglistId = CreateExternalWeighinglistId(information);

            InsertInfo(information);

            // This changes the caller's table, and adding the column throws if the table already
            // has it; SetOrdinal moves it to the first column.
            data.dtWeighinglist.Columns.Add("externalWeighinglistId", typeof(string));
            data.dtWeighinglist.Columns["externalWeighinglistId"].SetOrdinal(0);
            // Needs at least one row, and an empty table throws here; the first row's position is
            // forced to "0".
            data.dtWeighinglist.Rows[0]["position"] = "0";

            foreach (DataRow row in data.dtWeighinglist.Rows)
            {
                row["externalWeighinglistId"] = information.externalWeighinglistId;
                // Every saved row is flagged with checkweigher "1".
                row["checkweigher"] = "1";
            }
            InsertData(data.dtWeighinglist);
        }

        private string CreateExternalWeighinglistId(ExternalWeighinglistInformation info)
        {
            // Fields are joined with no separator before hashing.
            return HashTools.CreateMD5(info.name + info.methodId + info.samplelistId + info.samplePlate
                + info.creationDate + info.author + info.balanceTyp + info.balanceSerialnumber + info.balanceSoftware + info.balanceLastAdjustment
                + info.prepDataVersion);
        }

        private static string Quote(object value)
        {
            // Doubles each single quote so the value stays inside its '...' literal, e.g. it's
            // becomes it''s; null and DBNull become an empty string.
            return Convert.ToString(value).Replace("'", "''");
        }

        private void InsertInfo(ExternalWeighinglistInformation info)
        {
            string queryInsert = string.Format("INSERT INTO externalweighinglistinformation " +
                "(externalWeighinglistId, name, methodId, samplelistId, sampleplate, creationDate, author, balanceTyp, balanceSerialnumber, balanceSoftware, balanceLastAdjustment, prepDataVersion) VALUES " +
                "('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}', '{8}', '{9}', '{10}', '{11}')",
                Quote(info.externalWeighinglistId), Quote(info.name), Quote(info.methodId), Quote(info.samplelistId), Quote(info.samplePlate), Quote(info.creationDate), Quote(info.author), Quote(info.balanceTyp),
                Quote(info.balanceSerialnumber), Quote(info.balanceSoftware), Quote(info.balanceLastAdjustment), Quote(info.prepDataVersion));

            DatabaseManager.ExecuteNonQuery(queryInsert);
        }

        private void InsertData(in DataTable dt)
        {
            // Each row is sent as its own INSERT.
            foreach (DataRow row in dt.Rows)
            {
                string queryInsert = string.Format("INSERT INTO externalweighinglist " +
                    "(externalWeighinglistId, position, name, id, cluster, net, tare, checkweigher) VALUES " +
                    "('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}')",
                    Quote(row["externalWeighinglistId"]), Quote(row["position"]), Quote(row["name"]), Quote(row["id"]), Quote(row["cluster"]), Quote(row["net"]), Quote(row["tare"]), Quote(row["checkweigher"]));
                DatabaseManager.ExecuteNonQuery(queryInsert);
            }
        }
    }
}
