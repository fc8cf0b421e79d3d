using System;
using System.Collections;
using System.Data;
using System.Linq;

using Welririx.Core;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// A review type of an application type.
	/// </summary>
	public class ReviewType : IReviewType
	{
		public int ReviewTypeKey { get; set; }
		public string Code { get; private set; } = "";
		public string Description { get; private set; } = "";

		/// <summary>Loads the review type of the key; when there is none it stays as it was.</summary>
		public Result LoadByKey()
		{
			DataRow oRow = UseData.Find("ReviewType", ReviewTypeKey);
			if (oRow == null)
			{
				return Result.NoDataFound;
			}
			Code = UseData.Text(oRow, "Code");
			Description = UseData.Text(oRow, "Description");
			return Result.Success;
		}
	}

	/// <summary>
	/// The review types of an application type.
	/// </summary>
	public class ReviewTypeCollection : UseCollection, IReviewTypeCollection
	{
		public int ApplicationType { get; set; }

		public Result Load()
		{
			return Fill(UseData.Rows("ReviewType")
				.Where(r => ApplicationType == 0 || UseData.Key(r, "ApplicationType") == ApplicationType)
				.Select(r => new ReviewType { ReviewTypeKey = UseData.Key(r, "ReviewTypeKey") })
				.Select(t => { t.LoadByKey(); return t; }));
		}
	}
}
