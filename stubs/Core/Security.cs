// Stand-in for the Welririx framework: the signed-in user and the sign-in (the sign-in service is not rebuilt).
using System.Collections.Generic;
using System.Linq;

namespace Welririx.Core.Security
{
	/// <summary>
	/// A signed-in user and the rights granted to that user.
	/// </summary>
	public class User
	{
		private readonly HashSet<int> m_Rights;

		public User(string sName, IEnumerable<int> rights)
		{
			Name = sName;
			m_Rights = new HashSet<int>(rights);
		}

		public string Name { get; private set; }

		public bool HasAccess(int nRight)
		{
			return m_Rights.Contains(nRight);
		}
	}
}

namespace Welririx.Security
{
	using Welririx.Core;
	using Welririx.Core.Security;

	/// <summary>
	/// Signs a user in with the rights that the start's settings give: no sign-in service is asked.
	/// </summary>
	public static class SignOn
	{
		/// <param name="sRights">Right numbers separated by commas.</param>
		public static User SignIn(string sName, string sRights)
		{
			IEnumerable<int> rights = (sRights ?? "").Split(',').Where(s => s.Trim().Length > 0).Select(s => Converter.CastToInt(s));
			return new User(sName, rights);
		}
	}
}
