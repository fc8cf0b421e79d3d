using System;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// The object model of a Use (building permit) application, whose properties an assignment group can name.
	/// Only its application type is known here.
	/// </summary>
	public class UseApplication
	{
		public IApplicationType UseType { get; } = new ApplicationType();
	}
}
