// The host (a stand-in for the Unity player): runs the frame loop and carries out one command a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;

namespace Player
{
    public class Host
    {
        readonly TextWriter m_out;
        GP_LocalPeer m_peer;      // a second local player in the multiplayer room (`peer`)
        int m_peerShown;
        public bool Quit { get; private set; }

        public Host(TextWriter output) { m_out = output; }

        /// <summary>A fresh world with the scene table, then the first scene (Title).</summary>
        public void Start(string persistentDataPath = null)
        {
            Engine.Reset(persistentDataPath);
            m_peer = null;
            SceneManager.BuildOrder.Clear();
            SceneManager.BuildOrder.AddRange(SceneTable.Scenes.Select(s => s.scene));
            Engine.SceneBuilder = SceneTable.Build;
            SceneManager.LoadScene(SceneManager.BuildOrder[0]);
            Engine.Step();
        }

        public void Run(TextReader input)
        {
            string line;
            while (!Quit && (line = input.ReadLine()) != null) Execute(line);
        }

        public void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            var parts = line.Split(new[] { ' ' }, 2);
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0].ToLowerInvariant())
            {
                case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                case "click": Engine.Click(arg); Engine.Step(); break;
                case "type":
                    var typed = arg.Split(new[] { ' ' }, 2);
                    Engine.TypeInto(typed[0], typed.Length > 1 ? typed[1] : ""); Engine.Step(); break;
                case "drag":
                    var drag = arg.Split(' ');
                    if (drag.Length != 3 || !float.TryParse(drag[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var dx) || !float.TryParse(drag[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var dy))
                    { m_out.WriteLine("drag: drag <name or path> <dx> <dy>"); break; }
                    Engine.Drag(drag[0], dx, dy); Engine.Step(); break;
                case "peer": Peer(arg); Engine.Step(); break;
                case "key":
                    if (!Enum.TryParse(arg, true, out KeyCode key)) { m_out.WriteLine($"key: unknown KeyCode '{arg}'"); break; }
                    Input.PressKey(key); Engine.Step(); break;
                case "hold": Input.SetPointer(true); Engine.Step(); break;
                case "release": Input.SetPointer(false); Engine.Step(); break;
                case "scene": SceneManager.LoadScene(arg); Engine.Step(); break;
                case "show":
                    m_out.WriteLine($"scene {SceneManager.GetActiveScene().name}, time {Time.time:0.0}s");
                    m_out.Write(Engine.Describe());
                    break;
                case "quit": Quit = true; break;
                default: m_out.WriteLine($"unknown command '{parts[0]}' (wait, click, type, drag, key, hold, release, scene, peer, show, quit)"); break;
            }
            for (; m_peer != null && m_peerShown < m_peer.Received.Count; m_peerShown++)
                m_out.WriteLine($"peer received from {m_peer.Received[m_peerShown].Key}: {m_peer.Received[m_peerShown].Value}");
            // A call to Application.Quit from the game ends the host loop once this command
            // finishes, whereas the Unity player would close the application.
            if (Application.QuitRequested) Quit = true;
        }

        /// <summary>`peer join`: a second local player joins the waiting two-player room; `peer send <text>`: it sends a packet to the room.</summary>
        void Peer(string arg)
        {
            var parts = arg.Split(new[] { ' ' }, 2);
            if (parts[0] == "join")
            {
                m_peer = new GP_LocalPeer("peer", "Peer");
                m_peerShown = 0;
                m_peer.FindMatch(1, 1);
                m_out.WriteLine($"peer joined {m_peer.Room.id} ({m_peer.Room.participants.Count} players, {m_peer.Room.status})");
            }
            else if (parts[0] == "send" && parts.Length > 1 && m_peer != null) m_peer.SendToAll(parts[1]);
            else m_out.WriteLine("peer: peer join, then peer send <text>");
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = new Host(Console.Out);
            host.Start();
            using var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            host.Run(input);
            return 0;
        }
    }
}
