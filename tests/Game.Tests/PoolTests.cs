/*
 * Opens the tackle box from the rod quick slot and follows the rod and reel models through
 * BF_PoolManager. Switching tabs gives the current models back to the pool, where they count as
 * unspawned and inactive, and spawns the other tab's models. Switching back reuses the same
 * Transform instances instead of making new ones.
 */
using System.Linq;
using BaseFrame;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

namespace Game.Tests
{
    /// <summary>BF_PoolManager: the tackle box's rod and reel models are spawned from tbl_pool rows and given back.</summary>
    public class PoolTests : UiTest
    {
        /// <summary>
        /// Inactive children are skipped, so models already given back are not counted.
        /// </summary>
        static Transform[] Models(string anchor) => Active(anchor).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();

        [Fact]
        public void TabSwitchGivesTheModelsBackAndTheNextSpawnReusesThem()
        {
            Click("_rodQuickSlotViewController/_button");
            // the rod in use and the next one up
            var rods = Models("m_rod3ModelAnchor");
            Assert.Equal(new[] { "TackleBox_Rod001", "TackleBox_Rod002" }, rods.Select(r => r.name));
            Assert.All(rods, r => Assert.True(BF_PoolManager.Instance.IsSpawned(r)));

            Click("Tab_Reel");

            Assert.Empty(Models("m_rod3ModelAnchor"));
            Assert.All(rods, r => Assert.False(BF_PoolManager.Instance.IsSpawned(r)));
            Assert.All(rods, r => Assert.False(r.gameObject.activeSelf));
            Assert.Equal(2, Models("m_reel3ModelAnchor").Length);

            Click("Tab_Rod");

            // Both sides are compared in name order rather than child order, and they must be the
            // very same Transforms.
            Assert.Equal(rods.OrderBy(r => r.name), Models("m_rod3ModelAnchor").OrderBy(r => r.name));
            Assert.Empty(Models("m_reel3ModelAnchor"));
            Assert.Empty(Engine.Errors);
        }
    }
}
