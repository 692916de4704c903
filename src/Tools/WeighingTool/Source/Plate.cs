/*
 * Turns encoder readings from the rotary unit into a plate position, the signed shortest distance
 * to a target position, an arrow text telling which way to turn, and red or green LED feedback.
 * Encoder queries the raw count, shifts it by zeroOffset into 0..1023 and collapses one-count
 * flicker; Plate maps that count to an angle and then to a position for the plate type. Each
 * helper class talks to the unit through the ComPort given to its constructor, and Indicator sends
 * an LED command only when it changes. Callers run UpdatePosition before HasPositionReached, which
 * works on the positionDelta the former computed and on the delta of the previous call.
 */
using System;

namespace prepDATA20.Tools.WeighingTool.Source
{
    /// <summary>
    /// Sample plate on the rotary unit, read through its encoder. Callers set type to "12", "19"
    /// or "29", then poll UpdatePosition and HasPositionReached. Any other type gives position 0.
    /// </summary>
    public class Plate
    {
        private Encoder encoder;
        private Indicator indicator;

        public string type { get; set; }
        public double dPosition { get; private set; }
        public string sPosition { get; private set; }
        public string sTargetPosition { get; private set; }
        public double dTargetPosition { get; set; }
        public double positionDelta { get; private set; }
        public string rotationInstruction { get; private set; }
        /// <summary>
        /// Delta from the previous HasPositionReached call, used to notice that the plate crossed
        /// the target between two polls.
        /// </summary>
        private double lastPositionDelta;
        /// <summary>
        /// Set by Get_Position for type "29" targets above 19; those positions get the narrower
        /// tolerance.
        /// </summary>
        private bool isInnerPosition;
        /// <summary>
        /// Latch so HasPositionReachedEvent fires once per arrival, not on every poll spent inside
        /// tolerance.
        /// </summary>
        private bool isInPosition;

        /// <summary>
        /// Indexed by 9 plus the rounded distance (-9..9): positive distances pick the
        /// left-pointing rows, negative ones the right-pointing rows, with longer arrows for
        /// farther targets; {0} is the target text and {1} the current position.
        /// </summary>
        private static readonly string[] arrows =
        {
            "{0,-2}   --------->   {1,2}",
            "{0,-2}    -------->   {1,2}",
            "{0,-2}     ------->   {1,2}",
            "{0,-2}      ------>   {1,2}",
            "{0,-2}       ----->   {1,2}",
            "{0,-2}        ---->   {1,2}",
            "{0,-2}         --->   {1,2}",
            "{0,-2}          -->   {1,2}",
            "{0,-2}           ->   {1,2}",
            "{0,-2}                {1,2}",
            "{0,-2}   <-           {1,2}",
            "{0,-2}   <--          {1,2}",
            "{0,-2}   <---         {1,2}",
            "{0,-2}   <----        {1,2}",
            "{0,-2}   <-----       {1,2}",
            "{0,-2}   <------      {1,2}",
            "{0,-2}   <-------     {1,2}",
            "{0,-2}   <--------    {1,2}",
            "{0,-2}   <---------   {1,2}"
        };

        public event EventHandler HasPositionReachedEvent;

        public Plate(Encoder encoder, Indicator indicator)
        {
            this.encoder = encoder;
            this.indicator = indicator;
        }

        public bool HasPositionReached()
        {
            bool isInPos = false;
            if (isInnerPosition)
            {
                isInPos = Math.Abs(positionDelta) < 0.125;
            }
            else
            {
                isInPos = Math.Abs(positionDelta) < 0.25;
            }

            bool signChanged = lastPositionDelta > 0 && positionDelta < 0 || lastPositionDelta < 0 && positionDelta > 0;
            // Green needs the plate within 3 places and either inside tolerance or past zero since
            // the last poll, so a fast pass still counts for that poll; e.g. deltas 0.4 then -0.3
            // on an outer target give green although both lie outside 0.25.
            if (Math.Abs(positionDelta) < 3 && (isInPos || signChanged))
            {
                if (!isInPosition)
                {
                    isInPosition = true;
                    HasPositionReachedEvent?.Invoke(this, null);
                }
                indicator.SetLedRed(false);
                indicator.SetLedGreen(true);
            }
            else
            {
                isInPosition = false;
                indicator.SetLedRed(true);
                indicator.SetLedGreen(false);
            }
            lastPositionDelta = positionDelta;
            // The result reflects only the tolerance, not a sign change.
            return isInPos;
        }
        public bool UpdatePosition(int targetPosition)
        {
            // On a failed read nothing is updated and the previous values stay.
            if (encoder.ReadEncoderData(out int encoderData))
            {
                // The target is stored first because Get_Position uses dTargetPosition to choose
                // the inner or outer ring of a "29" plate; the delta and the arrow then build on
                // the values set just above them.
                dTargetPosition = targetPosition;
                sTargetPosition = Get_TargetPosition_String(targetPosition);
                dPosition = Get_Position(encoderData);
                sPosition = Get_Position_String(targetPosition);
                positionDelta = Get_PositionDelta();
                rotationInstruction = Get_RotationInstruction();
                return true;
            }
            return false;
        }

        private string Get_Position_String(int targetPosition)
        {
            string pos = ((int)Math.Round(dPosition, 0, MidpointRounding.AwayFromZero)).ToString();
            if (type == "12")
            {
                if (pos == "0" || pos == "13")
                {
                    pos = "R";
                }
            }
            else
            {
                // && binds tighter than ||, so "0" is always R and "20" only for outer targets.
                if (pos == "0" || pos == "20" && targetPosition <= 19)
                {
                    pos = "R";
                }
            }
            return pos;
        }
        private string Get_TargetPosition_String(int targetPosition)
        {
            if (targetPosition.ToString() == "0")
            {
                return "R";
            }
            else
            {
                return targetPosition.ToString();
            }
        }
        private double Get_PositionDelta()
        {
            double plusDistance;
            double minusDistance;

            if (type == "12")
            {
                plusDistance = (dTargetPosition - dPosition + 13) % 13;
                minusDistance = (dPosition - dTargetPosition + 13) % 13;
            }
            else
            {
                if (dTargetPosition <= 19)
                {
                    // Outer ring of 20 places; e.g. target 2 at position 18.5 gives plus (2 - 18.5
                    // + 20) % 20 = 3.5 and minus 16.5.
                    plusDistance = (dTargetPosition - dPosition + 20) % 20;
                    minusDistance = (dPosition - dTargetPosition + 20) % 20;
                }
                else
                {
                    // Targets above 19 use the inner ring of 10 places.
                    plusDistance = (dTargetPosition - dPosition + 10) % 10;
                    minusDistance = (dPosition - dTargetPosition + 10) % 10;
                }
            }

            // Takes the shorter way round with its sign, positive on a tie, and clamps to ±9 so
            // the arrow index stays in range; the example above gives +3.5.
            var shortestDistance = plusDistance <= minusDistance ? plusDistance : -minusDistance;
            shortestDistance = Math.Max(-9, Math.Min(9, shortestDistance));

            return shortestDistance;
        }
        private double Get_Position(int encoderData)
        {
            double position = 0;
            isInnerPosition = false;
            if (type == "29")
            {
                if (dTargetPosition <= 19)
                {
                    position = Get_Plate29_Outer_Position(encoderData);
                }
                else
                {
                    isInnerPosition = true;
                    position = Get_Plate29_Inner_Position(encoderData);
                }
            }
            else if (type == "19")
            {
                position = Get_Plate29_Outer_Position(encoderData);
            }
            else if (type == "12")
            {
                position = Get_Plate12_Position(encoderData);
            }
            return position;
        }
        private double Get_Plate29_Outer_Position(int encoderData)
        {
            double angle = CalculateAngle(encoderData);
            // Example: count 256 gives angle 90 and position 20 - 85/18 ≈ 15.28; the position
            // falls as the angle grows.
            return 20 - (angle - 5) / 18;
        }
        private double Get_Plate29_Inner_Position(int encoderData)
        {
            double angle = CalculateAngle(encoderData);
            return 29 - (angle - 14) / 36;
        }
        private double Get_Plate12_Position(int encoderData)
        {
            double angle = CalculateAngle(encoderData);
            return 13 - (angle - 6) / 27.69;
        }
        private double CalculateAngle(int encoderData)
        {
            // 1024 counts make one turn of 360 degrees, so 512 gives 180.
            return encoderData * 360d / 1024d;
        }
        private string Get_RotationInstruction()
        {
            // Example: delta 3.5 rounds away from zero to 4 and selects arrows[13]; a delta that
            // rounds to 0 is turned into ±1, so some arrow is always shown.
            int distance = (int)Math.Round(positionDelta, 0, MidpointRounding.AwayFromZero);

            if (distance == 0)
            {
                if (positionDelta > 0)
                    distance = 1;
                else
                    distance = -1;
            }
            string arrow = arrows[9 + distance];

            return String.Format(arrow, sTargetPosition, sPosition);
        }
    }

    public class Indicator
    {
        private ComPort comPort;

        public Indicator(ComPort comPort)
        {
            this.comPort = comPort;
        }

        /// <summary>
        /// Last command sent per LED; repeats are dropped, so HasPositionReached can set the LEDs
        /// on every poll without resending.
        /// </summary>
        private string ledRedCmdLast = string.Empty;
        private string ledGreenCmdLast = string.Empty;
        public void SetLedRed(bool on)
        {
            string cmd = "LEDR" + (on ? "100" : "0");
            if (ledRedCmdLast != cmd)
            {
                ledRedCmdLast = cmd;
                comPort.SendLine(cmd);
            }
        }
        public void SetLedGreen(bool on)
        {
            string cmd = "LEDG" + (on ? "100" : "0");
            if (ledGreenCmdLast != cmd)
            {
                ledGreenCmdLast = cmd;
                comPort.SendLine(cmd);
            }
        }

        /// <summary>
        /// Clearing the caches makes the next SetLedRed or SetLedGreen send its command even if it
        /// matches the last one.
        /// </summary>
        public void SetLedsOff()
        {
            ledRedCmdLast = string.Empty;
            ledGreenCmdLast = string.Empty;
            comPort.SendLine("LEDR0");
            comPort.SendLine("LEDG0");
        }
    }

    public class Encoder
    {
        private ComPort comPort;

        public Encoder(ComPort comPort)
        {
            this.comPort = comPort;
        }

        /// <summary>
        /// Raw counts at the reference mark (0 degrees); readings are taken relative to it.
        /// </summary>
        public int zeroOffset;
        private int lastEncoderData;
        private int lastEvenEncoderData;
        private int lastOddEncoderData;
        public bool ReadEncoderData(out int encoderData)
        {
            if (int.TryParse(comPort.SendReceiveLine("ENC"), out encoderData))
            {
                // Subtracts the offset and wraps into 0..1023; the double modulo handles
                // negatives, e.g. raw 10 with offset 20 gives -10 % 1024 = -10, then (-10 + 1024)
                // % 1024 = 1014.
                encoderData = GetStableEncoderData(((encoderData - zeroOffset) % 1024 + 1024) % 1024);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes the present raw reading as the reference mark; unchanged when the read fails.
        /// </summary>
        public void CalibrateZero()
        {
            if (int.TryParse(comPort.SendReceiveLine("ENC"), out int encoderData))
            {
                zeroOffset = encoderData;
            }
        }

        private int GetStableEncoderData(int encoderData)
        {
            // A jump of exactly 1023 is the step between 0 and 1023 at the wrap, reported as 0.
            if (Math.Abs(lastEncoderData - encoderData) == 1023)
            {
                encoderData = 0; // 360deg-truncation
            }
            else
            {
                if (encoderData % 2 != 0)
                {
                    lastOddEncoderData = encoderData;
                }
                else
                {
                    lastEvenEncoderData = encoderData;
                }

                // Adjacent even and odd readings collapse to the even one, so a count flickering
                // between 500 and 501 reads as 500.
                if (Math.Abs(lastEvenEncoderData - lastOddEncoderData) == 1)
                {
                    encoderData = lastEvenEncoderData;
                }
            }

            // Stores the returned value, not the raw one, for the next wrap check.
            lastEncoderData = encoderData;
            return encoderData;
        }
    }

    /// <summary>
    /// The unit's data flash, which keeps the encoder's zero offset: DFR reads it, DFW&lt;n&gt;
    /// writes it, both answer with the value it now holds.
    /// </summary>
    public class DataFlash
    {
        private ComPort comPort;

        public DataFlash(ComPort comPort)
        {
            this.comPort = comPort;
        }

        public bool ReadDataFlash(out int value)
        {
            return int.TryParse(comPort.SendReceiveLine("DFR"), out value);
        }

        public bool WriteDataFlash(int value)
        {
            // True only when the answer parses and equals the written value.
            return int.TryParse(comPort.SendReceiveLine($"DFW{value}"), out int stored) && stored == value;
        }
    }
}
