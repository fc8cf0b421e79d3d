// Stand-in for the Welririx framework: the contract that its grid binding and search need from a component.
using System.Collections;
using System.Collections.Generic;

namespace Welririx.Core.Business
{
	/// <summary>A component that the grid binding adds, changes and deletes.</summary>
	public interface IBusinessObject
	{
		Result LoadByKey();
		/// <summary>Adds the object when it has no key yet, else stores its changes.</summary>
		Result Save();
		Result Delete();
	}

	/// <summary>A collection that the grid binding and the search load.</summary>
	public interface IBusinessCollection : IEnumerable
	{
		Result Load();
	}

	/// <summary>
	/// The components of an applet, by id; grids bind to them.
	/// </summary>
	public class ComponentList
	{
		private readonly Dictionary<string, object> m_Components = new Dictionary<string, object>();

		public void Add(object oComponent, string sId)
		{
			m_Components[sId] = oComponent;
		}

		public object GetByID(string sId)
		{
			object oComponent;
			return sId != null && m_Components.TryGetValue(sId, out oComponent) ? oComponent : null;
		}
	}
}
