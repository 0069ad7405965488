using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Player;
using UnityEngine.Headless;
using Xunit;

// The game is full of singletons: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test: a fresh persistent-data folder and a fresh stand-in world, started as the host starts it.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        protected readonly StringWriter Output = new StringWriter();
        protected readonly Host Host;

        protected GameTest()
        {
            Directory.CreateDirectory(DataPath);
            Host = new Host(Output);
            Host.Start(DataPath);
        }

        readonly Dictionary<string, string> m_env = new Dictionary<string, string>();

        protected string Show() { Output.GetStringBuilder().Clear(); Host.Execute("show"); return Output.ToString(); }

        /// <summary>A second start of the game on the same data folder, as the host starts it.</summary>
        protected void Restart()
        {
            Engine.Reset();
            ResetSingletons();
            Host.Start(DataPath);
        }

        /// <summary>A new save for the player, bound as the title binds it after login (no scene change).</summary>
        protected static void BindNewSave(string platformId)
        {
            BaseFrame.BF_Table.Instance.Load();
            BaseFrame.BF_DataManager.Instance.platformID = platformId;
            BaseFrame.BF_DataManager.Instance.LoadPlayerLocalData();
            BaseFrame.BF_App.Instance.InstallBindings();
        }

        /// <summary>Sets a stand-in setting (environment variable) for this test; Dispose puts the old value back.</summary>
        protected void Env(string name, string value)
        {
            if (!m_env.ContainsKey(name)) m_env[name] = Environment.GetEnvironmentVariable(name);
            Environment.SetEnvironmentVariable(name, value);
        }

        public virtual void Dispose()
        {
            foreach (var e in m_env) Environment.SetEnvironmentVariable(e.Key, e.Value);
            Engine.Reset();
            ResetSingletons();
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }

        /// <summary>Plain-class singletons outlive the stand-in world: drop each one made, as a new start would.</summary>
        static void ResetSingletons()
        {
            foreach (var type in typeof(BaseFrame.BF_Singleton<>).Assembly.GetTypes())
            {
                if (!type.IsClass || type.IsAbstract || type.IsGenericTypeDefinition || type.GetConstructor(Type.EmptyTypes) == null) continue;
                var field = typeof(BaseFrame.BF_Singleton<>).MakeGenericType(type).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
                field.SetValue(null, null);
            }
        }
    }
}
