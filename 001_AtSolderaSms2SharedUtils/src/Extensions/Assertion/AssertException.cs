using System;
using System.CodeDom.Compiler;
using At.Soldera.Sms2.Shared.Utils.Extensions.Sys;

namespace At.Soldera.Sms2.Shared.Utils.Extensions.Assertion
{
	/// Reports an improper use (just like wrong arguments or illegal state)
	public class AssertException : ArgumentException
	{
		public AssertException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		public AssertException(string message)
			: base(message)
		{
		}
	}
}
