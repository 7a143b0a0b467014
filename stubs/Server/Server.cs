// Stand-in for the game's servers: the reception ("MMOReseption") and the game server ("MMO"),
// each an application on its own loopback port, with accounts in memory. It speaks the wire of
// the Photon replacement (PhotonFrame) and answers with the common part's own server-side
// classes (SvBaseOperationHandler, OperationData, Data.To). It runs in-process (tests, example)
// or as a console program: `dotnet run --project stubs/Server [receptionPort] [gamePort]`.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ExitGames.Client.Photon;
using MMO.Client.Unity;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;

namespace StandIn
{
    /// <summary>
    /// One client connection of an application. Requests are handled one at a time under
    /// Server.Sync, so handlers share the server's state without locks of their own.
    /// </summary>
    public class Connection
    {
        private readonly TcpClient m_client;
        private readonly Stream m_stream;

        public App App { get; private set; }
        public Account Account { get; set; }
        public Player Player { get; set; }

        public Connection(App app, TcpClient client)
        {
            App = app;
            m_client = client;
            m_stream = client.GetStream();
        }

        public void Send(PhotonFrame frame)
        {
            try
            {
                frame.Write(m_stream);
            }
            catch (IOException)
            {
                // A closed client is dropped by its reader.
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void SendEvent(Data data)
        {
            Send(new PhotonFrame { Kind = PhotonFrame.FrameKind.Event, Code = data.EventDataId, Parameters = data.To() });
        }

        public void Close()
        {
            m_client.Close();
        }

        public void Run()
        {
            try
            {
                PhotonFrame frame;
                while ((frame = PhotonFrame.Read(m_stream)) != null)
                {
                    switch (frame.Kind)
                    {
                        case PhotonFrame.FrameKind.Connect:
                            if (frame.AppName != App.Name)
                            {
                                Close();
                                return;
                            }
                            Send(new PhotonFrame { Kind = PhotonFrame.FrameKind.Accepted, ClientTime = frame.ClientTime, ServerTime = Environment.TickCount });
                            break;
                        case PhotonFrame.FrameKind.Ping:
                            Send(new PhotonFrame { Kind = PhotonFrame.FrameKind.Pong, ClientTime = frame.ClientTime, ServerTime = Environment.TickCount });
                            break;
                        case PhotonFrame.FrameKind.Request:
                            lock (Server.Sync)
                            {
                                App.Handle(this, frame);
                            }
                            break;
                    }
                }
            }
            catch (IOException)
            {
                // The client went away.
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Server stand-in: " + e);
            }
            finally
            {
                lock (Server.Sync)
                {
                    App.OnDisconnect(this);
                }
                m_client.Close();
            }
        }
    }

    /// <summary>
    /// One application on one port: the operations it answers, by code.
    /// </summary>
    public abstract class App
    {
        private TcpListener m_listener;
        private readonly List<Connection> m_connections = new List<Connection>();

        public string Name { get; private set; }
        public int Port { get; private set; }
        public Server Server { get; private set; }
        public string Address { get { return "127.0.0.1:" + Port; } }
        protected Dictionary<EType, Func<Connection, IOperationHandler>> Handlers { get; private set; }

        protected App(Server server, string strName)
        {
            Server = server;
            Name = strName;
            Handlers = new Dictionary<EType, Func<Connection, IOperationHandler>>();
        }

        public void Listen(int iPort)
        {
            m_listener = new TcpListener(IPAddress.Loopback, iPort);
            m_listener.Start();
            Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            m_listener.Stop();
            lock (Server.Sync)
            {
                foreach (Connection connection in m_connections.ToArray())
                {
                    connection.Close();
                }
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = m_listener.AcceptTcpClient();
                    client.NoDelay = true;
                    Connection connection = new Connection(this, client);
                    lock (Server.Sync)
                    {
                        m_connections.Add(connection);
                    }
                    new Thread(connection.Run) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
                // Stopped.
            }
        }

        /// <summary>
        /// Runs the operation's handler on the request and answers with its response under the
        /// request's id (key 254); what the handler sends after the answer comes in End.
        /// </summary>
        public void Handle(Connection connection, PhotonFrame request)
        {
            PhotonFrame response = new PhotonFrame { Kind = PhotonFrame.FrameKind.Response, Code = request.Code };
            Func<Connection, IOperationHandler> create;
            IOperationHandler handler = null;
            if (Handlers.TryGetValue((EType)request.Code, out create))
            {
                handler = create(connection);
                // A refusal (FAULED) comes back with a non-Ok return code.
                if (handler.Start(request.Parameters) == EOpRet.FAULED)
                {
                    response.ReturnCode = 1;
                }
                response.Parameters = handler.GetResponse().To();
            }
            else
            {
                response.ReturnCode = 1;
                response.DebugMessage = "Unknown operation " + request.Code;
                response.Parameters = new Dictionary<byte, object>();
            }

            object id;
            if (request.Parameters.TryGetValue((byte)OperationEnvData.OperationId, out id))
            {
                response.Parameters[(byte)OperationEnvData.OperationId] = id;
            }
            connection.Send(response);

            if (handler != null)
            {
                handler.End();
            }
        }

        public virtual void OnDisconnect(Connection connection)
        {
            m_connections.Remove(connection);
        }

        public IEnumerable<Connection> Connections
        {
            get { return m_connections; }
        }
    }

    /// <summary>
    /// Both applications on loopback.
    /// </summary>
    public class Server : IDisposable
    {
        public static readonly object Sync = new object();

        public Reception Reception { get; private set; }
        public GameApp Game { get; private set; }

        public static Server Start(int iReceptionPort = 0, int iGamePort = 0)
        {
            PhotonPeer.RegisterType(typeof(SItemInfo), 105, CastomSerialization<SItemInfo>.Serialize, CastomSerialization<SItemInfo>.Deserialize);

            Server server = new Server();
            server.Game = new GameApp(server);
            server.Reception = new Reception(server);
            server.Game.Listen(iGamePort);
            server.Reception.Listen(iReceptionPort);
            return server;
        }

        public void Dispose()
        {
            Reception.Stop();
            Game.Stop();
        }

        public static void Main(string[] args)
        {
            int iReceptionPort = args.Length > 0 ? int.Parse(args[0]) : 4531;
            int iGamePort = args.Length > 1 ? int.Parse(args[1]) : 5040;
            using (Server server = Start(iReceptionPort, iGamePort))
            {
                Console.WriteLine("Reception on " + server.Reception.Address + ", game on " + server.Game.Address + ". Ends with its input.");
                while (Console.ReadLine() != null)
                {
                }
            }
        }
    }
}
