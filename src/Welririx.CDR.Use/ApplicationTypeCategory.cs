/*
 * Loads the categories under a parent category from the ApplicationTypeCategory table, filling
 * each item's key and name straight from its row rather than by a second lookup by key.
 */
using System;
using System.Collections;
using System.Linq;

using Welririx.Core;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// A category of application types.
	/// </summary>
	public class ApplicationTypeCategory : IApplicationTypeCategory
	{
		public int ApplicationTypeCategoryKey { get; set; }
		public string CategoryName { get; set; }
	}

	/// <summary>
	/// The categories under a parent category.
	/// </summary>
	public class ApplicationTypeCategoryCollection : UseCollection, IApplicationTypeCategoryCollection
	{
		public int ParentCategory { get; set; }

		public Result Load()
		{
			// With ParentCategory 3, only rows whose ParentCategory column is 3 are kept, and none
			// gives NoDataFound; with 0, every row is kept.
			return Fill(UseData.Rows("ApplicationTypeCategory")
				.Where(r => ParentCategory == 0 || UseData.Key(r, "ParentCategory") == ParentCategory)
				.Select(r => new ApplicationTypeCategory { ApplicationTypeCategoryKey = UseData.Key(r, "ApplicationTypeCategoryKey"), CategoryName = UseData.Text(r, "CategoryName") }));
		}
	}
}
