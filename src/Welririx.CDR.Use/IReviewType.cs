using System;
using System.Collections;

using Welririx.Core;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// A review that an application type goes through.
	/// </summary>
	public interface IReviewType
	{
		int ReviewTypeKey { get; set; }
		string Code { get; }
		string Description { get; }
	}

	/// <summary>
	/// The review types of one application type.
	/// </summary>
	public interface IReviewTypeCollection : IEnumerable
	{
		/// <summary>The key of the application type, 0 for none.</summary>
		int ApplicationType { get; set; }
		Result Load();
	}
}
