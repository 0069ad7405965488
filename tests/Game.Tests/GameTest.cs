using System;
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

        protected string Show() { Output.GetStringBuilder().Clear(); Host.Execute("show"); return Output.ToString(); }

        public virtual void Dispose()
        {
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
