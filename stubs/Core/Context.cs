// Stand-in for the Welririx framework: the context of an applet's request.
using System.Collections;
using System.Collections.Specialized;

namespace Welririx.Core
{
	/// <summary>
	/// What an applet knows of the browser: its instance, the control that raised the event,
	/// the values of the controls of its open views, and the user's session.
	/// </summary>
	public class Context
	{
		public Context(string sInstanceId, Hashtable oSession)
		{
			InstanceId = sInstanceId;
			Session = oSession;
			ControlValues = new OrderedDictionary();
		}

		public string InstanceId { get; private set; }
		public string SourceID { get; set; }
		/// <summary>The main view of the applet.</summary>
		public object Page { get; set; }
		/// <summary>Control id to value: text, GridState or TreeSelectionState.</summary>
		public OrderedDictionary ControlValues { get; private set; }
		/// <summary>Shared by all applets of the user.</summary>
		public Hashtable Session { get; private set; }
	}
}
