using System;
using System.Collections;
using System.Data;
using System.Linq;

using Welririx.Core;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// An application type of the Use module.
	/// </summary>
	public class ApplicationType : IApplicationType
	{
		private string m_sApplicationType = "";

		public int ApplicationTypeKey { get; set; }

		string IApplicationType.ApplicationType
		{
			get { return m_sApplicationType; }
		}

		public string Description { get; private set; } = "";

		/// <summary>Loads the application type of the key; when there is none it stays as it was.</summary>
		public Result LoadByKey()
		{
			DataRow oRow = UseData.Find("ApplicationType", ApplicationTypeKey);
			if (oRow == null)
			{
				return Result.NoDataFound;
			}
			m_sApplicationType = UseData.Text(oRow, "ApplicationType");
			Description = UseData.Text(oRow, "Description");
			return Result.Success;
		}
	}

	/// <summary>
	/// The application types of a category.
	/// </summary>
	public class ApplicationTypeCollection : UseCollection, IApplicationTypeCollection
	{
		public int ApplicationTypeCategory { get; set; }

		public Result Load()
		{
			return Fill(UseData.Rows("ApplicationType")
				.Where(r => ApplicationTypeCategory == 0 || UseData.Key(r, "ApplicationTypeCategory") == ApplicationTypeCategory)
				.Select(r => new ApplicationType { ApplicationTypeKey = UseData.Key(r, "ApplicationTypeKey") })
				.Select(t => { t.LoadByKey(); return t; }));
		}
	}
}
