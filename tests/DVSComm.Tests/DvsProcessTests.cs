/*
 * Drives one DvsProcess through two start–stop cycles on loopback in a single test. It checks the
 * single-instance rule, session lookup, the client connection, and how queued messages come back
 * as typed events. Each handler feeds a BlockingCollection, so the test thread waits up to ten
 * seconds for each event through Next. The order of calls matters: sessions come from a started
 * process, and the init message is registered before the client thread starts. After StopProcess
 * the old sessions refuse messages, and a restart hands out new session objects.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Threading;
using Dvs.Comm;
using Xunit;

namespace DVSComm.Tests
{
    /// <summary>
    /// DvsProcess is one per AppDomain, so one test runs the whole life of a process, twice.
    /// </summary>
    public class DvsProcessTests
    {
        /// <summary>
        /// Upper bound for each wait in Next, so a missing event fails the test after ten seconds
        /// instead of hanging it.
        /// </summary>
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Takes the oldest event a handler added. It fails with "nothing arrived" if none comes
        /// within Wait.
        /// </summary>
        static T Next<T>(BlockingCollection<T> received)
        {
            Assert.True(received.TryTake(out var item, Wait), "nothing arrived");
            return item;
        }

        [Fact]
        public void ProcessSendsAndReceivesTypedMessagesAndStartsAgain()
        {
            var process = new DvsProcess();
            // A second instance in the same AppDomain must throw while the first exists.
            Assert.Throws<Exception>(() => new DvsProcess());
            var requests = new BlockingCollection<MessageTransmitRequestEventArgs>();
            var texts = new BlockingCollection<MessageEmAsciiEventArgs>();
            var devices = new BlockingCollection<MessageDeviceEventArgs>();
            var all = new BlockingCollection<MessageEventArgs>();
            var states = new BlockingCollection<SessionStateChangedEventArgs>();
            process.MessageTransmitRequest += (s, e) => requests.Add(e);
            process.MessageEmAscii += (s, e) => texts.Add(e);
            process.MessageSSDEvent += (s, e) => devices.Add(e);
            process.SessionStateChanged += (s, e) => states.Add(e);
            process.Message += (s, e) =>
            {
                all.Add(e);
                if (e.Message.Header.Message_Type == LSS_T_Message_Type.MSG_SSD_UP)
                    e.Result = T_ReturnCode.HANDLE_OK;
            };
            var started = 0;
            // Counts StartThreads raises. Each StartProcess is expected to raise it once, giving 1
            // after the first start and 2 after the restart.
            process.StartThreads += (s, e) => started++;

            // The restart further down uses the same arguments, so any difference afterwards comes
            // from the stop-start cycle and not from the settings.
            process.StartProcess("127.0.0.1", 4000, 7, LSS_T_Process_ID.PRC_DVS_HI, 1, LSS_T_Process_ID.PRC_DVS_CENTRAL, 7);
            Assert.Equal(1, started);
            // Starting a process that is already running must throw.
            Assert.Throws<Exception>(() => process.StartProcess());
            Assert.False(process.InitCipher("feature"));

            var central = new DVS_T_SessionID { ID = LSS_T_Process_ID.PRC_DVS_CENTRAL, Unit = 7 };
            var peer = new DVS_T_SessionID { ID = LSS_T_Process_ID.PRC_DVS_HI, Unit = 2 };
            // For the same id, GetSession returns the same object while the process runs. After a
            // restart it returns a new one.
            var session = process.GetSession(central);
            Assert.Same(session, process.GetSession(central));
            // The peer session is built with PRC_DVS_HI unit 1 as its source. That is why the text
            // message sent on it later shows Source_ID PRC_DVS_HI and Source_Unit 1.
            var other = process.GetSessionEx(peer, LSS_T_Process_ID.PRC_DVS_HI, 1);

            Assert.True(session.CreateClient(10, 10, "127.0.0.1", 4001, false));
            // Expects the server node as the loopback address's four bytes read as a 32-bit
            // integer in machine byte order.
            Assert.Equal((uint)BitConverter.ToInt32(IPAddress.Loopback.GetAddressBytes(), 0), session.GetServerNodeName());
            // CreateClient succeeded, yet the session reports offline until the client thread
            // runs.
            Assert.Equal(T_SessionState.SESSION_OFFLINE, session.GetClientConnState());
            var init = session.NewMessage(LSS_T_Message_Type.MSG_SSD_UP);
            // Registered before StartClientThread so it is in place when the thread begins.
            session.RegisterInitMessage(init);
            session.SetKeepAlivePeriod(5);
            Assert.True(session.StartClientThread());
            Assert.Equal(T_SessionState.SESSION_ONLINE, session.GetClientConnState());
            Assert.Equal(T_SessionState.SESSION_ONLINE, session.GetServerConnState());
            // The first state change is the session going online, and the event carries that same
            // session object.
            var state = Next(states);
            Assert.Equal(DVS_T_SessionState.SESSION_ONLINE, state.SessionState);
            Assert.Same(session, state.Session);

            // the init message goes out when the client thread starts; the Message handler's Result
            // marks it handled, so no typed event follows
            var first = Next(all);
            Assert.Equal(LSS_T_Message_Type.MSG_SSD_UP, first.Message.Header.Message_Type);
            Assert.Same(session, first.Session);

            // A DVS message type travels as MSG_DVS_INTERNAL with the DVS type in its payload, as
            // MessageTests shows, yet it still raises the typed MessageTransmitRequest event.
            var request = session.NewMessage(DVS_T_Message_Type.MSG_DVS_TRANSMIT_REQUEST);
            Assert.True(session.QueueMessage(request));
            Assert.Equal(DVS_T_Message_Type.MSG_DVS_TRANSMIT_REQUEST, Next(requests).TransmitRequest.MessageType);

            // Sent on the other session, so the event must name other and carry that session's
            // source id and unit.
            var text = other.NewMessage(DVS_T_Message_Type.MSG_DVS_EM_ASCII);
            Assert.True(other.QueueMessage(text));
            var textArgs = Next(texts);
            Assert.Same(other, textArgs.Session);
            Assert.Equal(DVS_T_Message_Type.MSG_DVS_EM_ASCII, textArgs.EmAscii.MessageType);
            Assert.Equal(LSS_T_Process_ID.PRC_DVS_HI, textArgs.Message.Header.Source_ID);
            Assert.Equal(1u, textArgs.Message.Header.Source_Unit);

            var device = session.NewMessage(LSS_T_Message_Type.MSG_SSD_EVENT);
            device.Data.DEVICE.Party = 3;
            device.Data.DEVICE.Status = 9;
            // Addressing the device event to the peer's id and unit makes it arrive on the other
            // session, even though it is queued on session.
            device.Header.Destination_ID = peer.ID;
            device.Header.Destination_Unit = (uint)peer.Unit;
            Assert.True(session.QueueMessage(device));
            var deviceArgs = Next(devices);
            Assert.Same(other, deviceArgs.Session);
            Assert.Equal(3, deviceArgs.Device.Party);
            Assert.Equal(9, deviceArgs.Device.Status);
            // Message numbers grow with each queued message, so the device event, queued after the
            // transmit request, carries the higher number.
            Assert.True(deviceArgs.Message.Header.Current_Message_Number > request.Header.Current_Message_Number);
            Assert.Equal(3, all.Count);

            // Stopping the client thread within 1000 ms raises an offline state change.
            Assert.True(session.StopClientThread(1000));
            Assert.Equal(DVS_T_SessionState.SESSION_OFFLINE, Next(states).SessionState);
            process.StopProcess();
            // After StopProcess the old session refuses to queue, so sessions from one run can't
            // be used in the next.
            Assert.False(session.QueueMessage(device));

            process.StartProcess("127.0.0.1", 4000, 7, LSS_T_Process_ID.PRC_DVS_HI, 1, LSS_T_Process_ID.PRC_DVS_CENTRAL, 7);
            Assert.Equal(2, started);
            var again = process.GetSession(central);
            Assert.NotSame(session, again);
            Assert.True(again.QueueMessage(again.NewMessage(DVS_T_Message_Type.MSG_DVS_TRANSMIT_REQUEST)));
            // Only waits for the request; Next fails the test if it never arrives.
            Next(requests);
            process.StopProcess();
        }
    }
}
