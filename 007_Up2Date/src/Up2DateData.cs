/*
 * Defines a typed DataSet with three tables: Downloads (keyed by an int DownloadID, with title,
 * version, release date, a VIPOnly flag and an int NewsID), News (keyed by NewsID with a nullable
 * Force flag) and Error (one Description string, no key). The public constructor builds the schema
 * in code through InitClass. The serialization constructor and ReadXmlSerializable instead rebuild
 * it from XML: they wrap each recognised table in its typed class, merge in the loaded schema and
 * then call InitVars. The table and column fields are caches looked up by name, so InitVars must
 * run after any rebuild, clone or table removal before the typed accessors are used. Each typed
 * table turns the base row events into typed events that carry its own row class.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace Up2Date
{
    /// <summary>
    /// The typed table properties return the fields below, which are null whenever the matching
    /// table is absent from Tables.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [ToolboxItem(true)]
    [DesignerCategory("code")]
    public class Up2DateData : DataSet
    {
        /// <summary>
        /// Cached typed tables, set by InitClass or by InitVars looking the tables up by name.
        /// </summary>
        private DownloadsDataTable tableDownloads;
        private NewsDataTable tableNews;
        private ErrorDataTable tableError;

        /// <summary>
        /// Builds the fixed schema, then listens for table and relation collection changes; the
        /// handler is attached after InitClass, so it sees only later changes.
        /// </summary>
        public Up2DateData()
        {
            this.InitClass();
            CollectionChangeEventHandler schemaChangedHandler = new CollectionChangeEventHandler(this.SchemaChanged);
            this.Tables.CollectionChanged += schemaChangedHandler;
            this.Relations.CollectionChanged += schemaChangedHandler;
        }

        /// <summary>
        /// Deserialization constructor. When the serialized data carries an "XmlSchema" string, the
        /// schema is rebuilt from that string rather than from code, so a table missing from it
        /// leaves its property null. Without the string, InitClass supplies the built-in schema. In
        /// both cases the rows are loaded afterwards by GetSerializationData.
        /// </summary>
        protected Up2DateData(SerializationInfo info, StreamingContext context)
        {
            string schema = (string)info.GetValue("XmlSchema", typeof(string));
            if (schema != null)
            {
                DataSet dataSet = new DataSet();
                // The schema text is read with DTD processing prohibited and no resolver, so DTDs
                // are rejected and no external resources are fetched while parsing.
                XmlTextReader schemaReader = new XmlTextReader(new StringReader(schema));
                schemaReader.DtdProcessing = DtdProcessing.Prohibit;
                schemaReader.XmlResolver = null;
                dataSet.ReadXmlSchema(schemaReader);
                // Each known table is wrapped in its typed class, which copies only table-level
                // settings; its columns arrive with the Merge below through
                // MissingSchemaAction.Add.
                if (dataSet.Tables["Downloads"] != null)
                {
                    this.Tables.Add(new DownloadsDataTable(dataSet.Tables["Downloads"]));
                }
                if (dataSet.Tables["News"] != null)
                {
                    this.Tables.Add(new NewsDataTable(dataSet.Tables["News"]));
                }
                if (dataSet.Tables["Error"] != null)
                {
                    this.Tables.Add(new ErrorDataTable(dataSet.Tables["Error"]));
                }
                // Copied so this dataset reports the parsed schema's name, namespace, locale, case
                // rule and constraint setting; tables without their own values follow these.
                this.DataSetName = dataSet.DataSetName;
                this.Prefix = dataSet.Prefix;
                this.Namespace = dataSet.Namespace;
                this.Locale = dataSet.Locale;
                this.CaseSensitive = dataSet.CaseSensitive;
                this.EnforceConstraints = dataSet.EnforceConstraints;
                // Merge with MissingSchemaAction.Add adds the parsed columns to the empty typed
                // tables, and any extra tables as plain tables; no rows come from here because
                // only a schema was read.
                this.Merge(dataSet, false, MissingSchemaAction.Add);
                // Until this runs, the column fields of the wrapped tables are still null.
                this.InitVars();
            }
            else
            {
                this.InitClass();
            }
            // Loads the serialized rows into the schema that is now complete.
            this.GetSerializationData(info, context);
            // Attached last, so the table additions made above never reach SchemaChanged.
            CollectionChangeEventHandler schemaChangedHandler = new CollectionChangeEventHandler(this.SchemaChanged);
            this.Tables.CollectionChanged += schemaChangedHandler;
            this.Relations.CollectionChanged += schemaChangedHandler;
        }

        /// <summary>
        /// Returns the cached field, which is null if the loaded schema had no Downloads table or
        /// the table was removed.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DownloadsDataTable Downloads
        {
            get { return this.tableDownloads; }
        }

        /// <summary>
        /// Null when the loaded schema had no News table.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NewsDataTable News
        {
            get { return this.tableNews; }
        }

        /// <summary>
        /// Null when the loaded schema had no Error table.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ErrorDataTable Error
        {
            get { return this.tableError; }
        }

        /// <summary>
        /// base.Clone copies the structure without rows; InitVars then re-reads the clone's tables
        /// by name, so its typed properties and column fields refer to the clone's own objects.
        /// </summary>
        public override DataSet Clone()
        {
            Up2DateData clone = (Up2DateData)base.Clone();
            clone.InitVars();
            return clone;
        }

        /// <summary>
        /// Returning false keeps designer code serialization from writing out the Tables
        /// collection, because the constructor creates the tables itself.
        /// </summary>
        protected override bool ShouldSerializeTables()
        {
            return false;
        }

        /// <summary>
        /// Likewise for Relations; InitClass defines none.
        /// </summary>
        protected override bool ShouldSerializeRelations()
        {
            return false;
        }

        /// <summary>
        /// Replaces the whole schema and data with what the reader supplies. Reset drops the
        /// current tables and rows first. The tables are then rebuilt the same way the
        /// deserialization constructor rebuilds them, except that ReadXml here also loads rows,
        /// which the Merge carries over.
        /// </summary>
        protected override void ReadXmlSerializable(XmlReader reader)
        {
            this.Reset();
            DataSet dataSet = new DataSet();
            // Every table name found in the XML becomes a table of this plain DataSet. Only
            // Downloads, News and Error are wrapped in typed classes; any others are still merged
            // in as plain tables through MissingSchemaAction.Add.
            dataSet.ReadXml(reader);
            if (dataSet.Tables["Downloads"] != null)
            {
                this.Tables.Add(new DownloadsDataTable(dataSet.Tables["Downloads"]));
            }
            if (dataSet.Tables["News"] != null)
            {
                this.Tables.Add(new NewsDataTable(dataSet.Tables["News"]));
            }
            if (dataSet.Tables["Error"] != null)
            {
                this.Tables.Add(new ErrorDataTable(dataSet.Tables["Error"]));
            }
            this.DataSetName = dataSet.DataSetName;
            this.Prefix = dataSet.Prefix;
            this.Namespace = dataSet.Namespace;
            this.Locale = dataSet.Locale;
            this.CaseSensitive = dataSet.CaseSensitive;
            this.EnforceConstraints = dataSet.EnforceConstraints;
            // Brings the columns and the rows read above into the typed tables.
            this.Merge(dataSet, false, MissingSchemaAction.Add);
            // Rebinds the cached table and column fields; a table missing from the XML leaves its
            // property null.
            this.InitVars();
        }

        /// <summary>
        /// Returns the schema as an XmlSchema object by writing it to memory and parsing it back.
        /// </summary>
        protected override XmlSchema GetSchemaSerializable()
        {
            MemoryStream stream = new MemoryStream();
            this.WriteXmlSchema(new XmlTextWriter(stream, null));
            // Rewinds the stream; without this the reader would start at the end of the written
            // schema and find nothing.
            stream.Position = 0;
            return XmlSchema.Read(new XmlTextReader(stream), null);
        }

        /// <summary>
        /// Looks up each table by name and casts it to its typed class, so a same-named table that
        /// is not of that class makes the cast throw InvalidCastException. A missing table leaves
        /// its field null and its column binding is skipped. Runs after clone, deserialization, XML
        /// read and table removal.
        /// </summary>
        internal void InitVars()
        {
            this.tableDownloads = (DownloadsDataTable)this.Tables["Downloads"];
            if (this.tableDownloads != null)
            {
                this.tableDownloads.InitVars();
            }
            this.tableNews = (NewsDataTable)this.Tables["News"];
            if (this.tableNews != null)
            {
                this.tableNews.InitVars();
            }
            this.tableError = (ErrorDataTable)this.Tables["Error"];
            if (this.tableError != null)
            {
                this.tableError.InitVars();
            }
        }

        /// <summary>
        /// Builds the schema in code: dataset name, a fixed XML namespace, en-US locale,
        /// case-insensitive comparison and enforced constraints, then one typed table of each kind,
        /// each of which creates its own columns.
        /// </summary>
        private void InitClass()
        {
            this.DataSetName = "Up2DateData";
            this.Prefix = "";
            this.Namespace = "http://updates.example/Up2Date.xsd";
            this.Locale = new CultureInfo("en-US");
            this.CaseSensitive = false;
            this.EnforceConstraints = true;
            this.tableDownloads = new DownloadsDataTable();
            this.Tables.Add(this.tableDownloads);
            this.tableNews = new NewsDataTable();
            this.Tables.Add(this.tableNews);
            this.tableError = new ErrorDataTable();
            this.Tables.Add(this.tableError);
        }

        /// <summary>
        /// The designer finds these private ShouldSerialize methods by naming convention; returning
        /// false keeps the Downloads, News and Error properties out of designer-written code.
        /// </summary>
        private bool ShouldSerializeDownloads()
        {
            return false;
        }

        private bool ShouldSerializeNews()
        {
            return false;
        }

        private bool ShouldSerializeError()
        {
            return false;
        }

        /// <summary>
        /// Rebinds the cached fields only when a table or relation is removed, so a property does
        /// not keep returning a table that has left the set. Additions are ignored and are picked
        /// up only by a later InitVars call.
        /// </summary>
        private void SchemaChanged(object sender, CollectionChangeEventArgs e)
        {
            if (e.Action == CollectionChangeAction.Remove)
            {
                this.InitVars();
            }
        }

        /// <summary>
        /// Typed handler signatures used by the four row events of each table.
        /// </summary>
        public delegate void DownloadsRowChangeEventHandler(object sender, DownloadsRowChangeEvent e);

        public delegate void ErrorRowChangeEventHandler(object sender, ErrorRowChangeEvent e);

        public delegate void NewsRowChangeEventHandler(object sender, NewsRowChangeEvent e);

        /// <summary>
        /// Typed table for Downloads rows. DownloadID is an int primary key that rejects DBNull;
        /// Title and Version are strings, ReleaseDate is a DateTime, VIPOnly is a bool and NewsID
        /// is an int, and all of these accept DBNull.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public class DownloadsDataTable : DataTable, IEnumerable
        {
            /// <summary>
            /// Cached columns used by the row accessors; null until InitClass or InitVars runs.
            /// </summary>
            private DataColumn columnDownloadID;
            private DataColumn columnTitle;
            private DataColumn columnVersion;
            private DataColumn columnReleaseDate;
            private DataColumn columnVIPOnly;
            private DataColumn columnNewsID;

            /// <summary>
            /// Used for a fresh dataset and by CreateInstance; builds all six columns and the key.
            /// </summary>
            internal DownloadsDataTable() : base("Downloads")
            {
                this.InitClass();
            }

            /// <summary>
            /// Wrapping constructor used when rebuilding from XML. It creates an empty table with
            /// the source's name and copies settings, taking case sensitivity, locale and namespace
            /// only where the source overrides its dataset; otherwise the table follows
            /// Up2DateData's values. The source must belong to a DataSet, since table.DataSet is
            /// dereferenced. No columns are copied here.
            /// </summary>
            internal DownloadsDataTable(DataTable table) : base(table.TableName)
            {
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                {
                    this.CaseSensitive = table.CaseSensitive;
                }
                // Locales are compared by their ToString names, so two distinct CultureInfo
                // objects for "en-US" count as equal and nothing is copied.
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                {
                    this.Locale = table.Locale;
                }
                if (table.Namespace != table.DataSet.Namespace)
                {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
                this.DisplayExpression = table.DisplayExpression;
            }

            /// <summary>
            /// Counts every entry in Rows, including rows marked Deleted but not yet accepted.
            /// </summary>
            [Browsable(false)]
            public int Count
            {
                get { return this.Rows.Count; }
            }

            internal DataColumn DownloadIDColumn
            {
                get { return this.columnDownloadID; }
            }

            internal DataColumn TitleColumn
            {
                get { return this.columnTitle; }
            }

            internal DataColumn VersionColumn
            {
                get { return this.columnVersion; }
            }

            internal DataColumn ReleaseDateColumn
            {
                get { return this.columnReleaseDate; }
            }

            internal DataColumn VIPOnlyColumn
            {
                get { return this.columnVIPOnly; }
            }

            internal DataColumn NewsIDColumn
            {
                get { return this.columnNewsID; }
            }

            /// <summary>
            /// Rows are created by NewRowFromBuilder, so the cast holds for rows made by this
            /// table.
            /// </summary>
            public DownloadsRow this[int index]
            {
                get { return (DownloadsRow)this.Rows[index]; }
            }

            /// <summary>
            /// Each of these four events is raised after the matching base event and wraps the row
            /// and action in a DownloadsRowChangeEvent.
            /// </summary>
            public event DownloadsRowChangeEventHandler DownloadsRowChanged;

            public event DownloadsRowChangeEventHandler DownloadsRowChanging;

            public event DownloadsRowChangeEventHandler DownloadsRowDeleted;

            public event DownloadsRowChangeEventHandler DownloadsRowDeleting;

            /// <summary>
            /// Adds a row made by NewDownloadsRow; Rows.Add rejects a row that already belongs to a
            /// table, and a duplicate DownloadID breaks the unique key.
            /// </summary>
            public void AddDownloadsRow(DownloadsRow row)
            {
                this.Rows.Add(row);
            }

            /// <summary>
            /// Creates, fills and adds a row in one step. ItemArray is positional, so the values
            /// must follow the column order built by InitClass. With DownloadID 7 already present,
            /// a second call with 7 throws ConstraintException and the new row is not kept.
            /// </summary>
            public DownloadsRow AddDownloadsRow(int DownloadID, string Title, string Version, DateTime ReleaseDate, bool VIPOnly, int NewsID)
            {
                DownloadsRow row = (DownloadsRow)this.NewRow();
                row.ItemArray = new object[] { DownloadID, Title, Version, ReleaseDate, VIPOnly, NewsID };
                this.Rows.Add(row);
                return row;
            }

            /// <summary>
            /// Rows.Find searches the primary key set by the Up2DateKey1 constraint and returns
            /// null when no row has the ID. If the table was rebuilt from a schema without a
            /// primary key, Find throws MissingPrimaryKeyException.
            /// </summary>
            public DownloadsRow FindByDownloadID(int DownloadID)
            {
                return (DownloadsRow)this.Rows.Find(new object[] { DownloadID });
            }

            /// <summary>
            /// Yields the rows as DataRow objects; callers cast them to DownloadsRow.
            /// </summary>
            public IEnumerator GetEnumerator()
            {
                return this.Rows.GetEnumerator();
            }

            /// <summary>
            /// base.Clone returns a DownloadsDataTable made through CreateInstance; InitVars then
            /// binds that copy's column fields to its own columns by name.
            /// </summary>
            public override DataTable Clone()
            {
                DownloadsDataTable clone = (DownloadsDataTable)base.Clone();
                clone.InitVars();
                return clone;
            }

            /// <summary>
            /// Lets base DataTable operations such as Clone create this typed class instead of a
            /// plain DataTable.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new DownloadsDataTable();
            }

            /// <summary>
            /// Binds the column fields by name; a missing column leaves its field null, and the
            /// matching row accessor then fails.
            /// </summary>
            internal void InitVars()
            {
                this.columnDownloadID = this.Columns["DownloadID"];
                this.columnTitle = this.Columns["Title"];
                this.columnVersion = this.Columns["Version"];
                this.columnReleaseDate = this.Columns["ReleaseDate"];
                this.columnVIPOnly = this.Columns["VIPOnly"];
                this.columnNewsID = this.Columns["NewsID"];
            }

            /// <summary>
            /// Builds the columns in the order AddDownloadsRow relies on, then makes DownloadID the
            /// primary key through a unique constraint flagged as primary.
            /// </summary>
            private void InitClass()
            {
                this.columnDownloadID = new DataColumn("DownloadID", typeof(int), null, MappingType.Element);
                this.Columns.Add(this.columnDownloadID);
                this.columnTitle = new DataColumn("Title", typeof(string), null, MappingType.Element);
                this.Columns.Add(this.columnTitle);
                this.columnVersion = new DataColumn("Version", typeof(string), null, MappingType.Element);
                this.Columns.Add(this.columnVersion);
                this.columnReleaseDate = new DataColumn("ReleaseDate", typeof(DateTime), null, MappingType.Element);
                this.Columns.Add(this.columnReleaseDate);
                this.columnVIPOnly = new DataColumn("VIPOnly", typeof(bool), null, MappingType.Element);
                this.Columns.Add(this.columnVIPOnly);
                this.columnNewsID = new DataColumn("NewsID", typeof(int), null, MappingType.Element);
                this.Columns.Add(this.columnNewsID);
                this.Constraints.Add(new UniqueConstraint("Up2DateKey1", new DataColumn[] { this.columnDownloadID }, true));
                // Keeps DownloadID non-null and unique, matching the primary key constraint above.
                this.columnDownloadID.AllowDBNull = false;
                this.columnDownloadID.Unique = true;
            }

            /// <summary>
            /// Returns a detached typed row whose columns start as DBNull; fill it and then pass it
            /// to AddDownloadsRow.
            /// </summary>
            public DownloadsRow NewDownloadsRow()
            {
                return (DownloadsRow)this.NewRow();
            }

            /// <summary>
            /// Makes every row this table creates a DownloadsRow, which the casts in the indexer,
            /// the events and NewDownloadsRow depend on.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DownloadsRow(builder);
            }

            /// <summary>
            /// Reports the row class to DataTable so that the row arrays it builds are typed.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(DownloadsRow);
            }

            /// <summary>
            /// Base handlers run first; the typed event is raised only when it has subscribers.
            /// </summary>
            protected override void OnRowChanged(DataRowChangeEventArgs e)
            {
                base.OnRowChanged(e);
                if (this.DownloadsRowChanged != null)
                {
                    this.DownloadsRowChanged(this, new DownloadsRowChangeEvent((DownloadsRow)e.Row, e.Action));
                }
            }

            protected override void OnRowChanging(DataRowChangeEventArgs e)
            {
                base.OnRowChanging(e);
                if (this.DownloadsRowChanging != null)
                {
                    this.DownloadsRowChanging(this, new DownloadsRowChangeEvent((DownloadsRow)e.Row, e.Action));
                }
            }

            protected override void OnRowDeleted(DataRowChangeEventArgs e)
            {
                base.OnRowDeleted(e);
                if (this.DownloadsRowDeleted != null)
                {
                    this.DownloadsRowDeleted(this, new DownloadsRowChangeEvent((DownloadsRow)e.Row, e.Action));
                }
            }

            protected override void OnRowDeleting(DataRowChangeEventArgs e)
            {
                base.OnRowDeleting(e);
                if (this.DownloadsRowDeleting != null)
                {
                    this.DownloadsRowDeleting(this, new DownloadsRowChangeEvent((DownloadsRow)e.Row, e.Action));
                }
            }

            /// <summary>
            /// Removes the row from Rows outright rather than marking it Deleted, so no pending
            /// deletion is left behind.
            /// </summary>
            public void RemoveDownloadsRow(DownloadsRow row)
            {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        /// Typed Downloads row; each property reads or writes through the column fields of its
        /// owning table.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public class DownloadsRow : DataRow
        {
            private DownloadsDataTable tableDownloads;

            /// <summary>
            /// Caches the owning table so the accessors can reach its column fields; the row must
            /// be built by a DownloadsDataTable.
            /// </summary>
            internal DownloadsRow(DataRowBuilder rb) : base(rb)
            {
                this.tableDownloads = (DownloadsDataTable)this.Table;
            }

            /// <summary>
            /// Not wrapped like the getters below, because the table rejects DBNull here. A
            /// detached row never given an ID still holds DBNull, and reading it then throws a bare
            /// InvalidCastException.
            /// </summary>
            public int DownloadID
            {
                get { return (int)this[this.tableDownloads.DownloadIDColumn]; }
                set { this[this.tableDownloads.DownloadIDColumn] = value; }
            }

            /// <summary>
            /// Casting DBNull to string throws InvalidCastException, which is rethrown as
            /// StrongTypingException; call IsTitleNull first when the value may be absent. Version,
            /// ReleaseDate, VIPOnly and NewsID below follow the same pattern.
            /// </summary>
            public string Title
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableDownloads.TitleColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableDownloads.TitleColumn] = value; }
            }

            public string Version
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableDownloads.VersionColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableDownloads.VersionColumn] = value; }
            }

            public DateTime ReleaseDate
            {
                get
                {
                    try
                    {
                        return (DateTime)this[this.tableDownloads.ReleaseDateColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableDownloads.ReleaseDateColumn] = value; }
            }

            public bool VIPOnly
            {
                get
                {
                    try
                    {
                        return (bool)this[this.tableDownloads.VIPOnlyColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableDownloads.VIPOnlyColumn] = value; }
            }

            public int NewsID
            {
                get
                {
                    try
                    {
                        return (int)this[this.tableDownloads.NewsIDColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableDownloads.NewsIDColumn] = value; }
            }

            /// <summary>
            /// Each Is...Null method tests a nullable column before it is read. Each Set...Null
            /// method stores DBNull, which is how value-typed columns such as ReleaseDate are
            /// cleared, since their setters cannot take null. DownloadID has no such pair because
            /// its column rejects DBNull.
            /// </summary>
            public bool IsTitleNull()
            {
                return this.IsNull(this.tableDownloads.TitleColumn);
            }

            public void SetTitleNull()
            {
                this[this.tableDownloads.TitleColumn] = Convert.DBNull;
            }

            public bool IsVersionNull()
            {
                return this.IsNull(this.tableDownloads.VersionColumn);
            }

            public void SetVersionNull()
            {
                this[this.tableDownloads.VersionColumn] = Convert.DBNull;
            }

            public bool IsReleaseDateNull()
            {
                return this.IsNull(this.tableDownloads.ReleaseDateColumn);
            }

            public void SetReleaseDateNull()
            {
                this[this.tableDownloads.ReleaseDateColumn] = Convert.DBNull;
            }

            public bool IsVIPOnlyNull()
            {
                return this.IsNull(this.tableDownloads.VIPOnlyColumn);
            }

            public void SetVIPOnlyNull()
            {
                this[this.tableDownloads.VIPOnlyColumn] = Convert.DBNull;
            }

            public bool IsNewsIDNull()
            {
                return this.IsNull(this.tableDownloads.NewsIDColumn);
            }

            public void SetNewsIDNull()
            {
                this[this.tableDownloads.NewsIDColumn] = Convert.DBNull;
            }
        }

        /// <summary>
        /// Event data that pairs the affected typed row with the DataRowAction reported by the base
        /// event.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public class DownloadsRowChangeEvent : EventArgs
        {
            private DownloadsRow eventRow;
            private DataRowAction eventAction;

            public DownloadsRowChangeEvent(DownloadsRow row, DataRowAction action)
            {
                this.eventRow = row;
                this.eventAction = action;
            }

            public DownloadsRow Row
            {
                get { return this.eventRow; }
            }

            public DataRowAction Action
            {
                get { return this.eventAction; }
            }
        }

        /// <summary>
        /// Typed table for News rows. NewsID is an int primary key that rejects DBNull, and Force
        /// is a bool that accepts it. Otherwise it works like DownloadsDataTable.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public class NewsDataTable : DataTable, IEnumerable
        {
            private DataColumn columnNewsID;
            private DataColumn columnForce;

            internal NewsDataTable() : base("News")
            {
                this.InitClass();
            }

            /// <summary>
            /// Same rule as the Downloads wrapping constructor: only overridden settings are
            /// copied, and the source table must belong to a DataSet.
            /// </summary>
            internal NewsDataTable(DataTable table) : base(table.TableName)
            {
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                {
                    this.Locale = table.Locale;
                }
                if (table.Namespace != table.DataSet.Namespace)
                {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
                this.DisplayExpression = table.DisplayExpression;
            }

            /// <summary>
            /// Includes rows marked Deleted but not yet accepted.
            /// </summary>
            [Browsable(false)]
            public int Count
            {
                get { return this.Rows.Count; }
            }

            internal DataColumn NewsIDColumn
            {
                get { return this.columnNewsID; }
            }

            internal DataColumn ForceColumn
            {
                get { return this.columnForce; }
            }

            public NewsRow this[int index]
            {
                get { return (NewsRow)this.Rows[index]; }
            }

            public event NewsRowChangeEventHandler NewsRowChanged;

            public event NewsRowChangeEventHandler NewsRowChanging;

            public event NewsRowChangeEventHandler NewsRowDeleted;

            public event NewsRowChangeEventHandler NewsRowDeleting;

            public void AddNewsRow(NewsRow row)
            {
                this.Rows.Add(row);
            }

            /// <summary>
            /// Positional: NewsID then Force, matching InitClass; a repeated NewsID throws
            /// ConstraintException.
            /// </summary>
            public NewsRow AddNewsRow(int NewsID, bool Force)
            {
                NewsRow row = (NewsRow)this.NewRow();
                row.ItemArray = new object[] { NewsID, Force };
                this.Rows.Add(row);
                return row;
            }

            /// <summary>
            /// Returns null when no row matches, and throws MissingPrimaryKeyException if the table
            /// has no primary key, as after loading a schema without one.
            /// </summary>
            public NewsRow FindByNewsID(int NewsID)
            {
                return (NewsRow)this.Rows.Find(new object[] { NewsID });
            }

            public IEnumerator GetEnumerator()
            {
                return this.Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                NewsDataTable clone = (NewsDataTable)base.Clone();
                clone.InitVars();
                return clone;
            }

            protected override DataTable CreateInstance()
            {
                return new NewsDataTable();
            }

            /// <summary>
            /// Binds the columns by name; a missing Force column makes the Force accessors fail.
            /// </summary>
            internal void InitVars()
            {
                this.columnNewsID = this.Columns["NewsID"];
                this.columnForce = this.Columns["Force"];
            }

            private void InitClass()
            {
                this.columnNewsID = new DataColumn("NewsID", typeof(int), null, MappingType.Element);
                this.Columns.Add(this.columnNewsID);
                this.columnForce = new DataColumn("Force", typeof(bool), null, MappingType.Element);
                this.Columns.Add(this.columnForce);
                // Marking NewsID as primary key is what lets FindByNewsID use Rows.Find.
                this.Constraints.Add(new UniqueConstraint("Up2DateKey2", new DataColumn[] { this.columnNewsID }, true));
                this.columnNewsID.AllowDBNull = false;
                this.columnNewsID.Unique = true;
            }

            public NewsRow NewNewsRow()
            {
                return (NewsRow)this.NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new NewsRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(NewsRow);
            }

            /// <summary>
            /// Base handlers run first; the typed event is raised only when it has subscribers.
            /// </summary>
            protected override void OnRowChanged(DataRowChangeEventArgs e)
            {
                base.OnRowChanged(e);
                if (this.NewsRowChanged != null)
                {
                    this.NewsRowChanged(this, new NewsRowChangeEvent((NewsRow)e.Row, e.Action));
                }
            }

            protected override void OnRowChanging(DataRowChangeEventArgs e)
            {
                base.OnRowChanging(e);
                if (this.NewsRowChanging != null)
                {
                    this.NewsRowChanging(this, new NewsRowChangeEvent((NewsRow)e.Row, e.Action));
                }
            }

            protected override void OnRowDeleted(DataRowChangeEventArgs e)
            {
                base.OnRowDeleted(e);
                if (this.NewsRowDeleted != null)
                {
                    this.NewsRowDeleted(this, new NewsRowChangeEvent((NewsRow)e.Row, e.Action));
                }
            }

            protected override void OnRowDeleting(DataRowChangeEventArgs e)
            {
                base.OnRowDeleting(e);
                if (this.NewsRowDeleting != null)
                {
                    this.NewsRowDeleting(this, new NewsRowChangeEvent((NewsRow)e.Row, e.Action));
                }
            }

            /// <summary>
            /// Removes the row outright instead of marking it Deleted.
            /// </summary>
            public void RemoveNewsRow(NewsRow row)
            {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        /// Typed News row that reads and writes through its table's cached columns.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public class NewsRow : DataRow
        {
            private NewsDataTable tableNews;

            internal NewsRow(DataRowBuilder rb) : base(rb)
            {
                this.tableNews = (NewsDataTable)this.Table;
            }

            public int NewsID
            {
                // Not wrapped; a detached row with no NewsID set still holds DBNull, and the cast
                // throws InvalidCastException.
                get { return (int)this[this.tableNews.NewsIDColumn]; }
                set { this[this.tableNews.NewsIDColumn] = value; }
            }

            /// <summary>
            /// DBNull is rethrown as StrongTypingException; check IsForceNull first.
            /// </summary>
            public bool Force
            {
                get
                {
                    try
                    {
                        return (bool)this[this.tableNews.ForceColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableNews.ForceColumn] = value; }
            }

            public bool IsForceNull()
            {
                return this.IsNull(this.tableNews.ForceColumn);
            }

            public void SetForceNull()
            {
                this[this.tableNews.ForceColumn] = Convert.DBNull;
            }
        }

        /// <summary>
        /// Event data pairing the affected News row with the base event's action.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public class NewsRowChangeEvent : EventArgs
        {
            private NewsRow eventRow;
            private DataRowAction eventAction;

            public NewsRowChangeEvent(NewsRow row, DataRowAction action)
            {
                this.eventRow = row;
                this.eventAction = action;
            }

            public NewsRow Row
            {
                get { return this.eventRow; }
            }

            public DataRowAction Action
            {
                get { return this.eventAction; }
            }
        }

        /// <summary>
        /// Typed table for Error rows: one nullable string column, Description, with no key, so
        /// repeated descriptions are allowed and there is no Find method.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public class ErrorDataTable : DataTable, IEnumerable
        {
            private DataColumn columnDescription;

            internal ErrorDataTable() : base("Error")
            {
                this.InitClass();
            }

            /// <summary>
            /// Same rule as the other wrapping constructors: only overridden settings are copied,
            /// and the source table must belong to a DataSet.
            /// </summary>
            internal ErrorDataTable(DataTable table) : base(table.TableName)
            {
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                {
                    this.Locale = table.Locale;
                }
                if (table.Namespace != table.DataSet.Namespace)
                {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
                this.DisplayExpression = table.DisplayExpression;
            }

            /// <summary>
            /// Includes rows marked Deleted but not yet accepted.
            /// </summary>
            [Browsable(false)]
            public int Count
            {
                get { return this.Rows.Count; }
            }

            internal DataColumn DescriptionColumn
            {
                get { return this.columnDescription; }
            }

            public ErrorRow this[int index]
            {
                get { return (ErrorRow)this.Rows[index]; }
            }

            public event ErrorRowChangeEventHandler ErrorRowChanged;

            public event ErrorRowChangeEventHandler ErrorRowChanging;

            public event ErrorRowChangeEventHandler ErrorRowDeleted;

            public event ErrorRowChangeEventHandler ErrorRowDeleting;

            public void AddErrorRow(ErrorRow row)
            {
                this.Rows.Add(row);
            }

            /// <summary>
            /// Adds a single-value row; the same Description may appear any number of times.
            /// </summary>
            public ErrorRow AddErrorRow(string Description)
            {
                ErrorRow row = (ErrorRow)this.NewRow();
                row.ItemArray = new object[] { Description };
                this.Rows.Add(row);
                return row;
            }

            public IEnumerator GetEnumerator()
            {
                return this.Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                ErrorDataTable clone = (ErrorDataTable)base.Clone();
                clone.InitVars();
                return clone;
            }

            protected override DataTable CreateInstance()
            {
                return new ErrorDataTable();
            }

            /// <summary>
            /// Binds the column by name; if it is missing, Description accessors fail.
            /// </summary>
            internal void InitVars()
            {
                this.columnDescription = this.Columns["Description"];
            }

            /// <summary>
            /// Adds no constraint, unlike the other two tables.
            /// </summary>
            private void InitClass()
            {
                this.columnDescription = new DataColumn("Description", typeof(string), null, MappingType.Element);
                this.Columns.Add(this.columnDescription);
            }

            public ErrorRow NewErrorRow()
            {
                return (ErrorRow)this.NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ErrorRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(ErrorRow);
            }

            /// <summary>
            /// Base handlers run first; the typed event is raised only when it has subscribers.
            /// </summary>
            protected override void OnRowChanged(DataRowChangeEventArgs e)
            {
                base.OnRowChanged(e);
                if (this.ErrorRowChanged != null)
                {
                    this.ErrorRowChanged(this, new ErrorRowChangeEvent((ErrorRow)e.Row, e.Action));
                }
            }

            protected override void OnRowChanging(DataRowChangeEventArgs e)
            {
                base.OnRowChanging(e);
                if (this.ErrorRowChanging != null)
                {
                    this.ErrorRowChanging(this, new ErrorRowChangeEvent((ErrorRow)e.Row, e.Action));
                }
            }

            protected override void OnRowDeleted(DataRowChangeEventArgs e)
            {
                base.OnRowDeleted(e);
                if (this.ErrorRowDeleted != null)
                {
                    this.ErrorRowDeleted(this, new ErrorRowChangeEvent((ErrorRow)e.Row, e.Action));
                }
            }

            protected override void OnRowDeleting(DataRowChangeEventArgs e)
            {
                base.OnRowDeleting(e);
                if (this.ErrorRowDeleting != null)
                {
                    this.ErrorRowDeleting(this, new ErrorRowChangeEvent((ErrorRow)e.Row, e.Action));
                }
            }

            /// <summary>
            /// Removes the row outright instead of marking it Deleted.
            /// </summary>
            public void RemoveErrorRow(ErrorRow row)
            {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        /// Typed Error row that reads and writes through its table's cached column.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public class ErrorRow : DataRow
        {
            private ErrorDataTable tableError;

            internal ErrorRow(DataRowBuilder rb) : base(rb)
            {
                this.tableError = (ErrorDataTable)this.Table;
            }

            /// <summary>
            /// DBNull is rethrown as StrongTypingException; check IsDescriptionNull first.
            /// </summary>
            public string Description
            {
                get
                {
                    try
                    {
                        return (string)this[this.tableError.DescriptionColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set { this[this.tableError.DescriptionColumn] = value; }
            }

            public bool IsDescriptionNull()
            {
                return this.IsNull(this.tableError.DescriptionColumn);
            }

            public void SetDescriptionNull()
            {
                this[this.tableError.DescriptionColumn] = Convert.DBNull;
            }
        }

        /// <summary>
        /// Event data pairing the affected Error row with the base event's action.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public class ErrorRowChangeEvent : EventArgs
        {
            private ErrorRow eventRow;
            private DataRowAction eventAction;

            public ErrorRowChangeEvent(ErrorRow row, DataRowAction action)
            {
                this.eventRow = row;
                this.eventAction = action;
            }

            public ErrorRow Row
            {
                get { return this.eventRow; }
            }

            public DataRowAction Action
            {
                get { return this.eventAction; }
            }
        }
    }
}
