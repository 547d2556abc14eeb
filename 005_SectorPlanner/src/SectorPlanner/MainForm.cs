/*
 * Builds the main window of a sector map planner: it lays out one Sector control per sector row,
 * plus SectorLongJump controls for gates that skip columns, and shows the focused sector's
 * details, its station list and the resource usage of the sectors around it. Data comes from the
 * static DataManager, which loads the base universe file and, optionally, a player file on top of
 * it. Its DataChange event drives menu enabling and the window title. Currency managers on the
 * "Sector" view hold the selected sector, which focus, gate check boxes, grids and plugins all
 * read. Plugins found at startup add items to the context, Plugins, File and View menus, and their
 * clicks are routed back by menu index or UUID. SetupControls must run after any load, because it
 * rebuilds every map control from the current tables.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SectorPlanner.Types;
using Microsoft.Win32;
using SPPluginInterface;
using System.IO;
using System.Reflection;
using System.Diagnostics;

namespace SectorPlanner
{
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Caption for the quit and discard message boxes; the window title itself is built
		/// separately in DataManager_DataChange.
		/// </summary>
		private const string formTitle = "X3: Sector Planner";
		/// <summary>
		/// File name of the base universe data; the constructor joins it to the install folder to
		/// form universePath.
		/// </summary>
		private const string universeSource = "X3-Universe.dat";
		private const int maxX = 19;
		private const int maxY = 14;
		private const int sectorSpace = 0;
		/// <summary>
		/// Pixel width and height of one grid cell, used both for sector size and by
		/// CalcSectorLocation for spacing.
		/// </summary>
		private const int sectorSize = 60;
		/// <summary>
		/// SectorId that FormLoaded looks up first and that SetupControls selects after each
		/// rebuild.
		/// </summary>
		private const string startSector = "0000";		
		/// <summary>
		/// Zoom limits in pixels: zooming out stops once a control is this narrow or less, zooming
		/// in once it was at least maxZoomSize wide before the step.
		/// </summary>
		private const int minZoomSize = 30;
		private const int maxZoomSize = 90;
		
		/// <summary>
		/// Values stored in the "Type" column of station rows; SetupControls compares that column
		/// against these to set a sector's dock markers.
		/// </summary>
		public  enum StationType
		{
			Normal = 0,
			PirateBase = 1,
			TradingDock = 2,
			EquipDock = 3,
			Wharf = 4,
			Shipyard = 5
		}

		/// <summary>
		/// Slots of dockImages, in the same order as bmpNames, so a value cast to int picks the
		/// matching bitmap.
		/// </summary>
		private enum DockTypes
		{
			Dock = 0,
			EquipmentDock = 1,
			PirateBase = 2,
			Shipyard = 3
		}

		/// <summary>
		/// Plugin items in the sector context menu start after the Explore item and a separator, so
		/// subtracting 2 from a menu index gives the position in contextPluginNames.
		/// </summary>
		private const int contextOffset = 2;
		/// <summary>
		/// The Plugins menu starts with View... and a separator, so a global plugin item's index
		/// minus 2 is its position in globalPluginNames.
		/// </summary>
		private const int globalOffset = 2;

		/// <summary>
		/// Resource names of the dock marker bitmaps; their order must follow DockTypes.
		/// </summary>
		private string[] bmpNames =
			{
				"SectorPlanner.Resources.dock.bmp",
				"SectorPlanner.Resources.eqdock.bmp",
				"SectorPlanner.Resources.pirate_base.bmp",
				"SectorPlanner.Resources.shipyard.bmp"
			};
	
		/// <summary>
		/// Finds and holds the loaded plugins; created in the constructor and closed when the form
		/// has closed.
		/// </summary>
		private PluginServices pluginHost = null;
		

		/// <summary>
		/// Built from the install folder in the constructor; the help file and the base universe
		/// file live there.
		/// </summary>
		private string helpPath;
		private string universePath;

		private string installDir;

		public _X_Universe UniverseDataSet;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuSaveAs;
		private System.Windows.Forms.SaveFileDialog saveAsFileDlg;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem17;
		private System.Windows.Forms.OpenFileDialog openFileDlg;
		private System.Windows.Forms.MenuItem menuOpen;
		private System.Windows.Forms.MenuItem menuAddStation;
		private System.Windows.Forms.MenuItem menuAddWares;
		private System.Windows.Forms.MenuItem menuAddStationType;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.MenuItem menuAddPlayerStation;
		private System.Windows.Forms.MenuItem menuSave;
		private System.Windows.Forms.MenuItem menuExit;
		private System.Windows.Forms.MenuItem menuToggleUniverseEditing;
		private System.Windows.Forms.MenuItem menuAddSector;
		private System.Windows.Forms.MenuItem menuConfigureGates;
		private System.Windows.Forms.MenuItem menuAbout;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuRedraw;
		private System.Windows.Forms.MenuItem menuKhaakInvaded;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.MenuItem menuFileNew;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuSaveUniverse;
		private System.Windows.Forms.Panel clientAreaPanel;
		private System.Windows.Forms.GroupBox sectorDetailsGroupBox;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown sectorUpDown;
		private System.Windows.Forms.TextBox numStationsTextBox;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox raceTextBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox westGateCheck;
		private System.Windows.Forms.CheckBox eastGateCheck;
		private System.Windows.Forms.CheckBox southGateCheck;
		private System.Windows.Forms.CheckBox northGateCheck;
		private System.Windows.Forms.TextBox sunTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox yBox;
		private System.Windows.Forms.TextBox xBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.MenuItem menuViewToolBar;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem menuZoomIn;		
		private System.Windows.Forms.MenuItem menuZoomOut;
		private System.Windows.Forms.MenuItem menuZoom100;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem menuViewFactoryRoster;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuFindProduct;
		private System.Windows.Forms.CheckBox docksCheckBox;
		private System.Windows.Forms.Panel detailPanel;
		private System.Windows.Forms.MenuItem menuFactoryCalc;
		private System.Windows.Forms.MenuItem menuGreatestNeeds;
		private System.Windows.Forms.ContextMenu resourceUsageMenu;
		private System.Windows.Forms.MenuItem resourceMenuFilter;
		private System.Windows.Forms.MenuItem resourceMenuClearFilter;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.DataGrid resourceGrid;
		private System.Windows.Forms.DataGrid factoryGrid;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem resourceMenuShowBySector;
		private System.Windows.Forms.MenuItem menuItem16;
		private System.Windows.Forms.MenuItem menuViewShipyards;
		private System.Windows.Forms.CheckBox sunsCheckBox;
		private System.Windows.Forms.MenuItem menuGreatestSupply;
		private System.Windows.Forms.MenuItem menuDemandByProduct;
		private System.Drawing.Bitmap[] dockImages;
		private System.Windows.Forms.MenuItem menuItem21;
		private System.Windows.Forms.MenuItem menuViewPlugins;
		private System.Windows.Forms.ContextMenu sectorContextMenu;
		private System.Windows.Forms.MenuItem menuItem20;
		private System.Windows.Forms.MenuItem menuIncludeNPCStations;
		private System.Windows.Forms.MenuItem menuLocateSector;
		/// <summary>
		/// UUIDs of sector and global plugins, in the order their menu items were added, so a menu
		/// index minus its offset finds the right entry.
		/// </summary>
		private System.Collections.ArrayList contextPluginNames;
		private System.Collections.ArrayList globalPluginNames;
		/// <summary>
		/// Map a menu item's Index to the plugin UUID for File and View menu plugins, whose items
		/// sit among fixed items.
		/// </summary>
		private System.Collections.Hashtable filePluginIds;
		private System.Collections.Hashtable overlayPluginIds;
		private System.Windows.Forms.MenuItem menuItemPlugins;
		private System.Windows.Forms.MenuItem menuFileSepTop;
		private System.Windows.Forms.MenuItem menuFileSepBottom;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuHelpContents;
		private SectorPlanner.Components.CoolPanel mapPanel;
		private Bitmap backgroundBmp;
		private System.Windows.Forms.MenuItem menuItemView;
		/// <summary>
		/// View menu items whose map overlays exclude each other; Shipyard Locations is always
		/// first, then each overlay plugin's item.
		/// </summary>
		private ArrayList overlayMenus;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItemOptions;

		/// <summary>
		/// Builds the window, loads the bitmaps, reads the install folder, builds the plugin menus
		/// and finally loads the universe through FormLoaded, so the form is filled before it is
		/// shown.
		/// </summary>
		public MainForm()
		{
			installDir = "";

			InitializeComponent();
		
			Assembly thisAssembly = Assembly.GetExecutingAssembly();
			Stream bmpStream = null;
			Image bmpImage = null;

			// One slot per resource name; a resource that fails to load leaves a null slot.
			dockImages = new Bitmap[bmpNames.Length];
			int c = 0;

			foreach (string tofind in bmpNames)
			{
				bmpStream = thisAssembly.GetManifestResourceStream(tofind);

				if (bmpStream != null)
				{
					bmpImage = Bitmap.FromStream(bmpStream) as System.Drawing.Bitmap;
					if (bmpImage != null)
					{
						dockImages[c] = (Bitmap)bmpImage;
					}
				}
				// The counter moves on even when a resource is missing, so later bitmaps stay in
				// the slot DockTypes expects.
				c++;
			}

			// Subscribes to the static DataManager event; every data change after this point
			// updates menus and title.
			DataManager.DataChange +=new DataChangeEventHandler(DataManager_DataChange);

			toolBar1.Appearance = ToolBarAppearance.Flat;

			RegistryKey subKey;
			// Reads the install folder from the machine registry, opened read-only.
			subKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\SYTEMEX\\X3 SectorPlanner",false);

			string strPath = "";

			if (subKey != null)
			{
				strPath = (string) subKey.GetValue("InstallDir");
			}

			// A folder read without a trailing backslash gets one, so file names can be appended;
			// when the key is absent the empty string becomes a lone backslash.
			if(!strPath.EndsWith("\\"))
				strPath = strPath + "\\";

			helpPath = strPath + "SectorPlanner.chm";
			universePath = strPath + universeSource;

			installDir = strPath;

			resourceMenuFilter.Enabled = true;
			resourceMenuClearFilter.Enabled = false;

			menuAddSector.Visible = false;

			// Plugins are found before the menus are built, since the loop below adds one item per
			// available plugin.
			pluginHost = new PluginServices(this);
			pluginHost.FindPlugins();

			sectorContextMenu = new ContextMenu();
			// The first one is a little odd - it pops the submenu
			MenuItem mi = new MenuItem();
			mi.Text = Localization.GetApplicationString("Explore");									
			sectorContextMenu.MenuItems.Add(mi);
			for (c = 0; c < 4; c++)
			{
				MenuItem subMenuItem = new MenuItem();
				switch (c)
				{
					case 0:
						subMenuItem.Text = Localization.GetApplicationString("North");
						break;
					case 1:
						subMenuItem.Text = Localization.GetApplicationString("East");
						break;
					case 2:
						subMenuItem.Text = Localization.GetApplicationString("South");
						break;
					case 3:
						subMenuItem.Text = Localization.GetApplicationString("West");
						break;
				}
				subMenuItem.Click += new EventHandler(explore_click);
				mi.MenuItems.Add(subMenuItem);
			
			}
			MenuItem separatorMenuItem = new MenuItem();
			separatorMenuItem.Text = "-";
			// This separator places sector plugins at index 2 and on, which contextOffset assumes.
			sectorContextMenu.MenuItems.Add(separatorMenuItem);

			contextPluginNames = new ArrayList();
			globalPluginNames = new ArrayList();
			filePluginIds = new Hashtable();
			overlayPluginIds = new Hashtable();
			overlayMenus = new ArrayList();

			overlayMenus.Add(menuViewShipyards);

			// Each plugin type gets its own menu; the lists or tables filled here are what the
			// click handlers use to map a clicked item back to its plugin.
			foreach (AvailablePlugin availPlugin in pluginHost.AvailablePlugins)
			{
				switch (availPlugin.Instance.Type)
				{
					case SPPluginInterface.PluginType.ptSector:
					{
						MenuItem menuItem = new MenuItem();
		
						menuItem.Text = availPlugin.Instance.MenuText;

						contextPluginNames.Add(availPlugin.Instance.UUID);
						menuItem.Click +=new EventHandler(PluginContext_Click);
						sectorContextMenu.MenuItems.Add(menuItem);
					
						break;
					}
					case SPPluginInterface.PluginType.ptGlobal:
					{
						MenuItem menuItem = new MenuItem();
		
						menuItem.Text = availPlugin.Instance.MenuText;

						globalPluginNames.Add(availPlugin.Instance.UUID);
						menuItem.Click +=new EventHandler(GlobalPlugin_Click);
						menuItemPlugins.MenuItems.Add(menuItem);
					
						break;
					}
					case SPPluginInterface.PluginType.ptFile:
					{
						// Only the first File plugin shows the separators, so the File menu shows
						// no empty section when there are none.
						if (filePluginIds.Count == 0)
						{
							// Show the seperators now
							menuFileSepTop.Visible = true;
							menuFileSepBottom.Visible = true;
						}

						MenuItem menuItem = new MenuItem();
		
						menuItem.Text = availPlugin.Instance.MenuText;
						menuItem.Click +=new EventHandler(FilePlugin_Click);
						// Inserting just above the bottom separator puts each item after the
						// earlier plugin items, so their indexes, stored next, do not shift.
						menuItemFile.MenuItems.Add(menuFileSepBottom.Index, menuItem);
						filePluginIds[menuItem.Index] = availPlugin.Instance.UUID;
					
						break;
					}
					case SPPluginInterface.PluginType.ptOverlay:
					{
						MenuItem menuItem = new MenuItem();
		
						menuItem.Text = availPlugin.Instance.MenuText;
						menuItem.Click +=new EventHandler(OverlayPlugin_Click);
						// Overlay items go at the end of the View menu, so their index is stable
						// too; they also join overlayMenus so they exclude each other and the
						// shipyard overlay.
						menuItemView.MenuItems.Add(menuItem);
						overlayPluginIds[menuItem.Index] = availPlugin.Instance.UUID;
						overlayMenus.Add(menuItem);
					
						break;
					}
				}
			}

			bmpStream = thisAssembly.GetManifestResourceStream("SectorPlanner.Resources.x3sp-link.jpg");

			if (bmpStream != null)
			{
				bmpImage = Bitmap.FromStream(bmpStream) as System.Drawing.Bitmap;
				if (bmpImage != null)
				{
					pictureBox1.Image = (Bitmap)bmpImage;
				}
			}

			bmpStream = thisAssembly.GetManifestResourceStream("SectorPlanner.Resources.background.jpg");

			if (bmpStream != null)
			{
				bmpImage = Bitmap.FromStream(bmpStream) as System.Drawing.Bitmap;
				if (bmpImage != null)
				{
					backgroundBmp = (Bitmap)bmpImage;
				}
			}

			mapPanel.BackgroundImage = backgroundBmp;

			// default
			DataManager.IncludeNPC = true;

			// Runs last, after the grids, menus and background exist, because it loads data and
			// builds the map controls.
			FormLoaded();
		}

		// Warning: Possibly not threadsafe!
		public void LoadXml (string playerDataPath)
		{
			Cursor oldCursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;
			
			try
			{
				if (playerDataPath != "")
				{
					DataManager.LoadPlayerXmlFile(universePath,playerDataPath);
				}
				else
				{
					DataManager.LoadXmlFile(universePath);
				}

				SetupControls();
			}
			finally
			{
				this.Cursor = oldCursor;
			}
		}

		/// <summary>
		/// Builds the column styles for both grids; the resource table is filled by
		/// CalculateResourceUsage, while the station grid binds to the sector rows' station
		/// relation.
		/// </summary>
		protected void SetupDataGrids()
		{
			// Data for resource grid is specially generated
			resourceUsageTable = new DataTable("ResourceUsage");
			resourceUsageTable.Columns.Add("ResourceId", typeof(string));
			resourceUsageTable.Columns.Add("Resource", typeof(string));
			resourceUsageTable.Columns.Add("Produced", typeof(double));
			resourceUsageTable.Columns.Add("IsProduced", typeof(bool));
			// The grid is read-only: given an empty list that allows new rows, Mono's grid opens an
			// editor on a row it does not have and fails.
			resourceUsageTable.DefaultView.AllowNew = false;

			DataGridTableStyle resourceTableStyle = new DataGridTableStyle();
			// A style applies only when MappingName equals the table name, so this must stay
			// "ResourceUsage".
			resourceTableStyle.MappingName = "ResourceUsage";

			for (int c = 0; c < resourceUsageTable.Columns.Count; c++)
			{
				DataGridExtendedTextBoxColumn column = null;
				
				switch (resourceUsageTable.Columns[c].ColumnName)
				{
					// ResourceId and IsProduced get no column but stay in the table, since the
					// show-by-sector menu and the row colouring read them.
					case "ResourceId":
					case "IsProduced":
						break;
					case "Produced":
						column = new DataGridExtendedTextBoxColumn();
						column.Width = 50;
						column.HeaderText = "Qty";
						break;
					default:
						column = new DataGridExtendedTextBoxColumn();
						if (resourceUsageTable.Columns[c].ColumnName == "Resource")
						{
							column.Width = 150;
						}
						column.HeaderText = resourceUsageTable.Columns[c].ColumnName;
						break;
				}
				if (column != null)
				{
					column.MappingName = resourceUsageTable.Columns[c].ColumnName;
					resourceTableStyle.GridColumnStyles.Add(column);
					column.RowSelect = true;
					column.CellColorHandler+=new ExtendedCellEventHandler(resourceGrid_CellColorHandler);
				}
			}

			resourceGrid.TableStyles.Clear();
			resourceGrid.TableStyles.Add(resourceTableStyle);
			resourceGrid.DataSource = resourceUsageTable;

			DataGridTableStyle factoryTableStyle = new DataGridTableStyle();
			// Only the Name column is shown, headed "Station"; the NPC column stays hidden but
			// drives the row colour.
			factoryTableStyle.MappingName = "SectorFactories";

			DataTable workingTable = DataManager.GetTable("SectorFactories");
			for (int c = 0; c < workingTable.Columns.Count; c++)
			{
				DataGridExtendedTextBoxColumn column = null;
				
				switch (workingTable.Columns[c].ColumnName)
				{
					case "Name":
						column =  new DataGridExtendedTextBoxColumn();
						column.Width = 200;
						column.HeaderText = "Station";
						break;
				}
				if (column != null)
				{
					column.MappingName = workingTable.Columns[c].ColumnName;
					factoryTableStyle.GridColumnStyles.Add(column);
					column.RowSelect = true;
					column.CellColorHandler+=new ExtendedCellEventHandler(factoryGrid_CellColorHandler);
				}
			}

			// The grid shares the form's binding context through DataManager.Context, so its rows
			// follow the current sector position of the "Sector" view.
			factoryGrid.BindingContext = DataManager.Context;
			factoryGrid.TableStyles.Clear();
			factoryGrid.TableStyles.Add(factoryTableStyle);
			factoryGrid.DataSource = DataManager.GetCurrentView("Sector");
			factoryGrid.DataMember = "SectorSectorFactories";
		}

		/// <summary>
		/// Filled on each recalculation: usage per resource ID, and the per-sector detail passed to
		/// the show-by-sector dialog.
		/// </summary>
		Hashtable resourceUsage;
		ArrayList resourceUsageBySector;
		
		/// <summary>
		/// Generated table bound to the resource grid; rebuilt in place on every recalculation.
		/// </summary>
		DataTable resourceUsageTable;

		/// <summary>
		/// The sector control that last got focus; plugins and the toolbar act on its Tag.
		/// </summary>
		Sector currentSelection;

		/// <summary>
		/// First load: reads the universe, sets up the grids, binds the detail boxes to the
		/// "Sector" view and moves the current row to startSector before building the map.
		/// </summary>
		protected void FormLoaded()
		{
			resourceUsage = new Hashtable();
			resourceUsageBySector = new ArrayList();

			Cursor oldCursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;
			DataManager.LoadXmlFile(universePath);

			DataManager.Context = this.BindingContext;
			
			SetupDataGrids();
						
			DataView dataView = DataManager.GetCurrentView("Sector");
			// Find searches on the sort key, so sorting by SectorId is what lets the start sector
			// be found by its ID.
			dataView.Sort = "SectorId ASC";

			CurrencyManager cm = (CurrencyManager)BindingContext[dataView];

			// pos is kept because the race lookup below needs the same row.
			int pos = cm.Position = dataView.Find(startSector);
			
			// Set databinding on details. The boxes only show the data, so they never write back:
			// Mono writes a bound box's text into its row when the box loses focus, which would
			// mark the file changed.
			sectorDetailsGroupBox.DataBindings.Add(new Binding("Text", dataView, "Name", false, DataSourceUpdateMode.Never));
			xBox.DataBindings.Add(new Binding("Text", dataView, "X", false, DataSourceUpdateMode.Never));
			yBox.DataBindings.Add(new Binding("Text", dataView, "Y", false, DataSourceUpdateMode.Never));
			sunTextBox.DataBindings.Add(new Binding("Text", dataView, "Sun", false, DataSourceUpdateMode.Never));

			DataView racesView = DataManager.GetCurrentView("Races");
			racesView.Sort = "RaceId ASC";
			cm = (CurrencyManager)BindingContext[racesView];
			// The races view is positioned to the start sector's race so the bound race box shows
			// its name.
			cm.Position = racesView.Find(dataView[pos]["RaceId"]);

			raceTextBox.DataBindings.Add(new Binding("Text", racesView, "Name", false, DataSourceUpdateMode.Never));

			SetupControls();
			this.Cursor = oldCursor;
		}

		/// <summary>
		/// Maps grid coordinates to pixels with a 5-pixel margin: for example x 2, y 3 gives the
		/// point (125, 185).
		/// </summary>
		protected Point CalcSectorLocation(int x, int y)
		{
			return new Point(x*sectorSize+5, y*sectorSize+5);
		}

		/// <summary>
		/// Rebuilds the whole map from the current tables: one Sector control per live sector row,
		/// jump controls for long gates, dock markers and race colours, then restores selection,
		/// grid sorting and any checked overlay.
		/// </summary>
		protected void SetupControls()
		{
			// Number each jump pad so we know the name of each one as we add it to our lookup table
			int jumpGateNumber = 1;
		
			// Hide the control for our operations
			mapPanel.Visible = false;
			mapPanel.SuspendLayout();

			// Clear all controls from the map. Mono leaves the focus on a removed sector and then
			// gives it to no other sector, so the window takes it first.
			this.Focus();
			// The old sectors and jumps are released with their windows and buffers.
			for (int c = mapPanel.Controls.Count - 1; c >= 0; c--)
				mapPanel.Controls[c].Dispose();
			mapPanel.Controls.Clear();
			mapPanel.ResumeLayout(true);	// Needed to force a redraw
			mapPanel.SuspendLayout();
		
			// Grab the sector dataview and the two relations so we can navigate the data
			DataTable dataTable = DataManager.GetTable("Sector");
			DataRowCollection rowCollection = dataTable.Rows;
			DataRelation gateRelation = DataManager.GetRelation("SectorGates");
			DataRelation factoryRelation = DataManager.GetRelation("SectorSectorFactories");

			Sector startingSector = null;

			// Process all the sectors in the data view, adding new child controls and putting them at their required locations
			foreach (DataRow sector in rowCollection)
			{						
				// Fields of a deleted row cannot be read, so such rows are skipped.
				if (sector.RowState == DataRowState.Deleted)
					continue;

				// The sector to add & initialize properties
				Sector thisSector = new Sector();
				thisSector.Location = CalcSectorLocation((int)sector["X"], (int)sector["Y"]);
				thisSector.Text = thisSector.Name = (string)sector["Name"];
				thisSector.Tag = (string)sector["SectorId"];
				thisSector.Size = new Size(sectorSize, sectorSize);
				thisSector.TabIndex = 0;

				thisSector.Click +=new EventHandler(Sector_Click);
				thisSector.GotFocus +=new EventHandler(Sector_GotFocus);
				thisSector.DoubleClick +=new EventHandler(Sector_DoubleClick);
				// Every sector gets all four bitmaps; its Has... flags, set below, choose which
				// are drawn.
				thisSector.DockBitmap = dockImages[(int)(DockTypes.Dock)];
				thisSector.EquipmentDockBitmap = dockImages[(int)(DockTypes.EquipmentDock)];
				thisSector.PirateBaseBitmap = dockImages[(int)(DockTypes.PirateBase)];
				thisSector.ShipyardBitmap = dockImages[(int)(DockTypes.Shipyard)];


				thisSector.Visible = false;
				// A missing Visible value counts as hidden.
				if (sector["Visible"] != System.DBNull.Value && (bool)sector["Visible"] == true)
					thisSector.Visible = true;

				foreach (DataRow dock in sector.GetChildRows(factoryRelation))
				{
					// A station row with Exclude set marks the sector with the shipyard marker.
					if (dock["Exclude"] != System.DBNull.Value && (bool)dock["Exclude"] == true)
						thisSector.HasShipyard = true;

					if (dock["Type"] != System.DBNull.Value && (int)dock["Type"] != (int)(StationType.Normal))
					{
						if ((int)dock["Type"] == (int)(StationType.PirateBase))
							thisSector.HasPirateBase = true;
						else if ((int)dock["Type"] == (int)(StationType.TradingDock))
							thisSector.HasDock = true;
						else if ((int)dock["Type"] == (int)(StationType.EquipDock))
							thisSector.HasEquipmentDock = true;
					}
				}

				if ((string)thisSector.Tag == startSector)
					startingSector = thisSector;

				// Each gate row holds the coordinates of the sector it leads to; a gate one cell
				// away in a straight line sets that side's gate flag.
				foreach (DataRow gate in sector.GetChildRows(gateRelation))
				{
					if ((int)gate["X"]-1 == (int)sector["X"] && 
						(int)gate["Y"] == (int)sector["Y"])
					{
						thisSector.EastGate = true;
					}
					if ((int)gate["X"]+1 == (int)sector["X"] && 
						(int)gate["Y"] == (int)sector["Y"])
					{
						thisSector.WestGate = true;
					}
					if ((int)gate["Y"]+1 == (int)sector["Y"] && 
						(int)gate["X"] == (int)sector["X"])
					{
						thisSector.NorthGate = true;
					}
					if ((int)gate["Y"]-1 == (int)sector["Y"] && 
						(int)gate["X"] == (int)sector["X"])
					{
						thisSector.SouthGate = true;
					}

					// Jump gates - only add from the east or south - means we get all of the jumps once.
					if ((int)gate["X"]-1 > (int)sector["X"])
					{
						// Add right directional control
						SectorLongJump jumpControl = new SectorLongJump();
						jumpControl.JumpDirection = SectorLongJump.Direction.Right;
						jumpControl.Location = CalcSectorLocation((int)sector["X"]+1, (int)sector["Y"]);
						jumpControl.Text = jumpControl.Name = "J" + jumpGateNumber.ToString();
						jumpControl.Size = new Size(sectorSize, sectorSize);
	
						jumpControl.Visible = DataManager.SectorVisible((int)sector["X"], (int)sector["Y"]);
						jumpControl.Tag = DataManager.MakeSectorKeyFromLocation((int)sector["X"], (int)sector["Y"]);

						mapPanel.Controls.Add(jumpControl);

						// Add left directional control
						jumpControl = new SectorLongJump();
						jumpControl.JumpDirection = SectorLongJump.Direction.Left;

						// A target that lies higher up gets its marker just below it instead,
						// pointing down.
						if ((int)gate["Y"] >= (int)sector["Y"])
						{
							jumpControl.Location = CalcSectorLocation((int)gate["X"]-1, (int)gate["Y"]);
						}
						else
						{
							jumpControl.JumpDirection = SectorLongJump.Direction.Down;
							jumpControl.Location = CalcSectorLocation((int)gate["X"], (int)gate["Y"]+1);
						}
						// Both markers of a pair get the same name, so each pair shares one
						// number.
						jumpControl.Text = jumpControl.Name = "J" + jumpGateNumber.ToString();
						jumpControl.Size = new Size(sectorSize, sectorSize);

						jumpControl.Visible = DataManager.SectorVisible((int)gate["X"], (int)gate["Y"]);
						jumpControl.Tag = DataManager.MakeSectorKeyFromLocation((int)gate["X"], (int)gate["Y"]);

						mapPanel.Controls.Add(jumpControl);


						jumpGateNumber++;
					}
				
				}

				// Set the color of the sector based on the owning race
				thisSector.BackColor = DataManager.GetRaceColour((string)sector["RaceId"]);

				// Add the new control to the display area
				mapPanel.Controls.Add(thisSector);
			}

			DataView dv = DataManager.GetCurrentView("Sector");
			CurrencyManager cm = (CurrencyManager)BindingContext[dv];
			// The station count shows the row the currency manager points at, which is not always
			// the start sector.
			DataView dv2 = dv[cm.Position].CreateChildView("SectorSectorFactories");

			numStationsTextBox.Text = dv2.Count.ToString();

			// Finish this initialization
			if (startingSector != null)
			{
				// Selecting the start sector gives it focus, so Sector_GotFocus fills the details,
				// gates and resource grid.
				startingSector.Select();
				startingSector.Invalidate(false);
			}

			mapPanel.ResumeLayout(false);	// Needed to force a redraw
			mapPanel.Visible = true;

			// Default sorting on (mad) data grids
			cm = (CurrencyManager)BindingContext[factoryGrid.DataSource, factoryGrid.DataMember];
			// The station list is re-sorted by name after each rebuild.
			dv = (DataView)cm.List;
			dv.Sort = "Name";
			// The station grid is read-only: given an empty list that allows new rows, Mono's grid
			// opens an editor on a row it does not have and fails. Each sector gets its own list.
			dv.AllowNew = false;

			cm = (CurrencyManager)BindingContext[resourceGrid.DataSource];
			dv = (DataView)cm.List;
			dv.Sort = "Resource";

			// Checked overlays are unchecked and clicked again so the new Sector controls get the
			// overlay; their handlers toggle Checked, so unchecking first makes the toggle end
			// checked.
			foreach (MenuItem overlayMenu in overlayMenus)
			{
				if (overlayMenu.Checked)
				{
					overlayMenu.Checked = false;
					overlayMenu.PerformClick();
				}
			}
		}

		/// <summary>
		/// Selects the map control whose Tag equals the given SectorId, which moves focus and so
		/// updates the details; an unknown ID leaves the selection as it was.
		/// </summary>
		protected void SelectSectorById(string sectorId)
		{
			for (int c = 0; c < mapPanel.Controls.Count; c++)
			{
				Sector sector = mapPanel.Controls[c] as Sector;
				if (sector != null)
				{
					if ((string) sector.Tag == sectorId)
					{
						sector.Select();
						return;
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the resource grid for the sector at (x, y) and those within the given number of
		/// jumps, with the Docks and Suns boxes passed as options.
		/// </summary>
		protected void CalculateResourceUsage(int x, int y, int sectors)
		{
			resourceUsageBySector.Clear();
			resourceUsage.Clear();
			Hashtable stationNPCLookup = new Hashtable();
			SectorsInJumps.CalculateSectorResourceUsageWithCache(x,y,sectors,resourceUsage, docksCheckBox.Checked, sunsCheckBox.Checked, stationNPCLookup, resourceUsageBySector);
			
			// The grid is unbound while the table is refilled: Mono's grid, when its list grows
			// from empty, takes a current row before it has counted the new rows, and then takes
			// no other until the program is restarted.
			resourceGrid.DataSource = null;
			resourceUsageTable.Clear();

			DataTable resourcesTable = DataManager.GetTable("Resources");

			foreach (DictionaryEntry de in resourceUsage)
			{
				// Single quotes are doubled so an ID containing one still forms a valid filter
				// string.
				DataRow[] rows = resourcesTable.Select("ResourceId = '" + ((string)de.Key).Replace("'", "''") + "'");

				if (rows.Length > 0)
				{
					ResourceUsage ru = (ResourceUsage)de.Value;
					string friendlyName = "Unknown";
					if (rows[0]["Name"] != System.DBNull.Value)
						friendlyName = (string) rows[0]["Name"];
					// Only resources with an HourlyUnits value are listed; the usage is rounded to
					// two places, so 3.14159 shows as 3.14.
					if (rows[0]["HourlyUnits"] != System.DBNull.Value)
						resourceUsageTable.Rows.Add(new object[4] {(string)de.Key, friendlyName, System.Math.Round(ru.Usage, 2), ru.IsProduced});
				}
			}
			resourceGrid.DataSource = resourceUsageTable;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuFileNew = new System.Windows.Forms.MenuItem();
			this.menuOpen = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuSave = new System.Windows.Forms.MenuItem();
			this.menuSaveAs = new System.Windows.Forms.MenuItem();
			this.menuFileSepTop = new System.Windows.Forms.MenuItem();
			this.menuFileSepBottom = new System.Windows.Forms.MenuItem();
			this.menuExit = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuFindProduct = new System.Windows.Forms.MenuItem();
			this.menuLocateSector = new System.Windows.Forms.MenuItem();
			this.menuItemView = new System.Windows.Forms.MenuItem();
			this.menuViewToolBar = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuZoomIn = new System.Windows.Forms.MenuItem();
			this.menuZoomOut = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuZoom100 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuViewFactoryRoster = new System.Windows.Forms.MenuItem();
			this.menuFactoryCalc = new System.Windows.Forms.MenuItem();
			this.menuGreatestNeeds = new System.Windows.Forms.MenuItem();
			this.menuGreatestSupply = new System.Windows.Forms.MenuItem();
			this.menuDemandByProduct = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.menuViewShipyards = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuAddPlayerStation = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuKhaakInvaded = new System.Windows.Forms.MenuItem();
			this.menuItem20 = new System.Windows.Forms.MenuItem();
			this.menuIncludeNPCStations = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.menuToggleUniverseEditing = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuAddStation = new System.Windows.Forms.MenuItem();
			this.menuAddWares = new System.Windows.Forms.MenuItem();
			this.menuAddStationType = new System.Windows.Forms.MenuItem();
			this.menuAddSector = new System.Windows.Forms.MenuItem();
			this.menuConfigureGates = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuSaveUniverse = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuRedraw = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemOptions = new System.Windows.Forms.MenuItem();
			this.menuItemPlugins = new System.Windows.Forms.MenuItem();
			this.menuViewPlugins = new System.Windows.Forms.MenuItem();
			this.menuItem21 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuHelpContents = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuAbout = new System.Windows.Forms.MenuItem();
			this.saveAsFileDlg = new System.Windows.Forms.SaveFileDialog();
			this.openFileDlg = new System.Windows.Forms.OpenFileDialog();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.clientAreaPanel = new System.Windows.Forms.Panel();
			this.mapPanel = new SectorPlanner.Components.CoolPanel();
			this.sectorDetailsGroupBox = new System.Windows.Forms.GroupBox();
			this.sunsCheckBox = new System.Windows.Forms.CheckBox();
			this.docksCheckBox = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.sectorUpDown = new System.Windows.Forms.NumericUpDown();
			this.detailPanel = new System.Windows.Forms.Panel();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.resourceGrid = new System.Windows.Forms.DataGrid();
			this.resourceUsageMenu = new System.Windows.Forms.ContextMenu();
			this.resourceMenuFilter = new System.Windows.Forms.MenuItem();
			this.resourceMenuClearFilter = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.resourceMenuShowBySector = new System.Windows.Forms.MenuItem();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.factoryGrid = new System.Windows.Forms.DataGrid();
			this.numStationsTextBox = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.raceTextBox = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.westGateCheck = new System.Windows.Forms.CheckBox();
			this.eastGateCheck = new System.Windows.Forms.CheckBox();
			this.southGateCheck = new System.Windows.Forms.CheckBox();
			this.northGateCheck = new System.Windows.Forms.CheckBox();
			this.sunTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.yBox = new System.Windows.Forms.TextBox();
			this.xBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.clientAreaPanel.SuspendLayout();
			this.sectorDetailsGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectorUpDown)).BeginInit();
			this.detailPanel.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.resourceGrid)).BeginInit();
			this.tabPage2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.factoryGrid)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemFile,
																					  this.menuItem13,
																					  this.menuItemView,
																					  this.menuItem8,
																					  this.menuItemPlugins,
																					  this.menuItem6});
			// 
			// menuItemFile
			// 
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuFileNew,
																						 this.menuOpen,
																						 this.menuItem7,
																						 this.menuSave,
																						 this.menuSaveAs,
																						 this.menuFileSepTop,
																						 this.menuFileSepBottom,
																						 this.menuExit});
			this.menuItemFile.Text = "&File";
			// 
			// menuFileNew
			// 
			this.menuFileNew.Index = 0;
			this.menuFileNew.Text = "New";
			this.menuFileNew.Click += new System.EventHandler(this.menuFileNew_Click);
			// 
			// menuOpen
			// 
			this.menuOpen.Index = 1;
			this.menuOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.menuOpen.Text = "Open...";
			this.menuOpen.Click += new System.EventHandler(this.menuOpen_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 2;
			this.menuItem7.Text = "-";
			// 
			// menuSave
			// 
			this.menuSave.Index = 3;
			this.menuSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuSave.Text = "Save";
			this.menuSave.Click += new System.EventHandler(this.menuSave_Click);
			// 
			// menuSaveAs
			// 
			this.menuSaveAs.Index = 4;
			this.menuSaveAs.Text = "Save as...";
			this.menuSaveAs.Click += new System.EventHandler(this.menuSaveAs_Click);
			// 
			// menuFileSepTop
			// 
			this.menuFileSepTop.Index = 5;
			this.menuFileSepTop.Text = "-";
			// 
			// menuFileSepBottom
			// 
			this.menuFileSepBottom.Index = 6;
			this.menuFileSepBottom.Text = "-";
			this.menuFileSepBottom.Visible = false;
			// 
			// menuExit
			// 
			this.menuExit.Index = 7;
			this.menuExit.Text = "E&xit";
			this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
			// 
			// menuItem13
			// 
			this.menuItem13.Index = 1;
			this.menuItem13.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuFindProduct,
																					   this.menuLocateSector});
			this.menuItem13.Text = "&Edit";
			// 
			// menuFindProduct
			// 
			this.menuFindProduct.Index = 0;
			this.menuFindProduct.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
			this.menuFindProduct.Text = "&Find Product...";
			this.menuFindProduct.Click += new System.EventHandler(this.menuFindProduct_Click);
			// 
			// menuLocateSector
			// 
			this.menuLocateSector.Index = 1;
			this.menuLocateSector.Text = "&Locate Sector...";
			this.menuLocateSector.Click += new System.EventHandler(this.menuLocateSector_Click);
			// 
			// menuItemView
			// 
			this.menuItemView.Index = 2;
			this.menuItemView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuViewToolBar,
																						 this.menuItem11,
																						 this.menuZoomIn,
																						 this.menuZoomOut,
																						 this.menuItem14,
																						 this.menuZoom100,
																						 this.menuItem12,
																						 this.menuViewFactoryRoster,
																						 this.menuFactoryCalc,
																						 this.menuGreatestNeeds,
																						 this.menuGreatestSupply,
																						 this.menuDemandByProduct,
																						 this.menuItem16,
																						 this.menuViewShipyards});
			this.menuItemView.Text = "&View";
			// 
			// menuViewToolBar
			// 
			this.menuViewToolBar.Checked = true;
			this.menuViewToolBar.Index = 0;
			this.menuViewToolBar.Text = "Toolbar";
			this.menuViewToolBar.Click += new System.EventHandler(this.menuViewToolBar_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 1;
			this.menuItem11.Text = "-";
			// 
			// menuZoomIn
			// 
			this.menuZoomIn.Index = 2;
			this.menuZoomIn.Shortcut = System.Windows.Forms.Shortcut.CtrlF1;
			this.menuZoomIn.Text = "Zoom In";
			this.menuZoomIn.Click += new System.EventHandler(this.menuZoomIn_Click);
			// 
			// menuZoomOut
			// 
			this.menuZoomOut.Index = 3;
			this.menuZoomOut.Shortcut = System.Windows.Forms.Shortcut.CtrlF2;
			this.menuZoomOut.Text = "Zoom Out";
			this.menuZoomOut.Click += new System.EventHandler(this.menuZoomOut_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Index = 4;
			this.menuItem14.Text = "-";
			// 
			// menuZoom100
			// 
			this.menuZoom100.Index = 5;
			this.menuZoom100.Text = "Zoom 100%";
			this.menuZoom100.Click += new System.EventHandler(this.menuZoom100_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 6;
			this.menuItem12.Text = "-";
			// 
			// menuViewFactoryRoster
			// 
			this.menuViewFactoryRoster.Index = 7;
			this.menuViewFactoryRoster.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.menuViewFactoryRoster.Text = "Station &Roster...";
			this.menuViewFactoryRoster.Click += new System.EventHandler(this.menuViewFactoryRoster_Click);
			// 
			// menuFactoryCalc
			// 
			this.menuFactoryCalc.Index = 8;
			this.menuFactoryCalc.Shortcut = System.Windows.Forms.Shortcut.F3;
			this.menuFactoryCalc.Text = "Station &Calc...";
			this.menuFactoryCalc.Click += new System.EventHandler(this.menuFactoryCalc_Click);
			// 
			// menuGreatestNeeds
			// 
			this.menuGreatestNeeds.Index = 9;
			this.menuGreatestNeeds.Shortcut = System.Windows.Forms.Shortcut.F4;
			this.menuGreatestNeeds.Text = "Greatest &Needs...";
			this.menuGreatestNeeds.Click += new System.EventHandler(this.menuGreatestNeeds_Click);
			// 
			// menuGreatestSupply
			// 
			this.menuGreatestSupply.Index = 10;
			this.menuGreatestSupply.Text = "Greatest &Supply...";
			this.menuGreatestSupply.Click += new System.EventHandler(this.menuGreatestSupply_Click);
			// 
			// menuDemandByProduct
			// 
			this.menuDemandByProduct.Index = 11;
			this.menuDemandByProduct.Text = "&Demand By Product...";
			this.menuDemandByProduct.Click += new System.EventHandler(this.menuDemandByProduct_Click);
			// 
			// menuItem16
			// 
			this.menuItem16.Index = 12;
			this.menuItem16.Text = "-";
			// 
			// menuViewShipyards
			// 
			this.menuViewShipyards.Checked = true;
			this.menuViewShipyards.Index = 13;
			this.menuViewShipyards.Text = "Shipyard Locations";
			this.menuViewShipyards.Click += new System.EventHandler(this.menuViewShipyards_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 3;
			this.menuItem8.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuAddPlayerStation,
																					  this.menuItem5,
																					  this.menuKhaakInvaded,
																					  this.menuItem20,
																					  this.menuIncludeNPCStations,
																					  this.menuItem17,
																					  this.menuToggleUniverseEditing,
																					  this.menuItem10,
																					  this.menuAddStation,
																					  this.menuAddWares,
																					  this.menuAddStationType,
																					  this.menuAddSector,
																					  this.menuConfigureGates,
																					  this.menuItem4,
																					  this.menuSaveUniverse,
																					  this.menuItem2,
																					  this.menuRedraw,
																					  this.menuItem3,
																					  this.menuItemOptions});
			this.menuItem8.Text = "&Tools";
			// 
			// menuAddPlayerStation
			// 
			this.menuAddPlayerStation.Index = 0;
			this.menuAddPlayerStation.Text = "&Add Player Station...";
			this.menuAddPlayerStation.Click += new System.EventHandler(this.menuAddPlayerStation_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.Text = "-";
			// 
			// menuKhaakInvaded
			// 
			this.menuKhaakInvaded.Index = 2;
			this.menuKhaakInvaded.Text = "Khaak Invaded";
			this.menuKhaakInvaded.Visible = false;
			this.menuKhaakInvaded.Click += new System.EventHandler(this.menuKhaakInvaded_Click);
			// 
			// menuItem20
			// 
			this.menuItem20.Index = 3;
			this.menuItem20.Text = "-";
			this.menuItem20.Visible = false;
			// 
			// menuIncludeNPCStations
			// 
			this.menuIncludeNPCStations.Checked = true;
			this.menuIncludeNPCStations.Index = 4;
			this.menuIncludeNPCStations.Text = "Include NPC Stations";
			this.menuIncludeNPCStations.Click += new System.EventHandler(this.menuIncludeNPCStations_Click);
			// 
			// menuItem17
			// 
			this.menuItem17.Index = 5;
			this.menuItem17.Text = "-";
			// 
			// menuToggleUniverseEditing
			// 
			this.menuToggleUniverseEditing.Index = 6;
			this.menuToggleUniverseEditing.Text = "&Enable Universe Editing";
			this.menuToggleUniverseEditing.Visible = false;
			this.menuToggleUniverseEditing.Click += new System.EventHandler(this.menuToggleUniverseEditing_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 7;
			this.menuItem10.Text = "-";
			this.menuItem10.Visible = false;
			// 
			// menuAddStation
			// 
			this.menuAddStation.Index = 8;
			this.menuAddStation.Text = "Add NPC Station...";
			this.menuAddStation.Click += new System.EventHandler(this.menuAddStation_Click);
			// 
			// menuAddWares
			// 
			this.menuAddWares.Index = 9;
			this.menuAddWares.Text = "Add Wares...";
			this.menuAddWares.Click += new System.EventHandler(this.menuAddResource_Click);
			// 
			// menuAddStationType
			// 
			this.menuAddStationType.Index = 10;
			this.menuAddStationType.Text = "Add Station Type...";
			this.menuAddStationType.Click += new System.EventHandler(this.menuAddFactoryType_Click);
			// 
			// menuAddSector
			// 
			this.menuAddSector.Index = 11;
			this.menuAddSector.Text = "Add Sector...";
			this.menuAddSector.Click += new System.EventHandler(this.menuAddSector_Click);
			// 
			// menuConfigureGates
			// 
			this.menuConfigureGates.Index = 12;
			this.menuConfigureGates.Text = "Configure Gates...";
			this.menuConfigureGates.Click += new System.EventHandler(this.menuConfigureGates_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 13;
			this.menuItem4.Text = "-";
			this.menuItem4.Visible = false;
			// 
			// menuSaveUniverse
			// 
			this.menuSaveUniverse.Enabled = false;
			this.menuSaveUniverse.Index = 14;
			this.menuSaveUniverse.Text = "Save Universe";
			this.menuSaveUniverse.Visible = false;
			this.menuSaveUniverse.Click += new System.EventHandler(this.menuSaveUniverse_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 15;
			this.menuItem2.Text = "-";
			// 
			// menuRedraw
			// 
			this.menuRedraw.Index = 16;
			this.menuRedraw.Text = "Redraw Universe";
			this.menuRedraw.Click += new System.EventHandler(this.menuRedraw_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 17;
			this.menuItem3.Text = "-";
			// 
			// menuItemOptions
			// 
			this.menuItemOptions.Index = 18;
			this.menuItemOptions.Text = "&Options...";
			this.menuItemOptions.Visible = false;
			this.menuItemOptions.Click += new System.EventHandler(this.menuItemOptions_Click);
			// 
			// menuItemPlugins
			// 
			this.menuItemPlugins.Index = 4;
			this.menuItemPlugins.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuViewPlugins,
																							this.menuItem21});
			this.menuItemPlugins.Text = "&Plugins";
			// 
			// menuViewPlugins
			// 
			this.menuViewPlugins.Index = 0;
			this.menuViewPlugins.Text = "&View...";
			this.menuViewPlugins.Click += new System.EventHandler(this.menuViewPlugins_Click);
			// 
			// menuItem21
			// 
			this.menuItem21.Index = 1;
			this.menuItem21.Text = "-";
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 5;
			this.menuItem6.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuHelpContents,
																					  this.menuItem1,
																					  this.menuAbout});
			this.menuItem6.Text = "&Help";
			// 
			// menuHelpContents
			// 
			this.menuHelpContents.Index = 0;
			this.menuHelpContents.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.menuHelpContents.Text = "Contents";
			this.menuHelpContents.Click += new System.EventHandler(this.menuHelpContents_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.Text = "-";
			// 
			// menuAbout
			// 
			this.menuAbout.Index = 2;
			this.menuAbout.Text = "&About...";
			this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
			// 
			// saveAsFileDlg
			// 
			this.saveAsFileDlg.DefaultExt = "xml";
			this.saveAsFileDlg.Filter = "X3SP files|*.X3SP";
			this.saveAsFileDlg.Title = "Save as...";
			// 
			// openFileDlg
			// 
			this.openFileDlg.DefaultExt = "xml";
			this.openFileDlg.Filter = "X3SP files|*.X3SP";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pictureBox1.Location = new System.Drawing.Point(571, 2);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(221, 50);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 9;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(24, 24);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Silver;
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.toolBarButton5,
																						this.toolBarButton1,
																						this.toolBarButton2,
																						this.toolBarButton3,
																						this.toolBarButton4});
			this.toolBar1.ButtonSize = new System.Drawing.Size(71, 44);
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(792, 50);
			this.toolBar1.TabIndex = 12;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.ImageIndex = 2;
			this.toolBarButton5.Text = "New";
			this.toolBarButton5.ToolTipText = "New";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.ImageIndex = 0;
			this.toolBarButton1.Text = "Open";
			this.toolBarButton1.ToolTipText = "Open";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.ImageIndex = 1;
			this.toolBarButton2.Text = "Save";
			this.toolBarButton2.ToolTipText = "Save";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.ImageIndex = 3;
			this.toolBarButton4.Text = "Add Station";
			this.toolBarButton4.ToolTipText = "Add Station";
			// 
			// clientAreaPanel
			// 
			this.clientAreaPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.mapPanel,
																						  this.sectorDetailsGroupBox});
			this.clientAreaPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.clientAreaPanel.Location = new System.Drawing.Point(0, 50);
			this.clientAreaPanel.Name = "clientAreaPanel";
			this.clientAreaPanel.Size = new System.Drawing.Size(792, 523);
			this.clientAreaPanel.TabIndex = 13;
			// 
			// mapPanel
			// 
			this.mapPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mapPanel.AutoScroll = true;
			this.mapPanel.AutoScrollMargin = new System.Drawing.Size(5, 5);
			this.mapPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.mapPanel.Location = new System.Drawing.Point(0, 7);
			this.mapPanel.Name = "mapPanel";
			this.mapPanel.Size = new System.Drawing.Size(519, 514);
			this.mapPanel.TabIndex = 7;
			// 
			// sectorDetailsGroupBox
			// 
			this.sectorDetailsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.sectorDetailsGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																								this.sunsCheckBox,
																								this.docksCheckBox,
																								this.label5,
																								this.sectorUpDown,
																								this.detailPanel,
																								this.numStationsTextBox,
																								this.label4,
																								this.raceTextBox,
																								this.label3,
																								this.groupBox1,
																								this.sunTextBox,
																								this.label2,
																								this.yBox,
																								this.xBox,
																								this.label1});
			this.sectorDetailsGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.sectorDetailsGroupBox.Location = new System.Drawing.Point(520, 1);
			this.sectorDetailsGroupBox.Name = "sectorDetailsGroupBox";
			this.sectorDetailsGroupBox.Size = new System.Drawing.Size(270, 522);
			this.sectorDetailsGroupBox.TabIndex = 4;
			this.sectorDetailsGroupBox.TabStop = false;
			this.sectorDetailsGroupBox.Text = "groupBox1";
			// 
			// sunsCheckBox
			// 
			this.sunsCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.sunsCheckBox.Location = new System.Drawing.Point(210, 123);
			this.sunsCheckBox.Name = "sunsCheckBox";
			this.sunsCheckBox.Size = new System.Drawing.Size(50, 19);
			this.sunsCheckBox.TabIndex = 16;
			this.sunsCheckBox.Text = "Suns";
			this.sunsCheckBox.CheckedChanged += new System.EventHandler(this.sectorUpDown_ValueChanged);
			// 
			// docksCheckBox
			// 
			this.docksCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.docksCheckBox.Location = new System.Drawing.Point(150, 123);
			this.docksCheckBox.Name = "docksCheckBox";
			this.docksCheckBox.Size = new System.Drawing.Size(55, 19);
			this.docksCheckBox.TabIndex = 15;
			this.docksCheckBox.Text = "Docks";
			this.docksCheckBox.CheckedChanged += new System.EventHandler(this.sectorUpDown_ValueChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(17, 125);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(52, 17);
			this.label5.TabIndex = 14;
			this.label5.Text = "Jumps";
			// 
			// sectorUpDown
			// 
			this.sectorUpDown.Location = new System.Drawing.Point(75, 123);
			this.sectorUpDown.Maximum = new System.Decimal(new int[] {
																		 5,
																		 0,
																		 0,
																		 0});
			this.sectorUpDown.Name = "sectorUpDown";
			this.sectorUpDown.Size = new System.Drawing.Size(66, 20);
			this.sectorUpDown.TabIndex = 13;
			this.sectorUpDown.ValueChanged += new System.EventHandler(this.sectorUpDown_ValueChanged);
			// 
			// detailPanel
			// 
			this.detailPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.detailPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.tabControl1});
			this.detailPanel.Location = new System.Drawing.Point(3, 150);
			this.detailPanel.Name = "detailPanel";
			this.detailPanel.Size = new System.Drawing.Size(264, 369);
			this.detailPanel.TabIndex = 12;
			this.detailPanel.Resize += new System.EventHandler(this.detailPanel_Resize);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.tabPage1,
																					  this.tabPage2});
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(264, 369);
			this.tabControl1.TabIndex = 15;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.resourceGrid});
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(256, 343);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Resource Usage";
			// 
			// resourceGrid
			// 
			this.resourceGrid.AllowNavigation = false;
			this.resourceGrid.BackgroundColor = System.Drawing.Color.Silver;
			this.resourceGrid.CaptionText = "Resource Usage";
			this.resourceGrid.ContextMenu = this.resourceUsageMenu;
			this.resourceGrid.DataMember = "";
			this.resourceGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.resourceGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.resourceGrid.Location = new System.Drawing.Point(0, 0);
			this.resourceGrid.Name = "resourceGrid";
			this.resourceGrid.ReadOnly = true;
			this.resourceGrid.Size = new System.Drawing.Size(256, 343);
			this.resourceGrid.TabIndex = 15;
			this.resourceGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.resourceGrid_MouseDown);
			this.resourceGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGrid1_MouseUp);
			// 
			// resourceUsageMenu
			// 
			this.resourceUsageMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.resourceMenuFilter,
																							  this.resourceMenuClearFilter,
																							  this.menuItem15,
																							  this.resourceMenuShowBySector});
			this.resourceUsageMenu.Popup += new System.EventHandler(this.resourceUsageMenu_Popup);
			// 
			// resourceMenuFilter
			// 
			this.resourceMenuFilter.Index = 0;
			this.resourceMenuFilter.Text = "Filter";
			this.resourceMenuFilter.Click += new System.EventHandler(this.resourceMenuFilter_Click);
			// 
			// resourceMenuClearFilter
			// 
			this.resourceMenuClearFilter.Index = 1;
			this.resourceMenuClearFilter.Text = "Clear Filter";
			this.resourceMenuClearFilter.Click += new System.EventHandler(this.resourceMenuClearFilter_Click);
			// 
			// menuItem15
			// 
			this.menuItem15.Index = 2;
			this.menuItem15.Text = "-";
			// 
			// resourceMenuShowBySector
			// 
			this.resourceMenuShowBySector.Enabled = false;
			this.resourceMenuShowBySector.Index = 3;
			this.resourceMenuShowBySector.Text = "Show by Sector...";
			this.resourceMenuShowBySector.Click += new System.EventHandler(this.resourceMenuShowBySector_Click);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.factoryGrid});
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(256, 343);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Station List";
			// 
			// factoryGrid
			// 
			this.factoryGrid.AllowNavigation = false;
			this.factoryGrid.BackgroundColor = System.Drawing.Color.Silver;
			this.factoryGrid.CaptionText = "Station List";
			this.factoryGrid.DataMember = "";
			this.factoryGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.factoryGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.factoryGrid.Location = new System.Drawing.Point(0, 0);
			this.factoryGrid.Name = "factoryGrid";
			this.factoryGrid.ReadOnly = true;
			this.factoryGrid.Size = new System.Drawing.Size(256, 343);
			this.factoryGrid.TabIndex = 14;
			this.factoryGrid.DoubleClick += new System.EventHandler(this.factoryGrid_DoubleClick);
			this.factoryGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGrid1_MouseUp);
			// 
			// numStationsTextBox
			// 
			this.numStationsTextBox.Location = new System.Drawing.Point(76, 96);
			this.numStationsTextBox.Name = "numStationsTextBox";
			this.numStationsTextBox.ReadOnly = true;
			this.numStationsTextBox.Size = new System.Drawing.Size(62, 20);
			this.numStationsTextBox.TabIndex = 11;
			this.numStationsTextBox.Text = "";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(17, 98);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(52, 17);
			this.label4.TabIndex = 10;
			this.label4.Text = "Stations:";
			// 
			// raceTextBox
			// 
			this.raceTextBox.Location = new System.Drawing.Point(75, 73);
			this.raceTextBox.Name = "raceTextBox";
			this.raceTextBox.ReadOnly = true;
			this.raceTextBox.Size = new System.Drawing.Size(62, 20);
			this.raceTextBox.TabIndex = 9;
			this.raceTextBox.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 75);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(52, 17);
			this.label3.TabIndex = 8;
			this.label3.Text = "Race:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.westGateCheck,
																					this.eastGateCheck,
																					this.southGateCheck,
																					this.northGateCheck});
			this.groupBox1.Location = new System.Drawing.Point(144, 16);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(112, 100);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Gates";
			// 
			// westGateCheck
			// 
			this.westGateCheck.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.westGateCheck.Enabled = false;
			this.westGateCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.westGateCheck.Location = new System.Drawing.Point(11, 46);
			this.westGateCheck.Name = "westGateCheck";
			this.westGateCheck.Size = new System.Drawing.Size(27, 15);
			this.westGateCheck.TabIndex = 3;
			this.westGateCheck.Tag = "W";
			this.westGateCheck.Text = "W";
			this.westGateCheck.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.westGateCheck.CheckedChanged += new System.EventHandler(this.GateCheckChange);
			// 
			// eastGateCheck
			// 
			this.eastGateCheck.Enabled = false;
			this.eastGateCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.eastGateCheck.Location = new System.Drawing.Point(66, 46);
			this.eastGateCheck.Name = "eastGateCheck";
			this.eastGateCheck.Size = new System.Drawing.Size(27, 15);
			this.eastGateCheck.TabIndex = 2;
			this.eastGateCheck.Tag = "E";
			this.eastGateCheck.Text = "E";
			this.eastGateCheck.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.eastGateCheck.CheckedChanged += new System.EventHandler(this.GateCheckChange);
			// 
			// southGateCheck
			// 
			this.southGateCheck.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
			this.southGateCheck.Enabled = false;
			this.southGateCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.southGateCheck.Location = new System.Drawing.Point(44, 58);
			this.southGateCheck.Name = "southGateCheck";
			this.southGateCheck.Size = new System.Drawing.Size(27, 29);
			this.southGateCheck.TabIndex = 1;
			this.southGateCheck.Tag = "S";
			this.southGateCheck.Text = "S";
			this.southGateCheck.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.southGateCheck.CheckedChanged += new System.EventHandler(this.GateCheckChange);
			// 
			// northGateCheck
			// 
			this.northGateCheck.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.northGateCheck.Enabled = false;
			this.northGateCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.northGateCheck.Location = new System.Drawing.Point(44, 17);
			this.northGateCheck.Name = "northGateCheck";
			this.northGateCheck.Size = new System.Drawing.Size(27, 29);
			this.northGateCheck.TabIndex = 0;
			this.northGateCheck.Tag = "N";
			this.northGateCheck.Text = "N";
			this.northGateCheck.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.northGateCheck.CheckedChanged += new System.EventHandler(this.GateCheckChange);
			// 
			// sunTextBox
			// 
			this.sunTextBox.Location = new System.Drawing.Point(75, 49);
			this.sunTextBox.Name = "sunTextBox";
			this.sunTextBox.ReadOnly = true;
			this.sunTextBox.Size = new System.Drawing.Size(62, 20);
			this.sunTextBox.TabIndex = 6;
			this.sunTextBox.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 51);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(52, 17);
			this.label2.TabIndex = 5;
			this.label2.Text = "Sun (%):";
			// 
			// yBox
			// 
			this.yBox.Location = new System.Drawing.Point(109, 26);
			this.yBox.Name = "yBox";
			this.yBox.ReadOnly = true;
			this.yBox.Size = new System.Drawing.Size(28, 20);
			this.yBox.TabIndex = 4;
			this.yBox.Text = "";
			// 
			// xBox
			// 
			this.xBox.Location = new System.Drawing.Point(75, 26);
			this.xBox.Name = "xBox";
			this.xBox.ReadOnly = true;
			this.xBox.Size = new System.Drawing.Size(28, 20);
			this.xBox.TabIndex = 3;
			this.xBox.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 26);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(52, 17);
			this.label1.TabIndex = 2;
			this.label1.Text = "Location:";
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 573);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.clientAreaPanel,
																		  this.pictureBox1,
																		  this.toolBar1});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.MinimumSize = new System.Drawing.Size(800, 600);
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "X3: Sector Planner";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
			this.Closed += new System.EventHandler(this.MainForm_Closed);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.clientAreaPanel.ResumeLayout(false);
			this.sectorDetailsGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.sectorUpDown)).EndInit();
			this.detailPanel.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.resourceGrid)).EndInit();
			this.tabPage2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.factoryGrid)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.DoEvents();

			SplashDlg.ShowSplashScreen();

			MainForm mainForm = new MainForm();

			// A file path given on the command line is loaded before the window appears, if that
			// file exists.
			if ((args.Length > 0) && File.Exists(args[0]))
			{
				mainForm.LoadXml(args[0]);
			}

			// The splash screen is handed the main form and closed before the message loop starts.
			SplashDlg.CloseSplashScreen(mainForm);
			
			Application.Run(mainForm);
		}

		/// <summary>
		/// Runs when a sector control gets focus: moves the current row to that sector, then
		/// refreshes gate checks, explore items, resource usage, race and station count.
		/// </summary>
		private void Sector_GotFocus(object sender, EventArgs e)
		{
			Sector s = sender as Sector;

			try
			{
				if (!Object.ReferenceEquals(s,currentSelection))
				{
					if ((currentSelection != null) && currentSelection.Selected)
						currentSelection.Selected = false;
					currentSelection = s;
				}

				// While set, GateCheckChange ignores the check boxes being reset below, so no gate
				// rows are added or deleted.
				updatingGateChecks = true;

				DataView dataView = DataManager.GetCurrentView("Sector");
				dataView.Sort = "SectorId";

				CurrencyManager cm = (CurrencyManager)BindingContext[dataView];

				DataView childView = (DataView)((CurrencyManager)BindingContext[dataView,"SectorSectorFactories"]).List;
				// The station list's sort is saved from the old sector's child list so the new
				// sector's list can be given the same order.
				string childSort = childView.Sort;

				int pos;
				// Find needs the view sorted on SectorId, and the Tag of each Sector holds its
				// SectorId. A result of -1 means the sector was not found.
				// The station grid is unbound while the sector changes: when its list grows from
				// empty, Mono's grid takes a current row before it has counted the new rows and fails.
				factoryGrid.DataSource = null;
				// Find works because the view was just sorted by SectorId, and each control's Tag
				// holds its SectorId.
				cm.Position = pos = dataView.Find(s.Tag);

				// Keep the sorting of the station list for the newly selected sector
				childView = (DataView)((CurrencyManager)BindingContext[dataView,"SectorSectorFactories"]).List;
				childView.Sort = childSort;
				childView.AllowNew = false;
				factoryGrid.SetDataBinding(dataView, "SectorSectorFactories");

				// reset the values of all of the gate controls
				eastGateCheck.Checked = false;
				westGateCheck.Checked = false;
				northGateCheck.Checked = false;
				southGateCheck.Checked = false;

				DataRow  row = dataView[cm.Position].Row;

				CalculateResourceUsage((int)row["X"], (int)row["Y"], (int)sectorUpDown.Value);

				DataRelation relationCollection = DataManager.GetRelation("SectorGates");

				{
					foreach (DataRow cr in row.GetChildRows(relationCollection))
					{
						GateDirection direction = (GateDirection)cr["Direction"];

						switch(direction)
						{
							case GateDirection.East:
								eastGateCheck.Checked = true;
								break;
							case GateDirection.West:
								westGateCheck.Checked = true;
								break;
							case GateDirection.North:
								northGateCheck.Checked = true;
								break;
							case GateDirection.South:
								southGateCheck.Checked = true;
								break;
						}
					}

					// Enable the explore entries (North, East, South, West) for the gates that exist
					sectorContextMenu.MenuItems[0].MenuItems[1].Enabled = eastGateCheck.Checked;
					sectorContextMenu.MenuItems[0].MenuItems[3].Enabled = westGateCheck.Checked;
					sectorContextMenu.MenuItems[0].MenuItems[0].Enabled = northGateCheck.Checked;
					sectorContextMenu.MenuItems[0].MenuItems[2].Enabled = southGateCheck.Checked;

					DataView racesView = DataManager.GetCurrentView("Races");
					racesView.Sort = "RaceId ASC";
					cm = (CurrencyManager)BindingContext[racesView];
					cm.Position = racesView.Find(dataView[pos]["RaceId"]);

					DataView stationsView = dataView[pos].CreateChildView("SectorSectorFactories");

					numStationsTextBox.Text = stationsView.Count.ToString();
				}
			}
			finally
			{
				updatingGateChecks = false;
			} 
		}

		/// <summary>
		/// Right clicks open the sector menu at the click point; LastMouseEvent is where the Sector
		/// control keeps the button and position.
		/// </summary>
		private void Sector_Click(object sender, EventArgs e)
		{
			Sector s = sender as Sector;

			if ((s != null) && (s.LastMouseEvent != null) && (s.LastMouseEvent.Button == MouseButtons.Right))
			{
				sectorContextMenu.Show(s, new Point(s.LastMouseEvent.X, s.LastMouseEvent.Y));
			}

		}

		/// <summary>
		/// A click on a cell selects its whole row and makes it current, so menu actions use the
		/// row that was clicked.
		/// </summary>
		private void dataGrid1_MouseUp(object sender, MouseEventArgs e)
		{
			System.Drawing.Point click = new System.Drawing.Point(e.X, e.Y);
			DataGrid myGrid = (DataGrid)sender;

			DataGrid.HitTestInfo hInfo = myGrid.HitTest(click);

			if (hInfo.Type == DataGrid.HitTestType.Cell)
			{
				myGrid.CurrentCell = new DataGridCell(hInfo.Row,hInfo.Column);
				myGrid.Select(hInfo.Row);
			}
		}

		/// <summary>
		/// Saves the player data to the file the user picks; nothing happens if the dialog is
		/// cancelled.
		/// </summary>
		private void menuSaveAs_Click(object sender, System.EventArgs e)
		{
			if (saveAsFileDlg.ShowDialog(this) == DialogResult.OK)
			{
				Cursor oldCursor = this.Cursor;
				this.Cursor = Cursors.WaitCursor;
				try
				{
					DataManager.SavePlayerXmlFile(saveAsFileDlg.FileName);
				}
				finally
				{
					this.Cursor = oldCursor;
				}
			}
		}

		private void menuOpen_Click(object sender, System.EventArgs e)
		{
			// The filter is reset each time because the stats import reuses this dialog with a
			// text filter.
			openFileDlg.Filter = "X3SP files|*.X3SP";

			if (openFileDlg.ShowDialog(this) == DialogResult.OK)
			{
				Cursor oldCursor = this.Cursor;
				this.Cursor = Cursors.WaitCursor;
				try
				{
					LoadXml(openFileDlg.FileName);
	
					// The Khaak setting comes from the loaded file; once set, the menu item stays
					// checked and disabled so it cannot be applied twice.
					if (DataManager.GetConfigParamAsBool("KhaakInvaded"))
					{
						menuKhaakInvaded.Checked = true;
						menuKhaakInvaded.Enabled = false;
					}
					else
					{
						menuKhaakInvaded.Checked = false;
						menuKhaakInvaded.Enabled = true;
					}
				}
				finally
				{
					this.Cursor = oldCursor;
				}
			}
		}

		private void menuAddResource_Click(object sender, System.EventArgs e)
		{
			using (AddResourceDlg addResourceDlg = new AddResourceDlg())
			{
				addResourceDlg.Icon = this.Icon;
				addResourceDlg.ShowDialog(this);
			}
		}

		private void menuAddFactoryType_Click(object sender, System.EventArgs e)
		{
			using (AddFactoryTypeDlg addFactoryTypeDlg = new AddFactoryTypeDlg())
			{
				addFactoryTypeDlg.Icon = this.Icon;
				addFactoryTypeDlg.ShowDialog(this);
			}
		}

		private void menuAddSector_Click(object sender, System.EventArgs e)
		{
			using (AddSectorDlg addSectorDlg = new AddSectorDlg())
			{
				addSectorDlg.Icon = this.Icon;
				addSectorDlg.ShowDialog(this);
			}
		}

		/// <summary>
		/// Guards GateCheckChange against changes made by code, including its own uncheck, which
		/// would otherwise add or delete gate rows again.
		/// </summary>
		private bool updatingGateChecks = false;

		/// <summary>
		/// Adds or removes a gate row for the current sector when a gate box changes; the box's Tag
		/// (N, E, S, W) gives the neighbour. For example, checking E on sector (3,4) adds a gate to
		/// (4,4).
		/// </summary>
		private void GateCheckChange(object sender, System.EventArgs e)
		{
			if (!updatingGateChecks)
			{
				try
				{
					updatingGateChecks = true;

					CheckBox cb = (CheckBox)sender;

					DataView dataView = DataManager.GetCurrentView("Sector");

					CurrencyManager cm = (CurrencyManager)BindingContext[dataView];

					DataRowView rowView = cm.Current as DataRowView;

					if (cb.Checked)
					{
						if (rowView != null)
						{
							int fromX = (int)rowView["X"];
							int fromY = (int)rowView["Y"];

							DataView childView = rowView.CreateChildView("SectorGates");
							
							// The new child row gets the sector key through the relation; it is
							// committed only when the target coordinates are not negative.
							DataRowView newRow = childView.AddNew();

							switch((string)cb.Tag)
							{
								case "E":
									fromX++;
									break;
								case "W":
									fromX--;
									break;
								case "N":
									fromY--;
									break;
								case "S":
									fromY++;
									break;
							}

							if (fromX >= 0 && fromY >= 0)
							{
								newRow["X"] = fromX;
								newRow["Y"] = fromY;

								newRow.EndEdit();
							}
							else
							{
								// A target off the top or left edge, such as W from column 0, is
								// dropped; the uncheck below is ignored because the guard flag is
								// still set.
								newRow.CancelEdit();
								// Uncheck the control
								cb.Checked = false;
							}
						}
					}
					else
					{
						if (rowView != null)
						{
							int fromX = (int)rowView["X"];
							int fromY = (int)rowView["Y"];

							switch((string)cb.Tag)
							{
								case "E":
									fromX++;
									break;
								case "W":
									fromX--;
									break;
								case "N":
									fromY--;
									break;
								case "S":
									fromY++;
									break;
							}

							if (fromX >= 0 && fromY >= 0)
							{
								DataView childView = rowView.CreateChildView("SectorGates");

								// Find our record and delete it
								for (int c = 0; c < childView.Count; c++)
								{
									DataRowView gateRow = childView[c];

									if (((int)gateRow["X"] == fromX) &&
										((int)gateRow["Y"] == fromY))
									{
										childView.Delete(c);

										break;
									}
								}
							}
						}
					}
				}
				finally
				{
					updatingGateChecks = false;
				}
			}
		}

		private void menuAddStation_Click(object sender, System.EventArgs e)
		{
			using (AddFactoryDlg addFactoryDlg = new AddFactoryDlg(true))
			{
				addFactoryDlg.Icon = this.Icon;
				addFactoryDlg.ShowDialog();

			}
		}

		/// <summary>
		/// Recalculates resource usage for the current sector, also run by the Docks and Suns
		/// boxes; show-by-sector is offered only when at least one jump is included.
		/// </summary>
		private void sectorUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			DataView dataView = DataManager.GetCurrentView("Sector");

			CurrencyManager cm = (CurrencyManager)BindingContext[dataView];

			DataRow row = dataView[cm.Position].Row;
			CalculateResourceUsage((int)row["X"], (int)row["Y"], (int)sectorUpDown.Value);

			if (sectorUpDown.Value > 0)
				resourceMenuShowBySector.Enabled = true;
			else
				resourceMenuShowBySector.Enabled = false;
		}

		private void menuAbout_Click(object sender, System.EventArgs e)
		{
			using (AboutDlg aboutDlg = new AboutDlg())
			{
				aboutDlg.Icon = this.Icon;
				aboutDlg.ShowDialog(this);
			}
		}

		/// <summary>
		/// A file never saved has no name yet, so Save falls back to Save As.
		/// </summary>
		private void menuSave_Click(object sender, System.EventArgs e)
		{
			if (DataManager.UnsavedFile)
			{
				menuSaveAs_Click(sender, e);
			}
			else
			{
				DataManager.SavePlayerXmlFile(DataManager.FileName);
			}
		}

		private void menuExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Only left double-clicks open the station dialog; other buttons are ignored. Player mode
		/// adds a player station, universe mode an NPC station.
		/// </summary>
		private void Sector_DoubleClick(object sender, System.EventArgs e)
		{
			Sector s = sender as Sector;

			if ((s != null) && (s.LastMouseEvent != null) && (s.LastMouseEvent.Button != MouseButtons.Left))
				return;

			if (DataManager.EditingType == EditType.PlayerData)
			{
				menuAddPlayerStation_Click(sender, e);
			}
			else
			{
				menuAddStation_Click(sender, e);
			}
		}

		private void menuAddPlayerStation_Click(object sender, System.EventArgs e)
		{
			using (AddFactoryDlg addFactoryDlg = new AddFactoryDlg(false))
			{
				addFactoryDlg.Icon = this.Icon;
				addFactoryDlg.ShowDialog();
			}
		}

		public void menuRedraw_Click(object sender, System.EventArgs e)
		{
			SetupControls();
		}

		/// <summary>
		/// When the editing mode changes, the player-file commands switch with it and Save Universe
		/// does the opposite; in player mode the title shows the file name and a star when it is
		/// modified.
		/// </summary>
		private void DataManager_DataChange(object sender, DataChangeEventArgs e)
		{
			if (DataManager.EditingType != e.PreviousEditingType)
			{
				bool enableMenu = (DataManager.EditingType == EditType.PlayerData);
				menuAddPlayerStation.Enabled = enableMenu;
				menuSave.Enabled = enableMenu;
				menuSaveAs.Enabled = enableMenu;
				menuOpen.Enabled = enableMenu;
				menuKhaakInvaded.Enabled = enableMenu;
				menuFileNew.Enabled = enableMenu;

				toolBar1.Buttons[0].Enabled = enableMenu;
				toolBar1.Buttons[1].Enabled = enableMenu;
				toolBar1.Buttons[2].Enabled = enableMenu;
				// Button 3 is the separator, so only buttons 0, 1, 2 and 4 are switched.
				toolBar1.Buttons[4].Enabled = enableMenu;

				menuSaveUniverse.Enabled = !enableMenu;
			}

			if (DataManager.EditingType == EditType.PlayerData)
			{
				string title = "X3: Sector Planner ";
				title+="- "+DataManager.FileName;
				if (DataManager.Modified)
				{
					title+=" *";
					// A modification can change station data, so the resource grid is
					// recalculated.
					sectorUpDown_ValueChanged(sender,e);
				}
				this.Text = title;
			}
		}

		/// <summary>
		/// Asks before closing with unsaved changes; any answer but Yes cancels the close.
		/// </summary>
		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (DataManager.Modified)
			{
				string fileName = DataManager.FileName;

				if (MessageBox.Show(this, 
									String.Format(Localization.GetApplicationString("MB.QuitQuery"), fileName), 
									formTitle, 
									MessageBoxButtons.YesNo, 
									MessageBoxIcon.Question) != DialogResult.Yes)
				{
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Switches between player and universe editing after asking to discard changes, then
		/// reloads the base universe alone, which drops any player data.
		/// </summary>
		private void menuToggleUniverseEditing_Click(object sender, System.EventArgs e)
		{
			bool allowChange = false;

			if (DataManager.Modified)
			{
				string question;

				if (DataManager.EditingType == EditType.PlayerData)
				{
					string fileName = DataManager.FileName;
					question = String.Format(Localization.GetApplicationString("MB.DiscardQuery"), fileName);
				}
				else
				{
					question = "Do you want to abandon changes you have made to the universe configuration?";
				}

				if (MessageBox.Show(this, question, formTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					allowChange = true;
				}
			}
			else
			{
				allowChange = true;
			}

			if (allowChange)
			{
				menuToggleUniverseEditing.Checked = !menuToggleUniverseEditing.Checked;

				if (menuToggleUniverseEditing.Checked)
				{
					DataManager.EditingType = EditType.UniverseData;
				}
				else
				{
					DataManager.EditingType = EditType.PlayerData;
				}

				LoadXml("");
			}
		}

		/// <summary>
		/// Marks the invasion once: it sets the config flag, clears the stations of one fixed
		/// sector and disables the item.
		/// </summary>
		private void menuKhaakInvaded_Click(object sender, System.EventArgs e)
		{
			if (menuKhaakInvaded.Checked == false)
			{
				menuKhaakInvaded.Checked = true;
				menuKhaakInvaded.Enabled = false;

				DataManager.SetConfigParam("KhaakInvaded", true);

				// Remove all factories from KS
				DataManager.RemoveFactories("0204");
			}
		}

		/// <summary>
		/// Buttons are told apart by position: 0 New, 1 Open, 2 Save, 4 Add Station.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			switch (toolBar1.Buttons.IndexOf(e.Button))
			{
				case 0:
					menuFileNew_Click(sender,e);
					break;
				case 1:
					menuOpen_Click(sender,e);
					break;
				case 2:
					menuSave_Click(sender,e);
					break;
				case 3:
					// Separator
					break;
				case 4:
					menuAddPlayerStation_Click(sender,e);
					// Mono's toolbar takes the focus when it is clicked. On Windows the focus stays
					// with the selected sector and goes back to it after the dialog, which shows the
					// sector's new station count.
					currentSelection.Focus();
					break;

			}
		}

		/// <summary>
		/// Starts a fresh player file from the base universe after asking to discard changes, then
		/// takes the Khaak state from the reloaded config.
		/// </summary>
		private void menuFileNew_Click(object sender, System.EventArgs e)
		{
			bool allowChange = false;

			if (DataManager.Modified)
			{
				string fileName = DataManager.FileName;
				
				string question = String.Format(Localization.GetApplicationString("MB.DiscardQuery"), fileName);

				if (MessageBox.Show(this, question, formTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					allowChange = true;
				}
			}
			else
			{
				allowChange = true;
			}

			if (allowChange)
			{
				LoadXml("");

				if (DataManager.GetConfigParamAsBool("KhaakInvaded"))
				{
					menuKhaakInvaded.Checked = true;
					menuKhaakInvaded.Enabled = false;
				}
				else
				{
					menuKhaakInvaded.Checked = false;
					menuKhaakInvaded.Enabled = true;
				}
			}
		}

		private void menuConfigureGates_Click(object sender, System.EventArgs e)
		{
			using (AddGates addGateDlg = new AddGates())
			{
				addGateDlg.Icon = this.Icon;
				addGateDlg.ShowDialog(this);
			}
		}

		private void menuSaveUniverse_Click(object sender, System.EventArgs e)
		{
			// Writes the current tables back over the base universe file.
			DataManager.SaveXmlFile(universePath);
		}

		/// <summary>
		/// The toolbar and the link picture share the toolbar's space, so both are hidden or shown
		/// together.
		/// </summary>
		private void menuViewToolBar_Click(object sender, System.EventArgs e)
		{
			menuViewToolBar.Checked = !menuViewToolBar.Checked;
			toolBar1.Visible = menuViewToolBar.Checked;
			pictureBox1.Visible = menuViewToolBar.Checked;
		}

		/// <summary>
		/// Returns every map control to its normal size and enables both zoom directions; the panel
		/// is redrawn only if the scrolled area changed.
		/// </summary>
		private void menuZoom100_Click(object sender, System.EventArgs e)
		{
			Rectangle oldDisplayRectangle = mapPanel.DisplayRectangle;
			try
			{
				mapPanel.SuspendLayout();
				mapPanel.AutoScrollPosition = new Point(0,0);
				foreach (Control ctrl in mapPanel.Controls)
				{
					Sector sec = ctrl as Sector;
					if (sec != null)
					{
						sec.ResetSize();
					}
					SectorLongJump jump = ctrl as SectorLongJump;
					if (jump != null)
					{
						jump.ResetSize();
					}
				}
				menuZoomOut.Enabled = true;
				menuZoomIn.Enabled = true;
			}
			finally
			{
				mapPanel.ResumeLayout();
				if (oldDisplayRectangle != mapPanel.DisplayRectangle)
				{
					mapPanel.Invalidate(true);
				}
			}

		}

		/// <summary>
		/// Scales every map control by 1.1111112, close to 1/0.9, so one zoom in roughly undoes one
		/// zoom out.
		/// </summary>
		private void menuZoomIn_Click(object sender, System.EventArgs e)
		{
			Rectangle oldDisplayRectangle = mapPanel.DisplayRectangle;
			try
			{
				mapPanel.SuspendLayout();
				// The key shortcut calls this handler directly, so a disabled item must be checked
				// here too.
				if (!menuZoomIn.Enabled)
				{
					return;
				}
				int lastSectorSize = 0;
				// Scrolling to the origin first keeps scaled positions measured from the
				// unscrolled corner.
				mapPanel.AutoScrollPosition = new Point(0,0);
				for (int c = 0; c < mapPanel.Controls.Count; c++)
				{
					Sector sector = mapPanel.Controls[c] as Sector;
					if (sector != null)
					{
						lastSectorSize = sector.Width;
						sector.Scale(1.1111112f);
					}
					SectorLongJump jump = mapPanel.Controls[c] as SectorLongJump;
					if (jump != null)
					{
						lastSectorSize = jump.Width;
						jump.Scale(1.1111112f);
					}
				}

				// The width is taken before scaling, so a control already 90 or wider makes this
				// the last allowed step.
				if (lastSectorSize >= maxZoomSize)
				{
					menuZoomIn.Enabled = false;
				}
				menuZoomOut.Enabled = true;
			}
			finally
			{
				mapPanel.ResumeLayout();
				if (oldDisplayRectangle != mapPanel.DisplayRectangle)
				{
					mapPanel.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Shrinks every map control to 0.9 of its size, for example 60 to 54; the width taken
		/// after scaling disables further zoom out once it is 30 or less.
		/// </summary>
		private void menuZoomOut_Click(object sender, System.EventArgs e)
		{
			Rectangle oldDisplayRectangle = mapPanel.DisplayRectangle;
			try
			{
				mapPanel.SuspendLayout();
				if (!menuZoomOut.Enabled)
				{
					return;
				}
				mapPanel.AutoScrollPosition = new Point(0,0);
				int lastSectorSize = 0;
				for (int c = 0; c < mapPanel.Controls.Count; c++)
				{
					Sector sector = mapPanel.Controls[c] as Sector;
					if (sector != null)
					{
						sector.Scale(0.9f);
						lastSectorSize = sector.Width;
					}
					SectorLongJump jump = mapPanel.Controls[c] as SectorLongJump;
					if (jump != null)
					{
						jump.Scale(0.9f);
						lastSectorSize = jump.Width;
					}
				}
				if (lastSectorSize <= minZoomSize)
				{
					menuZoomOut.Enabled = false;
				}
				menuZoomIn.Enabled = true;
			}
			finally
			{
				mapPanel.ResumeLayout();
				if (oldDisplayRectangle != mapPanel.DisplayRectangle)
				{
					mapPanel.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Rows that are not selected and whose IsProduced value is false get the alternate
		/// background.
		/// </summary>
		void resourceGrid_CellColorHandler(object sender, DataGridExtendedEventArgs e)
		{
			if (!resourceGrid.IsSelected(e.Row))
			{
				CurrencyManager cm = e.Source;
				DataView dv = (DataView)cm.List;

				if (!(bool)dv[e.Row]["IsProduced"])
				{
					e.BackBrush = DataManager.AlternateBrush;
				}
			}
		}

		private void factoryGrid_DoubleClick(object sender, System.EventArgs e)
		{
			menuAddPlayerStation_Click(sender, e);	
		}

		/// <summary>
		/// Rows that are not selected and whose NPC value is false get the alternate background.
		/// </summary>
		void factoryGrid_CellColorHandler(object sender, DataGridExtendedEventArgs e)
		{
			if (!factoryGrid.IsSelected(e.Row))
			{
				CurrencyManager cm = e.Source;
				DataView dv = (DataView)cm.List;

				if (!(bool)dv[e.Row]["NPC"])
				{
					e.BackBrush = DataManager.AlternateBrush;
				}
			}
		}

		/// <summary>
		/// DataManager events are paused while the roster dialog is open and resumed even if it
		/// throws.
		/// </summary>
		private void menuViewFactoryRoster_Click(object sender, System.EventArgs e)
		{
			DataManager.SuspendEvents();
			try
			{
				using (FactoryRosterDlg factoryRosterDlg = new FactoryRosterDlg())
				{
					factoryRosterDlg.Icon = this.Icon;
					factoryRosterDlg.ShowDialog(this);
				}
			}
			finally
			{
				DataManager.ResumeEvents();
			}
		}

		/// <summary>
		/// Repeats the search while the results dialog returns Retry; OK in the results selects the
		/// found sector, and cancelling the search ends the loop.
		/// </summary>
		private void menuFindProduct_Click(object sender, System.EventArgs e)
		{
			using (FindProductDlg findProductDlg = new FindProductDlg("Find", true, FindProductDlg.FindType.ftFind))
			{
				findProductDlg.Icon = this.Icon;
				DialogResult result = DialogResult.OK;
				do
				{
					if (findProductDlg.ShowDialog(this) == DialogResult.OK)
					{
						SearchResults searchResults = (SearchResults)(findProductDlg.SearchDlg);
						searchResults.Icon = this.Icon;
						result = searchResults.ShowDialog(this);
						if (result == DialogResult.OK)
						{
							SelectSectorById(searchResults.SectorId);
						}
						searchResults.Dispose();
					}
					else
					{
						result = DialogResult.OK;
					}
				} while (result == DialogResult.Retry);
			}
		}

		private void detailPanel_Resize(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Keeps the splitter at least 100 pixels from the top.
		/// </summary>
		private void splitter1_SplitterMoving(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			if (e.SplitY < 100)
				e.SplitY = 100;
		}

		private void menuFactoryCalc_Click(object sender, System.EventArgs e)
		{
			using (StationCalcDlg factoryCalcDlg = new StationCalcDlg())
			{
				factoryCalcDlg.Icon = this.Icon;
				factoryCalcDlg.ShowDialog(this);
			}
		}

		/// <summary>
		/// Opens without a modal loop, so several of these windows can stay open beside the map.
		/// </summary>
		private void menuGreatestNeeds_Click(object sender, System.EventArgs e)
		{
			GreatestNeedDlg greatestNeedDlg = new GreatestNeedDlg(GreatestNeedDlg.SupplyType.stGreatestNeeds, "", "");
			greatestNeedDlg.Icon = this.Icon;
			greatestNeedDlg.Show();
		}

		/// <summary>
		/// On a right click, clears every selected row and makes the row under the mouse current,
		/// so the filter and show-by-sector items act on it.
		/// </summary>
		private void resourceGrid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				DataGrid dg = (DataGrid)sender;

				Point p = dg.PointToClient(Cursor.Position);

				DataGrid.HitTestInfo hitTest = dg.HitTest(p);

				if (hitTest.Row >= 0)
				{
					CurrencyManager cm = (CurrencyManager)this.BindingContext[dg.DataSource, dg.DataMember];
					for (int c = 0; c < cm.Count; c++)
					{
						if (dg.IsSelected(c))
						{
							dg.UnSelect(c);
						}
					}
					dg.CurrentRowIndex = hitTest.Row;
					dg.Select(hitTest.Row);
				}
			}
		}

		/// <summary>
		/// Filters the resource grid to rows named like the current row; quotes are doubled for the
		/// filter string, and the two menu items swap enabled states.
		/// </summary>
		private void resourceMenuFilter_Click(object sender, System.EventArgs e)
		{
			CurrencyManager cm = (CurrencyManager)this.BindingContext[resourceUsageTable];
			int pos = cm.Position;

			DataView dv = (DataView)cm.List;

			dv.RowFilter = "Resource = '" + dv[pos]["Resource"].ToString().Replace("'", "''") + "'";

			resourceMenuClearFilter.Enabled = true;
			resourceMenuFilter.Enabled = false;
		}

		private void resourceMenuClearFilter_Click(object sender, System.EventArgs e)
		{
			CurrencyManager cm = (CurrencyManager)this.BindingContext[resourceUsageTable];

			DataView dv = (DataView)cm.List;

			dv.RowFilter = "";

			resourceMenuClearFilter.Enabled = false;
			resourceMenuFilter.Enabled = true;
		}

		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Fix resizing bug in DataGrids
			resourceGrid.Dock = DockStyle.None;
			resourceGrid.Dock = DockStyle.Fill;

			factoryGrid.Dock = DockStyle.None;
			factoryGrid.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// Toggles the shipyard markers; other overlays are unchecked and cleared, since only one
		/// overlay shows at a time.
		/// </summary>
		private void menuViewShipyards_Click(object sender, System.EventArgs e)
		{
			menuViewShipyards.Checked = !menuViewShipyards.Checked;
			bool display = menuViewShipyards.Checked;
			UncheckAllOverlayMenus();
			menuViewShipyards.Checked = display;
			for (int c = 0; c < mapPanel.Controls.Count; c++)
			{
				Sector sector = mapPanel.Controls[c] as Sector;
				if (sector != null)
				{
					sector.DisplayShipyards = display;
					sector.InfoBitmaps = null;
				}
			}
			mapPanel.Refresh();
		}

		/// <summary>
		/// Passes the current row's resource ID and the per-sector results of the last calculation
		/// to the dialog.
		/// </summary>
		private void resourceMenuShowBySector_Click(object sender, System.EventArgs e)
		{
			CurrencyManager cm = (CurrencyManager)this.BindingContext[resourceUsageTable];
			int pos = cm.Position;

			DataView dv = (DataView)cm.List;

			string resourceToFind = (string)dv[pos]["ResourceId"];

			using (ResourceUsageBySectorDlg resourceUsageBySectorDlg = new ResourceUsageBySectorDlg(resourceToFind, resourceUsageBySector))
			{
				resourceUsageBySectorDlg.Icon = this.Icon;
				resourceUsageBySectorDlg.ShowDialog(this);
			}
		}

		private void menuGreatestSupply_Click(object sender, System.EventArgs e)
		{
			GreatestNeedDlg greatestNeedDlg = new GreatestNeedDlg(GreatestNeedDlg.SupplyType.stGreatestSupply, "", "");
			greatestNeedDlg.Icon = this.Icon;
			greatestNeedDlg.Show();
		}

		/// <summary>
		/// Loads a player stats text file over the universe, or the universe alone when no name is
		/// given, then updates the Khaak item from the config.
		/// </summary>
		private void menuImportStats_Click(object sender, System.EventArgs e)
		{
			openFileDlg.Filter = "TXT files|*.txt";

			if (openFileDlg.ShowDialog(this) == DialogResult.OK)
			{
				string fileName = openFileDlg.FileName;

				Cursor oldCursor = this.Cursor;
				this.Cursor = Cursors.WaitCursor;
				
				try
				{
					if (fileName != "")
					{
						DataManager.LoadPlayerStatsFile(universePath, fileName);
					}
					else
					{
						DataManager.LoadXmlFile(universePath);
					}

					if (DataManager.GetConfigParamAsBool("KhaakInvaded"))
					{
						menuKhaakInvaded.Checked = true;
						menuKhaakInvaded.Enabled = false;
					}
					else
					{
						menuKhaakInvaded.Checked = false;
						menuKhaakInvaded.Enabled = true;
					}
				}
				finally
				{
					this.Cursor = oldCursor;
				}
			}
		}

		private void resourceUsageMenu_Popup(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// The search dialog builds the demand window itself; it is shown without a modal loop once
		/// the search returns OK.
		/// </summary>
		private void menuDemandByProduct_Click(object sender, System.EventArgs e)
		{
			using (FindProductDlg findProductDlg = new FindProductDlg("Find Greatest Demand", true, FindProductDlg.FindType.ftDemand))
			{
				findProductDlg.Icon = this.Icon;
				if (findProductDlg.ShowDialog(this) == DialogResult.OK)
				{
					GreatestNeedDlg greatestNeedDlg = (GreatestNeedDlg)(findProductDlg.SearchDlg);
					greatestNeedDlg.Icon = this.Icon;
					greatestNeedDlg.Show();
				}
			}
		}

		private void menuViewPlugins_Click(object sender, System.EventArgs e)
		{
			using (PluginListDlg pluginListDlg = new PluginListDlg(pluginHost))
			{
				pluginListDlg.Icon = this.Icon;

				pluginListDlg.ShowDialog(this);
			}
		}

		/// <summary>
		/// Runs a sector plugin for the selected sector, finding its UUID by the menu index less
		/// contextOffset.
		/// </summary>
		private void PluginContext_Click(object sender, EventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if (mi != null)
			{
				Guid pluginId = (Guid)contextPluginNames[mi.Index-contextOffset];
				AvailablePlugin plugin = pluginHost.AvailablePlugins.Find(pluginId);
				if (plugin != null)
				{
					Cursor oldCursor = this.Cursor;
					this.Cursor = Cursors.WaitCursor;
					try
					{
						plugin.Instance.PerformAction((string)currentSelection.Tag);
					}
					finally
					{
						this.Cursor = oldCursor;
					}
				}

			}
		}

		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// Mono's grid refuses a new current row until it has a window, which it does not get
			// while the Station List tab has not been shown.
			factoryGrid.Handle.ToString();
		}

		/// <summary>
		/// Plugins are closed after the form has closed, once no more clicks can reach them.
		/// </summary>
		private void MainForm_Closed(object sender, System.EventArgs e)
		{
			pluginHost.ClosePlugins();
		}

		/// <summary>
		/// Toggles whether NPC stations count, then recalculates resource usage for the current
		/// sector.
		/// </summary>
		private void menuIncludeNPCStations_Click(object sender, System.EventArgs e)
		{
			menuIncludeNPCStations.Checked = !menuIncludeNPCStations.Checked;

			DataManager.IncludeNPC = menuIncludeNPCStations.Checked;

			sectorUpDown_ValueChanged(sender,e);
		}

		private void menuLocateSector_Click(object sender, System.EventArgs e)
		{
			using (LocateSectorDlg locateSectorDlg = new LocateSectorDlg())
			{
				if (locateSectorDlg.ShowDialog(this) == DialogResult.OK)
				{
					SelectSectorById(locateSectorDlg.SectorID);
				}
			}
		}

		/// <summary>
		/// Marks the sector at (x, y) as visible in the data, shows its map control and any jump
		/// control whose Tag equals its SectorId, then scrolls the panel to the shown control.
		/// </summary>
		private void explore(string clickedId, int clickedX, int clickedY, int x, int y)
		{
			DataTable dataTable = DataManager.GetTable("Sector");
			DataView dv = new DataView(dataTable,
				string.Format("X={0} AND Y={1}", x, y),
				"",
				DataViewRowState.CurrentRows); 

			Sector targetSector = null;
			SectorLongJump longJumpSector = null;
			if (dv.Count > 0)
			{
				// found it
				string newId =(string)dv[0]["SectorId"];
				dv[0].BeginEdit();
				dv[0]["Visible"] = true;
				dv[0].EndEdit();
				for (int c = 0; c < mapPanel.Controls.Count; c++)
				{
					Sector sector = mapPanel.Controls[c] as Sector;
					if (sector != null)
					{
						if ((string) sector.Tag == newId)
						{
							targetSector = sector;
						}
					}
					else
					{
						SectorLongJump jumpSector = mapPanel.Controls[c] as SectorLongJump;
						if ((jumpSector != null) && ((string)jumpSector.Tag == newId))
						{
							longJumpSector = jumpSector;
						}
					}
				}
				// AutoScrollPosition is zero or negative when scrolled, so adding it shifts a
				// hidden control by the current scroll offset before it is shown.
				if ((targetSector != null) && (!targetSector.Visible))
				{
					// quick and dirty adjust
					float multiplier = 1;
					targetSector.Location = new Point(targetSector.Location.X + (int)(multiplier * this.mapPanel.AutoScrollPosition.X), targetSector.Location.Y + (int)(this.mapPanel.AutoScrollPosition.Y*multiplier));
					targetSector.Visible = true;
				}
				if ((longJumpSector != null) && (!longJumpSector.Visible))
				{
					// quick and dirty adjust
					float multiplier = 1;
					longJumpSector.Location = new Point(longJumpSector.Location.X + (int)(multiplier * this.mapPanel.AutoScrollPosition.X), longJumpSector.Location.Y + (int)(this.mapPanel.AutoScrollPosition.Y*multiplier));
					longJumpSector.Visible = true;
					mapPanel.ScrollControlIntoView(longJumpSector);
				}
				else if (targetSector != null)
				{
					mapPanel.ScrollControlIntoView(targetSector);
				}
			}
		}

		/// <summary>
		/// Turns the clicked Explore child (North, East, South, West at 0 to 3) into a direction
		/// and explores each gate of the current sector that has that direction.
		/// </summary>
		private void explore_click(object sender, EventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if (mi != null)
			{
				GateDirection direction = GateDirection.North;

				switch(mi.Index)
				{
					case 0:
						direction = GateDirection.North;
						break;
					case 1:
						direction = GateDirection.East;
						break;
					case 2:
						direction = GateDirection.South;
						break;
					case 3:
						direction = GateDirection.West;
						break;
				}

				DataView dataView;

				CurrencyManager cm;
					
				dataView = DataManager.GetCurrentView("Sector");
				dataView.Sort = "SectorId";

				cm = (CurrencyManager)BindingContext[dataView];

				DataRow  row = dataView[cm.Position].Row;
				
				DataRelation relationCollection = DataManager.GetRelation("SectorGates");

				foreach (DataRow cr in row.GetChildRows(relationCollection))
				{
					if ((GateDirection)cr["Direction"] == direction)
					{
						explore((string)row["SectorId"], (int)row["X"], (int)row["Y"], (int)cr["X"], (int)cr["Y"]);
					}
				}
			}
		}

		/// <summary>
		/// Runs a global plugin with an empty sector ID; its errors are shown in a message box
		/// titled with the plugin's name.
		/// </summary>
		private void GlobalPlugin_Click(object sender, EventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if (mi != null)
			{
				Guid pluginId = (Guid)globalPluginNames[mi.Index-globalOffset];
				AvailablePlugin plugin = pluginHost.AvailablePlugins.Find(pluginId);
				if (plugin != null)
				{
					Cursor oldCursor = this.Cursor;
					this.Cursor = Cursors.WaitCursor;
					try
					{
						plugin.Instance.PerformAction("");
					}
					catch (Exception ex)
					{
						MessageBox.Show(this, ex.Message, plugin.Instance.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					finally
					{
						this.Cursor = oldCursor;
					}
				}

			}

		}

		private void FilePlugin_Click(object sender, EventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if (mi != null)
			{
				// Looks the item up by its index, which stays valid because File plugin items were
				// inserted in order above the bottom separator.
				Guid pluginId = (Guid)filePluginIds[mi.Index];
				AvailablePlugin plugin = pluginHost.AvailablePlugins.Find(pluginId);
				if (plugin != null)
				{
					Cursor oldCursor = this.Cursor;
					this.Cursor = Cursors.WaitCursor;
					try
					{
						plugin.Instance.PerformAction(currentSelection == null ? "" : (string)currentSelection.Tag);
					}
					catch (Exception ex)
					{
						MessageBox.Show(this, ex.Message, plugin.Instance.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					finally
					{
						this.Cursor = oldCursor;
					}
				}
			}
		}

		/// <summary>
		/// Turns a plugin overlay on or off: when on, the plugin is run for each sector and its
		/// bitmaps are copied to that sector, and the shipyard markers are hidden.
		/// </summary>
		private void OverlayPlugin_Click(object sender, EventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if (mi != null)
			{
				Guid pluginId = (Guid)overlayPluginIds[mi.Index];
				AvailablePlugin plugin = pluginHost.AvailablePlugins.Find(pluginId);
				if (plugin != null)
				{
					Cursor oldCursor = this.Cursor;
					this.Cursor = Cursors.WaitCursor;
					try
					{
						IOverlayPlugin ol = plugin.Instance as IOverlayPlugin;

						bool display = true;
						if (mi.Checked)
						{
							display = false;
						}

						UncheckAllOverlayMenus();

						if (display)
						{
							mi.Checked = true;
						}

						for (int c = 0; c < mapPanel.Controls.Count; c++)
						{
							Sector sector = mapPanel.Controls[c] as Sector;
							if (sector != null)
							{
								if (display)
								{
									// PerformAction must run before OverlayBitmaps is read, since
									// the bitmaps read next belong to the sector just passed.
									plugin.Instance.PerformAction((string)sector.Tag);
									sector.InfoBitmaps = ol.OverlayBitmaps;
									sector.DisplayShipyards = false;
								}
								else
								{
									sector.InfoBitmaps = null;
								}
							}
						}
						mapPanel.Refresh();
					}
					catch (Exception ex)
					{
						// The item stays checked, so a second click still takes the overlay off
						// the sectors that got it.
						MessageBox.Show(this, ex.Message, plugin.Instance.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					finally
					{
						this.Cursor = oldCursor;
					}
				}

			}

		}

		/// <summary>
		/// Lets the zoom keys reach MainForm_KeyDown before a focused child control consumes them.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			KeyEventArgs eData = new KeyEventArgs(keyData);
			this.MainForm_KeyDown(this,eData);

			if (eData.Handled)
			{
				return true;
			}

			return base.ProcessDialogKey (keyData);
		}

		

		/// <summary>
		/// Ctrl with minus zooms out and Ctrl with plus zooms in; marking the key handled stops
		/// further processing.
		/// </summary>
		private void MainForm_KeyDown(object sender, KeyEventArgs e)
		{
			// This needs to go here becaues they are system wide shortcuts
			if (e.KeyCode == Keys.OemMinus && Control.ModifierKeys == Keys.Control)
			{
				e.Handled = true;
				menuZoomOut_Click(this,EventArgs.Empty);
			}
			if (e.KeyCode == Keys.Oemplus && Control.ModifierKeys == Keys.Control)
			{
				e.Handled = true;
				menuZoomIn_Click(this,EventArgs.Empty);
			}
		}

		/// <summary>
		/// Opens the program's web page through the shell when the logo is clicked.
		/// </summary>
		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
			Process.Start("http://www.planner-home.example/");
		}


		private void menuHelpContents_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, helpPath);
		}

		/// <summary>
		/// Clears the check on every overlay item, including Shipyard Locations.
		/// </summary>
		protected void UncheckAllOverlayMenus()
		{
			foreach (MenuItem mi in overlayMenus)
			{
				mi.Checked = false;
			}
		}

		/// <summary>
		/// Full path of the base universe file, built from the install folder.
		/// </summary>
		public string BaseXmlPath
		{
			get { return universePath; }
		}

		private void menuItemOptions_Click(object sender, System.EventArgs e)
		{
			using(OptionsDlg optionsDlg = new OptionsDlg())
			{
				optionsDlg.ShowDialog(this);
			}
		}


		/// <summary>
		/// Install folder read from the registry, always ending in a backslash.
		/// </summary>
		public string InstallDir
		{
			get { return installDir; }
		}
	}
}
