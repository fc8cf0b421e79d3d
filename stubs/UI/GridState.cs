// Stand-in for the Welririx framework: the value of a grid control, its rows and the user's edits.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Welririx.UI.Web.CmdUtil;
using Welririx.Utilities;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A grid: its columns, the rows it shows, and the rows that the user added, changed, deleted or selected.
	/// </summary>
	public class GridState
	{
		public class ColumnInfo
		{
			public string Id { get; set; }
			public string DisplayName { get; set; }
			/// <summary>The property path of the item that the column shows.</summary>
			public string Bind { get; set; }
			/// <summary>The user cannot type into the column.</summary>
			public bool ReadOnly { get; set; }
		}

		public class GridCell
		{
			public ColumnInfo Column { get; set; }
			public object Value { get; set; }
		}

		/// <summary>The cells of a row, by column id or by position.</summary>
		public class GridCellCollection : IEnumerable
		{
			private readonly List<GridCell> m_Cells;
			public GridCellCollection(List<GridCell> cells) { m_Cells = cells; }
			public GridCell this[int nIndex] { get { return m_Cells[nIndex]; } }
			public GridCell this[string sColumnId] { get { return m_Cells.First(c => c.Column.Id == sColumnId); } }
			public IEnumerator GetEnumerator() { return m_Cells.GetEnumerator(); }
		}

		public class GridRow
		{
			public GridCellCollection Cells { get; set; }
			public string Key { get; set; }
		}

		public GridState(string sId, string sBind, string sItemMoniker, string sKeyColumn, string sSelectEvent, List<ColumnInfo> columns)
		{
			Id = sId;
			Bind = sBind;
			ItemMoniker = sItemMoniker;
			SelectEvent = sSelectEvent;
			Columns = columns;
			KeyColumn = columns.FirstOrDefault(c => c.Id == sKeyColumn) ?? columns.FirstOrDefault();
			Rows = new List<GridRow>();
			AddedRows = new List<GridRow>();
			UpdatedRows = new List<GridRow>();
			SelectedRows = new List<GridRow>();
			DeletedKeys = new List<string>();
		}

		public string Id { get; private set; }
		/// <summary>The id of the component in the applet's CompList that the grid shows.</summary>
		public string Bind { get; private set; }
		/// <summary>The moniker of the component that an added row becomes.</summary>
		public string ItemMoniker { get; private set; }
		public ColumnInfo KeyColumn { get; private set; }
		public string SelectEvent { get; private set; }
		public List<ColumnInfo> Columns { get; private set; }
		public List<GridRow> Rows { get; private set; }
		public List<GridRow> AddedRows { get; private set; }
		public List<GridRow> UpdatedRows { get; private set; }
		public List<GridRow> SelectedRows { get; private set; }
		public List<string> DeletedKeys { get; private set; }
		public object SelectedKey { get; set; }

		/// <summary>The applet whose view holds the grid.</summary>
		internal VisualApplet Owner { get; set; }
		/// <summary>Items that a search found; when null the grid shows its bound component.</summary>
		internal IEnumerable Items { get; set; }

		/// <summary>A row with a cell for every column, from column id to text ("" where none is given).</summary>
		public GridRow NewRow(IDictionary<string, string> values)
		{
			List<GridCell> cells = Columns.Select(c => new GridCell { Column = c, Value = values.ContainsKey(c.Id) ? values[c.Id] : "" }).ToList();
			GridRow oRow = new GridRow { Cells = new GridCellCollection(cells) };
			oRow.Key = KeyColumn == null ? "" : oRow.Cells[KeyColumn.Id].Value.ToString();
			return oRow;
		}

		/// <summary>Draws the grid again: a row for each item, each cell read through its column's Bind.</summary>
		public void Refresh(bool bRebind)
		{
			IEnumerable items = Items ?? Owner.CompList.GetByID(Bind) as IEnumerable ?? new object[0];
			Rows.Clear();
			foreach (object oItem in items)
			{
				Rows.Add(NewRow(Columns.ToDictionary(c => c.Id, c => string.IsNullOrEmpty(c.Bind) ? "" : PropertyPath.Format(PropertyPath.GetValue(oItem, c.Bind)))));
			}
			SelectedRows.Clear();
			SelectedKey = null;
			Owner.Page.AddCommand(new CmdRefreshGrid(this));
		}
	}
}
