using System;
using System.Collections;
using System.Data;
using System.Linq;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// A reviewer assigned to an area, for an application type, a review type and an assignment group.
	/// The assignment keeps its group by key, found from the group's name when it is stored.
	/// </summary>
	public class UseReviewAssignment : IUseReviewAssignment
	{
		private const string m_TABLE = "ReviewAssignment";

		public UseReviewAssignment()
		{
			Clear();
		}

		public int AssignmentKey { get; set; }
		public IApplicationType UseType { get; private set; }
		public IReviewType ReviewType { get; private set; }
		public IUseReviewAssignmentGroup AssignmentGroup { get; private set; }
		public Employee Reviewer { get; set; }
		public string AssignmentArea { get; set; }

		/// <summary>Loads the assignment of the key; when there is none it stays as it was.</summary>
		public Result LoadByKey()
		{
			DataRow oRow = UseData.Find(m_TABLE, AssignmentKey);
			if (oRow == null)
			{
				return Result.NoDataFound;
			}
			Clear();
			AssignmentKey = UseData.Key(oRow, "AssignmentKey");
			UseType.ApplicationTypeKey = UseData.Key(oRow, "ApplicationType");
			UseType.LoadByKey();
			ReviewType.ReviewTypeKey = UseData.Key(oRow, "ReviewType");
			((ReviewType)ReviewType).LoadByKey();
			AssignmentGroup.AssignmentGroupKey = UseData.Key(oRow, "AssignmentGroup");
			AssignmentGroup.LoadByKey();
			Reviewer.EmployeeID = UseData.Text(oRow, "ReviewerID");
			AssignmentArea = UseData.Text(oRow, "AssignmentArea");
			return Result.Success;
		}

		public Result Clear()
		{
			AssignmentKey = 0;
			UseType = new ApplicationType();
			ReviewType = new ReviewType();
			AssignmentGroup = new UseReviewAssignmentGroup();
			Reviewer = new Employee { EmployeeID = "" };
			AssignmentArea = "";
			return Result.Success;
		}

		public Result AddReviewAssignment()
		{
			DataRow oRow = UseData.NewRow(m_TABLE);
			AssignmentKey = UseData.Key(oRow, "AssignmentKey");
			return Store(oRow);
		}

		public Result UpdateReviewAssignment()
		{
			DataRow oRow = UseData.Find(m_TABLE, AssignmentKey);
			return oRow == null ? Result.NoDataFound : Store(oRow);
		}

		public Result DeleteReviewAssignment()
		{
			return DeleteAssignmentByKey(new ArrayList { AssignmentKey });
		}

		public Result CheckAssignmentArea(int nReviewTypeKey, int nAssignmentKey, string sAssignmentGroup, string sAssignmentArea, ref bool bExists)
		{
			int nGroupKey = GroupKey(sAssignmentGroup);
			bExists = UseData.Rows(m_TABLE).Any(r => UseData.Key(r, "ReviewType") == nReviewTypeKey
				&& UseData.Key(r, "AssignmentGroup") == nGroupKey
				&& UseData.Key(r, "AssignmentKey") != nAssignmentKey
				&& UseData.Text(r, "AssignmentArea") == sAssignmentArea);
			return Result.Success;
		}

		public Result CheckAssignmentGroupInUsed(int nAssignmentGroupKey, ref bool bInUsed)
		{
			bInUsed = UseData.Rows(m_TABLE).Any(r => UseData.Key(r, "AssignmentGroup") == nAssignmentGroupKey);
			return Result.Success;
		}

		public Result DeleteAssignmentByKey(ArrayList alKeys)
		{
			return Change(alKeys, r => r.Delete());
		}

		public Result ReassignReviewer(ArrayList alKeys, string sReviewer)
		{
			return Change(alKeys, r => r["ReviewerID"] = sReviewer);
		}

		public Result ReassignArea(ArrayList alKeys, string sAssignmentArea)
		{
			return Change(alKeys, r => r["AssignmentArea"] = sAssignmentArea);
		}

		/// <summary>Changes the rows of the keys and stores them; NoDataFound when no key has a row.</summary>
		private static Result Change(ArrayList alKeys, Action<DataRow> change)
		{
			DataRow[] rows = alKeys.Cast<object>().Select(k => UseData.Find(m_TABLE, Converter.CastToInt(k))).Where(r => r != null).ToArray();
			foreach (DataRow oRow in rows)
			{
				change(oRow);
			}
			UseData.Save();
			return rows.Length == 0 ? Result.NoDataFound : Result.Success;
		}

		/// <summary>Stores the assignment, with the key of its group's name.</summary>
		private Result Store(DataRow oRow)
		{
			AssignmentGroup.AssignmentGroupKey = GroupKey(AssignmentGroup.AssignmentGroup);
			oRow["ApplicationType"] = UseType.ApplicationTypeKey;
			oRow["ReviewType"] = ReviewType.ReviewTypeKey;
			oRow["AssignmentGroup"] = AssignmentGroup.AssignmentGroupKey;
			oRow["ReviewerID"] = Reviewer.EmployeeID;
			oRow["AssignmentArea"] = AssignmentArea;
			UseData.Save();
			return Result.Success;
		}

		/// <summary>The key of the group of that name, 0 when there is none.</summary>
		private static int GroupKey(string sAssignmentGroup)
		{
			IUseReviewAssignmentGroup oGroup = new UseReviewAssignmentGroup { AssignmentGroup = sAssignmentGroup };
			oGroup.LoadByID();
			return oGroup.AssignmentGroupKey;
		}
	}

	/// <summary>
	/// The review assignments of an application type, a review type and a group; each filter is a key, 0 for none.
	/// </summary>
	public class UseReviewAssignmentCollection : UseCollection, IUseReviewAssignmentCollection, IBusinessCollection
	{
		public int UseType { get; set; }
		public int ReviewType { get; set; }
		public int AssignmentGroup { get; set; }

		public Result Load()
		{
			return Fill(UseData.Rows("ReviewAssignment")
				.Where(r => UseType == 0 || UseData.Key(r, "ApplicationType") == UseType)
				.Where(r => ReviewType == 0 || UseData.Key(r, "ReviewType") == ReviewType)
				.Where(r => AssignmentGroup == 0 || UseData.Key(r, "AssignmentGroup") == AssignmentGroup)
				.Select(r => new UseReviewAssignment { AssignmentKey = UseData.Key(r, "AssignmentKey") })
				.Select(a => { a.LoadByKey(); return a; }));
		}
	}
}
