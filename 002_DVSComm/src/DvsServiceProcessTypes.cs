/*
 * Names seventeen service process kinds as int constants numbered 0 through 16 in declaration
 * order; the struct holds no instance data and serves only to scope the constants.
 */
namespace Dvs.Comm {
    public struct DvsServiceProcessTypes {

        public const int DVS_SERVICEPROC_CENTRAL = 0;
        public const int DVS_SERVICEPROC_UPNP = 1;
        public const int DVS_SERVICEPROC_POLMGR = 2;
        public const int DVS_SERVICEPROC_EM = 3;
        public const int DVS_SERVICEPROC_TMS = 4;
        public const int DVS_SERVICEPROC_RCXML = 5;
        public const int DVS_SERVICEPROC_ARCBROKER = 6;
        public const int DVS_SERVICEPROC_CUBE = 7;
        public const int DVS_SERVICEPROC_RTSP = 8;
        public const int DVS_SERVICEPROC_UNIMULTICAST = 9;
        public const int DVS_SERVICEPROC_SSDHOST = 10;
        public const int DVS_SERVICEPROC_OPC = 11;
        public const int DVS_SERVICEPROC_TIMER = 12;
        public const int DVS_SERVICEPROC_AEM = 13;
        public const int DVS_SERVICEPROC_DHSX = 14;
        public const int DVS_SERVICEPROC_MSGRNDR = 15;
        /// <summary>
        /// This is the highest value in use; a new kind would take 17 so that the existing numbers
        /// stay fixed.
        /// </summary>
        public const int DVS_SERVICEPROC_RELAY = 16;
    };
}
