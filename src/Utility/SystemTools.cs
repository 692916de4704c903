using System.Reflection;
using System.Windows.Forms;

namespace prepDATA20.Utility
{
    internal static class SystemTools
    {
        /// <summary>
        /// DoubleBuffered is protected, so it is set through reflection to cut flicker.
        /// </summary>
        public static void Set_Double_Buffering(Control control)
        {
            typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, true, null);
        }
    }
}
