using BaseFrame;
using SYSAFEN;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Screen tests: the game started as the host starts it, played on into the InGame scene.</summary>
    public abstract class UiTest : GameTest
    {
        protected UiTest()
        {
            Host.Execute("wait 5");
            Assert.Equal(BF_Enum.eGameUi.InGame_Ui, Nav.GetCurrentGameUi());
        }

        protected static UiNavigation Nav => UiNavigation.Instance;
        protected static PlayerViewModel Player => BF_App.Ioc.GetInstance<PlayerViewModel>();
        protected static Popup_Notice Notice => BF_PopupManager.Instance.TopNotice;

        protected void Click(string nameOrPath) => Host.Execute("click " + nameOrPath);

        /// <summary>The active object at the name or path, or null.</summary>
        protected static GameObject Active(string nameOrPath) => Engine.Find(nameOrPath, false);
        protected static string TextOf(string nameOrPath) => Active(nameOrPath).GetComponent<Text>().text;
        protected static bool IsOn(string nameOrPath) => Active(nameOrPath).GetComponent<Toggle>().isOn;
    }
}
