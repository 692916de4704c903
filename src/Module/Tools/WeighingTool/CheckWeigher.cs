/*
 * Loads checkweigher settings from the first row of a method table: whether a checkweigher is
 * present, and then either a nominal weight with a percent tolerance or a min/max weight range.
 * Refresh resets all values first, then fills the numbers and their display strings with a unit
 * suffix.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;

namespace prepDATA20.Module.Tools.WeighingTool
{
	public class CheckWeigher
	{
		public bool IsAvailable { get; set; }
		public bool IsToggleSwitchIsOn { get; set; }
		public bool IsActive { get; set; }
		public bool IsPercent { get; set; }
		public double NomWeight { get; set; }
		public double MinWeight { get; set; }
		public double MaxWeight { get; set; }
		public double MaxPercent { get; set; }
		public string strNomWeight { get; set; }
		public string strMinWeight { get; set; }
		public string strMaxWeight { get; set; }
		public string strMaxPercent { get; set; }

		public CheckWeigher() { Clear(); }

		private void Clear()
		{
			IsAvailable = IsActive = IsPercent = false;
			strNomWeight = strMinWeight = strMaxWeight = strMaxPercent = string.Empty;
			// NaN marks values that the chosen tolerance mode leaves unset; for example, in
			// percent mode MinWeight and MaxWeight stay NaN.
			NomWeight = MinWeight = MaxWeight = MaxPercent = double.NaN;
		}
		
		public void Refresh(in DataTable dtMethod)
		{
			// This read happens before the try, so an empty table throws uncaught and the earlier
			// values stay in place.
			var row = dtMethod.Rows[0];
			Clear();

			try
            {
				// Every value is read as text, with DBNull as "". A missing column throws
				// KeyNotFoundException, which is caught below. Numbers are read with a dot or a
				// comma as decimal separator, whatever the culture.
				var checkWeigherData = row.Table.Columns
					.Cast<DataColumn>()
					.ToDictionary(col => col.ColumnName, col => row[col].ToString());

				// Only the exact text "1" enables a checkweigher; any other value leaves
				// everything cleared.
				IsAvailable = checkWeigherData["checkweigher"] == "1";
				if (IsAvailable)
                {
					IsPercent = checkWeigherData["tolerance"] == "percent";
					if (IsPercent)
                    {
						// For example, "12,5" parses to 12.5, while strNomWeight keeps the
						// original "12,5 g".
						NomWeight = Convert.ToDouble(checkWeigherData["nominalValue"].Replace(',', '.'), CultureInfo.InvariantCulture);
						strNomWeight = checkWeigherData["nominalValue"] + " g";
						
						MaxPercent = Convert.ToDouble(checkWeigherData["percentMax"].Replace(',', '.'), CultureInfo.InvariantCulture);
						strMaxPercent = checkWeigherData["percentMax"] + " %";
					}
					else
                    {
						MinWeight = Convert.ToDouble(checkWeigherData["weighingMin"].Replace(',', '.'), CultureInfo.InvariantCulture);
						MaxWeight = Convert.ToDouble(checkWeigherData["weighingMax"].Replace(',', '.'), CultureInfo.InvariantCulture);

						strMinWeight = checkWeigherData["weighingMin"] + " g";
						strMaxWeight = checkWeigherData["weighingMax"] + " g";
					}
				}
			}
			catch(Exception ex)
            {
				SessionLogger.LogError(ex, "An error occurred while loading the checkweigher.");
				// The cause is only logged, and fields set before the failure keep their new
				// values.
				throw new Exception("Invalid checkweigher data.");
			}
		}
	}
}
