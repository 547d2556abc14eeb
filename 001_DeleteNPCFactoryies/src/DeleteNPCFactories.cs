/*
 * Deletes, after the user confirms, each row of the host's SectorFactories table that belongs to
 * the chosen sector and whose NPC flag is true. Row events are held back while deleting and
 * released after the map is redrawn.
 */
using System;
using SPPluginInterface;
using System.Windows.Forms;

namespace DeleteNPCFactoryies
{
    public class DeleteNPCFactories : APluginBase
	{
		/// <summary>
		/// Key passed to the host's localization to get the confirmation prompt.
		/// </summary>
		public const string MB_AreYouSure = "MB.AreYouSure";
		
		public override string Name
        {
			get
            {
				return "Delete NPC Factories";
			}
		}
		
		public override string Description
        {
			get
            {
				return "Deletes all NPC owned factories and stations within the selected sector.";
			}
		}
		
		public override string Author
        {
			get
            {
				return "RenbeTia";
			}
		}

        private Guid uuid = new Guid("C656FC98-9910-406D-9751-0DFDB0A47EBA");

        public override Guid UUID
        {
            get
            {
                return uuid;
            }
        }

        public override PluginType Type
        {
            get
            {
                return PluginType.ptSector;
            }
        }

        public override string MenuText
        {
            get
            {
                return "Delete NPC Facts";
            }
        }

        public override void PerformAction(string sectorId)
        {
            // Answering No leaves all data untouched.
            if (MessageBox.Show(Host.MainWindow, Host.Localization.GetApplicationString(DeleteNPCFactories.MB_AreYouSure), "Delete NPC Factories", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                var sectorFactories = Host.DataManager.GetTable("SectorFactories");

                // The id is inserted unquoted into the filter expression, e.g. "SectorId = 12".
                var stations = sectorFactories.Select("SectorId = " + sectorId);
                
                // Events stay suspended across every delete, so ResumeEvents must follow.
                Host.DataManager.SuspendEvents();
                
                foreach (var station in stations)
                {
                    // The DBNull check comes first because casting DBNull to bool throws; rows
                    // with no NPC value are kept.
                    if ((station["NPC"] != System.DBNull.Value) && ((bool)station["NPC"]))
                    {
                        station.Delete();
                    }
                }

                // The map is drawn again so the deleted stations' dock icons go with them.
                Host.Redraw();
                Host.DataManager.ResumeEvents();
                
            }
    }
}
}
