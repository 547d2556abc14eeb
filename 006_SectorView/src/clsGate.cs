namespace SectorView
{
    /// <summary>
    /// One station of the current sector. The positions are in display units, meaning the stored
    /// coordinate divided by 500000, and ID holds the SectorFactoryID as text. Description is a
    /// property, as the station list shows it through DisplayMember.
    /// </summary>
    class clsItem
    {
        public string     ID;
        public     bool   NPC;
        public string     Description { get; set; }
        public     double XPos;
        public     double YPos;
        public     double ZPos;
    }

    /// <summary>
    /// A jump gate with its label and position in the same display units as clsItem. Direction
    /// keeps the raw code that LoadGates turned into the label.
    /// </summary>
    class clsGate
    {
        public  string Description;
                 int   Direction;
        public   double XPos;
        public   double YPos;
        public   double ZPos;

        public clsGate(string fd, int gd, double xVal, double yVal, double zVal)
      {
         Description = fd;
         Direction   = gd;
         XPos        = xVal;
         YPos        = yVal;
         ZPos        = zVal;
      }

    }
}
