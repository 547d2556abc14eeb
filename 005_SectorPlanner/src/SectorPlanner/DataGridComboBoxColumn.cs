using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace SectorPlanner
{
	/// <summary>
	/// A grid column edited through a combo box: the cell shows the DisplayMember of the combo's
	/// list and stores its ValueMember back into the row.
	/// </summary>
	public class DataGridComboBoxColumn : DataGridTextBoxColumn
	{
		private NoKeyUpCombo comboBox;
		private CurrencyManager editSource = null;
		private int editRow = -1;
		private bool settingValue = false;

		public DataGridComboBoxColumn()
		{
			comboBox = new NoKeyUpCombo();
			comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			// Its own binding context fills the list as soon as a DataSource is given, and keeps
			// its selection from moving the position of a view the main window shows.
			comboBox.BindingContext = new BindingContext();
			comboBox.Visible = false;
			comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
		}

		public ComboBox ColumnComboBox
		{
			get { return comboBox; }
		}

		/// <summary>
		/// The stored value is looked up in the combo's list, so the cell shows its display text.
		/// </summary>
		protected override object GetColumnValueAtRow(CurrencyManager source, int rowNum)
		{
			object value = base.GetColumnValueAtRow(source, rowNum);
			DataView list = comboBox.DataSource as DataView;
			if (list != null && value != null && value != DBNull.Value)
			{
				foreach (DataRowView item in list)
				{
					if (value.Equals(item[comboBox.ValueMember]))
						return item[comboBox.DisplayMember];
				}
			}
			return value;
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
			if (readOnly || this.ReadOnly || !cellIsVisible)
				return;

			editSource = source;
			editRow = rowNum;
			TextBox.Visible = false;
			comboBox.Parent = DataGridTableStyle.DataGrid;
			comboBox.Bounds = bounds;
			object value = base.GetColumnValueAtRow(source, rowNum);
			settingValue = true;
			if (value == DBNull.Value)
				comboBox.SelectedIndex = -1;
			else
				comboBox.SelectedValue = value;
			settingValue = false;
			comboBox.Visible = true;
			comboBox.BringToFront();
			comboBox.Focus();
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			// Only a changed choice is written, so passing through a cell changes no row.
			if (comboBox.Visible && editSource != null && comboBox.SelectedValue != null
				&& !comboBox.SelectedValue.Equals(base.GetColumnValueAtRow(editSource, editRow)))
			{
				SetColumnValueAtRow(editSource, editRow, comboBox.SelectedValue);
			}
			HideCombo();
			Abort(rowNum);
			return true;
		}

		protected override void ConcedeFocus()
		{
			HideCombo();
			base.ConcedeFocus();
		}

		private void HideCombo()
		{
			comboBox.Visible = false;
			editSource = null;
		}

		private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!settingValue && editSource != null)
				ColumnStartedEditing(comboBox);
		}
	}
}
