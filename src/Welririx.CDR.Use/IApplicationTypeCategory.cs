using System;
using System.Collections;

using Welririx.Core;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// A category of application types; categories nest under their parent category.
	/// </summary>
	public interface IApplicationTypeCategory
	{
		int ApplicationTypeCategoryKey { get; }
		string CategoryName { get; }
	}

	/// <summary>
	/// The categories under one parent category.
	/// </summary>
	public interface IApplicationTypeCategoryCollection : IEnumerable
	{
		/// <summary>The key of the parent category, 0 for none.</summary>
		int ParentCategory { get; set; }
		Result Load();
	}
}
