// Stand-in for the Welririx framework: creates components and applets by moniker.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Welririx.Core.Security;

namespace Welririx.Core
{
	/// <summary>
	/// Creates components by their moniker: the full name of their class.
	/// </summary>
	public static class ServerApplication
	{
		/// <summary>
		/// Creates the class whose full name is the moniker, or null when no loaded assembly has one.
		/// </summary>
		public static object NewComponent(string sMoniker, object oOwner, User oUser)
		{
			Type oType = FindType(sMoniker);
			return oType == null || oType.IsAbstract ? null : Activator.CreateInstance(oType);
		}

		/// <summary>
		/// The type of that full name in the loaded assemblies, then in those beside the program.
		/// </summary>
		public static Type FindType(string sName)
		{
			Type oType = Search(sName);
			if (oType == null)
			{
				foreach (string sFile in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
				{
					try { Assembly.LoadFrom(sFile); } catch (BadImageFormatException) { }
				}
				oType = Search(sName);
			}
			return oType;
		}

		private static Type Search(string sName)
		{
			return AppDomain.CurrentDomain.GetAssemblies()
				.Where(a => !a.IsDynamic)
				.Select(a => a.GetType(sName, false))
				.FirstOrDefault(t => t != null);
		}
	}
}
