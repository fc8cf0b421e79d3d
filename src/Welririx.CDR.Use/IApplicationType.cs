using System;
using System.Collections;

using Welririx.Core;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// An application type of the Use module, such as a building permit.
	/// </summary>
	public interface IApplicationType
	{
		int ApplicationTypeKey { get; set; }
		/// <summary>The code of the application type.</summary>
		string ApplicationType { get; }
		string Description { get; }
		Result LoadByKey();
	}

	/// <summary>
	/// The application types of one category.
	/// </summary>
	public interface IApplicationTypeCollection : IEnumerable
	{
		/// <summary>The key of the category, 0 for none.</summary>
		int ApplicationTypeCategory { get; set; }
		Result Load();
	}
}
