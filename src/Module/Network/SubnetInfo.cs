/*
 * Keeps the subnet selection grid in step with the PC's own IPv4 networks and with a saved
 * subnets.xml in the user's application data folder. Save_Xml writes the grid's raw table to that
 * file. Load_Xml rebuilds the grid in two passes: first it adds the current local subnets, keeping
 * any saved checkbox state, then it adds the saved remote subnets. Local entries are told apart
 * from remote ones only by the LOCAL_PC_NETWORK_TEXT suffix that GetHostSubnetList appends, so
 * saved local networks that the PC no longer has are dropped on the next load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using prepDATA20.Utility;

namespace prepDATA20.Module.Network
{
    internal class SubnetInfo
    {
        /// <summary>
        /// This suffix is part of the stored IP text, and Load_Xml tests for it to tell local rows
        /// from remote ones.
        /// </summary>
        public string LOCAL_PC_NETWORK_TEXT { get; } = " (Local PC's network)";
        public void Save_Xml(DataGridView dgv)
        {
            DataTable dtRawData = dgv.GetDtRaw();
            string path = Path.Combine(Application.UserAppDataPath, "subnets.xml");
            // WriteXml replaces any existing file, so the file always reflects the grid as last
            // saved.
            dtRawData.WriteXml(path);
        }
        public void Load_Xml(DataGridView dgv)
        {
            // Rows are cleared before the try, so a failure part-way leaves only the rows added so
            // far.
            dgv.Rows.Clear();
            try
            {
                DataTable subnetInformation = new DataTable();

                // get host subnet list
                List<string> subnetList = this.GetHostSubnetList();

                // load subnet xml
                string path = Path.Combine(Application.UserAppDataPath, "subnets.xml");
                // If the file is missing or holds no table, the empty table has no rows and all
                // saved-data steps below do nothing.
                if (File.Exists(path))
                {
                    DataSet xmlData = new DataSet();
                    xmlData.ReadXml(path);
                    if (xmlData.Tables.Count > 0)
                    {
                        subnetInformation = xmlData.Tables[0];
                    }
                }

                // delete local subnet entries which are not in the subnetlist
                for (int i = subnetInformation.Rows.Count - 1; i >= 0; i--)
                {
                    string ipAddress = subnetInformation.Rows[i]["colIPAddress"].ToString();
                    if (ipAddress.Contains(LOCAL_PC_NETWORK_TEXT) && !subnetList.Contains(ipAddress))
                    {
                        subnetInformation.Rows.RemoveAt(i);
                    }
                }

                // add local subnets to the downloads subnet dgv
                foreach (string subnetIP in subnetList)
                {
                    // Rows and grid cells are matched by the column names colIPAddress and
                    // colSelect, and the values are added in grid column order: selection first,
                    // then IP.
                    DataRow existingRow = subnetInformation.AsEnumerable()
                                                         .FirstOrDefault(r => r.Field<string>("colIPAddress") == subnetIP);

                    if (existingRow != null)
                    {
                        // subnet already exists -> add as user input
                        dgv.Rows.Add(new object[] {
                            existingRow["colSelect"],
                            existingRow["colIPAddress"]
                        });
                    }
                    else
                    {
                        // new subnet -> select as default value
                        dgv.Rows.Add(new object[] {
                            true,
                            subnetIP
                        });
                    }
                }

                // add further remote subnets
                foreach (DataRow row in subnetInformation.Rows)
                {
                    string ip = row["colIPAddress"].ToString();

                    // Local rows were already placed by the loop above, so only rows without the
                    // suffix are added here, after all local subnets.
                    if (!ip.Contains(LOCAL_PC_NETWORK_TEXT))
                    {
                        dgv.Rows.Add(new object[] {
                            row["colSelect"],
                            row["colIPAddress"]
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while loading subnet xml file.");
            }
        }
        public List<string> GetHostSubnetList()
        {
            HashSet<string> subnets = new HashSet<string>();

            foreach (IPAddress addr in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (addr.AddressFamily != AddressFamily.InterNetwork)
                    continue; // Skip non-IPv4 addresses

                string[] parts = addr.ToString().Split('.');
                if (parts.Length != 4)
                    continue;

                string subnet = $"{parts[0]}.{parts[1]}.{parts[2]}.0/24{LOCAL_PC_NETWORK_TEXT}";
                subnets.Add(subnet);
            }

            return subnets.ToList();
        }
    }
}
