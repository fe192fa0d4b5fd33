using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using log4net;

namespace At.Soldera.Sms2.Shared.Utils.Network
{
    public static class Resolver
    {
        static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static IPAddress HostNameToIpV4(this string hostName)
        {
            var ip = IPAddress.Parse("127.0.0.1");
            IPAddress parsedIp;

            // no ip found or nothing given, return localhost
            if (string.IsNullOrWhiteSpace(hostName))
                return ip;

            // Any address literal TryParse accepts, IPv6 included, is returned directly without a
            // DNS lookup.
            if (IPAddress.TryParse(hostName.Trim(), out parsedIp))
                return parsedIp;

            // resolve hostname as dns
            try
            {
                // Only IPv4 results are kept and the first one wins; lookup failures are logged as
                // warnings and, like an empty result, leave the loopback default.
                var hostIps = Dns.GetHostAddresses(hostName)
                                 .Where(x => x.AddressFamily == AddressFamily.InterNetwork)
                                 .ToList();

                if (hostIps.Any())
                    ip = hostIps.FirstOrDefault();
            }
            catch (Exception ex)
            {
                Logger.Warn(ex);
            }

            return ip;
        }
    }
}
