// Stand-in for the Welririx framework: the result of a framework or business call.
using System;

namespace Welririx.Core
{
	/// <summary>
	/// The outcome of a call: a success, a success that found no data, or a failure with a code and a message.
	/// </summary>
	public class Result
	{
		public static readonly Result Success = new Result(false, 0, "");
		public static readonly Result NoDataFound = new Result(false, 100, "No data found.");

		private readonly bool m_bFailed;

		public Result(bool bFailed, int nCode, string sMessage)
		{
			m_bFailed = bFailed;
			Code = nCode;
			Message = sMessage;
		}

		/// <summary>A failed result.</summary>
		public static Result Failure(int nCode, string sMessage)
		{
			return new Result(true, nCode, sMessage);
		}

		public int Code { get; private set; }
		public string Message { get; private set; }
		public bool IsSuccess { get { return !m_bFailed; } }
		public bool HasFailed { get { return m_bFailed; } }
		public bool IsNoDataFound { get { return !m_bFailed && Code == NoDataFound.Code; } }

		/// <summary>The first result when it failed, else the second.</summary>
		public static Result operator +(Result a, Result b)
		{
			return a.HasFailed ? a : b;
		}

		public override string ToString()
		{
			return (m_bFailed ? "Failed " : "Result ") + Code + ": " + Message;
		}
	}

	/// <summary>
	/// Conversions that never throw.
	/// </summary>
	public static class Converter
	{
		/// <summary>The number in the text, or 0 when it is no number.</summary>
		public static int CastToInt(object oValue)
		{
			int nValue;
			return oValue != null && int.TryParse(oValue.ToString().Trim(), out nValue) ? nValue : 0;
		}

		/// <summary>The text of the value, "" for null.</summary>
		public static string CastToString(object oValue)
		{
			return oValue == null ? "" : oValue.ToString();
		}
	}
}
