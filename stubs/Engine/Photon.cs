// Stand-in for the Photon client library (ExitGames.Client.Photon): a small working replacement.
// PhotonPeer talks TCP to "host:port" (whatever protocol is asked for) with length-prefixed
// frames (PhotonFrame, shared with the server stand-in) and, as Photon does, hands status
// changes, operation responses and events to its listener only from Service(), on the caller's
// thread. The codec keeps the exact type of every value it carries.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol
    {
        Udp,
        Tcp,
    }

    // Only the level this replacement reports.
    public enum DebugLevel
    {
        ERROR,
    }

    /// <summary>
    /// These members take the default values from 0 upward in this stub, whereas Photon gives them
    /// fixed codes (Connect is 1024, Disconnect 1025), so only the names match the library, not the
    /// numbers.
    /// </summary>
    public enum StatusCode
    {
        Connect,
        Disconnect,
        ExceptionOnConnect,
        SecurityExceptionOnConnect,
        TimeoutDisconnect,
        DisconnectByServer,
        DisconnectByServerLogic,
        DisconnectByServerUserLimit,
        DisconnectByServerReasonUnknown,
    }

    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters;

        public override string ToString()
        {
            return "OperationResponse " + OperationCode + ": ReturnCode " + ReturnCode + " (" + DebugMessage + ") " + PhotonFrame.Describe(Parameters);
        }
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters;

        public override string ToString()
        {
            return "Event " + Code + " " + PhotonFrame.Describe(Parameters);
        }
    }

    public delegate byte[] SerializeMethod(object customObject);

    public delegate object DeserializeMethod(byte[] serializedCustomObject);

    /// <summary>
    /// One message on the wire: a 4-byte little-endian length, then the kind and its fields.
    /// Write/Read are safe for one reader and any writers per stream (writes are whole frames
    /// under a lock on the stream). Unsupported value types throw NotSupportedException in Write.
    /// </summary>
    public class PhotonFrame
    {
        public enum FrameKind : byte
        {
            Connect,  // client -> server: AppName, ClientTime
            Accepted, // server -> client: ClientTime (echoed), ServerTime
            Request,  // client -> server: Code, Parameters
            Response, // server -> client: Code, ReturnCode, DebugMessage, Parameters
            Event,    // server -> client: Code, Parameters
            Ping,     // client -> server: ClientTime
            Pong,     // server -> client: ClientTime (echoed), ServerTime
        }

        public FrameKind Kind;
        public string AppName;
        public byte Code;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters;
        public int ClientTime;
        public int ServerTime;

        // Value tags; a tag's index in s_tagTypes is its type (Array and Custom carry more).
        private enum Tag : byte { Null, Bool, Byte, Short, Int, Long, Float, Double, String, Hashtable, Dictionary, Object, Array, Custom }

        private static readonly Type[] s_tagTypes =
        {
            null, typeof(bool), typeof(byte), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double),
            typeof(string), typeof(Hashtable), typeof(Dictionary<byte, object>), typeof(object),
        };

        private class CustomType
        {
            public Type m_type;
            public byte m_code;
            public SerializeMethod m_serialize;
            public DeserializeMethod m_deserialize;
        }

        private static readonly Dictionary<Type, CustomType> s_customByType = new Dictionary<Type, CustomType>();
        private static readonly Dictionary<byte, CustomType> s_customByCode = new Dictionary<byte, CustomType>();

        internal static bool Register(Type type, byte code, SerializeMethod serialize, DeserializeMethod deserialize)
        {
            lock (s_customByType)
            {
                if (s_customByType.ContainsKey(type) || s_customByCode.ContainsKey(code))
                {
                    return false;
                }
                CustomType custom = new CustomType { m_type = type, m_code = code, m_serialize = serialize, m_deserialize = deserialize };
                s_customByType[type] = custom;
                s_customByCode[code] = custom;
                return true;
            }
        }

        public void Write(Stream stream)
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter w = new BinaryWriter(body);
            w.Write(0);
            w.Write((byte)Kind);
            switch (Kind)
            {
                case FrameKind.Connect:
                    WriteValue(w, AppName);
                    w.Write(ClientTime);
                    break;
                case FrameKind.Request:
                case FrameKind.Event:
                    w.Write(Code);
                    WriteValue(w, Parameters);
                    break;
                case FrameKind.Response:
                    w.Write(Code);
                    w.Write(ReturnCode);
                    WriteValue(w, DebugMessage);
                    WriteValue(w, Parameters);
                    break;
                case FrameKind.Ping:
                    w.Write(ClientTime);
                    break;
                case FrameKind.Accepted:
                case FrameKind.Pong:
                    w.Write(ClientTime);
                    w.Write(ServerTime);
                    break;
            }
            w.Flush();
            byte[] buffer = body.GetBuffer();
            BinaryPrimitives.WriteInt32LittleEndian(buffer, (int)body.Length - 4);
            lock (stream)
            {
                stream.Write(buffer, 0, (int)body.Length);
                stream.Flush();
            }
        }

        /// <summary>
        /// Blocks for the next frame; null at the end of the stream.
        /// </summary>
        public static PhotonFrame Read(Stream stream)
        {
            byte[] head = new byte[4];
            if (stream.ReadAtLeast(head, 4, false) < 4)
            {
                return null;
            }
            byte[] body = new byte[BinaryPrimitives.ReadInt32LittleEndian(head)];
            if (stream.ReadAtLeast(body, body.Length, false) < body.Length)
            {
                return null;
            }
            BinaryReader r = new BinaryReader(new MemoryStream(body));
            PhotonFrame frame = new PhotonFrame { Kind = (FrameKind)r.ReadByte() };
            switch (frame.Kind)
            {
                case FrameKind.Connect:
                    frame.AppName = (string)ReadValue(r);
                    frame.ClientTime = r.ReadInt32();
                    break;
                case FrameKind.Request:
                case FrameKind.Event:
                    frame.Code = r.ReadByte();
                    frame.Parameters = (Dictionary<byte, object>)ReadValue(r);
                    break;
                case FrameKind.Response:
                    frame.Code = r.ReadByte();
                    frame.ReturnCode = r.ReadInt16();
                    frame.DebugMessage = (string)ReadValue(r);
                    frame.Parameters = (Dictionary<byte, object>)ReadValue(r);
                    break;
                case FrameKind.Ping:
                    frame.ClientTime = r.ReadInt32();
                    break;
                case FrameKind.Accepted:
                case FrameKind.Pong:
                    frame.ClientTime = r.ReadInt32();
                    frame.ServerTime = r.ReadInt32();
                    break;
            }
            return frame;
        }

        internal static string Describe(Dictionary<byte, object> parameters)
        {
            return parameters == null ? "{}" : "{" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
        }

        // Writes the tag of type t (enums as their underlying type); throws for a type not carried.
        private static void WriteType(BinaryWriter w, Type t)
        {
            if (t.IsEnum)
            {
                t = Enum.GetUnderlyingType(t);
            }
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                w.Write((byte)Tag.Array);
                WriteType(w, t.GetElementType());
                return;
            }
            int index = Array.IndexOf(s_tagTypes, t);
            if (index > 0)
            {
                w.Write((byte)index);
                return;
            }
            w.Write((byte)Tag.Custom);
            w.Write(FindCustom(t).m_code);
        }

        private static CustomType FindCustom(Type t)
        {
            lock (s_customByType)
            {
                CustomType custom;
                if (!s_customByType.TryGetValue(t, out custom))
                {
                    throw new NotSupportedException("PhotonFrame can't carry values of type " + t);
                }
                return custom;
            }
        }

        private static Type ReadType(BinaryReader r)
        {
            Tag tag = (Tag)r.ReadByte();
            switch (tag)
            {
                case Tag.Array:
                    return ReadType(r).MakeArrayType();
                case Tag.Custom:
                    lock (s_customByType)
                    {
                        return s_customByCode[r.ReadByte()].m_type;
                    }
            }
            return s_tagTypes[(int)tag];
        }

        private static void WriteValue(BinaryWriter w, object value)
        {
            if (value == null)
            {
                w.Write((byte)Tag.Null);
                return;
            }
            if (value is Enum)
            {
                value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            }
            WriteType(w, value.GetType());
            switch (value)
            {
                case bool b: w.Write(b); break;
                case byte b: w.Write(b); break;
                case short s: w.Write(s); break;
                case int i: w.Write(i); break;
                case long l: w.Write(l); break;
                case float f: w.Write(f); break;
                case double d: w.Write(d); break;
                case string s: w.Write(s); break;
                case Hashtable table:
                    w.Write(table.Count);
                    foreach (DictionaryEntry entry in table)
                    {
                        WriteValue(w, entry.Key);
                        WriteValue(w, entry.Value);
                    }
                    break;
                case Dictionary<byte, object> dict:
                    w.Write(dict.Count);
                    foreach (KeyValuePair<byte, object> entry in dict)
                    {
                        w.Write(entry.Key);
                        WriteValue(w, entry.Value);
                    }
                    break;
                case Array array:
                    w.Write(array.Length);
                    foreach (object item in array)
                    {
                        WriteValue(w, item);
                    }
                    break;
                default:
                    if (value.GetType() == typeof(object))
                    {
                        throw new NotSupportedException("PhotonFrame can't carry a bare object");
                    }
                    byte[] data = FindCustom(value.GetType()).m_serialize(value);
                    w.Write(data.Length);
                    w.Write(data);
                    break;
            }
        }

        private static object ReadValue(BinaryReader r)
        {
            Type t = ReadType(r);
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Empty: return null;
                case TypeCode.Boolean: return r.ReadBoolean();
                case TypeCode.Byte: return r.ReadByte();
                case TypeCode.Int16: return r.ReadInt16();
                case TypeCode.Int32: return r.ReadInt32();
                case TypeCode.Int64: return r.ReadInt64();
                case TypeCode.Single: return r.ReadSingle();
                case TypeCode.Double: return r.ReadDouble();
                case TypeCode.String: return r.ReadString();
            }
            int count = r.ReadInt32();
            if (t == typeof(Hashtable))
            {
                Hashtable table = new Hashtable(count);
                for (int i = 0; i < count; ++i)
                {
                    object key = ReadValue(r);
                    table[key] = ReadValue(r);
                }
                return table;
            }
            if (t == typeof(Dictionary<byte, object>))
            {
                Dictionary<byte, object> dict = new Dictionary<byte, object>(count);
                for (int i = 0; i < count; ++i)
                {
                    byte key = r.ReadByte();
                    dict[key] = ReadValue(r);
                }
                return dict;
            }
            if (t.IsArray)
            {
                Array array = Array.CreateInstance(t.GetElementType(), count);
                for (int i = 0; i < count; ++i)
                {
                    array.SetValue(ReadValue(r), i);
                }
                return array;
            }
            return FindCustom(t).m_deserialize(r.ReadBytes(count));
        }
    }

    /// <summary>
    /// A connection to one server application. Connect starts a background thread that connects,
    /// sends the Connect frame and queues what arrives; Service pings once a second, checks the
    /// timeout and delivers the queue to the listener.
    /// </summary>
    public class PhotonPeer
    {
        private const int PingInterval = 1000;

        private readonly IPhotonPeerListener m_listener;
        private readonly Stopwatch m_clock = Stopwatch.StartNew();
        // Frames, statuses and debug messages (strings) to deliver; its lock guards every field
        // below that the connection thread touches.
        private readonly Queue<object> m_incoming = new Queue<object>();
        private TcpClient m_client;
        private NetworkStream m_stream;
        private bool m_bConnected;
        private long m_lastReceived;
        private long m_waitingSince = -1;
        private long m_lastPing;
        private int m_serverTime;
        private long m_serverTimeAt;

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            m_listener = listener;
        }

        // Kept for the caller; the one TCP stream carries every channel.
        public byte ChannelCount { get; set; }

        /// <summary>
        /// Milliseconds a connect or ping may stay unanswered before TimeoutDisconnect.
        /// </summary>
        public int DisconnectTimeout { get; set; } = 10000;

        public int RoundTripTime { get; private set; }

        public int ServerTimeInMilliSeconds
        {
            get { return unchecked(m_serverTime + (int)(Now - m_serverTimeAt)); }
        }

        private long Now
        {
            get { return m_clock.ElapsedMilliseconds; }
        }

        public static bool RegisterType(Type customType, byte code, SerializeMethod serializeMethod, DeserializeMethod deserializeMethod)
        {
            return PhotonFrame.Register(customType, code, serializeMethod, deserializeMethod);
        }

        /// <summary>
        /// False when the address isn't "host:port" or a connection is open; the outcome comes
        /// later through Service (Connect, ExceptionOnConnect, Disconnect, TimeoutDisconnect).
        /// </summary>
        public bool Connect(string serverAddress, string applicationName)
        {
            int colon = serverAddress == null ? -1 : serverAddress.LastIndexOf(':');
            int port;
            if (colon <= 0 || !int.TryParse(serverAddress.Substring(colon + 1), out port))
            {
                return false;
            }
            string host = serverAddress.Substring(0, colon);
            TcpClient client = new TcpClient { NoDelay = true };
            lock (m_incoming)
            {
                if (m_client != null)
                {
                    return false;
                }
                m_client = client;
                m_lastReceived = -1;
                m_waitingSince = Now;
            }
            new Thread(() => Run(client, host, port, applicationName)) { IsBackground = true, Name = "PhotonPeer " + serverAddress }.Start();
            return true;
        }

        public void Disconnect()
        {
            lock (m_incoming)
            {
                if (m_client != null)
                {
                    Drop(StatusCode.Disconnect);
                }
            }
        }

        /// <summary>
        /// sendReliable is ignored in this stub: every request goes over the one TCP stream, where
        /// Photon over UDP may send an operation unreliably when it is false.
        /// </summary>
        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            lock (m_incoming)
            {
                if (!m_bConnected)
                {
                    return false;
                }
            }
            // The frame is written at once on the caller's thread, whereas Photon queues an
            // operation until Service or SendOutgoingCommands sends it.
            return Send(new PhotonFrame { Kind = PhotonFrame.FrameKind.Request, Code = customOpCode, Parameters = customOpParameters });
        }

        public void Service()
        {
            long now = Now;
            bool bPing = false;
            lock (m_incoming)
            {
                if (m_waitingSince >= 0 && m_lastReceived >= m_waitingSince)
                {
                    m_waitingSince = -1;
                }
                if (m_client != null && m_waitingSince >= 0 && now - m_waitingSince > DisconnectTimeout)
                {
                    Drop(StatusCode.TimeoutDisconnect);
                    // As Photon does, a timeout is followed by Disconnect.
                    m_incoming.Enqueue(StatusCode.Disconnect);
                }
                else if (m_bConnected && now - m_lastPing >= PingInterval)
                {
                    bPing = true;
                    m_lastPing = now;
                    if (m_waitingSince < 0)
                    {
                        m_waitingSince = now;
                    }
                }
            }
            if (bPing)
            {
                Send(new PhotonFrame { Kind = PhotonFrame.FrameKind.Ping, ClientTime = (int)now });
            }

            // One item at a time: a listener may call Disconnect or Service from its callback.
            while (true)
            {
                object item;
                lock (m_incoming)
                {
                    if (m_incoming.Count == 0)
                    {
                        return;
                    }
                    item = m_incoming.Dequeue();
                }
                Dispatch(item);
            }
        }

        private void Dispatch(object item)
        {
            if (item is StatusCode status)
            {
                m_listener.OnStatusChanged(status);
                return;
            }
            if (item is string message)
            {
                m_listener.DebugReturn(DebugLevel.ERROR, message);
                return;
            }
            PhotonFrame frame = (PhotonFrame)item;
            switch (frame.Kind)
            {
                case PhotonFrame.FrameKind.Accepted:
                    lock (m_incoming)
                    {
                        m_bConnected = true;
                        m_lastPing = Now;
                    }
                    SyncTime(frame, true);
                    m_listener.OnStatusChanged(StatusCode.Connect);
                    break;
                case PhotonFrame.FrameKind.Pong:
                    SyncTime(frame, false);
                    break;
                case PhotonFrame.FrameKind.Response:
                    m_listener.OnOperationResponse(new OperationResponse { OperationCode = frame.Code, ReturnCode = frame.ReturnCode, DebugMessage = frame.DebugMessage, Parameters = frame.Parameters });
                    break;
                case PhotonFrame.FrameKind.Event:
                    m_listener.OnEvent(new EventData { Code = frame.Code, Parameters = frame.Parameters });
                    break;
            }
        }

        // The frame echoes our send time: RTT is smoothed over samples, server time is taken as
        // the server's clock plus half the RTT and runs on with the local clock.
        private void SyncTime(PhotonFrame frame, bool bFirst)
        {
            long now = Now;
            int rtt = unchecked((int)now - frame.ClientTime);
            RoundTripTime = bFirst ? rtt : (RoundTripTime * 3 + rtt) / 4;
            m_serverTime = unchecked(frame.ServerTime + rtt / 2);
            m_serverTimeAt = now;
        }

        private bool Send(PhotonFrame frame)
        {
            NetworkStream stream;
            lock (m_incoming)
            {
                stream = m_stream;
            }
            if (stream == null)
            {
                return false;
            }
            try
            {
                frame.Write(stream);
                return true;
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                return false;
            }
        }

        // Under the lock: closes the connection and replaces what wasn't delivered by the status.
        private void Drop(StatusCode status)
        {
            Close();
            m_incoming.Clear();
            m_incoming.Enqueue(status);
        }

        private void Close()
        {
            m_client.Close();
            m_client = null;
            m_stream = null;
            m_bConnected = false;
        }

        // The connection thread; it stops quietly once its client is no longer the current one.
        private void Run(TcpClient client, string host, int port, string applicationName)
        {
            StatusCode end = StatusCode.ExceptionOnConnect;
            string error = null;
            try
            {
                client.Connect(host, port);
                NetworkStream stream = client.GetStream();
                lock (m_incoming)
                {
                    if (m_client != client)
                    {
                        return;
                    }
                    m_stream = stream;
                }
                new PhotonFrame { Kind = PhotonFrame.FrameKind.Connect, AppName = applicationName, ClientTime = (int)Now }.Write(stream);
                // When the server closes the stream, this stub ends with plain Disconnect and
                // never raises the DisconnectByServer codes, which Photon reports for a disconnect
                // coming from the server.
                end = StatusCode.Disconnect;
                PhotonFrame frame;
                while ((frame = PhotonFrame.Read(stream)) != null)
                {
                    lock (m_incoming)
                    {
                        if (m_client != client)
                        {
                            return;
                        }
                        m_lastReceived = Now;
                        m_incoming.Enqueue(frame);
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            lock (m_incoming)
            {
                if (m_client != client)
                {
                    return;
                }
                Close();
                if (error != null)
                {
                    m_incoming.Enqueue(error);
                }
                m_incoming.Enqueue(end);
                // As Photon does, a failed connect is followed by Disconnect.
                if (end == StatusCode.ExceptionOnConnect)
                {
                    m_incoming.Enqueue(StatusCode.Disconnect);
                }
            }
        }
    }
}
