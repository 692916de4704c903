using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace prepDATA20.Utility
{
    internal static class UnicodeChar
    {
        /// <summary>
        /// Colours a cell's mark: ✔ green, ✘ red, ❢ orange. Other cells keep their colour.
        /// </summary>
        public static void Set_Color(ref DataGridView dgv, int rowIndex, int columnIndex)
        {
            if (rowIndex < 0 || columnIndex < 0)
                return;
            DataGridViewCell cell = dgv.Rows[rowIndex].Cells[columnIndex];
            string value = cell.Value?.ToString() ?? "";
            Color color = value.Contains('✔') ? Color.Green : value.Contains('✘') ? Color.Red : value.Contains('❢') ? Color.Orange : Color.Empty;
            if (color != Color.Empty)
                cell.Style.ForeColor = cell.Style.SelectionForeColor = color;
        }
    }
}
