// The start: stand-in for the game server, a WebSocket endpoint and GET /server.dat on 127.0.0.1 with no game logic.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Player
{
    // Prints every message a client sends as "client> {text}" and sends what it is given to every client.
    public class GameServer : IDisposable
    {
        public const int DefaultPort = 9100;

        static readonly TimeSpan SendTimeout = TimeSpan.FromSeconds(5);

        readonly HttpListener m_Listener = new HttpListener();
        readonly List<WebSocket> m_Clients = new List<WebSocket>();
        readonly TextWriter m_Out;
        volatile bool m_Stopped;

        public GameServer(int port, TextWriter output)
        {
            Port = port;
            m_Out = output;
            m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public int Port { get; }

        public string Address => "127.0.0.1:" + Port;

        public int ClientCount
        {
            get
            {
                lock (m_Clients)
                {
                    return m_Clients.Count;
                }
            }
        }

        // The port from GAME_SERVER_PORT, else "serverPort" in Resources/settings.json, else 9100.
        public static int ConfiguredPort()
        {
            string env = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            if (!string.IsNullOrWhiteSpace(env) && int.TryParse(env.Trim(), out int fromEnv)) return fromEnv;
            string file = Path.Combine(UnityEngine.Resources.Root, "settings.json");
            if (File.Exists(file))
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("serverPort", out JsonElement v))
                    {
                        if (v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int n)) return n;
                        if (v.ValueKind == JsonValueKind.String && int.TryParse(v.GetString(), out int s)) return s;
                    }
                }
            }
            return DefaultPort;
        }

        public void Start()
        {
            m_Listener.Start();
            m_Out.WriteLine("server listening on " + Address);
            Task.Run(AcceptLoop);
        }

        // Sends one text frame to every connected client; returns how many it went to.
        public int Send(string text)
        {
            WebSocket[] clients;
            lock (m_Clients)
            {
                clients = m_Clients.ToArray();
            }
            byte[] data = Encoding.UTF8.GetBytes(text);
            int sent = 0;
            foreach (WebSocket ws in clients)
            {
                lock (ws)
                {
                    if (ws.State != WebSocketState.Open) continue;
                    Task send = ws.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Text, true, CancellationToken.None);
                    if (!send.Wait(SendTimeout)) throw new TimeoutException("sending to the client timed out");
                    sent++;
                }
            }
            return sent;
        }

        public void Stop()
        {
            if (m_Stopped) return;
            m_Stopped = true;
            Drop();
            try
            {
                m_Listener.Close();
            }
            catch (Exception)
            {
            }
        }

        // Closes every client's connection, as a server that drops them; new connections are still taken.
        public void Drop()
        {
            WebSocket[] clients;
            lock (m_Clients)
            {
                clients = m_Clients.ToArray();
                m_Clients.Clear();
            }
            foreach (WebSocket ws in clients)
            {
                try
                {
                    ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "connection dropped", CancellationToken.None).Wait(TimeSpan.FromSeconds(1));
                }
                catch (Exception)
                {
                }
                ws.Abort();
            }
        }

        public void Dispose() => Stop();

        async Task AcceptLoop()
        {
            while (!m_Stopped)
            {
                HttpListenerContext context;
                try
                {
                    context = await m_Listener.GetContextAsync();
                }
                catch (Exception)
                {
                    if (m_Stopped) return;
                    continue;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        async Task Handle(HttpListenerContext context)
        {
            try
            {
                if (context.Request.IsWebSocketRequest)
                {
                    HttpListenerWebSocketContext wsContext = await context.AcceptWebSocketAsync(null);
                    await Serve(wsContext.WebSocket);
                    return;
                }
                HttpListenerResponse response = context.Response;
                if (context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath == "/server.dat")
                {
                    // The server list the client reads: the addresses of its servers, here this one.
                    byte[] body = Encoding.UTF8.GetBytes("{\"ip_data\":[{\"ip\":\"127.0.0.1\",\"port\":" + Port + "}]}");
                    response.StatusCode = 200;
                    response.ContentType = "application/json";
                    response.ContentLength64 = body.Length;
                    response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    response.StatusCode = 404;
                }
                response.Close();
            }
            catch (Exception e)
            {
                if (!m_Stopped) m_Out.WriteLine("server error: " + e.Message);
            }
        }

        async Task Serve(WebSocket ws)
        {
            lock (m_Clients)
            {
                m_Clients.Add(ws);
            }
            m_Out.WriteLine("client connected");
            var buffer = new byte[16384];
            var message = new MemoryStream();
            try
            {
                while (!m_Stopped && ws.State == WebSocketState.Open)
                {
                    WebSocketReceiveResult result = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        lock (ws)
                        {
                            ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None).Wait(TimeSpan.FromSeconds(1));
                        }
                        break;
                    }
                    message.Write(buffer, 0, result.Count);
                    if (!result.EndOfMessage) continue;
                    string text = Encoding.UTF8.GetString(message.GetBuffer(), 0, (int)message.Length);
                    message.SetLength(0);
                    m_Out.WriteLine((result.MessageType == WebSocketMessageType.Text ? "client> " : "client binary> ") + text);
                }
            }
            catch (Exception)
            {
            }
            bool removed;
            lock (m_Clients)
            {
                removed = m_Clients.Remove(ws);
            }
            if (removed) m_Out.WriteLine("client disconnected");
            ws.Dispose();
        }
    }
}
