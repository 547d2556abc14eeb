// Show All Plugin

using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace ShowAllSectors
{
    /// <summary>
    /// Summary description for ShowAllSectors.
    /// </summary>
    public class ShowAllSectors : SPPluginInterface.APluginBase
    {
        /// <summary>
        /// A global plugin that asks the user a localized yes/no question and, on Yes, makes every
        /// row of the host's Sector table visible. The host reads the identity and menu properties,
        /// including a fixed GUID returned by UUID, and calls PerformAction, which does not read
        /// its sectorId argument.
        /// </summary>
        private Guid uuid = new Guid("DE90ADB7-07CF-46d9-93F6-5403A50EAF7A");

        public ShowAllSectors()
        {
        }

        public override string Name
        {
            get
            {
                return("Show All Sectors");
            }
        }

        public override string Description
        {
            get
            {
                return("Shows all sectors in the X Universe.");
            }
        }

        public override string Author
        {
            get
            {
                return "RenbeTia";
            }
        }

        public override System.Guid UUID
        {
            get
            {
                return(uuid);
            }
        }

        public override SPPluginInterface.PluginType Type
        {
            get
            {
                return(SPPluginInterface.PluginType.ptGlobal);
            }
        }

        public override string MenuText
        {
            get
            {
                return("Show All Sectors");
            }
        }

        /// <summary>
        /// Key passed to the host's localization to get the confirmation text.
        /// </summary>
        public const string MB_AreYouSure = "MB.AreYouSure";

        public override void PerformAction(string sectorId)
        {
            if (MessageBox.Show(
                Host.MainWindow,
                Host.Localization.GetApplicationString(MB_AreYouSure),
                Name,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                DataTable table = Host.DataManager.GetTable("Sector");
                // Data manager events stay suspended for all the row edits and are resumed only
                // after the redraw.
                Host.DataManager.SuspendEvents();
                foreach (DataRow row in table.Rows)
                {
                    // The DBNull test must come first: the || short-circuits, so the bool cast
                    // runs only on non-null values, since casting DBNull to bool would throw.
                    if (row["Visible"] == DBNull.Value || !((bool)row["Visible"]))
                    {
                        row.BeginEdit();
                        row["Visible"] = true;
                        row.EndEdit();
                    }
                }
                // Redraw is called while events are still suspended, before ResumeEvents.
                Host.Redraw();
                Host.DataManager.ResumeEvents();
            }
        }
    }
}
