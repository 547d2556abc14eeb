/*
 * Shows one sector's stations and gates as a scaled map on a form, lets the user pick a station
 * from a list, and write new coordinates back into the sector-factory table. ViewSector loads the
 * tables and calls ChangeSector, which filters the views by sector, rebuilds the Facts and Gates
 * lists, fits sectScale to them and repaints. OnPaint draws the grid, the items and, while a move
 * is pending, a crosshair, all through the same centre-origin mapping with sectScale. Key presses
 * switch between top view (X against Z) and side view (X against Y) or change the zoom, and each
 * change repaints.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace SectorView
{
   public class frmSectorView : System.Windows.Forms.Form
   {
      /// <summary>
      /// Stored coordinates are divided by this on load and multiplied by it on save, so a stored
      /// 1000000 shows as 2.00.
      /// </summary>
      const double coordConv = 500000;
      /// <summary>
      /// Pixels per display unit, used by every drawing method; SetScale replaces it when a sector
      /// loads, and Ctrl plus and minus change it by one.
      /// </summary>
      float        sectScale = 112;
      /// <summary>
      /// True while the move text boxes are shown; OnPaint draws the crosshair only then.
      /// </summary>
      bool         moving    = false;
      /// <summary>
      /// False for top view, true for side view, where the vertical screen axis uses Y in place of
      /// Z.
      /// </summary>
      bool         insState  = false;
      /// <summary>
      /// Set by TxtValidating when the last box checked held no number; it hides the crosshair.
      /// </summary>
      bool         hasErrors = false;
      /// <summary>
      /// Captured after the constructor has darkened the form colour, so the boxes behind labels
      /// match the form background.
      /// </summary>
      Color        bgColor;
      ArrayList    Facts     = new ArrayList();
      ArrayList    Gates     = new ArrayList();
      /// <summary>
      /// Starts with a null Description, so the first SelectFact has no earlier box to redraw;
      /// after a selection it refers to the same object held in Facts.
      /// </summary>
      clsItem      lastFactory = new clsItem();

      DataTable    dtSectors;
      DataTable    dtSectFacts;
      DataTable    dtGates;
      DataView     dvSectors;
      DataView     dvFacts;
      DataView     dvGates;


      private System.Windows.Forms.ListBox lstItems;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.Label lblX;
      private System.Windows.Forms.Label lblZ;
      private System.Windows.Forms.Label lblY;

            /// <summary>
            /// Required designer variable.
            /// </summary>
            private System.ComponentModel.Container components = null;

      private System.Windows.Forms.TextBox txtX;
      private System.Windows.Forms.TextBox txtZ;
      private System.Windows.Forms.TextBox txtY;
      private System.Windows.Forms.ComboBox cboSector;
      private System.Windows.Forms.Button butMove;
      private System.Windows.Forms.Button butFinish;
      private System.Windows.Forms.ErrorProvider errorProvider1;
      private System.Windows.Forms.Button butGates;
      private System.Windows.Forms.ListView lstGates;
      private System.Windows.Forms.Label lblGates;
      private System.Windows.Forms.Label lblXX;
      private System.Windows.Forms.Label lblYY;
      private System.Windows.Forms.Label lblZZ;
      private System.Windows.Forms.Label label3;
      private System.Windows.Forms.Label lblSpacing;
      private System.Windows.Forms.Label label2;
      private System.Windows.Forms.Label label4;
      private System.Windows.Forms.Label label5;
      private System.Windows.Forms.Panel panel1;
      private System.Windows.Forms.Label lblQty;

      public frmSectorView()
      {
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();
         // Takes 30 off the green channel, so the designer colour (50, 90, 50) becomes (50, 60,
         // 50).
         BackColor = ChangeColor(BackColor, 0, -30, 0);
         SetGatesListView();
      }

      /// <summary>
      /// Must run before the form is shown, since it sets up the views that ChangeSector filters;
      /// dr[0] throws when no sector row matches sectorId.
      /// </summary>
      public void ViewSector(string sectorId, SPPluginInterface.IDataManager DataManager)
      {
         dtSectors  = DataManager.GetTable("Sector");
         DataRow[] dr = dtSectors.Select("SectorId = " + sectorId);
         Text       = "Sector - " + (string)dr[0]["Name"];
         dvSectors  = new DataView(dtSectors);
         dvSectors.Sort = "Name";

         dtSectFacts= DataManager.GetTable("SectorFactories");
         dvFacts    = new DataView(dtSectFacts);
         dvFacts.Sort = "Name";

         dtGates    = DataManager.GetTable("Gates");
         dvGates    = new DataView(dtGates);
         // Sorted but later filtered by SectorID, so its rows, and the gate list, follow the
         // table's own order within that sector.
         dvGates.Sort = "SectorID";

         // Taken here, after the constructor changed BackColor, so BoxItem fills with the darker
         // colour.
         bgColor    = BackColor;
         ChangeSector(sectorId);
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         if( disposing )
         {
            if(components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }

      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.panel1 = new System.Windows.Forms.Panel();
         this.label5 = new System.Windows.Forms.Label();
         this.label4 = new System.Windows.Forms.Label();
         this.label2 = new System.Windows.Forms.Label();
         this.lblSpacing = new System.Windows.Forms.Label();
         this.label3 = new System.Windows.Forms.Label();
         this.lblZZ = new System.Windows.Forms.Label();
         this.lblYY = new System.Windows.Forms.Label();
         this.lblXX = new System.Windows.Forms.Label();
         this.lblGates = new System.Windows.Forms.Label();
         this.lstGates = new System.Windows.Forms.ListView();
         this.butGates = new System.Windows.Forms.Button();
         this.butFinish = new System.Windows.Forms.Button();
         this.butMove = new System.Windows.Forms.Button();
         this.cboSector = new System.Windows.Forms.ComboBox();
         this.txtY = new System.Windows.Forms.TextBox();
         this.txtZ = new System.Windows.Forms.TextBox();
         this.txtX = new System.Windows.Forms.TextBox();
         this.lblY = new System.Windows.Forms.Label();
         this.lblZ = new System.Windows.Forms.Label();
         this.lblX = new System.Windows.Forms.Label();
         this.label1 = new System.Windows.Forms.Label();
         this.lstItems = new System.Windows.Forms.ListBox();
         this.errorProvider1 = new System.Windows.Forms.ErrorProvider();
         this.lblQty = new System.Windows.Forms.Label();
         this.panel1.SuspendLayout();
         this.SuspendLayout();
         // 
         // panel1
         // 
         this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
                     | System.Windows.Forms.AnchorStyles.Bottom)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.panel1.BackColor = System.Drawing.Color.DimGray;
         this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.panel1.Controls.Add(this.lblQty);
         this.panel1.Controls.Add(this.label5);
         this.panel1.Controls.Add(this.label4);
         this.panel1.Controls.Add(this.label2);
         this.panel1.Controls.Add(this.lblSpacing);
         this.panel1.Controls.Add(this.label3);
         this.panel1.Controls.Add(this.lblZZ);
         this.panel1.Controls.Add(this.lblYY);
         this.panel1.Controls.Add(this.lblXX);
         this.panel1.Controls.Add(this.lblGates);
         this.panel1.Controls.Add(this.lstGates);
         this.panel1.Controls.Add(this.butGates);
         this.panel1.Controls.Add(this.butFinish);
         this.panel1.Controls.Add(this.butMove);
         this.panel1.Controls.Add(this.cboSector);
         this.panel1.Controls.Add(this.txtY);
         this.panel1.Controls.Add(this.txtZ);
         this.panel1.Controls.Add(this.txtX);
         this.panel1.Controls.Add(this.lblY);
         this.panel1.Controls.Add(this.lblZ);
         this.panel1.Controls.Add(this.lblX);
         this.panel1.Controls.Add(this.label1);
         this.panel1.Controls.Add(this.lstItems);
         this.panel1.ForeColor = System.Drawing.Color.White;
         this.panel1.Location = new System.Drawing.Point(640, 0);
         this.panel1.Name = "panel1";
         this.panel1.Size = new System.Drawing.Size(352, 656);
         this.panel1.TabIndex = 0;
         // 
         // label5
         // 
         this.label5.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
         this.label5.ForeColor = System.Drawing.Color.MidnightBlue;
         this.label5.Location = new System.Drawing.Point(16, 616);
         this.label5.Name = "label5";
         this.label5.Size = new System.Drawing.Size(112, 32);
         this.label5.TabIndex = 26;
         this.label5.Text = "[Esc] will exit";
         // 
         // label4
         // 
         this.label4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
         this.label4.ForeColor = System.Drawing.Color.MidnightBlue;
         this.label4.Location = new System.Drawing.Point(16, 576);
         this.label4.Name = "label4";
         this.label4.Size = new System.Drawing.Size(264, 32);
         this.label4.TabIndex = 25;
         this.label4.Text = "Use [Ins] as in X3 for side view";
         // 
         // label2
         // 
         this.label2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
         this.label2.ForeColor = System.Drawing.Color.MidnightBlue;
         this.label2.Location = new System.Drawing.Point(16, 536);
         this.label2.Name = "label2";
         this.label2.Size = new System.Drawing.Size(264, 32);
         this.label2.TabIndex = 24;
         this.label2.Text = "Use [Ctrl +] and [Ctrl -] to zoom";
         // 
         // lblSpacing
         // 
         this.lblSpacing.Font = new System.Drawing.Font("Monotype Corsiva", 15.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
         this.lblSpacing.Location = new System.Drawing.Point(184, 304);
         this.lblSpacing.Name = "lblSpacing";
         this.lblSpacing.Size = new System.Drawing.Size(88, 32);
         this.lblSpacing.TabIndex = 23;
         // 
         // label3
         // 
         this.label3.Font = new System.Drawing.Font("Monotype Corsiva", 15.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
         this.label3.Location = new System.Drawing.Point(168, 272);
         this.label3.Name = "label3";
         this.label3.Size = new System.Drawing.Size(112, 32);
         this.label3.TabIndex = 22;
         this.label3.Text = "Grid Spacing";
         // 
         // lblZZ
         // 
         this.lblZZ.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
         this.lblZZ.ForeColor = System.Drawing.Color.Black;
         this.lblZZ.Location = new System.Drawing.Point(5, 304);
         this.lblZZ.Name = "lblZZ";
         this.lblZZ.Size = new System.Drawing.Size(20, 22);
         this.lblZZ.TabIndex = 20;
         this.lblZZ.Text = "Z:";
         this.lblZZ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // lblYY
         // 
         this.lblYY.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
         this.lblYY.ForeColor = System.Drawing.Color.Black;
         this.lblYY.Location = new System.Drawing.Point(5, 336);
         this.lblYY.Name = "lblYY";
         this.lblYY.Size = new System.Drawing.Size(20, 22);
         this.lblYY.TabIndex = 19;
         this.lblYY.Text = "Y:";
         this.lblYY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // lblXX
         // 
         this.lblXX.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
         this.lblXX.ForeColor = System.Drawing.Color.Black;
         this.lblXX.Location = new System.Drawing.Point(5, 272);
         this.lblXX.Name = "lblXX";
         this.lblXX.Size = new System.Drawing.Size(20, 22);
         this.lblXX.TabIndex = 18;
         this.lblXX.Text = "X:";
         this.lblXX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // lblGates
         // 
         this.lblGates.Font = new System.Drawing.Font("Monotype Corsiva", 20.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
         this.lblGates.Location = new System.Drawing.Point(24, 376);
         this.lblGates.Name = "lblGates";
         this.lblGates.Size = new System.Drawing.Size(82, 40);
         this.lblGates.TabIndex = 17;
         this.lblGates.Text = "Gates";
         this.lblGates.Visible = false;
         // 
         // lstGates
         // 
         this.lstGates.Location = new System.Drawing.Point(16, 424);
         this.lstGates.Name = "lstGates";
         this.lstGates.Size = new System.Drawing.Size(320, 96);
         this.lstGates.TabIndex = 16;
         this.lstGates.View = System.Windows.Forms.View.Details;
         this.lstGates.Visible = false;
         // 
         // butGates
         // 
         this.butGates.Location = new System.Drawing.Point(168, 384);
         this.butGates.Name = "butGates";
         this.butGates.Size = new System.Drawing.Size(104, 23);
         this.butGates.TabIndex = 15;
         this.butGates.Text = "List Gates";
         this.butGates.Click += new System.EventHandler(this.butGates_Click);
         // 
         // butFinish
         // 
         this.butFinish.Location = new System.Drawing.Point(240, 344);
         this.butFinish.Name = "butFinish";
         this.butFinish.Size = new System.Drawing.Size(96, 23);
         this.butFinish.TabIndex = 14;
         this.butFinish.Text = "&Finish Move";
         this.butFinish.Visible = false;
         this.butFinish.Click += new System.EventHandler(this.butFinish_Click);
         // 
         // butMove
         // 
         this.butMove.Location = new System.Drawing.Point(240, 344);
         this.butMove.Name = "butMove";
         this.butMove.Size = new System.Drawing.Size(96, 23);
         this.butMove.TabIndex = 13;
         this.butMove.Text = "&Move";
         this.butMove.Visible = false;
         this.butMove.Click += new System.EventHandler(this.butMove_Click);
         // 
         // cboSector
         // 
         this.cboSector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cboSector.Location = new System.Drawing.Point(88, 560);
         this.cboSector.Name = "cboSector";
         this.cboSector.Size = new System.Drawing.Size(200, 21);
         this.cboSector.TabIndex = 12;
         this.cboSector.Visible = false;
         this.cboSector.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GeneralKeyDown);
         this.cboSector.SelectedIndexChanged += new System.EventHandler(this.cboSector_SelectedIndexChanged);
         // 
         // txtY
         // 
         this.txtY.Location = new System.Drawing.Point(61, 336);
         this.txtY.Name = "txtY";
         this.txtY.Size = new System.Drawing.Size(80, 20);
         this.txtY.TabIndex = 10;
         this.txtY.Text = "0.00";
         this.txtY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         this.txtY.Visible = false;
         this.txtY.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GeneralKeyDown);
         this.txtY.Validating += new System.ComponentModel.CancelEventHandler(this.TxtValidating);
         // 
         // txtZ
         // 
         this.txtZ.Location = new System.Drawing.Point(61, 304);
         this.txtZ.Name = "txtZ";
         this.txtZ.Size = new System.Drawing.Size(80, 20);
         this.txtZ.TabIndex = 9;
         this.txtZ.Text = "0.00";
         this.txtZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         this.txtZ.Visible = false;
         this.txtZ.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GeneralKeyDown);
         this.txtZ.Validating += new System.ComponentModel.CancelEventHandler(this.TxtValidating);
         // 
         // txtX
         // 
         this.txtX.Location = new System.Drawing.Point(61, 272);
         this.txtX.Name = "txtX";
         this.txtX.Size = new System.Drawing.Size(80, 20);
         this.txtX.TabIndex = 8;
         this.txtX.Text = "0.00";
         this.txtX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         this.txtX.Visible = false;
         this.txtX.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GeneralKeyDown);
         this.txtX.Validating += new System.ComponentModel.CancelEventHandler(this.TxtValidating);
         // 
         // lblY
         // 
         this.lblY.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
         this.lblY.ForeColor = System.Drawing.Color.Black;
         this.lblY.Location = new System.Drawing.Point(37, 336);
         this.lblY.Name = "lblY";
         this.lblY.Size = new System.Drawing.Size(80, 21);
         this.lblY.TabIndex = 6;
         this.lblY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // lblZ
         // 
         this.lblZ.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
         this.lblZ.ForeColor = System.Drawing.Color.Black;
         this.lblZ.Location = new System.Drawing.Point(37, 304);
         this.lblZ.Name = "lblZ";
         this.lblZ.Size = new System.Drawing.Size(80, 21);
         this.lblZ.TabIndex = 5;
         this.lblZ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // lblX
         // 
         this.lblX.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
         this.lblX.ForeColor = System.Drawing.Color.Black;
         this.lblX.Location = new System.Drawing.Point(37, 272);
         this.lblX.Name = "lblX";
         this.lblX.Size = new System.Drawing.Size(80, 22);
         this.lblX.TabIndex = 4;
         this.lblX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // label1
         // 
         this.label1.Font = new System.Drawing.Font("Monotype Corsiva", 20.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
         this.label1.Location = new System.Drawing.Point(152, 0);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(82, 32);
         this.label1.TabIndex = 2;
         this.label1.Text = "Items";
         // 
         // lstItems
         // 
         this.lstItems.Location = new System.Drawing.Point(15, 40);
         this.lstItems.Name = "lstItems";
         this.lstItems.Size = new System.Drawing.Size(321, 186);
         this.lstItems.TabIndex = 0;
         this.lstItems.SelectedIndexChanged += new System.EventHandler(this.lstItems_SelectedIndexChanged);
         // 
         // errorProvider1
         // 
         this.errorProvider1.ContainerControl = this;
         this.errorProvider1.DataMember = "";
         // 
         // lblQty
         // 
         this.lblQty.Font = new System.Drawing.Font("Monotype Corsiva", 20.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
         this.lblQty.Location = new System.Drawing.Point(56, 0);
         this.lblQty.Name = "lblQty";
         this.lblQty.Size = new System.Drawing.Size(88, 32);
         this.lblQty.TabIndex = 27;
         // 
         // frmSectorView
         // 
         this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
         this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(50)), ((System.Byte)(90)), ((System.Byte)(50)));
         this.ClientSize = new System.Drawing.Size(992, 654);
         this.Controls.Add(this.panel1);
         this.KeyPreview = true;
         this.Name = "frmSectorView";
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
         this.Text = "Sector";
         this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
         this.Resize += new System.EventHandler(this.FormResize);
         this.panel1.ResumeLayout(false);
         this.ResumeLayout(false);

      }
      #endregion

      #region "Screen Update"
      /// <summary>
      /// Adds each delta to its channel; Color.FromArgb throws if a sum falls outside 0 to 255.
      /// </summary>
      private Color ChangeColor(Color oldColor, int R, int G, int B)
      {
         int newRed    = oldColor.R + R;
         int newGreen  = oldColor.G + G;
         int newBlue   = oldColor.B + B;

         return Color.FromArgb(newRed, newGreen, newBlue);
      }

      /// <summary>
      /// Turns a database null into 0; any other value must be a boxed int, or the cast throws.
      /// </summary>
      private int CheckForNull(object o)
      {
          if (o == DBNull.Value)
          { return 0; }
          else
          { return (int)o; }
      }

      /// <summary>
      /// Rebuilds Facts from the filtered view and rebinds the list; the DataSource is cleared
      /// first so the list is not bound to Facts while it is emptied and refilled.
      /// </summary>
      private void LoadFacts()
      {
         lstItems.DataSource = null;
         Facts.Clear();
         if(dvFacts.Count > 0)
         {
            lblQty.Text = dvFacts.Count.ToString();
            foreach(DataRowView dr in dvFacts)
            {
               clsItem clsF = new clsItem();
               clsF.ID = dr["SectorFactoryID"].ToString();
               clsF.NPC = (bool)dr["NPC"];
               clsF.Description = dr["Name"].ToString();
               // A null coordinate becomes 0, which puts the station at the map centre.
               clsF.XPos = (CheckForNull(dr["X"])) / coordConv;
               clsF.YPos = (CheckForNull(dr["Y"])) / coordConv;
               clsF.ZPos = (CheckForNull(dr["Z"])) / coordConv;
               Facts.Add(clsF);
            }
            // Binding happens only when the sector has rows, so an empty sector leaves the list
            // unbound.
            lstItems.DataSource    = Facts;
            lstItems.DisplayMember = "Description";
         }
      }

      /// <summary>
      /// The order sets the layering: grid lines first, then station and gate boxes over them, then
      /// the crosshair on top.
      /// </summary>
      protected override void OnPaint(PaintEventArgs pea)
      {
         Graphics grfx = pea.Graphics;
         DispGrid(grfx);
         DispFacts(grfx);
         if(moving == true && hasErrors == false)
         {   
            DispNewFact(grfx);
         }
      }

      private Size SectorDims()
      {
         // Returns the screen width and height less the seperator line
         int s = panel1.Left;
         int h = Height - SystemInformation.CaptionHeight;
         return new Size(s, h);
      }

      /// <summary>
      /// Draws a crosshair at the position typed into the move boxes, showing where the station
      /// will go.
      /// </summary>
      private void DispNewFact(Graphics grfx)
      {
         Size s     = SectorDims();         // contains the width and height of the sector view
         int  width = 2;                    // width of the cross hair lines
         float x, z;
         // In side view the crosshair follows Y, and in top view it follows Z. A box that holds
         // no number yet, before its validation, leaves the crosshair out.
         if(!Single.TryParse(txtX.Text, out x) || !Single.TryParse(insState? txtY.Text : txtZ.Text, out z))
            return;
         // The origin is the middle of the map area, left of the side panel.
         float popw = s.Width  / 2f;
         float poph = s.Height / 2f;
         // Same scale as AddFact, so the crosshair is where the station will be drawn.
         float X    = (x * sectScale) + popw;        // convert x & z to screen coords
         // Screen Y grows downward, so the coordinate is negated to put positive values above the
         // centre.
         float Z    = -(z * sectScale) + poph;
         Color cr   = Color.FromName("Crimson");
         Pen crPen  = new Pen(cr, width);

         int hl    = 2;                     // half of the gap between the inside lines
         int ol    = 10;                     // length of the outside arm of the cross hair
         int il    = 5;                     // length of the inside arm of the cross hair

         // Each pair of lines forms a V that starts hl pixels from the centre and opens outward,
         // ol long and il wide; the four Vs leave a 4-pixel gap at the centre.
         grfx.DrawLine(crPen, X-hl,   Z,      X-hl-ol, Z+il);
         grfx.DrawLine(crPen, X-hl,   Z,      X-hl-ol, Z-il);

         grfx.DrawLine(crPen, X+hl,   Z,      X+hl+ol, Z+il);
         grfx.DrawLine(crPen, X+hl,   Z,      X+hl+ol, Z-il);

         grfx.DrawLine(crPen, X,      Z-hl,   X-il,    Z-hl-ol);
         grfx.DrawLine(crPen, X,      Z-hl,   X+il,    Z-hl-ol);

         grfx.DrawLine(crPen, X,      Z+hl,   X-il,    Z+hl+ol);
         grfx.DrawLine(crPen, X,      Z+hl,   X+il,    Z+hl+ol);

         crPen.Dispose();
      }

      /// <summary>
      /// The selected station is matched by ID and drawn in salmon, every other one in light blue;
      /// gates are drawn after the stations, so they sit on top where they overlap.
      /// </summary>
      private void DispFacts(Graphics grfx)
      {
         Size s = SectorDims();
         if(lstItems.Items.Count > 0)
         {
            clsItem clsF = (clsItem)lstItems.SelectedItem;
            // With no selection the ID to match stays empty.
            string strS  = "";
            if(clsF != null)
            {
               strS = clsF.ID;
            }
            foreach(clsItem clsF1 in Facts)
            {
               bool sel = clsF1.ID == strS;
               AddFact(grfx, s, clsF1.Description, clsF1.XPos, clsF1.YPos, clsF1.ZPos, sel);
            }
         }
         foreach(clsGate clsG in Gates)
         {
            AddGate(grfx, s, clsG.Description, clsG.XPos, clsG.YPos, clsG.ZPos);
         }
      }

      /// <summary>
      /// Rebuilds Gates from the filtered gate view and appends each one to the list view, which
      /// ChangeSector empties beforehand.
      /// </summary>
      private void LoadGates()
      {
         Gates.Clear();
         double XGate, YGate, ZGate;
         int    gte;
         string strGate;
         string gDescript;
         foreach(DataRowView dr in dvGates)
         {
            // Each location must be a non-null int or the cast throws; a zero gives 0 and any
            // other value is divided by coordConv like the stations.
            XGate = (int)dr["xLoc"] != 0? (int)dr["xLoc"]/coordConv : 0;
            YGate = (int)dr["yLoc"] != 0? (int)dr["yLoc"]/coordConv : 0;
            ZGate = (int)dr["zLoc"] != 0? (int)dr["zLoc"]/coordConv : 0;
            gte   = (int)dr["Direction"];
            gDescript = "";
            // Directions 0 to 3 map to South, North, East and West; any other value leaves the
            // description empty, so the gate is named " Gate".
            switch(gte)
            {
               case 0:
                  gDescript = "South";
                  break;

               case 1:
                  gDescript = "North";
                  break;

               case 2:
                  gDescript = "East";
                  break;

               case 3:
                  gDescript = "West";
                  break;

            }
            strGate = gDescript + " Gate";
            Gates.Add(new clsGate(strGate, gte, XGate, YGate, ZGate));
         }
         AddGatesToListView();
      }

      /// <summary>
      /// Draws the axis labels, the two centre axes, and grid lines on both sides of each axis,
      /// with spacing picked from the current scale.
      /// </summary>
      private void DispGrid(Graphics grfx)
      {
         Size s      = SectorDims();

         int  midx   = s.Width  / 2;
         int  midy   = s.Height / 2;
         string xn   = "-x";
         string xp   = "+x";
         // In side view the vertical axis is labelled y instead of z, matching what AddFact and
         // AddGate plot.
         string zn   = insState? "-y" : "-z";
         string zp   = insState? "+y" : "+z";
         SizeF sfn   = grfx.MeasureString(xp, Font);
         Color lg    = Color.FromName("LightGreen");
         Brush lgBsh = new SolidBrush(lg);

         // horiz labels
         grfx.DrawString(xn, Font, lgBsh, 5, s.Height/2);
         grfx.DrawString(xp, Font, lgBsh, s.Width - sfn.Width - 5, s.Height/2);

         // vert labels 
         grfx.DrawString(zp, Font, lgBsh, (s.Width/2)+5, 0);
         grfx.DrawString(zn, Font, lgBsh, (s.Width/2)+5, s.Height - Font.Height - 15);

         // do grid pens
         lg             = Color.FromArgb(100, 100, 100, 100);
         float penWidth = 1;
         Pen   lgPen    = new Pen(lg, penWidth);
         lgPen.Width    = 2;

         // The centre axes use width 2; the pen goes back to width 1 for the grid lines.
         grfx.DrawLine(lgPen, 0, midy, s.Width, midy);
         grfx.DrawLine(lgPen, midx, 0, midx, s.Height);
         lgPen.Width    = 1;

         int lineSep    = 1;                     // distance in Kms between grid lines
         // The thresholds keep lines from crowding as the scale drops: at the default 112 lines
         // are 1 unit apart, at 10 they are 5 apart, and below 1 they are 100 apart.
         if(sectScale < 30) lineSep = 2;        // select distance between grid lines based on sector scale
         if(sectScale < 15) lineSep = 5;
         if(sectScale <  7) lineSep = 10;
         if(sectScale <  4) lineSep = 25;
         if(sectScale <  2) lineSep = 50;
         if(sectScale <  1) lineSep = 100;
         lblSpacing.Text = lineSep.ToString() + " km";

         // Each helper is called once with a positive step and once with a negative one, drawing
         // lines below and above, or right and left of, the centre.
         DrawHorizGridLines(grfx, lgPen, s, midy, lineSep);
         DrawHorizGridLines(grfx, lgPen, s, midy, -lineSep);
         DrawVertGridLines(grfx, lgPen, s, midx, lineSep);
         DrawVertGridLines(grfx, lgPen, s, midx, -lineSep);

         lgBsh.Dispose();
         lgPen.Dispose();
      }

      /// <summary>
      /// Lines go every lineSep units from the centre until they pass half the height; for a height
      /// of 600 and scale 112, i takes 1 and 2, giving lines at 112 and 224 pixels from the centre.
      /// </summary>
      private void DrawHorizGridLines(Graphics grfx, Pen lgPen, Size s, int midPt, int lineSep)
      {
         // Math.Abs lets the same test end the loop when lineSep is negative and i counts down.
         for(int i = lineSep; Math.Abs(i) * sectScale <= s.Height / 2; i += lineSep)
         {
            float a     = (float)i * sectScale;
            grfx.DrawLine(lgPen, 0, midPt+a, s.Width, midPt+a);
         }
      }

      private void DrawVertGridLines(Graphics grfx, Pen lgPen, Size s, int midPt, int lineSep)
      {
         // The vertical lines reach out to half the width on each side.
         for(int j = lineSep; Math.Abs(j) * sectScale <= s.Width / 2; j += lineSep)
         {
            float b     = (float)j * sectScale;
            grfx.DrawLine(lgPen, midPt+b, 0, midPt+b, s.Height);
         }
      }

      /// <summary>
      /// Plots a gate as the first letter of its description inside a box, using the same mapping
      /// as stations.
      /// </summary>
      private void AddGate(Graphics grfx, Size s, string Gate, double XGate, double YGate, double ZGate)
      {
         double x = XGate;
         double z = insState? YGate : ZGate;
         // In side view a gate with X equal to zero is not drawn.
         if(XGate == 0 && insState)       return;             // gates are on the SW side (-ve) 
         double popw  = s.Width  / 2;
         double poph  = s.Height / 2;

         Color cl    = Color.FromName("Yellow");
         Brush brush = new SolidBrush(cl);

         // Substring(0, 1) throws on an empty description; LoadGates always adds " Gate", so its
         // descriptions have at least one character.
         string factName = Gate.Substring(0, 1);
         // The box is sized from the width of "W", so every box has the same size whatever letter
         // it holds.
         SizeF  sf = grfx.MeasureString("W", Font);

         float X = (float)(x * sectScale) + (float)popw;        // convert x & z to screen coords
         float Z = -(float)(z * sectScale) + (float)poph;
         BoxItem(grfx, X, Z, sf, false);

         sf  = grfx.MeasureString(factName, Font);
         grfx.DrawString(factName, Font, brush, X - (sf.Width / 2), Z - (sf.Height / 2));
         brush.Dispose();

      }

      /// <summary>
      /// Draws one station as a label from clsFact.GetFactIcon inside a box, salmon when Sel is
      /// true and light blue otherwise.
      /// </summary>
      private void AddFact(Graphics grfx, Size s, string Fact, double XFact, double YFact, double ZFact, bool Sel)
      {
         double x =  XFact;
         // The vertical coordinate follows insState, as in AddGate and DispNewFact.
         double z = insState? YFact : ZFact;
         double popw   = s.Width  / 2.0F;
         double poph   = s.Height / 2.0F;
         Color cl      = Sel? Color.Salmon : Color.LightBlue;
         Brush brush   = new SolidBrush(cl);

         string factName = clsFact.GetFactIcon(Fact);
         SizeF  sf       = grfx.MeasureString("W", Font);
         float  X        = (float)(x * sectScale) + (float)popw;        // convert x & z to screen coords
         float  Z        = -(float)(z * sectScale) + (float)poph;
         BoxItem(grfx, X, Z, sf, Sel);

         sf = grfx.MeasureString(factName, Font);
         grfx.DrawString(factName, Font, brush, X - (sf.Width / 2), Z - (sf.Height / 2));
         brush.Dispose();
      }

      /// <summary>
      /// Fills a box around the point with the background colour, hiding grid lines behind the
      /// label, then outlines it.
      /// </summary>
      private void BoxItem(Graphics grfx, float XPos, float YPos, SizeF SFont, bool Sel)
      {
         float penWidth = 1;
         float XB  = 1;                 // extra pixels around each box
         float YB  = 1;
         float XO  = 3;                 // size of box corner
         Color cl   = Sel? Color.Salmon : Color.LightBlue;
         Pen   pen  = new Pen(cl, penWidth);
         Brush brush= new SolidBrush(bgColor);

         // The box reaches half the "W" width plus XB on each side; the top adds YB, the bottom
         // does not.
         float xL = (float)(XPos - (SFont.Width / 2)    - XB);
         float xR = (float)(XPos + (SFont.Width / 2)    + XB);
         float yB = (float)(YPos + (SFont.Height-SFont.Height/2));
         float yT = (float)(YPos - (SFont.Height / 2)   - YB);

         grfx.FillRectangle(brush, xL, yT, xR - xL, yB - yT);
         // Each edge stops XO pixels short of the corners, so the four corners are left open.
         grfx.DrawLine(pen, xL+XO, yB, xR-XO, yB);
         grfx.DrawLine(pen, xL+XO, yT, xR-XO, yT);

         grfx.DrawLine(pen, xR,    yB-XO,  xR,  yT+XO);
         grfx.DrawLine(pen, xL,    yB-XO,  xL,  yT+XO);
         brush.Dispose();
         pen.Dispose();
      }
      #endregion

      #region "Key Press and Other Event Handlers"
      private void FormResize(object sender, System.EventArgs e)
      {
         // Positions depend on the form size through SectorDims, so a resize needs a full repaint.
         Invalidate();
      }

      private void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
      {
         // KeyPreview is on, so keys pressed in the text boxes or combo box reach this handler
         // first; KeyPress marks the keys it acts on as handled, so GeneralKeyDown does not run
         // them a second time.
         KeyPress(sender, e);
      }

      /// <summary>
      /// Handles view toggle, zoom and exit for the form, the text boxes and the combo box.
      /// </summary>
      private void KeyPress(object sender, System.Windows.Forms.KeyEventArgs e)
      {
         // ModifierKeys must equal Keys.Control exactly, so Ctrl with Shift or Alt held does not
         // zoom.
         Keys kyCtrl      = Control.ModifierKeys;
         if(e.KeyCode     == Keys.Insert)
            {
            // Flips between top and side view; the repaint moves every item to its other vertical
            // coordinate.
            insState      = !insState;
            Invalidate();         
            e.Handled     = true;
         }
         // The minus and plus keys on the main keyboard. The "&" is a non-short-circuit AND.
         // Zoom-out stops at a scale of 1 so the scale never reaches zero or goes negative.
         if(e.KeyCode==Keys.OemMinus & kyCtrl==Keys.Control)
            if(sectScale > 1)
            {
               sectScale--;
               Invalidate();
               e.Handled = true;
            }
         if(e.KeyCode==Keys.Oemplus & kyCtrl==Keys.Control)
         {
            // Zoom-in has no upper limit; each press adds one pixel per unit.
            sectScale++;
            Invalidate();
            e.Handled = true;
         }
         if(e.KeyCode     == Keys.Escape)
         {
            // Escape closes the form without marking the key handled.
            Close();
         }
      }

      /// <summary>
      /// Reacts to a new station choice: cancels any move in progress, updates the labels and
      /// boxes, and shows the Move button only for stations that may be moved.
      /// </summary>
      private void lstItems_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         // Leaving move mode here drops the typed coordinates; nothing is written back.
         if(moving)
         {
            ShowMove(false);
            Invalidate();
         }
         clsItem curFact = (clsItem)lstItems.SelectedItem;
         string curFactId = curFact.ID;
         // Finds the Facts entry with the same ID, so curFact, and later lastFactory, is the
         // object butFinish_Click changes.
         foreach(clsItem clsF in Facts)
         {
            if(clsF.ID == curFactId)
            {
               curFact = clsF;
            }
         }
         // Passes the previous choice so it can be redrawn as unselected before the new one is
         // marked.
         SelectFact(curFact, lastFactory);
         lastFactory = curFact;
         // Pirate Base stations and stations whose NPC flag is false can be moved; others cannot.
         if(curFact.Description == "Pirate Base" || !(curFact.NPC))
         {
            butMove.Visible = true;
         }
         else
         {
            butMove.Visible = false;
         }
      }

      private void SelectFact(clsItem CurFactory, clsItem lastFactory)
      {
         lblX.Text = CurFactory.XPos.ToString("##0.00");
         lblZ.Text = CurFactory.ZPos.ToString("##0.00");
         lblY.Text = CurFactory.YPos.ToString("##0.00");

         // Draws straight onto the form without a paint event, so the next Invalidate redraws over
         // it.
         Graphics grfx = CreateGraphics();
         Size s   = SectorDims();
         // Skipped on the first selection, when lastFactory is still the empty starting item.
         if(lastFactory.Description != null)
         {
            AddFact(grfx, s, lastFactory.Description, lastFactory.XPos, lastFactory.YPos, lastFactory.ZPos, false);
         }
         AddFact(grfx, s, CurFactory.Description, CurFactory.XPos, CurFactory.YPos, CurFactory.ZPos, true);
         grfx.Dispose();
      }

      /// <summary>
      /// Move and Finish sit at the same spot, so only one of them is visible at a time.
      /// </summary>
      private void ShowMove(bool show)
      {
         moving          = show;
         txtX.Visible    = show;
         txtY.Visible    = show;
         txtZ.Visible    = show;
         butMove.Visible = !show;
         butFinish.Visible=show;
      }

      /// <summary>
      /// Handles KeyDown for the text boxes and the combo box, sending keys to the same KeyPress as
      /// the form.
      /// </summary>
      private void GeneralKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
      {
         KeyPress(sender, e);
      }
      #endregion

      private void cboSector_SelectedIndexChanged(object sender, System.EventArgs e)
      {
      }

      /// <summary>
      /// Switches the view to one sector: lists are emptied, both views are filtered by the sector
      /// id as a quoted string, items and gates are reloaded, then the scale is fitted.
      /// </summary>
      private void ChangeSector(string sectorId)
      {
         ClearListSelection();
         lstItems.DataSource = null;
         lstItems.Items.Clear();
         lstGates.Items.Clear();
         dvFacts.RowFilter   = "SectorID = '" + sectorId + "'";
         dvGates.RowFilter   = "SectorID = '" + sectorId + "'";
         LoadFacts();
         LoadGates();
         // Must follow LoadFacts and LoadGates, since SetScale measures the Facts and Gates lists.
         sectScale   = SetScale();
         Invalidate();
      }

      private void ClearListSelection()
      {
         // Selects the first item if there is one; with an empty list it does nothing.
         if(lstItems.Items.Count > 0)
         {
            lstItems.SetSelected(0,true);
         }
      }

      /// <summary>
      /// Starts a move with all three boxes at 0.00, so the crosshair first appears at the map
      /// centre.
      /// </summary>
      private void butMove_Click(object sender, System.EventArgs e)
      {
         txtX.Text = "0.00";
         txtY.Text = "0.00";
         txtZ.Text = "0.00";
         ShowMove(true);
         txtX.Focus();
      }

      /// <summary>
      /// Ends a move and stores the typed position on the chosen station and in the sector-factory
      /// table.
      /// </summary>
      private void butFinish_Click(object sender, System.EventArgs e)
      {
         ShowMove(false);
         // float.Parse throws on text that is not a number; TxtValidating cancels focus changes
         // away from such text.
         lastFactory.XPos = float.Parse(txtX.Text);
         lastFactory.YPos = float.Parse(txtY.Text);
         lastFactory.ZPos = float.Parse(txtZ.Text);
         // The row is updated only if exactly one row has this ID; otherwise lastFactory keeps the
         // new position but the table is not changed.
         DataRow[] dr     = dtSectFacts.Select("SectorFactoryID = '" + lastFactory.ID + "'");
         if(dr.Length == 1)
         {
            // The display value goes back to stored units, so 2.5 becomes 1250000.
            dr[0]["X"] = lastFactory.XPos * coordConv;
            dr[0]["Y"] = lastFactory.YPos * coordConv;
            dr[0]["Z"] = lastFactory.ZPos * coordConv;
            lblX.Text  = lastFactory.XPos.ToString("##0.00");
            lblZ.Text  = lastFactory.ZPos.ToString("##0.00");
            lblY.Text  = lastFactory.YPos.ToString("##0.00");

         }
         // lastFactory is the same object held in Facts, so the repaint draws the station at its
         // new place.
         Invalidate();
      }

      /// <summary>
      /// Checks that a move box holds a number; on failure it cancels the focus change, shows an
      /// error icon and hides the crosshair.
      /// </summary>
      private void TxtValidating(object sender, System.ComponentModel.CancelEventArgs e)
      {
         // Reset on every check, so hasErrors reflects only the box validated last.
         hasErrors = false;
         if(sender.GetType().Name == "TextBox")
         {
            string strE  = null;
            try
            {
               Single.Parse(((TextBox)sender).Text);
            }
            catch(System.FormatException)
            {
               e.Cancel = true;
               strE     = "Non-Numeric Data not allowed";
               hasErrors= true;
            }

            // strE is still null when parsing worked, and a null message clears the icon.
            this.errorProvider1.SetError((Control)sender, strE);
            Invalidate();
         }
      }

      private void butGates_Click(object sender, System.EventArgs e)
      {
         // The button text serves as the show or hide state.
         if(butGates.Text == "List Gates")
         {
            lstGates.Visible  = true;
            lblGates.Visible  = true;
            butGates.Text     = "Hide Gates";
         }
         else
         {
            lstGates.Visible  = false;
            lblGates.Visible  = false;
            butGates.Text     = "List Gates";
         }
         // Focus goes back to the station list.
         lstItems.Focus();
      }

      private void SetGatesListView()
      {
         lstGates.View   = View.Details;
         // The Gate column takes whatever is left after the three 75-pixel coordinate columns.
         int i           = (lstGates.ClientSize.Width - 225);
         lstGates.Columns.Add("Gate", i, HorizontalAlignment.Left);
         lstGates.Columns.Add( "XLoc", 75, HorizontalAlignment.Right);
         lstGates.Columns.Add( "YLoc", 75, HorizontalAlignment.Right);
         lstGates.Columns.Add( "ZLoc", 75, HorizontalAlignment.Right);
         lstGates.Items.Clear();
      }

      private void AddGatesToListView()
      {
         foreach(clsGate clsG in Gates)
         {
            ListViewItem gl = new ListViewItem();
            gl.Text = clsG.Description;
            // Values are shown in display units with grouping, so 1234.5 shows as "1,234.50".
            gl.SubItems.Add(clsG.XPos.ToString("#,###,##0.00"));
            gl.SubItems.Add(clsG.YPos.ToString("#,###,##0.00"));
            gl.SubItems.Add(clsG.ZPos.ToString("#,###,##0.00"));
            lstGates.Items.Add(gl);
         }
      }

      /// <summary>
      /// Finds the scale that fits all stations and gates into the map area with a 10-pixel margin
      /// on each side.
      /// </summary>
      private float SetScale()
      {
         double maxX = 0;
         double maxZ = 0;      // horiz and vert (in or out of screen) of lump of space
         double ScaleX = 0;
         double ScaleZ = 0;
         double newScale;
         foreach(clsItem clsF in Facts)
         {
            maxX  = Math.Max( maxX, Math.Abs(clsF.XPos));
            // Y and Z share one maximum, so the fit holds for both top and side view.
            maxZ  = Math.Max( maxZ, Math.Abs(clsF.YPos));
            maxZ  = Math.Max( maxZ, Math.Abs(clsF.ZPos));
         }
         foreach(clsGate clsG in Gates)
         {
            maxX  = Math.Max( maxX, Math.Abs(clsG.XPos));
            maxZ  = Math.Max( maxZ, Math.Abs(clsG.YPos));
            maxZ  = Math.Max( maxZ, Math.Abs(clsG.ZPos));
         }
         Size s   = SectorDims();         // contains the width and height of the sector view
         // An empty sector, or one with everything at the centre, has nothing to fit and keeps
         // the scale it has.
         if(maxX == 0 && maxZ == 0)
            return sectScale;
         // The largest extent on each side of the centre must fit in half the space; for a 640 by
         // 600 area with maxX 3 and maxZ 5, ScaleX is 620/6, about 103, ScaleZ is 580/10, or 58.
         ScaleX   = ((s.Width - 20 )    / (2 * maxX));
         ScaleZ   = ((s.Height - 20)    / (2 * maxZ));
         // The smaller scale is taken so both axes fit; in the example that gives 58.
         newScale = Math.Min(ScaleX, ScaleZ);
         return (float)newScale;
      }
   }
}
