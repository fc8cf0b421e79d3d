// Stand-in for the Welririx framework: the search layout that a search view's tags describe.
using System.Collections.Generic;

namespace Welririx.Search.Data
{
	/// <summary>
	/// What a search view searches: the collection, the grid that shows it, and the criterion boxes with their binds.
	/// </summary>
	public class SearchLayout
	{
		public SearchLayout(string sCollection, string sGridKey)
		{
			Collection = sCollection;
			GridKey = sGridKey;
			Criteria = new Dictionary<string, string>();
		}

		/// <summary>The moniker of the collection.</summary>
		public string Collection { get; private set; }
		/// <summary>The control key of the result grid.</summary>
		public string GridKey { get; private set; }
		/// <summary>Control key of each criterion box to the property path it binds.</summary>
		public Dictionary<string, string> Criteria { get; private set; }
	}
}
