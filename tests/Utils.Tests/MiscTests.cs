/*
 * Covers the remaining helpers: the Secu encoding and RC4 functions with Domains text, log4net
 * extension methods, the logging advice and interception behavior, folder constants derived from a
 * root, host name resolution, and message-queue WCF settings. Capture swaps out the global log4net
 * root appenders, so it affects the whole process and only events logged after it are seen.
 * FoldersFollowTheirRoots writes the static Constants folders that other tests also read.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using At.Soldera.Sms2.Shared.Utils;
using At.Soldera.Sms2.Shared.Utils.Configuration;
using At.Soldera.Sms2.Shared.Utils.Diagnostics;
using At.Soldera.Sms2.Shared.Utils.Ldap;
using At.Soldera.Sms2.Shared.Utils.Logging;
using At.Soldera.Sms2.Shared.Utils.Network;
using At.Soldera.Sms2.Shared.Utils.Security;
using At.Soldera.Sms2.Shared.Utils.Unity.Interceptors;
using At.Soldera.Sms2.Shared.Utils.WCF;
using log4net;
using log4net.Appender;
using log4net.Core;
using Microsoft.Practices.Unity.InterceptionExtension;
using RabbitMQ.ServiceModel;
using Xunit;

namespace Utils.Tests
{
    /// <summary>
    /// Serves as both the invocation and its return. It describes Counter.Add called with 3 and
    /// "x", so the logged text can be checked exactly.
    /// </summary>
    class Invocation : IMethodInvocation, IMethodReturn
    {
        public MethodBase MethodBase => typeof(Counter).GetMethod("Add");
        public IList Inputs { get; } = new object[] { 3, "x" };
        public Exception Exception { get; set; }
        public object ReturnValue { get; set; }
    }

    public class MiscTests
    {
        /// <summary>
        /// Clears the root's appenders, collects events in memory and sets the root level to All so
        /// every level reaches the appender.
        /// </summary>
        static MemoryAppender Capture()
        {
            var appender = new MemoryAppender();
            var hierarchy = (log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository();
            hierarchy.Root.RemoveAllAppenders();
            hierarchy.Root.AddAppender(appender);
            hierarchy.Root.Level = Level.All;
            hierarchy.Configured = true;
            return appender;
        }

        [Fact]
        public void SecuEncodesAndReencrypts()
        {
            var encoded = Secu.Encode("p@ss");
            Assert.NotEqual("p@ss", encoded);
            // Encoding the same text twice gives different results, and both decode back. Text
            // that was never encoded decodes to itself.
            Assert.NotEqual(encoded, Secu.Encode("p@ss"));
            Assert.Equal("p@ss", Secu.Decode(encoded));
            Assert.Equal("plain", Secu.Decode("plain"));
            // The RC4 form produced by ReencryptRc4 decrypts to the original. Input too short to
            // decrypt gives null.
            Assert.Equal("p@ss", Secu.DecryptRc4(Secu.ReencryptRc4(encoded)));
            Assert.Null(Secu.DecryptRc4("3short"));
            Assert.Equal("data", Secu.DecryptRc4("key", Secu.EncryptRc4("key", "data")));

            var domains = new Domains { Items = new System.Collections.Generic.List<Domain> { new Domain { Index = 2, Name = "corp", Login = "admin" } } };
            var text = Domains.ToString(domains);
            // The login does not appear in the text form, yet FromString restores it. Lookup is by
            // the Index value 2.
            Assert.DoesNotContain("admin", text);
            var back = Domains.FromString(text);
            Assert.Equal("corp", back[2].Name);
            Assert.Equal("admin", back[2].Login);
            // Malformed text yields no items.
            Assert.Empty(Domains.FromString("<broken").Items ?? new System.Collections.Generic.List<Domain>());
        }

        [Fact]
        public void LoggingHelpersWriteAtTheirLevels()
        {
            var appender = Capture();
            var log = LogManager.GetLogger("levels");
            log.Trace("t");
            log.TraceFormatFast("t{0}", 2);
            log.DebugFast("d", new Exception("e"));
            log.InfoFormatFast("i{0}", 1);
            log.WarnFast("w");
            log.ErrorFast("x", new Exception());
            log.NoticeFormat("n{0}", 1);
            ProcessStateLogging.Start(null);
            ProcessStateLogging.Ready();
            using (Profiler.Create("work")) { }
            new LoggingThrowsAdvice(log).AfterThrowing(new InvalidOperationException("boom"));
            var invocation = new Invocation();
            // The behavior logs INVOKE with the method name and inputs before calling next, and
            // RETURN with the return value's type name afterwards. It hands back what next
            // returned.
            var result = new LoggingInterceptionBehavior().Invoke(invocation, () => (input, next) => { invocation.ReturnValue = 4; return invocation; });
            Assert.Same(invocation, result);

            var events = appender.GetEvents();
            // The fast format method logs the already formatted string as its message object.
            Assert.Contains(events, e => e.Level == Level.Trace && (string)e.MessageObject == "t2");
            Assert.Contains(events, e => e.Level == Level.Notice && e.RenderedMessage == "n1");
            Assert.Contains(events, e => e.Level == Level.Notice && e.RenderedMessage.Contains("is ready"));
            Assert.Contains(events, e => e.RenderedMessage.StartsWith("work : "));
            Assert.Contains(events, e => e.RenderedMessage.Contains("boom"));
            Assert.Contains(events, e => e.RenderedMessage == "INVOKE Method Add(3, x)");
            Assert.Contains(events, e => e.RenderedMessage == "RETURN Method Add(3, x) returned Int32");

            ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).Root.Level = Level.Warn;
            // With the root at Warn, the fast Info and Trace calls produce no events.
            appender.Clear();
            log.InfoFast("hidden");
            log.TraceFast("hidden");
            Assert.Empty(appender.GetEvents());
        }

        [Fact]
        public void FoldersFollowTheirRoots()
        {
            var root = Path.Combine(Path.GetTempPath(), "avasys");
            // Application and Deployment hang under AvasysFolder, while Data and the logging
            // configuration hang under SupportFolder.
            Constants.AvasysFolder = root;
            Constants.SupportFolder = Path.Combine(root, "Support");
            Assert.Equal(Path.Combine(root, "Application"), Constants.ApplicationFolder);
            Assert.Equal(Path.Combine(root, "Deployment"), Constants.DeploymentFolder);
            Assert.Equal(Path.Combine(root, "Support", "Data"), Constants.DataFolder);
            Assert.Equal(Path.Combine(root, "Support", "Configuration", "Logging"), Constants.LoggingConfigFolder);
            // A relative root is not accepted, and the getter returns the default folder instead.
            Constants.AvasysFolder = "relative";
            Assert.Equal(Constants.DefaultAvasysFolder, Constants.AvasysFolder);
        }

        [Fact]
        public void ResolverAndMessageQueueSettings()
        {
            // An empty host resolves to loopback. Surrounding spaces around an IP literal are
            // trimmed.
            Assert.Equal(IPAddress.Loopback, "".HostNameToIpV4());
            Assert.Equal(IPAddress.Parse("10.1.2.3"), " 10.1.2.3 ".HostNameToIpV4());
            Assert.Equal(IPAddress.Loopback, "localhost".HostNameToIpV4());

            var peer = new MessageQueuePeerElement { UseWCFBinding = true, Role = "SERVER",
                HostName = new MessageQueueHostnameElement { Name = "peer1" },
                Broker = new MessageQueueBrokerElement { Port = 5673, UserName = "sms", VirtualHost = "/sms", MaxMessageSize = 1024,
                    HostName = new MessageQueueHostnameElement { Name = "broker1" } } };
            var wcf = new WcfElement { UseMessageQueue = true, MessageQueuePeer = peer };
            Assert.True(WcfHelper.UseMessageQueueBinding(wcf));
            // Without UseMessageQueue set, no message-queue binding is used, even when a peer is
            // configured.
            Assert.False(WcfHelper.UseMessageQueueBinding(new WcfElement { MessageQueuePeer = peer }));
            // The queue name is role and host name joined by an underscore. The binding info reads
            // user@host:port/virtualhost.
            Assert.Equal("SERVER_peer1", WcfHelper.GetMessageQueueName(peer));
            Assert.EndsWith("/SERVER_peer1", WcfHelper.GetMessageQueueUri(peer).ToString());
            Assert.Equal("sms@broker1:5673/sms", WcfHelper.InfoMessageQueueBinding(peer));
            var binding = Assert.IsType<RabbitMQBinding>(WcfHelper.GetMessageQueueBinding(peer));
            // The transport accepts int.MaxValue bytes, whatever MaxMessageSize the peer element
            // carries, and the send timeout is one day.
            Assert.Equal(int.MaxValue, binding.Transport.MaxReceivedMessageSize);
            Assert.Equal(TimeSpan.FromDays(1), binding.SendTimeout);
            Assert.Equal(binding.Scheme, WcfHelper.GetMessageQueueUri(peer).Scheme);
            // A host name element with no name resolves to the machine name.
            Assert.Equal(Environment.MachineName, new MessageQueueHostnameElement().ResultingHostname);
        }
    }
}
