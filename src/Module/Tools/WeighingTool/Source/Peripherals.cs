using prepDATA20.Forms;
using prepDATA20.Tools.WeighingTool.Source;

namespace prepDATA20.Module.Tools.WeighingTool.Source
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
        /// The balance goes first; if it fails, the rotary unit is not tried, and without a chosen
        /// rotary unit only the balance is connected. Nothing is disconnected here, because Start
        /// does that on false.
        /// </summary>
        public bool Connect()
        {   
            if (!balance.Connect())
            {
                return false;
            }
            if (HasPrepStation() && !prepStation.Connect())
            {
                return false;
            }
            return true;
        }

        public void Disconnect()
        {
            balance.Disconnect();
            prepStation.Disconnect();
        }

        public void SelectBalance()
        {
            using (frmPeripherals frmSelectBalance = new frmPeripherals("Select Balance", balance))
                frmSelectBalance.ShowDialog();

            
        }
        public void SelectPrepStation()
        {
            using (frmPeripherals frmPrepStation = new frmPeripherals("Select Rotary Unit", prepStation))
                frmPrepStation.ShowDialog();
        }

        /// <summary>
        /// A rotary unit counts as present only when a port name is set. Without one, the plate is
        /// treated as always in position.
        /// </summary>
        public bool HasPrepStation()
        {
            return prepStation.GetPortName() != string.Empty;
        }
    }
}
