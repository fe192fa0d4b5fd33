/*
 * Static helpers for building code records, matching items against local IPv4 addresses, and
 * filtering connection strings. GetOwnAddresses collects this host's IPv4 addresses, and
 * WithAnyEqualsIpAddress takes an array of that shape to keep only items whose configured hosts
 * resolve to one of them. ConvertConnectionString is independent and keeps only a fixed set of
 * keys.
 */
namespace Dvs.Comm
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Net.NetworkInformation;


    /// <summary>
    /// DvsHelper
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// Copies the five arguments into a new DVS_T_CssCode as given; no range checks are made.
        /// </summary>
        public static DVS_T_CssCode MakeCssCode(int party, int system, int unit, int device, int deviceset)
        {
            return new DVS_T_CssCode
            {
                Party = party,
                System = system,
                Unit = unit,
                Device = device,
                Device_Set = deviceset
            };
        }

        /// <summary>
        /// For each input, evaluator yields a '|'-separated list of host names or literal
        /// addresses. evaluator2 produces the value added to the result when one of them matches.
        /// </summary>
        public static IEnumerable<TResult> WithAnyEqualsIpAddress<TInput, TResult>(
            this IEnumerable<TInput> inputCollection, 
            Func<TInput, string> evaluator, 
            Func<TInput, TResult> evaluator2,
            IPAddress[] addresses)
            where TInput : class
            where TResult : class
        {
            // A null source returns null rather than an empty list, so callers must check for
            // null.
            if (inputCollection == null)
            {
                return null;
            }

            var resultCollection = new List<TResult>();

            foreach (var input in inputCollection)
            {
                var targetAddressList = evaluator.Invoke(input).Split('|').ToList();

                foreach (var target in targetAddressList)
                {
                    var targetAddressArray = default(IPAddress[]);

                    try
                    {
                        // Any resolution failure only skips that one target; the remaining targets
                        // of the same input are still tried.
                        targetAddressArray = Dns.GetHostAddresses(target);
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    // Only IPv4 results are compared, so a target that resolves only to IPv6 never
                    // matches.
                    var targettedNetworkEnabledAddressIpV4 = targetAddressArray.Where(ip => ip.AddressFamily == AddressFamily.InterNetwork);

                    if (targettedNetworkEnabledAddressIpV4.Any(addr => addresses.Any(addr.Equals)))
                    {
                        resultCollection.Add(evaluator2(input));
                        // Stops at the first matching target, so each input contributes at most
                        // one result even if several targets match.
                        break;
                    }
                }
            }

            return resultCollection;
        }

        public static bool IsLinkLocalAddress(System.Net.IPAddress ip) {
            switch (ip.AddressFamily)
            {
                case AddressFamily.InterNetwork: {
                    byte[] bytes = ip.GetAddressBytes();
                    return 4 == bytes.Length && 169 == bytes[0] && 254 == bytes[1];
                }
                case AddressFamily.InterNetworkV6:
                    return ip.IsIPv6LinkLocal;
            }
            return false;
        }

        /// <summary>
        /// Resolves this machine's host name and returns its IPv4 addresses. Any exception during
        /// lookup yields null instead of throwing.
        /// </summary>
        public static IPAddress[] GetOwnAddresses()
        {
            try
            {
                string hostName = IPGlobalProperties.GetIPGlobalProperties().HostName;
                System.Net.IPAddress[] ownAdresse = Dns.GetHostAddresses(hostName);

                if (ownAdresse != null)
                {
                    // Drops IPv6 and 169.254.x.x addresses, leaving routable IPv4 addresses only.
                    var addresses = ownAdresse.Where(ip => ip.AddressFamily == AddressFamily.InterNetwork && !IsLinkLocalAddress(ip)).ToList();
                    // The IPv4 loopback is always appended, so a successful result has at least
                    // one entry even when the host has no other IPv4 address.
                    addresses.Add(IPAddress.Loopback);
                    return addresses.ToArray();
                }
            }
            catch (Exception)
            {
            }
            // Reached after an exception or a null lookup result.
            return null;
        }

        /// <summary>
        /// Returns the trimmed elements that start with one of five keys, joined by ';' in their
        /// original order. "Data Source=srv; Provider=X; User ID=u" becomes "Data Source=srv;User
        /// ID=u", and input with none of the keys gives "".
        /// </summary>
        public static string ConvertConnectionString(string connectionString) {
            string tmpString = String.Empty;

            // only add the first valid connection string format,
            // don't take partly in connectionstring as it has up
            // to 9 terms with = (sign, standards only use 6)
            foreach (string connElement in connectionString.Split(';').Select(e => e.Trim())) {
                // Matching is a case-insensitive prefix test with no space allowed before '=', so
                // "data source = srv" is dropped. Repeated keys are all kept.
                if (connElement.StartsWith("data source=",
                            StringComparison.CurrentCultureIgnoreCase) ||
                    connElement.StartsWith("initial catalog=",
                             StringComparison.CurrentCultureIgnoreCase) ||
                    connElement.StartsWith("persist security info=",
                             StringComparison.CurrentCultureIgnoreCase) ||
                    connElement.StartsWith("user id=",
                             StringComparison.CurrentCultureIgnoreCase) ||
                    connElement.StartsWith("password=",
                             StringComparison.CurrentCultureIgnoreCase)) {

                    // The separator goes only between kept elements, so the result never starts or
                    // ends with ';'.
                    if (tmpString.Length > 0) {
                        tmpString += ";";
                    }
                    tmpString += connElement;
                }
            }
            return tmpString;
        }


    }

}
