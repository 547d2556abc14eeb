namespace SectorView
{
    class clsFact
    {
        #region "GetFactIcon"
        /// <summary>
        /// Maps a station name to the single character drawn inside its box on the map. The match
        /// is exact and case-sensitive, so "Power plant" and "Argon Power Plant" fall into
        /// different groups. Any name not listed, including null, gets "X". Several letters are
        /// shared by unrelated names, such as "Ore Mine" with the electronics factories under "A"
        /// and "Suppression Mine" with the shipyards under "B", so a letter on the map does not
        /// identify a single station type.
        /// </summary>
        public static string GetFactIcon(string FactName)
        {
            string fi;
            switch (FactName)
            {
                case "Teladi Gain": fi = "T"; break;

                case "Beacon": fi = "H"; break;

                case "Transport HQ": fi = "@"; break;

                case "Alpha Electronics Factory": fi = "A"; break;
                case "Argon Electronics Factory": fi = "A"; break;
                case "Boron Electronics Factory": fi = "A"; break;
                case "Split Electronics Factory": fi = "A"; break;
                case "Teladi Electronics Factory": fi = "A"; break;
                case "Terran Electronics Factory": fi = "A"; break;
                case "Ore Mine": fi = "A"; break;

                case "Alpha Shipyard": fi = "B"; break;
                case "Argon Shipyard": fi = "B"; break;
                case "Boron Shipyard": fi = "B"; break;
                case "Paranid Shipyard": fi = "B"; break;
                case "Split Shipyard": fi = "B"; break;
                case "Teladi Shipyard": fi = "B"; break;
                case "Terran Shipyard": fi = "B"; break;
                case "Suppression Mine": fi = "B"; break;
                case "Minigun Power Plant": fi = "B"; break;

                case "Alpha Equipment Dock": fi = "C"; break;
                case "Argon Equipment Dock": fi = "C"; break;
                case "Boron Equipment Dock": fi = "C"; break;
                case "Paranid Equipment Dock": fi = "C"; break;
                case "Split Equipment Dock": fi = "C"; break;
                case "Teladi Equipment Dock": fi = "C"; break;
                case "Terran Equipment Dock": fi = "C"; break;
                case "Pirate Substation": fi = "C"; break;

                case "Alpha Station Yard": fi = "D"; break;
                case "Argon Station Yard": fi = "D"; break;
                case "Boron Station Yard": fi = "D"; break;
                case "Paranid Station Yard": fi = "D"; break;
                case "Split Station Yard": fi = "D"; break;
                case "Teladi Station Yard": fi = "D"; break;
                case "Terran Station Yard": fi = "D"; break;
                case "Power plant": fi = "D"; break;

                case "Alpha M0 Dock": fi = "E"; break;
                case "Argon M0 Dock": fi = "E"; break;
                case "Boron M0 Dock": fi = "E"; break;
                case "Paranid M0 Dock": fi = "E"; break;
                case "Split M0 Dock": fi = "E"; break;
                case "Teladi M0 Dock": fi = "E"; break;
                case "Terran M0 Dock": fi = "E"; break;
                case "Zyarthi Defence Platform": fi = "E"; break;

                case "Alpha M1 Dock": fi = "F"; break;
                case "Argon M1 Dock": fi = "F"; break;
                case "Boron M1 Dock": fi = "F"; break;
                case "Paranid M1 Dock": fi = "F"; break;
                case "Split M1 Dock": fi = "F"; break;
                case "Teladi M1 Dock": fi = "F"; break;
                case "Terran M1 Dock": fi = "F"; break;
                case "Pirate Station": fi = "F"; break;

                case "Alpha M2 Dock": fi = "G"; break;
                case "Argon M2 Dock": fi = "G"; break;
                case "Boron M2 Dock": fi = "G"; break;
                case "Paranid M2 Dock": fi = "G"; break;
                case "Split M2 Dock": fi = "G"; break;
                case "Teladi M2 Dock": fi = "G"; break;
                case "Terran M2 Dock": fi = "G"; break;
                case "Terran HAT": fi = "G"; break;

                case "Teladi Basic Factory": fi = "I"; break;

                case "Weapon research": fi = "W"; break;

                case "Shipyard Research": fi = "Y"; break;

                case "Equipment Dock Research": fi = "Z"; break;

                case "Alpha F1 Dock": fi = "U"; break;
                case "Alpha F2 Dock": fi = "U"; break;
                case "Argon F1 Dock": fi = "U"; break;
                case "Argon F2 Dock": fi = "U"; break;
                case "Boron F1 Dock": fi = "U"; break;
                case "Boron F2 Dock": fi = "U"; break;
                case "Teladi F1 Dock": fi = "U"; break;
                case "Teladi F2 Dock": fi = "U"; break;

                case "Alpha Ore Refinery": fi = "O"; break;
                case "Boron Mineral Refinery": fi = "O"; break;

                case "Silicon Mine": fi = "R"; break;
                case "Argon Power Plant": fi = "R"; break;
                case "Boron R&I Lab": fi = "R"; break;
                case "Cinematronics Lab": fi = "R"; break;
                case "Dual Corp Lab": fi = "R"; break;
                case "Nividium Mine": fi = "R"; break;
                case "Paranid Power Plant": fi = "R"; break;
                case "Teladi Power Plant": fi = "R"; break;

                case "Pirate FAC 1": fi = "P"; break;
                case "Pirate FAC 2": fi = "P"; break;
                case "Pirate FAC 3": fi = "P"; break;
                case "Pirate Base": fi = "P"; break;

                case "Terran Tech Lab": fi = "L"; break;

                case "Solar Power Plant": fi = "S"; break;
                case "Alpha Solar Power Plant": fi = "S"; break;

                // This entry returns "E", the same letter as the M0 docks, and not the "Q" used by
                // the other equipment HQs below it.
                case "Terran Equipment HQ": fi = "E"; break;
                case "Alpha Equipment HQ": fi = "Q"; break;
                case "Argon Equipment HQ": fi = "Q"; break;
                case "Boron Equipment HQ": fi = "Q"; break;
                case "Paranid Equipment HQ": fi = "Q"; break;
                case "Split Equipment HQ": fi = "Q"; break;
                case "Teladi Equipment HQ": fi = "Q"; break;

                case "Alpha Station HQ": fi = "N"; break;
                case "Argon Station HQ": fi = "N"; break;
                case "Boron Station HQ": fi = "N"; break;
                case "Paranid Station HQ": fi = "N"; break;
                case "Split Station HQ": fi = "N"; break;
                case "Teladi Station HQ": fi = "N"; break;
                case "Terran Station HQ": fi = "N"; break;

                case "Argon Highway Marker": fi = "M"; break;
                case "Boron Highway Marker": fi = "M"; break;
                case "Paranid Highway Marker": fi = "M"; break;
                case "Split Highway Marker": fi = "M"; break;
                case "Teladi Highway Marker": fi = "M"; break;

                case "Alpha Factory HQ": fi = "V"; break;
                case "Argon Factory HQ": fi = "V"; break;
                case "Boron Factory HQ": fi = "V"; break;
                case "Paranid Factory HQ": fi = "V"; break;
                case "Split Factory HQ": fi = "V"; break;
                case "Teladi Factory HQ": fi = "V"; break;
                case "Terran Factory HQ": fi = "V"; break;
                // Every unmatched name lands here, so a misspelt case or a new station type shows
                // as "X" without any error.
                default: fi = "X"; break;
            }
            return fi;
        }
        #endregion
    }
}
