/*
 * Builds a one-row summary of the current measurement and binds it to a grid. For live data it
 * adds update time, cover position, analysis state and temperature. Refresh stores the DataManager
 * in a static field that every helper reads, so it must run before Get_DataTable or any helper.
 * Each Add step appends a column and writes only row 0, relying on the table holding exactly one
 * row.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Linq;
using prepDATA20.Utility;
using prepDATA20.Properties;
using System.Drawing;
using System.Collections.Generic;
using System.Collections;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace prepDATA20.Module
{
  static class DataInfo
  {
    private static DataManager dataManager;
    private static DataTable dtDgvDataInfo;

    /// <summary>
    /// Bits combine. For example, a stored 0x8 | 0x800 reads as "running, analysis": low bits give
    /// the phase, the middle bits the colour, the upper bits what the state concerns.
    /// </summary>
    [Flags]
    private enum AnalysisState
    {
      //LOW_LEVEL --------------------------------------------
      IDLE = 0x1,
      PREPARE = 0x2,
      WEIGHING = 0x4,
      RUNNING = 0x8,
      COOLING = 0x10,
      END = 0x20,

      //HIGH_LEVEL-------------------------------------------- >= 0x40 and <= 0x100

      // --------- Appearance ---------
      BLOCKED = 0x40, //blue
      WARNING = 0x80, //yellow
      ERROR = 0x100, //red

      // --------- Context ---------
      FATAL = 0x200,
      GLOW = 0x400,
      ANALYSIS = 0x800,
      TEMPERATURE = 0x1000
    };


    /// <summary>
    /// Row index -1 is the header, so only a button in a real row opens data selection. The ref
    /// parameter is used here, not the static field.
    /// </summary>
    public static void CellContentClick(ref DataManager dataManager, object sender, DataGridViewCellEventArgs e)
    {
      var senderGrid = (DataGridView)sender;
      if (senderGrid.Columns[e.ColumnIndex] is DataGridViewButtonColumn && e.RowIndex >= 0)
      {
        dataManager.SelectData();
      }
    }


    /// <summary>
    /// The copy keeps callers from changing the bound table. This call needs Refresh to have built
    /// the table first.
    /// </summary>
    public static DataTable Get_DataTable()
    {
      return dtDgvDataInfo.Copy();
    }

    public static void Refresh(ref DataGridView dgv, ref DataManager dm)
    {
      try
      {
        dataManager = dm;
        // The leading column is added only while the grid has none, so later refreshes keep
        // whichever kind, image or button, was created first.
        if (dgv.ColumnCount == 0)
        {
          if (dataManager.IsLiveWatchData())
          {
            var column = new DataGridViewImageColumn();
            dgv.Columns.Add(column);
            column.Image = Resources.live_icon1;
          }
          else
          {
            var column = new DataGridViewButtonColumn();
            dgv.Columns.Add(column);
            column.Text = "Change";
            column.UseColumnTextForButtonValue = true;
          }
        }
        dtDgvDataInfo = GetDtDgvDataInfo();
        dgv.DataSource = dtDgvDataInfo;

        if (dgv.Columns["source"] != null)
          dgv.Columns["source"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

        // Styling runs after binding because the Source and State columns only exist once the
        // table is bound.
        dgv.RowTemplate.DefaultCellStyle.Padding = new Padding(5, 1, 0, 1);
        dgv.ColumnHeadersDefaultCellStyle.Font = new Font(dgv.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold);
        dgv.NotSortable();

        if (dgv.Columns["State"] != null)
          dgv.Columns["State"].MinimumWidth = 200;
      }
      catch (Exception ex)
      {
        // Failures are logged, not rethrown, so the grid may keep its earlier content.
        SessionLogger.LogError(ex, "An error occurred while refreshing the datainfo datatable.");
      }
    }


    private static DataTable GetDtDgvDataInfo()
    {
      DataTable dt = new DataTable();
      // Without a measurement id the table gets one empty row and no columns, so Source can still
      // be written to row 0.
      if (Get_MeasurmentId() == null)
        dt.Rows.Add();
      else
        dt = Get_DtDgvDataInfo();

      if (dt.IsNotEmpty())
      {
        AddSourceInfo(ref dt, Get_SourceName());

        if (dataManager.IsLiveWatchData())
        {
          AddUpdateTime(ref dt);
          AddCoverState(ref dt);
          AddAnalysisState(ref dt);
          AddCurrentTemperature(ref dt);
        }
      }

      dt.TableName = "dtDgvDataInfo";

      return dt;
    }

    private static void AddSourceInfo(ref DataTable dt, String sourceName)
    {
      dt.Columns.Add(new DataColumn("Source", typeof(String)));
      dt.Rows[0]["Source"] = sourceName;
    }


    private static DataTable Get_DtDgvDataInfo()
    {
      DataTable dt = Get_DtDataInfo();
      if (dt.Columns.Count > 0)
      {
        // These names must match the columns kept by Get_DtDataInfo.
        dt.Columns["measurementName"].ColumnName = "Analysis";
        dt.Columns["startDate"].ColumnName = "Start";
        dt.Columns["endDate"].ColumnName = "End";
        dt.Columns["user"].ColumnName = "User";
      }
      dt.TableName = "dtDgvDataInfo";
      return dt;
    }

    private static void AddUpdateTime(ref DataTable dt)
    {
      dt.Columns.Add(new DataColumn("Last Update", typeof(String)));
      dt.Rows[0]["Last Update"] = DateTime.Now.ToString();
    }

    private static void AddCoverState(ref DataTable dt)
    {
      dt.Columns.Add(new DataColumn("Cover", typeof(String)));
      dt.Rows[0]["Cover"] = Get_CoverState();
    }

    private static void AddAnalysisState(ref DataTable dt)
    {
      dt.Columns.Add(new DataColumn("State", typeof(String)));
      string currentAnalysisState = Get_AnalysisState();
      dt.Rows[0]["State"] = currentAnalysisState;

      // The text is exactly "end" only when END is the sole flag. END | WARNING reads "end,
      // warning", so the End column is dropped.
      if (currentAnalysisState != "end")
      {
        if (dt.Columns.Contains("End"))
        {
          dt.Columns.Remove("End");
        }
      }
    }

    private static void AddCurrentTemperature(ref DataTable dt)
    {
      dt.Columns.Add(new DataColumn("Temperature", typeof(String)));
      // With no state row this shows "- °C".
      dt.Rows[0]["Temperature"] = Get_Temperature() + " °C";
    }


    private static string Get_MeasurmentId()
    {
      return dataManager.Get_MeasurmentId();
    }

    private static string Get_SourceName()
    {
      return dataManager.Get_SourceName();
    }

    private static DataTable Get_DtDataInfo()
    {
      DataTable dt = dataManager
          .GetDtMeasurementinformation()
          .DefaultView.ToTable(false, "measurementName", "startDate", "endDate", "user", "daylightSavingTime");
      DtTools.Convert_UnixSeconds_To_LocalDateTime(ref dt, true);
      return dt;
    }

    private static String Get_Temperature()
    {
      var dt = dataManager.GetDtState();

      if (!(dt?.Rows.Count > 0))
        return "-";

      return dt.Rows[0]["temperature"].ToString();
    }

    private static string Get_CoverState()
    {
      var dt = dataManager.GetDtState();
      // The unboxing cast needs the cell to hold a long. Having no state row gives -1, and so
      // "undefined".
      var cover = dt?.Rows.Count > 0 ? (long)dt.Rows[0]["coverState"] : -1;
      switch (cover)
      {
        case 0:
          return "closed";
        case 1:
          return "middle";
        case 2:
          return "open";
        default:
          return "undefined";
      }
    }

    private static String Get_AnalysisState()
    {
      var dt = dataManager.GetDtState();
      AnalysisState currentState = (AnalysisState)(dt?.Rows.Count > 0 ? (long)dt.Rows[0]["analysisState"] : 0);
      if (currentState == 0) return "no state";

      // Enum.GetValues yields flags in ascending value order, so names come out low bits first.
      // Bits not defined in AnalysisState are dropped.
      IEnumerable<string> states = Enum.GetValues(typeof(AnalysisState)).Cast<AnalysisState>()
        .Where(state => (currentState & state) == state)
        .Select(state => state.ToString());

      return string.Join(", ", states).ToLower();
    }






  }
}
