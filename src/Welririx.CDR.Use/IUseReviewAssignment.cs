using System;
using System.Collections;

using Welririx.Core;
using Welririx.Resources;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// The reviewer assigned to an area, for an application type, a review type and an assignment group.
	/// </summary>
	public interface IUseReviewAssignment
	{
		int AssignmentKey { get; set; }
		IApplicationType UseType { get; }
		IReviewType ReviewType { get; }
		IUseReviewAssignmentGroup AssignmentGroup { get; }
		Employee Reviewer { get; set; }
		string AssignmentArea { get; set; }

		Result LoadByKey();
		Result Clear();
		Result AddReviewAssignment();
		Result UpdateReviewAssignment();
		Result DeleteReviewAssignment();
		/// <summary>Another assignment of the review type and group, than the one of that key, already has the area.</summary>
		Result CheckAssignmentArea(int nReviewTypeKey, int nAssignmentKey, string sAssignmentGroup, string sAssignmentArea, ref bool bExists);
		/// <summary>An assignment uses the group of that key.</summary>
		Result CheckAssignmentGroupInUsed(int nAssignmentGroupKey, ref bool bInUsed);
		Result DeleteAssignmentByKey(ArrayList alKeys);
		Result ReassignReviewer(ArrayList alKeys, string sReviewer);
		Result ReassignArea(ArrayList alKeys, string sAssignmentArea);
	}

	/// <summary>
	/// The review assignments that match the filters; each filter is a key, 0 for none.
	/// </summary>
	public interface IUseReviewAssignmentCollection : IEnumerable
	{
		/// <summary>The application type key.</summary>
		int UseType { get; set; }
		/// <summary>The review type key.</summary>
		int ReviewType { get; set; }
		/// <summary>The assignment group key.</summary>
		int AssignmentGroup { get; set; }
		int Count { get; }
		Result Load();
		Result Clear();
	}
}
