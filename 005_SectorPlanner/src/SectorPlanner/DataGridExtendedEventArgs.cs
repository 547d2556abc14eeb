/*
 * Lets a data grid text column ask its owner which brushes to paint each cell with, and can turn
 * the column into a whole-row selector. Each paint raises CellColorHandler with the row and the
 * default brushes. The handler can replace those brushes in the event args before the base column
 * paints. Edit tracks the last row the column edited so it can unselect it, selects the new row
 * when RowSelect is on, and only opens the text editor for editable columns.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SectorPlanner
{
    public delegate void ExtendedCellEventHandler(object sender, DataGridExtendedEventArgs e);

    public class DataGridExtendedEventArgs : EventArgs
    {
        private CurrencyManager source;
        private int row;
        private Brush backBrush;
        private Brush foreBrush;

        public DataGridExtendedEventArgs(CurrencyManager source, int row, Brush backBrush, Brush foreBrush)
        {
            this.row = row;
            this.source = source;
            this.backBrush = backBrush;
            this.foreBrush = foreBrush;
        }
        public CurrencyManager Source
        {
            get { return source; }
            set { source = value; }
        }
        public int Row
        {
            get { return row; }
            set { row = value; }
        }
        public Brush BackBrush
        {
            get { return backBrush; }
            set { backBrush = value; }
        }
        public Brush ForeBrush
        {
            get { return foreBrush; }
            set { foreBrush = value; }
        }

    }

    /// <summary>
    /// CLASS:		DataGridExtendedTextBoxColumn
    /// PURPOSE:	Allows the row number to be stored (and therefor made accessible to 
    ///				the parent)
    /// BASED ON:	DataGridTextBoxColumn, found in the System.Windows.Forms namespace
    /// </summary>
    public class DataGridExtendedTextBoxColumn : DataGridTextBoxColumn
    {
        private int selectedRow = -1;
        private ExtendedCellEventHandler cellColorHandler;
        private bool rowSelect = false;

        public event ExtendedCellEventHandler CellColorHandler
        {
            add { cellColorHandler += value; }
            remove { cellColorHandler -= value; }
        }

        public bool RowSelect
        {
            get { return rowSelect; }
            // Turning row select on also makes the column read-only, and turning it off makes it
            // editable again.
            set { ReadOnly = rowSelect = value; }
        }

        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, CurrencyManager source, int rowNum, System.Drawing.Brush backBrush, System.Drawing.Brush foreBrush, bool alignToRight)
        {
            try
            {
                if (cellColorHandler != null)
                {
                    DataGridExtendedEventArgs e = new DataGridExtendedEventArgs(source, rowNum, backBrush, foreBrush);
                    cellColorHandler(this, e);
                    // Handlers are multicast and share one args object, so the last handler to set
                    // a brush wins.
                    backBrush = e.BackBrush;
                    foreBrush = e.ForeBrush;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs even if a handler throws; the exception is dropped and the brushes from
                // before the handler call are used.
                base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
            }
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            // Unselects the previous row only while it still falls within the bound list, so it is
            // skipped once rows have been removed below it.
            if (selectedRow > (-1)&&selectedRow<source.List.Count)
            {
                DataGridTableStyle.DataGrid.UnSelect(selectedRow);
            }

            selectedRow = rowNum;

            if (rowSelect)
            {
                DataGridTableStyle.DataGrid.Select(selectedRow);
            }

            // In row-select mode the text box never opens, so clicking a cell only selects its
            // row.
            if (!readOnly&&!rowSelect)
            {
                base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
            }
        }

    }
}
