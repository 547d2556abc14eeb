/*
 * A combo box that drops every WM_KEYUP message before base handling, so it never processes key
 * releases.
 */
using System.Windows.Forms;
namespace SectorPlanner
{
    public class NoKeyUpCombo : System.Windows.Forms.ComboBox
    {

        private const int WM_KEYUP = 0x0101;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_KEYUP)
            {
                return;
            }
            base.WndProc(ref m);
        }

    }
}
