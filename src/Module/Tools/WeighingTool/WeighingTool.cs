/*
 * Runs an interactive weighing session on a balance, optionally with a rotary plate unit, as a
 * timer-polled state machine. Every 100 ms the timer handler does one of three things: counts down
 * a held balance message, shows rotation guidance while the plate is away from the selected
 * position, or advances the state machine. Balance key and measurement events only set flags or
 * store a reading. The state machine consumes these, records tare, net and an optional second tare
 * into the shared SampleData, and raises events so the UI stores values and moves between sample
 * rows. Start, Abort and row selection set the state from outside.
 */
using prepDATA20.Module.Tools.WeighingTool.Source;
using prepDATA20.Utility;
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace prepDATA20.Module.Tools.WeighingTool
{
    public class WeighingTool
    {
        /// <summary>
        /// Steps of one sample cycle. PressTareToStart_Done, PalceThenPrint_Done, FillThenPrint and
        /// PutLidThenPrint_Done each last a single tick. FillThenPrint_Done is where the fill
        /// reading is awaited, with the checkweigher on. Off does nothing on a tick.
        /// </summary>
        private enum State
        {
            Off,
            PressTareToStart,
            PressTareToStart_Done,
            PlaceThenPrint,
            PalceThenPrint_Done,
            FillThenPrint,
            FillThenPrint_Done,
            PutLidThenPrint,
            PutLidThenPrint_Done,
            PutBackThenTare,
            Complete
        }

        /// <summary>
        /// Shared by the timer handler and the measurement handler, so a reading is never stored
        /// while a tick is running the state machine. The key handlers do not take it.
        /// </summary>
        private readonly object lockOnTimerElapsed = new object();
        private System.Timers.Timer timer;
        /// <summary>
        /// Ticks left during which a timed balance message stays up and the state machine is
        /// paused. It is set only by the timed ShowBalanceDisplay overload.
        /// </summary>
        private int displayLockTicks;

        public WeighingData data;
        public Peripherals peripherals;
        private SampleData sampleData;

        /// <summary>
        /// Last text sent through ShowInstructionEvent; prompts are re-sent on every tick and
        /// compared against it.
        /// </summary>
        private string lastMeasurementInstruction;
        /// <summary>
        /// Latest accepted reading, with leading spaces and &lt; or &gt; marks removed; the state
        /// machine reads it once hasMeasurementReceived is consumed.
        /// </summary>
        private string measurement;

        /// <summary>
        /// Both flags are cleared by their one-shot readers and on every SetNextState, so a press
        /// or reading from an earlier step never completes the next one.
        /// </summary>
        private bool tarePressed;
        private bool hasMeasurementReceived;

        private State state;

        public event EventHandler MoveFirstRowEvent;
        public event EventHandler MoveNextRowEvent;
        public event EventHandler MovePreviousRowEvent;
        public event EventHandler<string> ShowInstructionEvent;
        public event EventHandler<SampleData> InsertSampleEvent;

        /// <summary>
        /// Subscribes to the balance and rotary-unit events once. The state starts as Off, so ticks
        /// do nothing until Start.
        /// </summary>
        public WeighingTool(DatabaseData databaseData)
        {
            sampleData = new SampleData();

            peripherals = new Peripherals();
            data = new WeighingData(databaseData, peripherals);

            // register Keyboard Events
            peripherals.balance.keys.OnOffKeyPressedEvent += OnOnOffKeyPressedEvent;
            peripherals.balance.keys.TareKeyPressedEvent += OnTareKeyPressedHandler;
            peripherals.balance.keys.DownKeyPressedEvent += OnDownKeyPressedHandler;
            peripherals.balance.keys.UpKeyPressedEvent += OnUpKeyPressedHandler;
            // register Measurement Event
            peripherals.balance.MeasurementReceivedEvent += OnMeasurementReceivedHandler;

            // register Prepstation events
            peripherals.prepStation.HasPositionReachedEvent += OnPositionReachedHandler;
        }

        private void MoveFirstRow()
        {
            MoveFirstRowEvent?.Invoke(this, EventArgs.Empty);
        }

        private void MoveNextRow()
        {
            MoveNextRowEvent?.Invoke(this, EventArgs.Empty);
        }

        private void MovePreviousRow()
        {
            MovePreviousRowEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sounds the balance before raising the event, so every stored value is audible.
        /// </summary>
        private void InsertSample(SampleData sample)
        {
            SetBalanceSound(10); // same as double beep
            InsertSampleEvent?.Invoke(this, sample);
        }

        private void ShowInstruction(string instruction)
        {
            // prevent from multiple events
            if (instruction == lastMeasurementInstruction)
            {
                return;
            }
            // Abort sends an empty string, which also resets this, so the next prompt after a
            // restart is shown again.
            lastMeasurementInstruction = instruction;
            ShowInstructionEvent?.Invoke(this, instruction);
        }

        /// <summary>
        /// AutoReset makes the timer fire every 100 ms on pool threads. The handler's lock makes a
        /// tick that arrives during a slow one wait instead of running alongside it.
        /// </summary>
        public void StartTimer()
        {
            timer = new System.Timers.Timer(100); // 0,1 second intervall
            timer.Elapsed += OnTimerElapsed;
            timer.AutoReset = true;
            timer.Start();
        }

        public void StopTimer()
        {
            if (timer != null)
            {
                // Unsubscribing before Stop keeps later elapsed events from reaching the state
                // machine.
                timer.Elapsed -= OnTimerElapsed;
                timer.Stop();
                System.Threading.Thread.Sleep(50); // wait for timer thread to finish
            }
        }

        /// <summary>
        /// A held message is handled before anything else. For a 2000 ms hold, displayLockTicks is
        /// 20: the next 19 ticks only decrement it, and the tick that finds 1 clears the display.
        /// Only after that is the plate position checked again.
        /// </summary>
        private void OnTimerElapsed(Object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (lockOnTimerElapsed)
            {
                // neccessary to show message

                if (displayLockTicks > 1)
                {
                    displayLockTicks--;
                    return;
                }
                else if (displayLockTicks == 1)
                {
                    peripherals.balance.ClearDisplay();
                    displayLockTicks = 0;
                    return;
                }

                if (IsPlateInPosition()) // plate ready for measurement
                {
                    StateMachine();
                }
                else // plate in the process of rotation
                {
                    ShowRotationInstruction();
                }
            }

        }

        #region state

        private void SetState(State state)
        {
            this.state = state;
        }

        private bool IsState(State state) {
            return this.state == state;
        }

        /// <summary>
        /// Runs once per tick while the plate is in position. Prompt states redraw their text on
        /// every tick and stay put until their flag is consumed.
        /// </summary>
        private void StateMachine()
        {
            switch (state)
            {
                case State.PressTareToStart:
                    {
                        // display
                        ShowInstruction("Clear pan, then press <TARE>.");
                        ShowBalanceDisplay("CLEAR PAN THEN TARE");
                        // transitions
                        if (!IsTarePressed())
                        {
                            break;
                        }
                        SetNextState(State.PressTareToStart_Done);
                        break;
                    }
                case State.PressTareToStart_Done:
                    {
                        // transitions
                        SetNextState(State.PlaceThenPrint);
                        break;
                    }
                case State.PlaceThenPrint:
                    {
                        // display
                        ShowInstruction($"Place crucible <{sampleData.position}> on pan, then press <PRINT>.");
                        var right = sampleData.position.ToString();
                        ShowBalanceDisplay(StringTools.FormatRightAligned("PLACE THEN PRINT", right, 20));
                        // transitions
                        if (!HasMeasurementReceived())
                        {
                            break;
                        }
                        sampleData.ClearTareAndNet();
                        if (sampleData.SetTareValue(measurement)) //actual sample and also R position
                        {
                            // cluster concept: at position R (reference) tare = net = tare2, then jump to PUTBACK state
                            if (sampleData.position == "R")
                            {
                                sampleData.SetNetValue(measurement);
                                sampleData.SetTare2Value(measurement);
                                InsertSample(sampleData);
                                SetNextState(State.PutBackThenTare); // skip PUTLID
                            }
                            else
                            {
                                InsertSample(sampleData);
                                SetNextState(State.PalceThenPrint_Done);
                            }
                        }
                        else // out of range
                        {
                            // On an out-of-range value the state stays, so the next reading is
                            // tried again after the 2 s message.
                            ShowBalanceDisplay("WEIGHT OUT OF RANGE", 2000);
                        }

                        break;
                    }
                case State.PalceThenPrint_Done:
                    {
                        peripherals.balance.ClearDisplay();
                        peripherals.balance.Tare();
                        SetNextState(State.FillThenPrint);
                        break;
                    }
                case State.FillThenPrint:
                    {
                        // display
                        ShowInstruction("Fill crucible, then press <PRINT>.");
                        // The timed overload holds this prompt for 2 s. The state advances on this
                        // same tick, but FillThenPrint_Done is only evaluated after the hold.
                        // Readings can still be flagged during the hold.
                        ShowBalanceDisplay("FILL THEN PRINT", 2000);
                        // transitions
                        SetNextState(State.FillThenPrint_Done);
                        break;
                    }
                case State.FillThenPrint_Done:
                    {
                        //transitions
                        if (IsTarePressed())
                        {
                            ShowBalanceDisplay(sampleData.name.ToUpper() ?? "", 2000);
                        }
                        else if (HasMeasurementReceived())
                        {
                            // Readings outside the checkweigher range never reach this point,
                            // because the measurement handler drops them before setting the flag.
                            if (sampleData.SetNetValue(measurement))
                            {
                                sampleData.SetCheckweigherStatus(data);
                                InsertSample(sampleData);
                                // methodHasTare2 decides whether a lid weighing follows; position
                                // R skips it either way.
                                if (data.methodHasTare2)
                                {
                                    SetNextState(State.PutLidThenPrint);
                                }
                                else
                                {
                                    SetNextState(State.PutBackThenTare);
                                }
                            }
                            else // out of range
                            {
                                ShowBalanceDisplay("WEIGHT OUT OF RANGE", 2000);
                            }
                        }
                        break;
                    }
                case State.PutLidThenPrint:
                    {
                        // display
                        ShowInstruction("Put lid on crucible, then press <PRINT>.");
                        ShowBalanceDisplay("PUT LID THEN PRINT");
                        // transitions
                        if (!HasMeasurementReceived())
                        {
                            break;
                        }
                        if (sampleData.SetTare2Value(measurement))
                        {
                            InsertSample(sampleData);
                            SetNextState(State.PutLidThenPrint_Done);
                        }
                        else // out of range
                        {
                            ShowBalanceDisplay("WEIGHT OUT OF RANGE", 2000);
                        }
                        break;
                    }
                case State.PutLidThenPrint_Done:
                    {
                        SetNextState(State.PutBackThenTare);
                        break;
                    }
                case State.PutBackThenTare:
                    {
                        // display
                        ShowInstruction($"Put crucible <{sampleData.position}> back to plate, then press <TARE>.");
                        var right = sampleData.position.ToString();
                        ShowBalanceDisplay(StringTools.FormatRightAligned("PUT BACK THEN TARE", right, 20));
                        // transitions
                        if (!IsTarePressed())
                        {
                            break;
                        }
                        // Checked on each TARE press. If samples remain, the UI is asked to move
                        // to the next row and the cycle restarts at placement.
                        if (data.IsWeighinglistComplete())
                        {
                            // Uses SetState, not SetNextState, so the flags and the checkweigher
                            // are not touched.
                            SetState(State.Complete);
                        }
                        else
                        {
                            MoveNextRow();
                            SetNextState(State.PlaceThenPrint);
                        }
                        break;
                    }
                // Left only through RowSelectionChanged, Start or Abort.
                case State.Complete:
                    {
                        // display
                        ShowInstruction("Weighing complete.");
                        ShowBalanceDisplay("WEIGHING COMPLETE");
                        // transitions (restart by selecting different samplelist and press rotation unit)
                        break;
                    }
                default: // off:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Every transition through here clears both flags and sets the checkweigher: on for
        /// FillThenPrint_Done only, off for every other state.
        /// </summary>
        private void SetNextState(State state)
        {
            ClearMeasurementReceived();
            ClearTarePressed();
            SetState(state);
            if (state == State.FillThenPrint_Done)
            {
                SetCheckweigherOn();
            }
            else
            {
                SetCheckweigherOff();
            }
        }

        #endregion

        /// <summary>
        /// Rows, balance and key input are set up before the timer starts, so the first tick
        /// already sees PressTareToStart. On a failed connection both devices are disconnected,
        /// including one that did connect.
        /// </summary>
        public bool Start()
        {
            if (peripherals.Connect())
            {
                MoveFirstRow();
                peripherals.balance.Reset();
                peripherals.balance.keys.ReceiveKeyEnable();
                SetState(State.PressTareToStart);
                StartTimer();
                return true;
            }
            peripherals.Disconnect();
            return false;
        }

        /// <summary>
        /// Stops the timer first, then sets Off, disconnects both devices and clears the
        /// instruction.
        /// </summary>
        public void Abort()
        {
            StopTimer();
            SetState(State.Off);
            peripherals.Disconnect();
            ShowInstruction("");
        }

        /// <summary>
        /// Position "0" parses to iPosition 0 and is then shown as R, the reference. iPosition
        /// keeps the number for the plate. Int32.Parse throws if the Position cell is not an
        /// integer. Outside Off, a new selection restarts the cycle at PressTareToStart.
        /// </summary>
        public void RowSelectionChanged(int rowIdx)
        {
            sampleData.name = data.dtSamplelist.Rows[rowIdx]["Name"].ToString();
            sampleData.position = data.dtSamplelist.Rows[rowIdx]["Position"].ToString();
            sampleData.iPosition = Int32.Parse(sampleData.position);
            sampleData.position = sampleData.position.Equals("0") ? "R" : sampleData.position; // cluster option
            if (!IsState(State.Off))
            {
                SetNextState(State.PressTareToStart);
            }
        }

        #region on handlers

        /// <summary>
        /// With the checkweigher unavailable or inactive, every reading passes. Otherwise a reading
        /// passes only if it has no &lt; or &gt; mark, parses as an invariant-culture number, and
        /// lies within the inclusive limits. In percent mode the limits are the nominal weight plus
        /// or minus MaxPercent percent.
        /// </summary>
        private bool IsCheckweigerInRange(string measurement)
        {
            if (IsCheckweigherAvailableAndActive)
            {
                if (!measurement.Contains(">")
                    && !measurement.Contains("<")
                    && double.TryParse(
                        measurement,
                        NumberStyles.Float,
                        CultureInfo.InvariantCulture,
                        out double weightInGrams))
                {
                    double min = data.checkWeigher.MinWeight;
                    double max = data.checkWeigher.MaxWeight;
                    if (data.checkWeigher.IsPercent)
                    {
                        min = data.checkWeigher.NomWeight * (1 - data.checkWeigher.MaxPercent / 100);
                        max = data.checkWeigher.NomWeight * (1 + data.checkWeigher.MaxPercent / 100);
                    }
                    if (weightInGrams >= min && weightInGrams <= max)
                    {
                        return true;
                    }
                }
                return false;
            }
            return true;
        }

        private bool IsCheckweigherAvailableAndActive
        {
            get
            {
                return data.checkWeigher.IsAvailable && data.checkWeigher.IsActive;
            }
        }

        /// <summary>
        /// Stores the toggle state. Switching on only reaches the balance while FillThenPrint_Done
        /// is active; otherwise SetNextState switches it on when that state is entered.
        /// </summary>
        public void SetCheckweigher(bool isOn)
        {
            data.checkWeigher.IsToggleSwitchIsOn = isOn;
            if (isOn)
            {
                if (state == State.FillThenPrint_Done)
                {
                    SetCheckweigherOn();
                }
            }
            else
            {
                SetCheckweigherOff();
            }
        }

        private void SetCheckweigherOn()
        {
            peripherals.balance.SetCheckweigherOn(data.checkWeigher);
        }

        private void SetCheckweigherOff()
        {
            peripherals.balance.SetCheckweigerOff(data.checkWeigher);
        }

        // key handler
        private void OnDownKeyPressedHandler(object sender, EventArgs args)
        {
            MoveNextRow();
        }

        private void OnUpKeyPressedHandler(object sender, EventArgs args)
        {
            MovePreviousRow();
        }

        /// <summary>
        /// Only sets the flag; the state machine reads it on its next tick.
        /// </summary>
        private void OnTareKeyPressedHandler(object sender, EventArgs args)
        {
            tarePressed = true;
        }

        private void OnOnOffKeyPressedEvent(object sender, EventArgs args)
        {

        }

        /// <summary>
        /// Readings that arrive while the plate is out of position are dropped. In
        /// FillThenPrint_Done, an out-of-range reading shows a 2 s message and is not stored. The
        /// &lt; and &gt; marks are trimmed only after the range check, so in other states a marked
        /// reading is accepted.
        /// </summary>
        private void OnMeasurementReceivedHandler(object sender, string measurement)
        {
            lock (lockOnTimerElapsed)
            {
                if (IsPlateInPosition())
                {
                    if (state == State.FillThenPrint_Done)
                    {
                        if (!IsCheckweigerInRange(measurement))
                        {
                            ShowBalanceDisplay("WEIGHT OUT OF RANGE", 2000);
                            return;
                        }
                    }
                    this.measurement = measurement.TrimStart(' ', '<', '>');
                    hasMeasurementReceived = true;
                }
            }
        }

        #endregion

        #region key press

        /// <summary>
        /// One-shot read: returns the flag and clears it, so each reading advances at most one
        /// step.
        /// </summary>
        private bool HasMeasurementReceived()
        {
            if (hasMeasurementReceived == true)
            {
                hasMeasurementReceived = false;
                return true;
            }
            return false;
        }

        private void ClearMeasurementReceived()
        {
            hasMeasurementReceived = false;
        }

        /// <summary>
        /// One-shot read, like HasMeasurementReceived, so one press completes at most one step.
        /// </summary>
        private bool IsTarePressed()
        {
            bool result = tarePressed;
            tarePressed = false;
            return result;
        }

        private void ClearTarePressed()
        {
            tarePressed = false;
        }

        #endregion

        /// <summary>
        /// Holds the text for ms / 100 ticks, so 2000 ms gives 20 ticks. Because of integer
        /// division, values under 100 ms give no hold.
        /// </summary>
        private void ShowBalanceDisplay(string text, int ms)
        {
            displayLockTicks = ms / 100;
            peripherals.balance.SetDisplay(text);
        }

        /// <summary>
        /// Skipped while a timed message is held, so the per-tick prompts cannot overwrite it.
        /// </summary>
        private void ShowBalanceDisplay(string text)
        {
            if (displayLockTicks == 0)
            {
                peripherals.balance.SetDisplay(text);
            }
        }

        private void SetBalanceSound(int ms)
        {
            peripherals.balance.Sound(ms);
        }

        /// <summary>
        /// Raised by the rotary unit on reaching its target: a short sound, then the rotation text
        /// is cleared.
        /// </summary>
        private void OnPositionReachedHandler(object sender, EventArgs e)
        {
            SetBalanceSound(5); // same as single beep
            peripherals.balance.ClearDisplay();
        }

        /// <summary>
        /// Called on each tick while the plate is out of position; the text and the target come
        /// from the plate object.
        /// </summary>
        private void ShowRotationInstruction()
        {
            ShowBalanceDisplay(peripherals.prepStation.plate.rotationInstruction);
            ShowInstruction($"Rotate plate to position <{peripherals.prepStation.plate.sTargetPosition}>.");
        }

        /// <summary>
        /// With a rotary unit, the plate is given the selected sample's numeric position before it
        /// is asked whether that position is reached. Without one, ticks and readings are never
        /// blocked.
        /// </summary>
        private bool IsPlateInPosition()
        {
            if (peripherals.HasPrepStation())
            {
                peripherals.prepStation.plate.UpdatePosition(sampleData.iPosition);
                return peripherals.prepStation.plate.HasPositionReached();
            }
            return true; // no prepstation - no plate - always in position
        }
    }
}
