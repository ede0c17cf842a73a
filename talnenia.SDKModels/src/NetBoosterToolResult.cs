/*
 * Reads NetBooster's analysis into a snapshot of TCP/IP and DNS settings. For a JSON object,
 * Deserialize reads the optimal flag, builds three TCPParameters from the current, original and
 * default TCP objects, and copies the three DNS strings. It calls the base reading first.
 * TCPParameters reads fourteen integer settings from one JSON object and leaves them all 0 for any
 * other input. A missing TCP block therefore still yields an object, not null.
 */
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    /// <summary>
    /// NetBooster's TCP/IP and DNS state: the current, original and default TCP settings, and the
    /// DNS servers.
    /// </summary>
    public class NetBoosterToolResult : ToolResultModelBase
    {
        public bool OptimalTCPConfiguration { get; private set; }
        public TCPParameters CurrentTCP { get; private set; }
        public TCPParameters OriginalTCP { get; private set; }
        public TCPParameters DefaultTCP { get; private set; }
        public string CurrentDNSServer { get; private set; }
        public string OriginalDNSServer { get; private set; }

        /// <summary>
        /// Null when no faster DNS server was found.
        /// </summary>
        public string FasterDNSServerFound { get; private set; }

        public NetBoosterToolResult(object RawResult) : base(RawResult) { }

        public override void Deserialize()
        {
            base.Deserialize();

            if (RawData is JObject)
            {
                // The flag is cast only when the field is a JValue, so a missing field leaves it
                // false rather than failing the bool cast.
                if (RawData.optimal_tcp_configuration is JValue)
                    OptimalTCPConfiguration = (bool)RawData.optimal_tcp_configuration;
                CurrentTCP = new TCPParameters(RawData.current_tcp);
                OriginalTCP = new TCPParameters(RawData.original_tcp);
                DefaultTCP = new TCPParameters(RawData.default_tcp);
                // The DNS fields are assigned straight from the dynamic values, so a missing field
                // leaves its string null.
                CurrentDNSServer = RawData.current_dns_server;
                OriginalDNSServer = RawData.original_dns_server;
                FasterDNSServerFound = RawData.faster_dns_server_found;
            }
        }
    }

    /// <summary>
    /// One set of TCP settings. The state fields are indexes of the setting's value names (0 when
    /// absent).
    /// </summary>
    public class TCPParameters
    {
        public int MTU_Value { get; private set; }
        public int InitialRTO { get; private set; }
        public int MaxSYNRetransmissions { get; private set; }
        public int ADD_ON_CONGESTION_PRV { get; private set; }
        public int CHIMMEY_OFFLOAD_STATE { get; private set; }
        public int DIRECT_DCA { get; private set; }
        public int ECN_CAPABILITY { get; private set; }
        public int NET_DMA_STATE { get; private set; }
        public int NaglesAlgorithmState { get; private set; }
        public int Non_Sack_RTT_Resiliency { get; private set; }
        public int RCV_SEGMENT_COAL_STATE { get; private set; }
        public int RCV_SIDE_SCALING_STATE { get; private set; }
        public int RCV_WIN_AUTO_TUN { get; private set; }
        public int RFC_1323_TIMESTAMPS { get; private set; }

        /// <summary>
        /// tcp is dynamic so the sub-object can be passed straight from RawData. A null or
        /// non-object value leaves every setting at 0.
        /// </summary>
        public TCPParameters(dynamic tcp)
        {
            if (tcp is JObject)
            {
                // Each setting goes through int? and ?? 0, so a missing or null field reads as 0.
                // For example, { "mtu_value": 1500 } gives MTU_Value 1500 and 0 for the other
                // thirteen settings.
                MTU_Value = (int?)tcp.mtu_value ?? 0;
                InitialRTO = (int?)tcp.initial_rto ?? 0;
                MaxSYNRetransmissions = (int?)tcp.max_syn_retransmissions ?? 0;
                ADD_ON_CONGESTION_PRV = (int?)tcp.add_on_congestion_prv ?? 0;
                // This property is filled from the chimney_offload_state field.
                CHIMMEY_OFFLOAD_STATE = (int?)tcp.chimney_offload_state ?? 0;
                DIRECT_DCA = (int?)tcp.direct_dca ?? 0;
                ECN_CAPABILITY = (int?)tcp.ecn_capability ?? 0;
                NET_DMA_STATE = (int?)tcp.net_dma_state ?? 0;
                NaglesAlgorithmState = (int?)tcp.nagles_algorithm_state ?? 0;
                Non_Sack_RTT_Resiliency = (int?)tcp.non_sack_rtt_resiliency ?? 0;
                RCV_SEGMENT_COAL_STATE = (int?)tcp.rcv_segment_coal_state ?? 0;
                RCV_SIDE_SCALING_STATE = (int?)tcp.rcv_side_scaling_state ?? 0;
                RCV_WIN_AUTO_TUN = (int?)tcp.rcv_win_auto_tun ?? 0;
                RFC_1323_TIMESTAMPS = (int?)tcp.rfc_1323_timestamps ?? 0;
            }
        }
    }

    /// <summary>
    /// Passes the raw options straight to ToolOptionsBase and adds no members of its own.
    /// </summary>
    public class NetBoosterOptions : ToolOptionsBase
    {
        public NetBoosterOptions(object options) : base(options) { }
    }
}
