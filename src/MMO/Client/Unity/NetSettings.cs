/*
 * Holds connection settings. The channel values are static and shared by every instance, while the
 * application, server and world names are set on each instance.
 */
using System;

namespace MMO.Client.Unity
{
	[Serializable]
	public class NetSettings
	{
        public static byte ChannelCount
        {
            get;
            set;
        }

        public static byte DiagnosticsChannel
        {
            get;
            set;
        }

        public static byte OperationChannel
        {
            get;
            set;
        }

        /// <summary>
        /// Peer reads ChannelCount (3) when it is created. Both channel ids start at 0, so
        /// diagnostics and operations share channel 0 unless someone changes them.
        /// </summary>
        static NetSettings()
        {
            ChannelCount = 3;
            DiagnosticsChannel = 0;
            OperationChannel = 0;
        }

        public NetSettings()
        {

        }

		public string ApplicationName { get; set; }

        public string ServerAddress { get; set; }

        public string WorldName
        {
            get;
            set;
        }
	}
}
