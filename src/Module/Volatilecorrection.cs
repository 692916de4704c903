/*
 * Shows volatile correction points in a read-only grid and computes a correction factor for a
 * measured volatile value. Refresh stores the DataManager and grid in static fields, which
 * GetDtReport and GetDtExcel read later. The grid is filled only if it is named
 * dgvVolatilecorrection. Coefficients drops unusable points, sorts the rest by measured volatile,
 * and linearly interpolates the ratio of reference to measured between the two points around the
 * input. Beyond the first and last point the ratio is held constant.
 */
using System;
using System.Data;
using System.Windows.Forms;
using prepDATA20.Utility;
using System.Drawing;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace prepDATA20.Module
{
  static class Volatilecorrection
  {
    private static DataManager dataManager;
    private static DataGridView dgv;


    public static DataTable GetDtReport()
    {
        return dgv.GetDtReport();
    }

    public static DataTable GetDtExcel()
    {
        return dgv.GetDtExcel();
    }

    public static void Refresh(DataManager dm, DataGridView dataGridView)
    {
      dataManager = dm;
      dgv = dataGridView;
      try
      {
        // A grid with another name is still stored for GetDtReport and GetDtExcel, but is left
        // unfilled.
        if (dataGridView.Name == "dgvVolatilecorrection")
        {
          SetupColumns();
          FillData();
          ApplyStyle();
        }
      }
      catch (Exception ex)
      {
        SessionLogger.LogError(ex, "An error occurred while refreshing the volatilecorrection dgv.");
      }
    }

    private static void SetupColumns()
    {
      // Columns are created once, and later refreshes only reload rows.
      if (dgv.Columns.Count == 0)
      {
        dgv.Columns.AddRange(new DataGridViewColumn[]
        {
          new DataGridViewTextBoxColumn { Name = "referenceName", HeaderText = "Reference Name", MinimumWidth = 150 },
          new DataGridViewTextBoxColumn { Name = "referenceVolatile", HeaderText = "Reference Volatile [%]" },
          new DataGridViewTextBoxColumn { Name = "measuredVolatile", HeaderText = "Measured Volatile [%]" },
        });
      }
    }

    private static void FillData()
    {
      dgv.FillData(Get_DtDgv());
    }

    private static DataTable Get_DtDgv()
    {
      DataTable dtDVolatilecorrection = dataManager.GetDtVolatilecorrection();

      // methodId is removed from the table the DataManager returned before it is shown.
      if (dtDVolatilecorrection != null && dtDVolatilecorrection.Columns.Contains("methodId"))
      {
        dtDVolatilecorrection.Columns.Remove("methodId");
      }
      return dtDVolatilecorrection;
    }


    private static void ApplyStyle()
    {
      dgv.ColumnHeadersDefaultCellStyle.Font = new Font(dgv.Font, FontStyle.Bold);
      dgv.NotSortable();

      DataGridViewCellStyle headerStyle = new DataGridViewCellStyle
      {
        Font = new Font(dgv.Font, FontStyle.Bold),
        WrapMode = DataGridViewTriState.False,
      };
      foreach (DataGridViewColumn column in dgv.Columns)
      {
        column.HeaderCell.Style.ApplyStyle(headerStyle);
        column.ReadOnly = true;
        column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        column.Resizable = DataGridViewTriState.True;
      }
    }




    /// <summary>
    /// The result is NaN when no usable point remains or a division would be by zero.
    /// </summary>
    public static double CalculateCoefficients(DataManager dm, double dryVolatilePctNotCorrected)
    {
      return Coefficients.Calculate(dm, dryVolatilePctNotCorrected);
    }





    private static class Coefficients
    {
      public static double Calculate(DataManager dm, double measureVolatile)
      {
        var volatilecorrection = dm.GetDtVolatilecorrection();

        if (volatilecorrection.Rows.Count == 0)
          return double.NaN;

        volatilecorrection = RemoveCorruptRows(volatilecorrection);

        // This is checked again after cleaning because CopyToDataTable throws on an empty
        // sequence.
        if (volatilecorrection.Rows.Count == 0)
          return double.NaN;

        var sorted = volatilecorrection.AsEnumerable()
            .OrderBy(row => row.Field<double>("measuredVolatile"))
            .CopyToDataTable();

        DataRow lower = null, upper = null;
        int count = sorted.Rows.Count;

        double firstMeasured = GetMeasuredVolatile(sorted.Rows[0]);
        double lastMeasured = GetMeasuredVolatile(sorted.Rows[count - 1]);

        // Handle out-of-bound values by clamping to edges
        if (measureVolatile <= firstMeasured)
        {
          // Example with points (measured 10, reference 11) and (20, 21): any input up to 10 uses
          // 1.1, and any input from 20 up uses 1.05.
          lower = upper = sorted.Rows[0];
        }
        else if (measureVolatile >= lastMeasured)
        {
          lower = upper = sorted.Rows[count - 1];
        }
        else
        {
          // Here the input lies strictly between the first and last value, so some adjacent pair
          // brackets it. An exact hit uses that single point.
          for (int i = 0; i < count - 1; i++)
          {
            double m1 = GetMeasuredVolatile(sorted.Rows[i]);
            double m2 = GetMeasuredVolatile(sorted.Rows[i + 1]);

            if (m1 <= measureVolatile && m2 >= measureVolatile)
            {
              if (m1 == measureVolatile)
              {
                lower = upper = sorted.Rows[i];
                break;
              }
              else if (m2 == measureVolatile)
              {
                lower = upper = sorted.Rows[i + 1];
                break;
              }
              else
              {
                lower = sorted.Rows[i];
                upper = sorted.Rows[i + 1];
                break;
              }
            }
          }
        }

        if (lower == null || upper == null)
          return double.NaN;

        double result;

        // When both bounds are the same row, the factor is its reference over measured, e.g. 11 /
        // 10 = 1.1.
        if (lower["referenceName"] == upper["referenceName"])
        {
          if (GetMeasuredVolatile(lower) == 0)
            return double.NaN;

          result = GetReferenceVolatile(lower) / GetMeasuredVolatile(lower);
        }
        else
        {
          double a = measureVolatile;
          double f1 = GetReferenceVolatile(lower);
          double f2 = GetReferenceVolatile(upper);
          double q1 = GetMeasuredVolatile(lower);
          double q2 = GetMeasuredVolatile(upper);

          if (q1 == 0 || q2 == 0 || (q2 - q1) == 0)
            return double.NaN;

          // For input 15 between the example points: 1.1 + (5 / 10) * (1.05 - 1.1) = 1.075.
          result = (f1 / q1) + ((a - q1) / (q2 - q1)) * ((f2 / q2) - (f1 / q1));
        }

        return result;
      }

      private static double GetMeasuredVolatile(DataRow row)
      {
        return Convert.ToDouble(row["measuredVolatile"]);
      }

      private static double GetReferenceVolatile(DataRow row)
      {
        return Convert.ToDouble(row["referenceVolatile"]);
      }


      private static DataTable RemoveCorruptRows(DataTable dt)
      {
        // Select() returns a snapshot array, so rows can be deleted while looping. The casts
        // require double columns.
        foreach (DataRow row in dt.Select())
        {
          if (row.IsNull("referenceVolatile") || row.IsNull("measuredVolatile") ||
              (double)row["referenceVolatile"] <= 0 ||
              (double)row["measuredVolatile"] <= 0)
          {
            row.Delete(); // marks row for removal
          }
        }

        // AcceptChanges removes the deleted rows before counting and sorting.
        dt.AcceptChanges(); // finalizes deletion
        return dt.Copy();
      }
    }

  }
}
