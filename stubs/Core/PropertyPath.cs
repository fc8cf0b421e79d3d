// Stand-in for the Welririx framework: reads and writes the dotted property paths that columns and criteria bind.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Welririx.Utilities
{
	/// <summary>
	/// A dotted path of public properties, such as ReviewType.Code, read or written on an object.
	/// </summary>
	public static class PropertyPath
	{
		public static object GetValue(object oItem, string sPath)
		{
			foreach (string sName in sPath.Split('.'))
			{
				if (oItem == null)
				{
					return null;
				}
				oItem = Find(oItem.GetType(), sName).GetValue(oItem, null);
			}
			return oItem;
		}

		/// <summary>Sets the last property of the path to the text, converted to its type; "" is the type's empty value.</summary>
		public static void SetValue(object oItem, string sPath, string sValue)
		{
			int nDot = sPath.LastIndexOf('.');
			if (nDot > 0)
			{
				oItem = GetValue(oItem, sPath.Substring(0, nDot));
			}
			PropertyInfo oProperty = Find(oItem.GetType(), sPath.Substring(nDot + 1));
			Type oType = oProperty.PropertyType;
			oProperty.SetValue(oItem, sValue.Length == 0 && oType.IsValueType ? Activator.CreateInstance(oType) : Convert.ChangeType(sValue, oType, CultureInfo.InvariantCulture), null);
		}

		/// <summary>The text shown for a value: dates as yyyy-MM-dd, the empty date and null as "".</summary>
		public static string Format(object oValue)
		{
			if (oValue is DateTime)
			{
				DateTime tValue = (DateTime)oValue;
				return tValue == new DateTime(1, 1, 1) ? "" : tValue.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
			}
			return oValue == null ? "" : oValue.ToString();
		}

		/// <summary>The public property of the type, or of one of its interfaces.</summary>
		public static PropertyInfo Find(Type oType, string sName)
		{
			PropertyInfo oProperty = oType.GetProperty(sName)
				?? oType.GetInterfaces().Select(i => i.GetProperty(sName)).FirstOrDefault(p => p != null);
			if (oProperty == null)
			{
				throw new ArgumentException(oType.FullName + " has no property " + sName + ".");
			}
			return oProperty;
		}
	}
}

namespace Welririx.Core.Rules
{
	using Welririx.Utilities;

	/// <summary>
	/// A search criterion: the text of a box, matched against the property that the box binds.
	/// </summary>
	public class Criterion
	{
		public Criterion(string sBind, string sText)
		{
			Bind = sBind;
			Text = sText.Trim();
		}

		public string Bind { get; private set; }
		public string Text { get; private set; }

		/// <summary>The item's bound value is the text, whatever the case.</summary>
		public bool Matches(object oItem)
		{
			return string.Equals(PropertyPath.Format(PropertyPath.GetValue(oItem, Bind)), Text, StringComparison.OrdinalIgnoreCase);
		}
	}
}
