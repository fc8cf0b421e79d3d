using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;

using Welririx.Core;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// The data of the Use module: one DataSet XML file with its schema. Its path is the setting
	/// UseDataFile (relative to the program's folder), else UseData.xml beside the program.
	/// </summary>
	public static class UseData
	{
		private static DataSet m_Data;
		private static string m_sLoadedPath;
		private static string m_sFilePath;

		public static string FilePath
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, m_sFilePath ?? ConfigurationManager.AppSettings["UseDataFile"] ?? "UseData.xml"); }
			set { m_sFilePath = value; }
		}

		/// <summary>The table, read from the file when the path has changed.</summary>
		public static DataTable Table(string sTable)
		{
			if (m_Data == null || m_sLoadedPath != FilePath)
			{
				DataSet oData = new DataSet();
				oData.ReadXml(FilePath, XmlReadMode.ReadSchema);
				m_Data = oData;
				m_sLoadedPath = FilePath;
			}
			return m_Data.Tables[sTable];
		}

		public static IEnumerable<DataRow> Rows(string sTable)
		{
			return Table(sTable).Rows.Cast<DataRow>();
		}

		/// <summary>The row of the table whose first column holds the key, or null.</summary>
		public static DataRow Find(string sTable, int nKey)
		{
			return Table(sTable).Rows.Find(nKey);
		}

		/// <summary>A new row whose key is one above the table's highest.</summary>
		public static DataRow NewRow(string sTable)
		{
			DataTable oTable = Table(sTable);
			DataRow oRow = oTable.NewRow();
			oRow[0] = oTable.Rows.Count == 0 ? 1 : Rows(sTable).Max(r => Key(r, oTable.Columns[0].ColumnName)) + 1;
			oTable.Rows.Add(oRow);
			return oRow;
		}

		public static void Save()
		{
			m_Data.AcceptChanges();
			m_Data.WriteXml(FilePath, XmlWriteMode.WriteSchema);
		}

		public static int Key(DataRow oRow, string sColumn)
		{
			return Converter.CastToInt(oRow[sColumn]);
		}

		public static string Text(DataRow oRow, string sColumn)
		{
			return Converter.CastToString(oRow[sColumn]);
		}

		/// <summary>The row's date, new DateTime(1,1,1) when none.</summary>
		public static DateTime Date(DataRow oRow, string sColumn)
		{
			return oRow.IsNull(sColumn) ? new DateTime(1, 1, 1) : (DateTime)oRow[sColumn];
		}
	}

	/// <summary>
	/// The items that a collection of the Use module loaded.
	/// </summary>
	public abstract class UseCollection : IEnumerable
	{
		private readonly ArrayList m_Items = new ArrayList();

		public int Count
		{
			get { return m_Items.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return m_Items.GetEnumerator();
		}

		public Result Clear()
		{
			m_Items.Clear();
			return Result.Success;
		}

		/// <summary>Takes the items in place of the loaded ones; NoDataFound when there are none.</summary>
		protected Result Fill(IEnumerable items)
		{
			m_Items.Clear();
			foreach (object oItem in items)
			{
				m_Items.Add(oItem);
			}
			return m_Items.Count == 0 ? Result.NoDataFound : Result.Success;
		}
	}
}
