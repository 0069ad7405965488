/*
 * A GameObject carrying DontDestroyOnLoad survives loading the InGame scene, while a plain one is
 * destroyed. Show lists the survivor with the marker. The asserts use Unity's object truth test,
 * which is false for destroyed objects.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SceneTests : GameTest
    {
        [Fact]
        public void ObjectMarkedDontDestroyOnLoadOutlivesSceneChange()
        {
            var keeper = new GameObject("App").AddComponent<DontDestroyOnLoad>();
            var plain = new GameObject("Plain");
            Host.Execute("wait 0.1");

            Host.Execute("scene InGame");

            Assert.True(keeper);
            Assert.False(plain);
            Assert.Contains("App [DontDestroyOnLoad]", Show());
        }
    }
}
