using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DevExpress.XtraCharts;
using prepDATA20.Module;

namespace prepDATA20.Utility
{
    /// <summary>
    /// DataTable helpers shared by the modules. The in-place converters replace a column by one of
    /// the new type at the same ordinal, so column order and names stay as they were.
    /// </summary>
    internal static class DtTools
    {
        /// <summary>
        /// Columns that the instrument stores as Unix seconds.
        /// </summary>
        private static readonly string[] unixSecondsColumns = { "startDate", "endDate", "creationDate", "start", "stop", "tempAdjustTime", "balanceAdjustTime", "balanceLastAdjustment" };

        public static bool IsNullOrEmpty(this DataTable dt) => dt == null || dt.Rows.Count == 0;

        public static bool IsNotEmpty(this DataTable dt) => !IsNullOrEmpty(dt);

        public static DataTable SetTableName(this DataTable dt, string tableName)
        {
            dt.TableName = tableName;
            return dt;
        }

        /// <summary>
        /// The value of the first row, or the default of T when the table, the row, the column or
        /// the value is missing.
        /// </summary>
        public static T GetFieldValue<T>(this DataTable dt, string columnName)
        {
            if (IsNullOrEmpty(dt) || !dt.Columns.Contains(columnName) || dt.Rows[0].IsNull(columnName))
                return default;
            object value = dt.Rows[0][columnName];
            return value is T t ? t : (T)Convert.ChangeType(value, typeof(T));
        }

        public static DataTable GetCloneWithColumnsOfDataTypeString(this DataTable dt) => GetCloneWithColumnsOfDataTypeString(in dt);

        /// <summary>
        /// Same columns and rows, every column typed string. DBNull stays DBNull.
        /// </summary>
        public static DataTable GetCloneWithColumnsOfDataTypeString(in DataTable dt)
        {
            DataTable clone = dt.Clone();
            foreach (DataColumn column in clone.Columns)
                column.DataType = typeof(string);
            foreach (DataRow row in dt.Rows)
                clone.Rows.Add(row.ItemArray.Select(v => v == DBNull.Value ? v : v.ToString()).ToArray());
            return clone;
        }

        public static void AddColumnsIfNotExist(this DataTable dt, string[] columnNames)
        {
            foreach (string name in columnNames.Where(name => !dt.Columns.Contains(name)))
                dt.Columns.Add(name, typeof(string));
        }

        /// <summary>
        /// Columns become rows: the first column keeps the name of the source's first column and
        /// holds the other column names, and each source row becomes a column named by its first
        /// cell. All values are text.
        /// </summary>
        public static DataTable Transpose(this DataTable dt)
        {
            DataTable result = new DataTable(dt.TableName);
            result.Columns.Add(dt.Columns[0].ColumnName, typeof(string));
            foreach (DataRow row in dt.Rows)
                result.Columns.Add(UniqueName(result, row[0].ToString()), typeof(string));

            for (int c = 1; c < dt.Columns.Count; c++)
                result.Rows.Add(new object[] { dt.Columns[c].ColumnName }.Concat(dt.Rows.Cast<DataRow>().Select(row => row[c].ToString())).ToArray());

            return result;
        }

        /// <summary>
        /// The first row's values become the column names, and the row is removed.
        /// </summary>
        public static void SetFirstRowAsHeader(DataTable dt)
        {
            object[] names = dt.Rows[0].ItemArray;
            foreach (DataColumn column in dt.Columns)
                column.ColumnName = Guid.NewGuid().ToString();
            for (int i = 0; i < dt.Columns.Count; i++)
                dt.Columns[i].ColumnName = UniqueName(dt, names[i].ToString());
            dt.Rows.RemoveAt(0);
        }

        /// <summary>
        /// Appends the rows of other by position; columns missing in dt are added.
        /// </summary>
        public static void AppendRowsByColumnIndex(this DataTable dt, DataTable other)
        {
            if (other == null)
                return;
            while (dt.Columns.Count < other.Columns.Count)
                dt.Columns.Add(UniqueName(dt, other.Columns[dt.Columns.Count].ColumnName), typeof(string));
            foreach (DataRow row in other.Rows)
                dt.Rows.Add(row.ItemArray.Take(dt.Columns.Count).Select(v => v == DBNull.Value ? v : v.ToString()).ToArray());
        }

        /// <summary>
        /// A row whose cells hold several lines becomes one row per line; single-line cells are
        /// written in the first of these rows only.
        /// </summary>
        public static DataTable SplitMultilineCells(this DataTable dt)
        {
            DataTable result = GetCloneWithColumnsOfDataTypeString(dt).Clone();
            foreach (DataRow row in dt.Rows)
            {
                string[][] lines = row.ItemArray.Select(v => v.ToString().Split(new[] { "\r\n", "\n" }, StringSplitOptions.None)).ToArray();
                int count = lines.Max(l => l.Length);
                for (int i = 0; i < count; i++)
                    result.Rows.Add(lines.Select(l => (object)(i < l.Length ? l[i] : "")).ToArray());
            }
            return result;
        }

        public static void ReplaceValueInColumn(DataTable dt, string columnName, string oldValue, string newValue)
        {
            if (!dt.Columns.Contains(columnName))
                return;
            foreach (DataRow row in dt.Rows)
                if (row[columnName].ToString() == oldValue)
                    row[columnName] = newValue;
        }

        /// <summary>
        /// The instrument writes formulas in either case ("(i-w2)/i*100"); Result evaluates the
        /// upper-case symbols I, C, D, V, A, X and W1..W15.
        /// </summary>
        public static void Convert_ResultCalculationFormula(DataTable dt)
        {
            if (!dt.Columns.Contains("resultCalculation"))
                return;
            foreach (DataRow row in dt.Rows)
                if (!row.IsNull("resultCalculation"))
                    row["resultCalculation"] = row["resultCalculation"].ToString().Trim().ToUpperInvariant();
        }

        /// <summary>
        /// measurementTime (whole seconds) becomes a TimeSpan column.
        /// </summary>
        public static void Convert_Seconds_To_TimeSpan(ref DataTable dt)
        {
            ReplaceColumn(dt, "measurementTime", typeof(TimeSpan), v => TimeSpan.FromSeconds(Convert.ToDouble(v)));
        }

        public static DateTime Convert_UnixSeconds_To_LocalDateTime(this object unixSeconds)
        {
            return DateTimeOffset.FromUnixTimeSeconds(Convert.ToInt64(unixSeconds)).LocalDateTime;
        }

        /// <summary>
        /// Numeric columns named as the instrument's Unix-second columns become DateTime columns
        /// in local time; the instrument's daylightSavingTime flag that travels with them is
        /// taken out, as the local time holds it. Text columns and a null table are left alone.
        /// keepOriginal keeps a converted column at its original place; otherwise it moves to the
        /// end of the table.
        /// </summary>
        public static void Convert_UnixSeconds_To_LocalDateTime(ref DataTable dt, bool keepOriginal = false)
        {
            if (dt == null)
                return;
            foreach (string name in unixSecondsColumns)
            {
                if (dt.Columns.Contains(name) && dt.Columns[name].DataType != typeof(string) && dt.Columns[name].DataType != typeof(DateTime))
                {
                    ReplaceColumn(dt, name, typeof(DateTime), v => v.Convert_UnixSeconds_To_LocalDateTime());
                    if (!keepOriginal)
                        dt.Columns[name].SetOrdinal(dt.Columns.Count - 1);
                    if (dt.Columns.Contains("daylightSavingTime"))
                        dt.Columns.Remove("daylightSavingTime");
                }
            }
        }

        /// <summary>
        /// Removes the inner points of runs of equal values in the column, so a chart draws the
        /// same line with fewer points.
        /// </summary>
        public static void RemoveOversampling(DataTable dt, string columnName)
        {
            if (!dt.Columns.Contains(columnName))
                return;
            for (int i = dt.Rows.Count - 2; i >= 1; i--)
                if (Equals(dt.Rows[i][columnName], dt.Rows[i - 1][columnName]) && Equals(dt.Rows[i][columnName], dt.Rows[i + 1][columnName]))
                    dt.Rows.RemoveAt(i);
        }

        /// <summary>
        /// Keeps the rows whose position ("R" for the reference) has its weight series ticked in
        /// the chart legend. Rows without a series stay.
        /// </summary>
        public static void FilterRows_CheckedInLegend(in SeriesCollection seriesCollection, in DataTable dt)
        {
            if (!dt.Columns.Contains("position"))
                return;
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
                if (!IsCheckedInLegend(seriesCollection, dt.Rows[i]["position"].ToString()))
                    dt.Rows.RemoveAt(i);
        }

        /// <summary>
        /// Whether the weight series of the position ("R" for the reference) is ticked in the
        /// legend; a position without a series counts as ticked.
        /// </summary>
        public static bool IsCheckedInLegend(SeriesCollection seriesCollection, string position)
        {
            Series series = seriesCollection[position == "R" ? Graph.Reference : string.Format(Graph.Position, position)];
            return series == null || series.CheckedInLegend;
        }

        private static void ReplaceColumn(DataTable dt, string name, Type type, Func<object, object> convert)
        {
            if (!dt.Columns.Contains(name))
                return;
            DataColumn old = dt.Columns[name];
            DataColumn column = new DataColumn(Guid.NewGuid().ToString(), type);
            dt.Columns.Add(column);
            column.SetOrdinal(old.Ordinal);
            foreach (DataRow row in dt.Rows)
                row[column] = row.IsNull(old) ? DBNull.Value : convert(row[old]);
            dt.Columns.Remove(old);
            column.ColumnName = name;
        }

        private static string UniqueName(DataTable dt, string name)
        {
            string unique = name;
            while (dt.Columns.Contains(unique))
                unique += " ";
            return unique;
        }
    }
}
