// Replacement of the SmartFoxServer client library (not SmartFox's code): a TCP client speaking the line protocol
// that it shares with the server's stand-in (one message a line); its reader thread queues the events, DispatchEvents raises them.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SmartFoxClientAPI.Data;

namespace SmartFoxClientAPI
{
    public class SmartFoxClient
    {
        private static readonly ConcurrentQueue<Action> events = new ConcurrentQueue<Action>();
        private readonly bool debug;
        private TcpClient tcp;
        private StreamWriter writer;
        private volatile bool connected;

        public SmartFoxClient(bool debug) { this.debug = debug; }

        public void Connect(string ip, int port)
        {
            Disconnect();
            TcpClient client = new TcpClient();
            tcp = client;
            new Thread(() => Read(client, ip, port)) { IsBackground = true }.Start();
        }

        private void Read(TcpClient client, string ip, int port)
        {
            StreamReader reader;
            try
            {
                client.Connect(ip, port);
                reader = new StreamReader(client.GetStream(), new UTF8Encoding(false));
                lock (this)
                {
                    if (client != tcp) return;
                    writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                    connected = true;
                }
            }
            catch (Exception e)
            {
                events.Enqueue(() => SFSEvent.RaiseConnection(false, e.Message));
                return;
            }
            events.Enqueue(() => SFSEvent.RaiseConnection(true, string.Empty));
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null) Received(line);
            }
            catch (Exception) { }
            lock (this)
            {
                if (client != tcp) return;
                connected = false;
            }
            events.Enqueue(() => SFSEvent.RaiseConnectionLost());
        }

        private void Received(string line)
        {
            if (debug) Console.Error.WriteLine("[SFS] < " + line);
            string[] f = line.Split('%');
            string rest = f.Length > 1 ? line.Substring(f[0].Length + 1) : string.Empty;
            switch (f[0])
            {
                case "xt":
                    events.Enqueue(() => SFSEvent.RaiseExtensionResponse(rest, "str"));
                    break;
                case "join":
                    Room room = new Room(int.Parse(f[1]), f[2]);
                    events.Enqueue(() => SFSEvent.RaiseJoinRoom(room));
                    break;
                case "joinerr":
                    events.Enqueue(() => SFSEvent.RaiseJoinRoomError(rest));
                    break;
                case "rooms":
                    Hashtable rooms = new Hashtable();
                    for (int i = 1; i + 1 < f.Length; i += 2) rooms[int.Parse(f[i])] = new Room(int.Parse(f[i]), f[i + 1]);
                    events.Enqueue(() => SFSEvent.RaiseRoomListUpdate(rooms));
                    break;
                case "admin":
                    events.Enqueue(() => SFSEvent.RaiseAdminMessage(rest));
                    break;
            }
        }

        private void Send(string line)
        {
            lock (this)
            {
                if (!connected) return;
                if (debug) Console.Error.WriteLine("[SFS] > " + line);
                try { writer.WriteLine(line); }
                catch (IOException) { }
            }
        }

        public bool IsConnected() { return connected; }

        public void Login(string zone, string name, string password) { Send("login%" + zone + "%" + name + "%" + password); }

        public void Logout() { Send("logout"); }

        public void AutoJoin() { Send("autojoin"); }

        public void SendXtMessage(string xtName, string cmd, ICollection param, string type, int roomId)
        {
            StringBuilder line = new StringBuilder("xt%" + xtName + "%" + cmd + "%" + roomId);
            if (param != null) foreach (object p in param) line.Append('%').Append(p);
            Send(line.ToString());
        }

        public void Disconnect()
        {
            lock (this)
            {
                connected = false;
                if (tcp != null) tcp.Close();
                tcp = null;
            }
        }

        // Raises the queued events on the caller's thread: the start calls it once a frame.
        public static void DispatchEvents()
        {
            Action raise;
            while (events.TryDequeue(out raise)) raise();
        }
    }

    public class SFSEvent
    {
        public delegate void OnConnectionDelegate(bool success, string error);
        public delegate void OnConnectionLostDelegate();
        public delegate void OnJoinRoomDelegate(Room room);
        public delegate void OnJoinRoomErrorDelegate(string error);
        public delegate void OnRoomListUpdateDelegate(Hashtable roomList);
        public delegate void OnExtensionResponseDelegate(object dataObj, string type);
        public delegate void OnAdminMessageDelegate(string message);

        public static event OnConnectionDelegate onConnection;
        public static event OnConnectionLostDelegate onConnectionLost;
        public static event OnJoinRoomDelegate onJoinRoom;
        public static event OnJoinRoomErrorDelegate onJoinRoomError;
        public static event OnRoomListUpdateDelegate onRoomListUpdate;
        public static event OnExtensionResponseDelegate onExtensionResponse;
        public static event OnAdminMessageDelegate onAdminMessage;

        internal static void RaiseConnection(bool success, string error) { if (onConnection != null) onConnection(success, error); }
        internal static void RaiseConnectionLost() { if (onConnectionLost != null) onConnectionLost(); }
        internal static void RaiseJoinRoom(Room room) { if (onJoinRoom != null) onJoinRoom(room); }
        internal static void RaiseJoinRoomError(string error) { if (onJoinRoomError != null) onJoinRoomError(error); }
        internal static void RaiseRoomListUpdate(Hashtable rooms) { if (onRoomListUpdate != null) onRoomListUpdate(rooms); }
        internal static void RaiseExtensionResponse(object data, string type) { if (onExtensionResponse != null) onExtensionResponse(data, type); }
        internal static void RaiseAdminMessage(string message) { if (onAdminMessage != null) onAdminMessage(message); }
    }
}

namespace SmartFoxClientAPI.Data
{
    public class Room
    {
        private readonly int id;
        private readonly string name;
        public Room(int id, string name) { this.id = id; this.name = name; }
        public int GetId() { return id; }
        public string GetName() { return name; }
    }
}
