// The host's scene table (a stand-in for the Unity scenes, which are not written): each scene's root objects, in
// build order. A root is a prefab path: built from Resources/<path>.prefab.json, or else a root carrying the
// MonoBehaviour of the asset's name.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Headless;

namespace Player
{
    public static class SceneTable
    {
        public static readonly List<(string scene, string[] roots)> Scenes = new List<(string, string[])>
        {
            ("Title", new[] { "Scenes/Title/TitleViewController" }),
            ("InGame", new[] { "Scenes/InGame/InGameSceneController" }),
            ("Aquarium", new[] { "Scenes/Aquarium/Aquarium_SceneMain" }),
            // Dev scene (no game menu opens these): the platform sample UI and the cheat and test panels.
            ("Dev", new[] { "Scenes/Dev/PlatformExample_Ui", "Scenes/Dev/CheatKey_Ui", "Scenes/Dev/Pool_Ui", "Scenes/Dev/Sound_Ui", "Scenes/Dev/Item_Ui" }),
        };

        public static bool Build(string scene)
        {
            var entry = Scenes.FirstOrDefault(s => s.scene == scene);
            if (entry.roots == null) return false;
            foreach (var path in entry.roots)
            {
                var prefab = Resources.Load<GameObject>(path);
                var go = Object.Instantiate(prefab);
                go.name = prefab.name;
            }
            return true;
        }
    }
}
