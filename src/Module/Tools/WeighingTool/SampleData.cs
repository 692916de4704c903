/*
 * Holds one sample's weighing row. Measurements arrive as invariant-culture strings and are kept
 * both as text and as numbers, with tare and net validated and tare2 derived from them.
 * SetTare2Value reads dTare and dNet, so tare and net should be set first.
 */
using System;
using System.Globalization;

namespace prepDATA20.Module.Tools.WeighingTool
{
    public class SampleData : EventArgs
    {
        public string name { get; set; }
        public string position { get; set; }
        public int iPosition { get; set; }
        public string tare { get; set; }
        public string tare2 { get; set; }
        public double dTare { get; set; }
        public double dTare2 { get; set; }
        public string net { get; set; }
        public double dNet { get; set; }
        public string cw { get; set; }

        /// <summary>
        /// Resets every weighing value but leaves name and position untouched.
        /// </summary>
        public void ClearTareAndNet()
        {
            net = cw = string.Empty;  
            tare2 = string.Empty;
            tare = string.Empty;
            dTare = dTare2 = dNet = 0;
        }

        public bool SetTareValue(string measurement)
        {
            if (double.TryParse(measurement, NumberStyles.Float, CultureInfo.InvariantCulture, out double dMeasurement))
            {
                // Values below 10 are rejected, and so is NaN, since the test is negated; the
                // previous tare is then left in place.
                if (!(dMeasurement >= 10)) { return false; }

                tare = measurement;
                dTare = dMeasurement;
                return true;
            }
            return false;
        }

        public bool SetTare2Value(string measurement)
        {
            if (double.TryParse(measurement, NumberStyles.Float, CultureInfo.InvariantCulture, out double dMeasurement))
            {

                // Example: tare 20, measurement 25 and net 3 give 42, stored as "42.0000".
                dTare2 = (dTare + dMeasurement) - dNet;
                tare2 = dTare2.ToString("F4", CultureInfo.InvariantCulture);

                return true;
            }
            return false;
        }

        public bool SetNetValue(string measurement)
        {
            if (double.TryParse(measurement, NumberStyles.Float, CultureInfo.InvariantCulture, out double dMeasurement))
            {
                // The sum of tare and net must not exceed 120; tare 100 with net 25 is rejected,
                // leaving the old net.
                if (!(dTare + dMeasurement <= 120)) { return false; }

                net = measurement;
                dNet = dMeasurement;
                return true;
            }
            return false;
        }

        public void SetCheckweigherStatus(WeighingData data)
        {
            // Without an available check-weigher, cw keeps its earlier value.
            if (!data.checkWeigher.IsAvailable) { return; }

            cw = data.checkWeigher.IsActive ? "✔" : "✘";
        }
    }
}
