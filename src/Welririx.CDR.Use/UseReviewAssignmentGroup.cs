using System;
using System.Collections;
using System.Data;
using System.Linq;

using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// A review assignment group: its name, the object model property it is for, and the dates it is current.
	/// </summary>
	public class UseReviewAssignmentGroup : IUseReviewAssignmentGroup, IBusinessObject
	{
		private const string m_TABLE = "AssignmentGroup";

		public UseReviewAssignmentGroup()
		{
			Clear();
		}

		public int AssignmentGroupKey { get; set; }
		public string AssignmentGroup { get; set; }
		public string ObjectModel { get; set; }
		public string Property { get; set; }
		public DateTime EffectiveDate { get; set; }
		public DateTime ExpireDate { get; set; }

		/// <summary>Loads the group by its name; when there is none it stays as it was.</summary>
		public Result Load()
		{
			DataRow oRow = UseData.Rows(m_TABLE).FirstOrDefault(r => UseData.Text(r, "AssignmentGroup") == AssignmentGroup);
			return Fill(oRow);
		}

		/// <summary>Loads the group by its name.</summary>
		public Result LoadByID()
		{
			return Load();
		}

		/// <summary>Loads the group by its key; when there is none it stays as it was.</summary>
		public Result LoadByKey()
		{
			return Fill(UseData.Find(m_TABLE, AssignmentGroupKey));
		}

		public Result Clear()
		{
			AssignmentGroupKey = 0;
			AssignmentGroup = "";
			ObjectModel = "";
			Property = "";
			EffectiveDate = new DateTime(1, 1, 1);
			ExpireDate = new DateTime(1, 1, 1);
			return Result.Success;
		}

		public Result CheckAssignmentGroupExist(string sAssignmentGroup, ref bool bExists)
		{
			bExists = UseData.Rows(m_TABLE).Any(r => UseData.Text(r, "AssignmentGroup") == sAssignmentGroup);
			return Result.Success;
		}

		/// <summary>Adds the group when it has no key yet, else stores its changes.</summary>
		public Result Save()
		{
			DataRow oRow = AssignmentGroupKey == 0 ? UseData.NewRow(m_TABLE) : UseData.Find(m_TABLE, AssignmentGroupKey);
			if (oRow == null)
			{
				return Result.NoDataFound;
			}
			AssignmentGroupKey = UseData.Key(oRow, "AssignmentGroupKey");
			oRow["AssignmentGroup"] = AssignmentGroup;
			oRow["ObjectModel"] = ObjectModel;
			oRow["Property"] = Property;
			oRow["EffectiveDate"] = EffectiveDate == new DateTime(1, 1, 1) ? (object)DBNull.Value : EffectiveDate;
			oRow["ExpireDate"] = ExpireDate == new DateTime(1, 1, 1) ? (object)DBNull.Value : ExpireDate;
			UseData.Save();
			return Result.Success;
		}

		public Result Delete()
		{
			DataRow oRow = UseData.Find(m_TABLE, AssignmentGroupKey);
			if (oRow == null)
			{
				return Result.NoDataFound;
			}
			oRow.Delete();
			UseData.Save();
			return Result.Success;
		}

		private Result Fill(DataRow oRow)
		{
			if (oRow == null)
			{
				return Result.NoDataFound;
			}
			AssignmentGroupKey = UseData.Key(oRow, "AssignmentGroupKey");
			AssignmentGroup = UseData.Text(oRow, "AssignmentGroup");
			ObjectModel = UseData.Text(oRow, "ObjectModel");
			Property = UseData.Text(oRow, "Property");
			EffectiveDate = UseData.Date(oRow, "EffectiveDate");
			ExpireDate = UseData.Date(oRow, "ExpireDate");
			return Result.Success;
		}
	}

	/// <summary>
	/// All review assignment groups.
	/// </summary>
	public class UseReviewAssignmentGroupCollection : UseCollection, IUseReviewAssignmentGroupCollection, IBusinessCollection
	{
		public Result Load()
		{
			return Fill(UseData.Rows("AssignmentGroup")
				.Select(r => new UseReviewAssignmentGroup { AssignmentGroupKey = UseData.Key(r, "AssignmentGroupKey") })
				.Select(g => { g.LoadByKey(); return g; }));
		}

		public Result LoadAssignmentGroupCollection()
		{
			return Load();
		}
	}
}
