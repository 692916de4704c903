/*
 * Holds the balance and prepSTATION objects for the weighing tool and connects, disconnects and
 * opens setup dialogs for them together.
 */
using prepDATA20.Module.prepSTATION;

namespace prepDATA20.Module.Tools.WeighingTool
{
    public class Peripherals
    {
        public Balance balance;
        public PrepStation prepStation;

        public Peripherals()
        {
            balance = new Balance();
            prepStation = new PrepStation();
        }

        /// <summary>
        /// A failed balance connection fails the call, while a prepSTATION with no device id is
        /// skipped and Connect still returns true.
        /// </summary>
        public bool Connect()
        {
            if (balance.Connect() == false)
            {
                return false;
            }
            if (string.IsNullOrEmpty(prepStation.GetDeviceID()) == false)
            {
                if (prepStation.Connect() == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Turns off the LEDs and blanks the balance display first, then waits 100 ms before
        /// closing both connections.
        /// </summary>
        public void Disconnect()
        {
            prepStation.ledIndicator.SetLedsOff();
            balance.SetDisplay("");
            System.Threading.Thread.Sleep(100);

            prepStation.Disconnect();
            balance.Disconnect();
        }

        public void SelectBalance()
        {
            // Opens a modal dialog on the existing balance object, and the using block disposes
            // the form once it closes.
            using (prepDATA20.Forms.frmPeripherals frm = new prepDATA20.Forms.frmPeripherals("Balance", balance))
                frm.ShowDialog();
        }

        public void SelectPrepStation()
        {
            using (prepDATA20.Forms.frmPeripherals frm = new prepDATA20.Forms.frmPeripherals("prepSTATION", prepStation))
                frm.ShowDialog();
        }
    }
}
