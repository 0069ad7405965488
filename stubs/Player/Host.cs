// The host (a stand-in for the Unity player): runs the frame loop and carries out one command a line.
using System;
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
        public bool Quit { get; private set; }

        public Host(TextWriter output) { m_out = output; }

        /// <summary>A fresh world with the scene table, then the first scene (Title).</summary>
        public void Start(string persistentDataPath = null)
        {
            Engine.Reset(persistentDataPath);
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
                case "wait": Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
                case "click": Engine.Click(arg); Engine.Step(); break;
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
                default: m_out.WriteLine($"unknown command '{parts[0]}' (wait, click, key, hold, release, scene, show, quit)"); break;
            }
            if (Application.QuitRequested) Quit = true;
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
