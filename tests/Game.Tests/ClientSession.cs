using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Tests
{
    // The program as the Player starts it: the first scene, the game-server stand-in on a free port
    // and the Player's commands, stepped frame by frame.
    public sealed class ClientSession : IDisposable
    {
        sealed class Lines : TextWriter
        {
            public readonly ConcurrentQueue<string> Queue = new ConcurrentQueue<string>();
            readonly StringBuilder m_Line = new StringBuilder();
            public override Encoding Encoding => Encoding.UTF8;

            public override void Write(char value)
            {
                lock (m_Line)
                {
                    if (value == '\n')
                    {
                        Queue.Enqueue(m_Line.ToString().TrimEnd('\r'));
                        m_Line.Clear();
                    }
                    else m_Line.Append(value);
                }
            }
        }

        readonly Lines m_Log = new Lines();
        public readonly GameServer Server;
        public readonly Commands Commands;

        public ClientSession(bool connect = true)
        {
            Reset();
            int port = FreePort();
            Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port.ToString());
            Server = new GameServer(port, m_Log);
            Server.Start();
            Commands = new Commands(m_Log, Server);
            SceneManager.LoadScene("Main");
            Frames(1);
            if (connect) Until(() => Server.ClientCount == 1);
        }

        // Clears what the previous run left in statics.
        public static void Reset()
        {
            PlayerLoop.Reset();
            SocketBridge.Disconnect();
            ChatNetMgrController.isServerLocked = false;
            LoginManager.isGetAdUrl = false;
            var stack = (System.Collections.IList)typeof(UIPageManager).GetField("pageStack", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            stack.Clear();
            var handlers = (System.Collections.IDictionary)typeof(g_netMessage).GetField("handlers", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            handlers.Clear();
            typeof(SoundManager).GetField("playeffectNum", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
            typeof(UIDropDown).GetField("selectedId", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // Runs frames (with real time for the network) until the condition holds.
        public void Until(Func<bool> condition, float seconds = 30f) => Until(condition, seconds, 1f / 30f);

        // Frames of the given length; waiting for the network with frames of no length keeps the
        // game's time where it was, however long the message takes.
        void Until(Func<bool> condition, float seconds, float frame)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end) throw new TimeoutException("condition not met");
                PlayerLoop.Step(frame);
                Thread.Sleep(2);
            }
        }

        public void Frames(int n) => PlayerLoop.Step(1f / 30f, n);

        // The next message the client sent with this cmd (earlier ones are skipped).
        public string Received(int cmd)
        {
            string found = null;
            Until(() =>
            {
                while (found == null && m_Log.Queue.TryDequeue(out string line))
                {
                    if (line.StartsWith("client> ") && Regex.IsMatch(line, "^client> \\{\"cmd\":" + cmd + "[,}]")) found = line.Substring(8);
                }
                return found != null;
            }, 30f, 0f);
            return found;
        }

        // Sends a server message and runs frames until the client has taken it.
        public void Reply(string json, Func<bool> taken)
        {
            Server.Send(json);
            Until(taken, 30f, 0f);
        }

        // Sends a game message as the server (single quotes in the data stand for double quotes) and
        // runs frames until the tables have taken it.
        public void GameMessage(string gameId, int subcmd, string data)
        {
            bool taken = false;
            GlobalEventNotify.EventHandler seen = (id, p) => taken = true;
            GlobalEventNotify.GetInstance().AddEvent(LobbyManager.EVENT_GAME_MESSAGE, seen);
            Reply("{\"cmd\":6,\"gameid\":\"" + gameId + "\",\"subcmd\":" + subcmd + ",\"body\":{\"privatedata\":\"" + data.Replace("'", "\\\"") + "\"}}", () => taken);
            GlobalEventNotify.GetInstance().RemoveEvent(LobbyManager.EVENT_GAME_MESSAGE, seen);
        }

        public void Do(string command) => Commands.Execute(command);

        public static GameObject Find(string path) => Commands.Find(path);

        public static T Page<T>(string name) where T : Component
        {
            GameObject go = Commands.Find("DyUIRoot/" + name);
            return go != null && go.activeInHierarchy ? go.GetComponent<T>() : null;
        }

        public void Dispose()
        {
            SocketBridge.Disconnect();
            Server.Stop();
            Environment.SetEnvironmentVariable("GAME_SERVER_PORT", null);
            PlayerLoop.Reset();
        }
    }
}
