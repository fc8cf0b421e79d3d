using System;
using System.Collections;

using Welririx.Core;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// A group of review assignments, current between its effective and expiry dates.
	/// </summary>
	public interface IUseReviewAssignmentGroup
	{
		int AssignmentGroupKey { get; set; }
		/// <summary>The name of the group.</summary>
		string AssignmentGroup { get; set; }
		/// <summary>new DateTime(1,1,1) when none.</summary>
		DateTime EffectiveDate { get; }
		/// <summary>new DateTime(1,1,1) when none.</summary>
		DateTime ExpireDate { get; }

		/// <summary>Loads the group by its name.</summary>
		Result Load();
		/// <summary>Loads the group by its name.</summary>
		Result LoadByID();
		Result LoadByKey();
		Result Clear();
		Result CheckAssignmentGroupExist(string sAssignmentGroup, ref bool bExists);
	}

	/// <summary>
	/// All review assignment groups.
	/// </summary>
	public interface IUseReviewAssignmentGroupCollection : IEnumerable
	{
		Result Load();
		Result LoadAssignmentGroupCollection();
	}
}
