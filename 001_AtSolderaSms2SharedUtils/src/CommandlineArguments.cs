/*
 * Turns command-line tokens into a name/value dictionary, or prints a usage line and returns null
 * when help is asked for. The overload without parameters splits the raw process command line on
 * spaces, strips surrounding quotes and passes the tokens to the other overload.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace At.Soldera.Sms2.Shared.Utils
{
	public class CommandlineArguments
	{
		public static IDictionary<string, string> GetPropertiesForCommandlineArguments(string[] args, string customUsage = null)
		{
			var newArgs = new Dictionary<string, string>();
			// A "-?" or "/?" token anywhere wins over every other argument, so callers must handle
			// a null result.
			if (args.Any(x => x.Equals("-?") || x.Equals("/?")))
			{
				var processName = Process.GetCurrentProcess().ProcessName;
				Console.WriteLine("Usage: {0} {1}", processName, string.IsNullOrWhiteSpace(customUsage) ? "[-configuration=configName | -c=configName]" : customUsage);
				return null;
			}
			// Tokens that don't split into exactly two parts are dropped, e.g. "-x" or "a=b=c".
			foreach (var arg in args.Select(x => x.Split('='))
				.Where(x => x.Length == 2))
			{
				switch (arg[0])
				{
					case "-c":
					case "-configuration":
						// Both -c and -configuration map to the key configuration; giving both,
						// or one twice, keeps the last value.
						newArgs["configuration"] = arg[1];
						break;
					default:
						newArgs[arg[0]] = arg[1];
						break;
				}
			}
			return newArgs;
		}
		public static IDictionary<string, string> GetPropertiesForCommandlineArguments()
		{
			// A quoted value containing spaces becomes several tokens, and only a token that both
			// starts and ends with a quote loses its quotes.
			var args = Environment.CommandLine.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries)
				.Select(arg =>
				{
					if (arg.StartsWith("\"") && arg.EndsWith("\""))
					{
						return arg.Substring(1, arg.Length - 2);
					}
					return arg;
				})
				.ToArray();
			return GetPropertiesForCommandlineArguments(args);
		}
	}
}
