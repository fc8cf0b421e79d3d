using System;

using Welririx.Core;

namespace Welririx.CDR
{
	/// <summary>
	/// The error codes of the CDR modules and the failed results they make.
	/// </summary>
	public static class Errors
	{
		/// <summary>The assignments of the source could not be copied.</summary>
		public const int ERR_SOURCE_ASSIGNMENT_COPY = 51001;

		public static Result NewResult(int nCode)
		{
			string sMessage = nCode == ERR_SOURCE_ASSIGNMENT_COPY ? "The source assignments could not be copied." : "Error " + nCode + ".";
			return Result.Failure(nCode, sMessage);
		}
	}
}
