/*
 * A dialog that lists the stations of the current sector in an upper grid and the resources of the
 * selected station in a lower grid. It lets the user add a station type chosen by race, delete
 * stations or resources, and set prices. The constructor binds the sector name, the race box and
 * the station-type box, then calls BindDataGrid. BindDataGrid styles both grids and binds the
 * station grid through the sector-to-station relation. factory_PositionChanged rebinds the
 * resource grid each time the current station changes. The npc flag, fixed at construction,
 * decides the title, which station types are offered, whether the NPC column shows, whether
 * Primary is editable and whether a new station prompts for prices.
 */
namespace SectorPlanner
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.OleDb;

	/// <summary>
	/// Summary description for AddFactoryDlg.
	/// </summary>
	public class AddFactoryDlg : System.Windows.Forms.Form
	{
		#region Designer Properties

		private System.Windows.Forms.Label sectorLabel;
		/// <summary>
		/// Races sorted by RaceId, so that Find can locate the sector's race by key; its own
		/// currency manager drives the race box and the station-type relation.
		/// </summary>
		private System.Data.DataView localRaceView;
		/// <summary>
		/// Resources whose HourlyUnits is not null, sorted by name; used only as the choice list of
		/// the Product column in the station grid.
		/// </summary>
		private System.Data.DataView localResourceView;
        /// <summary>
        /// Kept as a field so the right-click handler can enable or disable it for the row that was
        /// clicked.
        /// </summary>
        private System.Windows.Forms.MenuItem menuSetPrice;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button addBtn;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.ComboBox raceSelectComboBox;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.DataGrid factoryResourceGrid;
		private System.Windows.Forms.DataGrid factoryGrid;
		private System.Windows.Forms.Splitter splitter1;
    private System.Windows.Forms.ComboBox stationComboBox;

    /// <summary>
    /// True for NPC mode, false for player mode; set once in the constructor and read by every
    /// later binding and handler.
    /// </summary>
    private bool npc;
        private System.Windows.Forms.ContextMenu stationContextMenu;
        private System.Windows.Forms.ContextMenu resourceContextMenu;

		#endregion
        /// <summary>
        /// Rows whose Type is null count as 0 and stay visible, so only NPC-only station types are
        /// hidden from player station lists.
        /// </summary>
        private readonly string stationRowFilter = String.Format("IsNull(Type, 0) <> {0}", (int)SPPluginInterface.Constants.StationType.NPCOnly);

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds the bindings in a fixed order: the shared context first, then the races, then the
		/// station types, then the grids, then the context menus.
		/// </summary>
		public AddFactoryDlg(bool npc)
		{
      // Must run first, because every control used below is created here.
      InitializeComponent();
			this.npc=npc;
			if(this.npc)
			{
				this.Text="Add NPC Station";
			}
			else
			{
				this.Text="Add Player Station";
			}

			// Create a local view of races, so we can monkey with
			// the bindings without worrying about other controls.
			this.BindingContext = DataManager.Context;
            // Setting BindingContext to the shared context means this manager is the one the main
            // window moves, so the label follows the main window's current sector.
            DataView sector = DataManager.GetCurrentView("Sector");
            this.sectorLabel.DataBindings.Add(new Binding("Text", sector, "Name"));
            CurrencyManager cm = (CurrencyManager)BindingContext[sector];
            // Reads the current sector's RaceId through its currency manager; this assumes a
            // sector is current, because the indexer is given cm.Position directly.
            string raceId = (string)sector[cm.Position]["RaceId"];
            localRaceView = new DataView(DataManager.GetTable("Races"), "", "RaceId", DataViewRowState.CurrentRows);
            cm = (CurrencyManager)BindingContext[localRaceView];
            // Moves the race manager to the sector's race, which preselects it in the race box,
            // since the combo box is bound to this same view and context.
            cm.Position = localRaceView.Find(raceId);
            // Kept because cm is reused for the relation manager below, and the handler is
            // attached to this race manager.
            CurrencyManager raceManager = cm;
            this.raceSelectComboBox.DataSource = localRaceView;
            this.raceSelectComboBox.DisplayMember = "Name";
            this.raceSelectComboBox.ValueMember = "RaceId";
            // The station list follows the relation from whichever race is current in the race
            // box. The child view for the relation is rebuilt whenever the race changes, so its
            // sort and filter are applied here and again in cm_PositionChanged.
            cm = (CurrencyManager)BindingContext[localRaceView, "RacesFactoryTypes"];
            // The relation manager's list is the child view of station types for the current race.
            DataView rv = (DataView)cm.List;
            rv.Sort = "Name";
            if(!npc)
              rv.RowFilter = this.stationRowFilter;
            // Mono's combo box does not follow a relation named in DisplayMember, so it is given
            // the child view itself.
            this.stationComboBox.DataSource = rv;
            this.stationComboBox.DisplayMember = "Name";
            this.stationComboBox.ValueMember = "FactoryId";
            // Hooked after the first position is set, so the start-up assignment does not trigger
            // the handler, and after the child view's manager, so that the handler reads the new
            // race's station types.
            raceManager.PositionChanged += new EventHandler(cm_PositionChanged);

			// Prepare a resource type list.
			this.localResourceView = new DataView(DataManager.GetTable("Resources"), "IsNull(HourlyUnits, -1) <> -1", "Name ASC", DataViewRowState.CurrentRows);
			// Runs after the race bindings exist, because it needs the shared context already set
			// on the form.
			this.BindDataGrid();

            // The menus are built in code rather than in InitializeComponent; the right-click
            // handler refers to menuSetPrice by field.
            stationContextMenu = new ContextMenu();
            menuSetPrice = new MenuItem("Set Prices");
            menuSetPrice.Click += new EventHandler(menuSetPrice_Click);
            MenuItem separatorItem = new MenuItem("-");
            MenuItem deleteItem = new MenuItem("Delete");
            deleteItem.Click += new EventHandler(stationMenuDelete_Click);
            stationContextMenu.MenuItems.Add(menuSetPrice);
            stationContextMenu.MenuItems.Add(separatorItem);
            stationContextMenu.MenuItems.Add(deleteItem);
            factoryGrid.ContextMenu = stationContextMenu;

            resourceContextMenu = new ContextMenu();
            deleteItem = new MenuItem("Delete");
            deleteItem.Click += new EventHandler(resourceMenuDelete_Click);
            resourceContextMenu.MenuItems.Add(deleteItem);
            factoryResourceGrid.ContextMenu = resourceContextMenu;
		}

        /// <summary>
        /// Builds one table style per grid from the columns of each relation's child table, binds
        /// the station grid, and then sets up the resource grid for the station that is current at
        /// start-up.
        /// </summary>
        protected void BindDataGrid()
        {
            DataGridTableStyle ts = new DataGridTableStyle();
            // A grid applies a table style only when its MappingName equals the list name of the
            // bound data, so this must name the station table.
            ts.MappingName = "SectorFactories";
            DataRelation dr = DataManager.GetRelation("SectorSectorFactories");
            DataTable t = dr.ChildTable;

            CurrencyManager cm = (CurrencyManager)BindingContext[DataManager.GetCurrentView("Sector"), "SectorSectorFactories"];
            // This manager lives in the shared context, so the handler stays attached until
            // Dispose removes it.
            cm.PositionChanged += new EventHandler(this.factory_PositionChanged);
            DataView rv = (DataView)cm.List;
            // Hides the grid's new-row line; addBtn_Click enables it only for the time it adds a
            // station.
            rv.AllowNew = false;

            // Columns are added in the table's own column order; a case that only breaks leaves
            // that column out of the grid.
            for (int i = 0; i < t.Columns.Count; i++)
            {
                DataGridColumnStyle ds = null;

                switch (t.Columns[i].ColumnName)
                {
                    case "SectorFactoryId":
                        break;
                    case "Exclude":
                        break;
                    case "SectorId":
                        break;
                    case "RaceId":
                        break;
                    case "MaxStock":
                        break;
                    case "Type":
                        break;
                    case "X":
                        break;
                    case "Y":
                        break;
                    case "Z":
                        break;
                    case "Product":
                        // Shows the resource name while it stores ResourceId in the Product field.
                        DataGridComboBoxColumn cbc = new DataGridComboBoxColumn();
                        cbc.MappingName = "Product";
                        cbc.HeaderText = "Product";
                        cbc.Width = 150;
                        cbc.ColumnComboBox.DataSource = this.localResourceView;
                        cbc.ColumnComboBox.DisplayMember = "Name";
                        cbc.ColumnComboBox.ValueMember = "ResourceId";
                        // Raises the row height to the combo box's height plus two pixels, so the
                        // embedded combo box fits inside a row.
                        ts.PreferredRowHeight = cbc.ColumnComboBox.Height + 2;
                        ts.GridColumnStyles.Add(cbc);
                        break;
                    case "Yield":
                        ds = new DataGridTextBoxColumn();
                        ds.NullText = "";
                        ds.Width = 40;
                        ds.MappingName = t.Columns[i].ColumnName;
                        ds.HeaderText = t.Columns[i].ColumnName;
                        ts.GridColumnStyles.Add(ds);
                        break;
                    case "ProductVolume":
                        ds = new DataGridTextBoxColumn();
                        ds.Width = 40;
                        ds.MappingName = t.Columns[i].ColumnName;
                        ds.HeaderText = "Qty";
                        ts.GridColumnStyles.Add(ds);
                        break;
                    case "SellPrice":
                        ds = new DataGridTextBoxColumn();
                        ds.NullText = "";
                        // Price cannot be typed in the grid.
                        ds.ReadOnly = true;
                        ds.Width = 40;
                        ds.MappingName = t.Columns[i].ColumnName;
                        ds.HeaderText = "Price";
                        ts.GridColumnStyles.Add(ds);
                        break;
                    default:
                        // Any other column becomes a check box if it is boolean and a text box
                        // otherwise; the NPC check box appears only in NPC mode, and Name gets a
                        // wider column.
                        if (t.Columns[i].DataType == typeof(System.Boolean))
                        {
                            if (t.Columns[i].ColumnName == "NPC" && !this.npc)
                                break;
                            ds = new DataGridBoolColumn();
                            ds.Width = 40;
                        }
                        else
                        {
                            ds = new DataGridTextBoxColumn();
                            if (t.Columns[i].ColumnName == "Name")
                                ds.Width = 150;
                        }
                        ds.MappingName = t.Columns[i].ColumnName;
                        ds.HeaderText = t.Columns[i].ColumnName;
                        ts.GridColumnStyles.Add(ds);
                        break;
                }
            }
            // Clearing first leaves this style as the only one the grid holds.
            this.factoryGrid.TableStyles.Clear();
            this.factoryGrid.TableStyles.Add(ts);
            // Binding by source plus relation member, rather than to a fixed view, makes the rows
            // follow whichever sector the main window selects.
            this.factoryGrid.DataSource = DataManager.GetCurrentView("Sector");
            this.factoryGrid.DataMember = "SectorSectorFactories";

            // Table style for the child table
            ts = new DataGridTableStyle();
            ts.MappingName = "FactoryResources";
            dr = DataManager.GetRelation("SectorFactoriesFactoryResources");
            t = dr.ChildTable;
            for (int i = 0; i < t.Columns.Count; i++)
            {
                // Index 0 is skipped, so the first column of the resource table never appears in
                // the grid.
                if (i != 0)
                {
                    switch (t.Columns[i].ColumnName)
                    {
                        case "ResourceId":
                            DataGridComboBoxColumn cbc = new DataGridComboBoxColumn();
                            cbc.MappingName = "ResourceId";
                            cbc.HeaderText = "Resource";
                            cbc.Width = 150;
                            // Uses the shared ResourcesByName view, not localResourceView, so this
                            // list is not restricted by the HourlyUnits filter.
                            cbc.ColumnComboBox.DataSource = DataManager.GetCurrentView("ResourcesByName");
                            cbc.ColumnComboBox.DisplayMember = "Name";
                            cbc.ColumnComboBox.ValueMember = "ResourceId";
                            ts.PreferredRowHeight = cbc.ColumnComboBox.Height + 2;
                            ts.GridColumnStyles.Add(cbc);
                            break;
                        case "Type":
                            cbc = new DataGridComboBoxColumn();
                            cbc.MappingName = "Type";
                            cbc.HeaderText = "Type";
                            cbc.Width = 125;
                            cbc.ColumnComboBox.DataSource = DataManager.GetCurrentView("ResourceTypes");
                            cbc.ColumnComboBox.DisplayMember = "Name";
                            cbc.ColumnComboBox.ValueMember = "Type";
                            ts.PreferredRowHeight = cbc.ColumnComboBox.Height + 2;
                            ts.GridColumnStyles.Add(cbc);
                            break;
                        case "Primary":
                            DataGridBoolColumn bc = new DataGridBoolColumn();
                            bc.MappingName = "Primary";
                            bc.HeaderText = "Primary";
                            bc.Width = 50;
                            // In player mode the Primary flag is shown but cannot be changed.
                            if (!this.npc)
                                bc.ReadOnly = true;
                            ts.GridColumnStyles.Add(bc);
                            break;
                        default:
                            DataGridTextBoxColumn tb = new DataGridTextBoxColumn();
                            if (t.Columns[i].ColumnName == "Name")
                                tb.Width = 150;
                            tb.MappingName = t.Columns[i].ColumnName;
                            tb.HeaderText = t.Columns[i].ColumnName;
                            ts.GridColumnStyles.Add(tb);
                            break;
                    }
                }
            }
            this.factoryResourceGrid.TableStyles.Clear();
            this.factoryResourceGrid.TableStyles.Add(ts);
            // Here cm is still the station currency manager; the resource grid is bound only when
            // a station is selected.
            factory_PositionChanged(cm, EventArgs.Empty);
        }
        
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The grids and the station handler follow the main window's binding context,
				// which outlives this dialog; Mono's grids keep following it after they are
				// disposed, and throw when the main window selects another sector.
				CurrencyManager cm = (CurrencyManager)BindingContext[DataManager.GetCurrentView("Sector"), "SectorSectorFactories"];
				// Removing a new delegate works because delegates compare equal when their target
				// and method match.
				cm.PositionChanged -= new EventHandler(this.factory_PositionChanged);
				// Clearing both sources releases the grids' links to the shared context before
				// base disposal.
				factoryGrid.DataSource = null;
				factoryResourceGrid.DataSource = null;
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
      this.sectorLabel = new System.Windows.Forms.Label();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.stationComboBox = new System.Windows.Forms.ComboBox();
      this.raceSelectComboBox = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.addBtn = new System.Windows.Forms.Button();
      this.panel1 = new System.Windows.Forms.Panel();
      this.splitter1 = new System.Windows.Forms.Splitter();
      this.factoryResourceGrid = new System.Windows.Forms.DataGrid();
      this.factoryGrid = new System.Windows.Forms.DataGrid();
      this.groupBox1.SuspendLayout();
      this.panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.factoryResourceGrid)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.factoryGrid)).BeginInit();
      this.SuspendLayout();
      // 
      // sectorLabel
      // 
      this.sectorLabel.Dock = System.Windows.Forms.DockStyle.Top;
      this.sectorLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.sectorLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.sectorLabel.Location = new System.Drawing.Point(0, 0);
      this.sectorLabel.Name = "sectorLabel";
      this.sectorLabel.Size = new System.Drawing.Size(489, 29);
      this.sectorLabel.TabIndex = 1;
      this.sectorLabel.Text = "label1";
      this.sectorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // groupBox1
      // 
      this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBox1.Controls.Add(this.stationComboBox);
      this.groupBox1.Controls.Add(this.raceSelectComboBox);
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Controls.Add(this.addBtn);
      this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.groupBox1.Location = new System.Drawing.Point(1, 382);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(488, 97);
      this.groupBox1.TabIndex = 4;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Add Station";
      // 
      // stationComboBox
      // 
      this.stationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.stationComboBox.Location = new System.Drawing.Point(93, 53);
      this.stationComboBox.Name = "stationComboBox";
      this.stationComboBox.Size = new System.Drawing.Size(236, 21);
      this.stationComboBox.TabIndex = 7;
      // 
      // raceSelectComboBox
      // 
      this.raceSelectComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.raceSelectComboBox.Location = new System.Drawing.Point(93, 29);
      this.raceSelectComboBox.Name = "raceSelectComboBox";
      this.raceSelectComboBox.Size = new System.Drawing.Size(133, 21);
      this.raceSelectComboBox.TabIndex = 6;
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(15, 51);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(67, 14);
      this.label2.TabIndex = 5;
      this.label2.Text = "Station";
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(15, 28);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(67, 14);
      this.label1.TabIndex = 4;
      this.label1.Text = "Race";
      // 
      // addBtn
      // 
      this.addBtn.Location = new System.Drawing.Point(390, 54);
      this.addBtn.Name = "addBtn";
      this.addBtn.Size = new System.Drawing.Size(63, 23);
      this.addBtn.TabIndex = 3;
      this.addBtn.Text = "Add";
      this.addBtn.Click += new System.EventHandler(this.addBtn_Click);
      // 
      // panel1
      // 
      this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.panel1.Controls.Add(this.splitter1);
      this.panel1.Controls.Add(this.factoryResourceGrid);
      this.panel1.Controls.Add(this.factoryGrid);
      this.panel1.Location = new System.Drawing.Point(1, 36);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(488, 345);
      this.panel1.TabIndex = 5;
      // 
      // splitter1
      // 
      this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
      this.splitter1.Location = new System.Drawing.Point(0, 168);
      this.splitter1.Name = "splitter1";
      this.splitter1.Size = new System.Drawing.Size(488, 3);
      this.splitter1.TabIndex = 6;
      this.splitter1.TabStop = false;
      // 
      // factoryResourceGrid
      // 
      this.factoryResourceGrid.AllowNavigation = false;
      this.factoryResourceGrid.CaptionText = "Station Resources";
      this.factoryResourceGrid.DataMember = "";
      this.factoryResourceGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.factoryResourceGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
      this.factoryResourceGrid.Location = new System.Drawing.Point(0, 168);
      this.factoryResourceGrid.Name = "factoryResourceGrid";
      this.factoryResourceGrid.Size = new System.Drawing.Size(488, 177);
      this.factoryResourceGrid.TabIndex = 5;
      this.factoryResourceGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.factoryGrid_MouseDown);
      // 
      // factoryGrid
      // 
      this.factoryGrid.AllowNavigation = false;
      this.factoryGrid.CaptionText = "Station Details";
      this.factoryGrid.DataMember = "";
      this.factoryGrid.Dock = System.Windows.Forms.DockStyle.Top;
      this.factoryGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
      this.factoryGrid.Location = new System.Drawing.Point(0, 0);
      this.factoryGrid.Name = "factoryGrid";
      this.factoryGrid.Size = new System.Drawing.Size(488, 168);
      this.factoryGrid.TabIndex = 4;
      this.factoryGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.factoryGrid_MouseDown);
      // 
      // AddFactoryDlg
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(489, 479);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.sectorLabel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.Name = "AddFactoryDlg";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Add Station";
      this.groupBox1.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.factoryResourceGrid)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.factoryGrid)).EndInit();
      this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Adds the station type chosen in the station box to the current sector, selects the new
		/// row, and, for an ordinary station in player mode, opens the price dialog.
		/// </summary>
		private void addBtn_Click(object sender, System.EventArgs e)
		{
			// The same station manager that BindDataGrid set up, taken from the grid's source and
			// member.
			CurrencyManager cm = (CurrencyManager)BindingContext[factoryGrid.DataSource, factoryGrid.DataMember];
			DataView factoryView = (DataView)cm.List;
			// Sort on the key so the new record can be found (may not be sorted already).
			factoryView.Sort = "SectorFactoryId";

			try
			{
				// Paired with ResumeEvents in the finally block, so events resume even if the add
				// or the price dialog throws.
				DataManager.SuspendEvents();
				// Allow the factory grid to create a new row.
				factoryView.AllowNew = true;

				// On occasion the Race combo box does not fill properly.  This
				// seems to occur mostly when clicking back to back to rename a sector
				// then back to add a new station.  Tried several work-arounds, but this
				// one seems to work better than the rest.
				cm = (CurrencyManager)this.BindingContext[localRaceView, "RacesFactoryTypes"];
				DataView rv = (DataView)cm.List;
				rv.Sort = "Name";

                cm = (CurrencyManager)BindingContext[DataManager.GetCurrentView("Sector")];
                // The current sector's key, read the same way the constructor reads RaceId.
                string sectorId = (string)DataManager.GetCurrentView("Sector")[cm.Position]["SectorId"];
				// A fresh view over the whole FactoryResources table is passed, not the resource
				// grid's per-station child view.
				DataView factoryResources = new DataView(DataManager.GetTable("FactoryResources"));

                // SelectedValue is the FactoryId of the chosen type; the returned id is the new
                // row's SectorFactoryId, used below to find it.
                int id = DataManager.AddSectorFactory(sectorId, factoryView, factoryResources, (string)this.stationComboBox.SelectedValue, this.npc);
				
				// Find the position of the new record and assign it to the factory.
				int position = factoryView.Find(id);
				// Moving the current row fires factory_PositionChanged, which points the resource
				// grid at the new station.
				factoryGrid.CurrentRowIndex = position;
	
				// Prompt for sales price of the factory's products if we are not
				// creating an NPC factory (faction headquarters and universities don't sell).
                DataRowView record = factoryView[position];
                // Type null or 0 marks an ordinary station; for example Type DBNull or 0 leads to
                // the prompt in player mode, while any other Type skips it.
                if (record["Type"] == System.DBNull.Value || (int)record["Type"] == 0)
                {
                    if (!this.npc)
                    {
                        PriceSelectorDlg psd = new PriceSelectorDlg((string)record["Name"], (int)record["SectorFactoryId"],
                            (int)record["Multiplier"], (double)record["ProductVolume"]);
                        psd.ShowDialog(this);
                        psd.Dispose();
                    }
                }
			}
			finally
			{
				DataManager.ResumeEvents();
				// Restores the hidden new-row line on every path, including after an exception.
				factoryView.AllowNew = false;
			}
		}

		/// <summary>
		/// Unbinds the resource grid when no station is current and binds it to the current
		/// station's resources otherwise.
		/// </summary>
		private void factory_PositionChanged(object sender, System.EventArgs e)
		{
			// The sender is the station manager, whether the call comes from the event or directly
			// from BindDataGrid.
			CurrencyManager cm = (CurrencyManager)sender;
			// Position is -1 when the current sector has no stations.
			if(cm.Position > -1)
			{
				// The grid is given the station's own child view, not the nested member
				// "SectorSectorFactories.SectorFactoriesFactoryResources": Mono keeps the nested
				// member's manager in the main window's binding context after the dialog has
				// closed, and it throws on every later change of sector.
				this.factoryResourceGrid.DataSource = ((DataView)cm.List)[cm.Position].CreateChildView("SectorFactoriesFactoryResources");
			}
			else
			{
                // Clearing both source and member leaves the grid empty, and it lets
                // resourceMenuDelete_Click detect that there is no station.
                factoryResourceGrid.DataSource = null;
                factoryResourceGrid.DataMember = "";
			}
		}

        private void stationMenuDelete_Click(object sender, System.EventArgs e)
        {
            // Nothing is deleted unless the user answers Yes.
            if (MessageBox.Show(this, "Do you want to permanently delete this station?", Application.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                DataManager.SuspendEvents();
                try
                {
                    CurrencyManager cm = (CurrencyManager)BindingContext[factoryGrid.DataSource, factoryGrid.DataMember];
                    DataView dv = (DataView)cm.List;
                    // Deletes the row at the grid's current position, which the right-click
                    // handler has just set to the clicked row; an empty grid has none (-1).
                    if (cm.Position >= 0)
                        dv.Delete(cm.Position);
                }
                finally
                {
                    DataManager.ResumeEvents();
                }
            }

        }

        /// <summary>
        /// Handles right-clicks on both grids: it makes the clicked row current and the only
        /// selected row before the context menu acts on it, and it sets whether pricing is offered.
        /// </summary>
        private void factoryGrid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                DataGrid dg = (DataGrid)sender;
                // Converts the cursor's screen position to grid coordinates for the hit test,
                // instead of using the event's coordinates.
                Point clickPoint = dg.PointToClient(Cursor.Position);
                DataGrid.HitTestInfo hti = dg.HitTest(clickPoint);
                // Row is -1 on headers, captions or empty space, and then the current row and
                // selection stay unchanged.
                if (hti.Row >= 0)
                {
                    CurrencyManager cm = (CurrencyManager)BindingContext[dg.DataSource, dg.DataMember];
                    // De-select other rows in the grid.
                    for (int i = 0; i < cm.Count; i++)
                        if (dg.IsSelected(i))
                            dg.UnSelect(i);
                    // Select our row.
                    dg.CurrentRowIndex = hti.Row;
                    dg.Select(hti.Row);
                    if (dg == this.factoryGrid)
                    {
                        // The menuSetPrice menu item only applies to non-NPC factories.
                        DataView dv = (DataView)cm.List;
                        // Example: NPC false enables Set Prices, while NPC true or DBNull disables
                        // it.
                        if (dv[hti.Row]["NPC"] != System.DBNull.Value && (bool)dv[hti.Row]["NPC"] == false)
                            menuSetPrice.Enabled = true;
                        else
                            menuSetPrice.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the current row of the resource grid after confirmation, under the same suspend
        /// and resume pairing as the station delete.
        /// </summary>
        private void resourceMenuDelete_Click(object sender, System.EventArgs e)
        {
            // Without a current station the resource grid has no source at all.
            if (factoryResourceGrid.DataSource != null && MessageBox.Show(this, "Do you want to permanently delete this resource from this station?",
                Application.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                DataManager.SuspendEvents();
                try
                {
                    CurrencyManager cm = (CurrencyManager)BindingContext[factoryResourceGrid.DataSource, factoryResourceGrid.DataMember];
                    DataView dv = (DataView)cm.List;
                    // Guards against an empty resource list, where Position is -1.
                    if (cm.Position >= 0)
                        dv.Delete(cm.Position);
                }
                finally
                {
                    DataManager.ResumeEvents();
                }
            }

        }

        /// <summary>
        /// Opens the price dialog for the current station under the same Type rule as addBtn_Click,
        /// but without checking the npc flag; the right-click handler enables this item only for
        /// rows whose NPC value is false.
        /// </summary>
        private void menuSetPrice_Click(object sender, System.EventArgs e)
        {
            DataManager.SuspendEvents();
            try
            {
                CurrencyManager cm = (CurrencyManager)BindingContext[factoryGrid.DataSource, factoryGrid.DataMember];
                if (cm.Position >= 0)
                {
                    DataView dv = (DataView)cm.List;
                    DataRowView record = dv[cm.Position];
                    if (record["Type"] == System.DBNull.Value || (int)record["Type"] == 0)
                    {
                        PriceSelectorDlg psd = new PriceSelectorDlg((string)record["Name"], (int)record["SectorFactoryId"],
                                            (int)record["Multiplier"], (double)record["ProductVolume"]);
                        psd.ShowDialog(this);
                        psd.Dispose();
                    }
                }
            }
            finally
            {
                DataManager.ResumeEvents();
            }
        }

        /// <summary>
        /// Runs when the race box changes race; by then the relation manager already holds the new
        /// race's child view.
        /// </summary>
        private void cm_PositionChanged(object sender, System.EventArgs e)
        {
            // Race has changed so update the factory/station type combo box.
            CurrencyManager cm = (CurrencyManager)this.BindingContext[localRaceView, "RacesFactoryTypes"];
            DataView rv = (DataView)cm.List;
            rv.Sort = "Name";
            // Only display non-NPC factory/station types in a player sector.
            if(!npc)
                rv.RowFilter = stationRowFilter;
            // Reassigning the source points the station box at the rebuilt child view, which has
            // the new sort and filter.
            stationComboBox.DataSource = rv;
        }
	}
}
