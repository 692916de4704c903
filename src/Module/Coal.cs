/*
 * Turns coal result rows into display rows and translates between the codes a step carries: result
 * type, step type, step number, name and letter. In Get_DtCoalResults, each result type is mapped
 * to a step type, that type is looked up in the step table for a step number, and that number
 * gives a measurement result name. Lookups reread the DataManager tables on every call and compare
 * cell text, so the first matching row wins.
 */
using prepDATA20.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace prepDATA20.Module
{
  static class Coal
  {



    /// <summary>
    /// Every name in columnNames becomes a string column, and the loop writes coalResultTyp,
    /// stepNr, stepTyp, resultName, resultUnit and resultBase, so those six must be among them or
    /// the assignment throws.
    /// </summary>
    public static DataTable Get_DtCoalResults(DataManager dm, String[] columnNames)
    {

      var dtMeasured = dm.GetDtCoalresults();

      DataTable dt = new();
      Array.ForEach(columnNames, col =>
      {
        dt.Columns.Add(col, typeof(string));
      });

      foreach (DataRow row in dtMeasured.Rows)
      {
        string resultTyp = row["coalResultTyp"]?.ToString();
        // Example: result type "2" gives step type "5", and stepNr is that of the first step row
        // typed "5". Type "4" gives null, which matches no row because cell text is never null, so
        // stepNr stays null.
        string stepTyp = GetResultStepTyp(resultTyp);
        var stepNr = GetStepNr(stepTyp, dm);
        string resultName = GetResultName(stepNr, dm);

        DataRow dr = dt.NewRow();

        dr["coalResultTyp"] = resultTyp;
        dr["stepNr"] = stepNr;
        dr["stepTyp"] = stepTyp;
        dr["resultName"] = resultName;
        dr["resultUnit"] = row["resultUnit"];
        dr["resultBase"] = row["resultBase"];

        dt.Rows.Add(dr);
      }

      return dt;
    }


    // Konvertiert einen String für BASE in kurze Buchstabenkürzel
    public static string GetResultBaseChar(string resultBase)
    {
      // Keys match exactly and case-sensitively, and a null argument makes ContainsKey throw.
      var baseMapping = new Dictionary<string, string>
      {
        { "initial", "I" },
        { "drymass", "D" },
        { "ash", "A" },
      };

      if (!baseMapping.ContainsKey(resultBase))
        return resultBase; // Falls kein passendes Kürzel existiert, wird der originale Wert zurückgegeben

      return baseMapping[resultBase];
    }

    // Konvertiert einen String für STEP in kurze Buchstabenkürzel
    public static string GetStepChar(string resultBase)
    {
      // Keys are the step types MOISTURE_2, VOLATILE_2 and ASH_2 of StepTyp, and other types pass
      // through unchanged.
      var baseMapping = new Dictionary<string, string>
      {
        { "2", "D" },
        { "5", "V" },
        { "7", "A" },
      };

      if (!baseMapping.ContainsKey(resultBase))
        return resultBase; // Falls kein passendes Kürzel existiert, wird der originale Wert zurückgegeben

      return baseMapping[resultBase];
    }

    /// <summary>
    /// A null number means the step after the highest in the step table: steps 1 to 7 give 8, and
    /// an empty table gives 1 through DefaultIfEmpty's 0. A missing row or a null name yields "".
    /// </summary>
    private static string GetResultName(long? stepNr, DataManager dm)
    {
      if (stepNr == null)
      {
        DataTable dtStep = dm.GetDtStep();
        var maxStepNr = dtStep.AsEnumerable().Select(r => r.Field<long>("stepNr")).DefaultIfEmpty().Max();
        stepNr = maxStepNr + 1;
      }

      var dtMessung = dm.GetDtMeasurementresult();
      var drRow = dtMessung.AsEnumerable().FirstOrDefault(row => row.Field<long>("stepNr") == stepNr);

      string? resultName = drRow?.Field<string?>("resultName") ?? "";

      return resultName;
    }

    private static string GetResultStepTyp(string resultTyp)
    {
      // Fixed carbon ("4") maps to null, the same answer as an unknown key.
      var stepTypMapping = new Dictionary<string, string>
      {
        { "1", "2" }, // resultTyp[1] = stepTyp[2]
        { "2", "5" }, // resultTyp[2] = stepTyp[5]
        { "3", "7" }, // resultTyp[3] = stepTyp[7]
        { "4", null }, // resultTyp[4] = stepTyp[null]
      };

      if (!stepTypMapping.ContainsKey(resultTyp))
        return null;

      return stepTypMapping[resultTyp];
    }


    public static long? GetStepNr(string stepTyp, DataManager dm)
    {
      var dtStep = dm.GetDtStep();

      // The argument must be the plain number text, such as "5". A matching row with an empty
      // stepNr also returns null.
      var stepRow = dtStep.AsEnumerable()
                    .FirstOrDefault(r => r["stepTyp"]?.ToString() == stepTyp);

      if (stepRow == null)
        return null;

      return stepRow.Field<long?>("stepNr");
    }

    public static long? GetStepTyp(string stepNr, DataManager dm)
    {
      var dtStep = dm.GetDtStep();

      var stepRow = dtStep.AsEnumerable()
                    .FirstOrDefault(r => r["stepNr"]?.ToString() == stepNr);

      if (stepRow == null)
        return null;

      return stepRow.Field<long?>("stepTyp");
    }


    /// <summary>
    /// Step type 3 (VOLATILE_0) has no name and yields "", like any unknown type.
    /// </summary>
    public static string MapStepTypToName(string stepTyp)
    {
      var stepTypMapping = new Dictionary<string, string>
      {
        { "1", "Moisture 1" },
        { "2", "Moisture 2" },
        { "4", "Volatile 1" },
        { "5", "Volatile 2" },
        { "6", "Ash 1"},
        { "7", "Ash 2"},
      };

      if (!stepTypMapping.ContainsKey(stepTyp))
        return "";

      return stepTypMapping[stepTyp];
    }

    public static string MapStepNameToTyp(string stepName)
    {
      var stepMapping = new Dictionary<string, string>
      {
        { "Moisture 1", "1" },
        { "Moisture 2", "2" },
        { "Volatile 1", "4" },
        { "Volatile 2", "5" },
        { "Ash 1", "6"},
        { "Ash 2", "7"},
      };

      if (stepName == null || !stepMapping.ContainsKey(stepName))
        return "";

      return stepMapping[stepName];
    }


    /// <summary>
    /// Only these three labels are known. Any other label, or different casing, throws
    /// KeyNotFoundException.
    /// </summary>
    public static StepTyp GetStepType(String lable)
    {
      var stepTypes = new Dictionary<String, StepTyp>();

      stepTypes.Add("drymass", StepTyp.MOISTURE_2);
      stepTypes.Add("volatile", StepTyp.VOLATILE_2);
      stepTypes.Add("ash", StepTyp.ASH_2);

      return stepTypes[lable];
    }


    /// <summary>
    /// Example: "4" finds the row whose stepNr text is "4". If its stepTyp is 6, the name is "Ash
    /// 1".
    /// </summary>
    public static string GetStepName(String stepNr, DataManager dm)
    {
      var dt = dm.GetDtStep();

      var parts = dt.AsEnumerable()
          .FirstOrDefault(r => r["stepNr"]?.ToString() == stepNr);

      if (parts != null)
        return MapStepTypToName(parts.Field<long>("stepTyp").ToString());

      return string.Empty;
    }

    /// <summary>
    /// A return of 0 means no VOLATILE_0 step exists.
    /// </summary>
    public static long GetVolatileTareStepNr(DataManager dm)
    {
      var dt = dm.GetDtStep();

      var stepRow = dt.AsEnumerable()
          .FirstOrDefault(row => row.Field<long>("stepTyp") == (long)StepTyp.VOLATILE_0);

      if (stepRow == null)
        return 0;

      return stepRow.Field<long>("stepNr");
    }



    /// <summary>
    /// Values are the stepTyp numbers in the step table, used as string keys above.
    /// </summary>
    public enum StepTyp
    {
      MOISTURE_1 = 1,
      MOISTURE_2 = 2,
      VOLATILE_0 = 3,
      VOLATILE_1 = 4,
      VOLATILE_2 = 5,
      ASH_1 = 6,
      ASH_2 = 7,
    }


    public enum ResultTyp
    {
      MOISTURE = 1,
      VOLATILE = 2,
      ASH = 3,
      FIXEDCARBON = 4
    }

  }
}
