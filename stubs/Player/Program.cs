// The start: stand-in for the engine's player (first scene, 30 frames a second) hosting the game-server stand-in, driven by commands on stdin.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class Program
    {
        public const string FirstScene = "Main";

        public static int Main(string[] args)
        {
            var stdout = new StreamWriter(Console.OpenStandardOutput(), new UTF8Encoding(false)) { AutoFlush = true };
            TextWriter output = TextWriter.Synchronized(stdout);
            Console.SetOut(output);
            return Run(Console.In, output, GameServer.ConfiguredPort());
        }

        // Runs the player until "quit", the end of the input (once its commands have run) or Application.Quit.
        public static int Run(TextReader input, TextWriter output, int port)
        {
            using (var server = new GameServer(port, output))
            {
                try
                {
                    server.Start();
                }
                catch (HttpListenerException e)
                {
                    output.WriteLine("server failed to listen on 127.0.0.1:" + port + ": " + e.Message);
                    return 1;
                }
                var commands = new Commands(output, server);
                var reader = new Thread(() => ReadInput(input, commands)) { IsBackground = true, Name = "stdin" };
                reader.Start();
                try
                {
                    SceneManager.LoadScene(FirstScene);
                }
                catch (Exception e)
                {
                    output.WriteLine("error: loading the first scene: " + e);
                }
                RunLoop(commands, output);
                server.Stop();
            }
            return 0;
        }

        static void ReadInput(TextReader input, Commands commands)
        {
            try
            {
                string line;
                while ((line = input.ReadLine()) != null) commands.Enqueue(line);
            }
            finally
            {
                commands.EndInput();
            }
        }

        // One frame every 1/30 s of real time: the engine's frame, then the commands that are due.
        static void RunLoop(Commands commands, TextWriter output)
        {
            var clock = Stopwatch.StartNew();
            double next = 0.0;
            while (true)
            {
                try
                {
                    PlayerLoop.Step(Commands.FrameTime);
                }
                catch (Exception e)
                {
                    output.WriteLine("error: " + e);
                }
                commands.RunPending();
                if (commands.QuitRequested || commands.Finished) return;
                if (Application.quitRequested)
                {
                    output.WriteLine("application quit");
                    return;
                }
                next += Commands.FrameTime * 1000.0;
                double ahead = next - clock.Elapsed.TotalMilliseconds;
                if (ahead > 0) Thread.Sleep(TimeSpan.FromMilliseconds(ahead));
                else if (ahead < -1000.0) next = clock.Elapsed.TotalMilliseconds;
            }
        }
    }
}
