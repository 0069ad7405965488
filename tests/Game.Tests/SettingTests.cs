/*
 * Drives the settings screen through clicks. The sound switch is checked to stay off after
 * Restart, and the length unit to toggle between cm and yd with the chosen label in white. The
 * support reward check is run against a one-request local HttpListener, and with no server set.
 * CheckReward sets the server environment variable for a single run and puts it back.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using BaseFrame;
using SYSAFEN;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The settings screen: the sound switch and the customer-support reward check.</summary>
    public class SettingTests : UiTest
    {
        static BF_Sound Sound => BF_Sound.Instance;

        // the sound switch silences the game, and it starts silent next time.
        [Fact]
        public void TheSoundSwitchTurnsSoundOffAndItStaysOff()
        {
            Click("_settingButton");
            // With sound on, the tap that opens settings plays FX_UI_Tap.
            Assert.True(Sound.IsPlaying("FX_UI_Tap"));
            Assert.Equal("On", TextOf("Setting_Sound_Text"));

            Click("Setting_Sound");

            Assert.Equal("Off", TextOf("Setting_Sound_Text"));
            // The stored switch reads false, so the off setting is saved, not only shown.
            Assert.False(Sound.LoadSoundOnOff());
            Assert.False(Sound.IsPlaying("FX_UI_Tap"));

            // a new start on the same data folder
            Restart();
            Host.Execute("wait 5");
            Assert.False(Sound.LoadSoundOnOff());
            Click("_settingButton");
            // After the restart the same tap stays silent, since the switch was read back as off.
            Assert.False(Sound.IsPlaying("FX_UI_Tap"));
            Assert.Equal("Off", TextOf("Setting_Sound_Text"));
            Assert.Empty(Engine.Errors);
        }

        static Color ColorOf(string name) => Active(name).GetComponent<Text>().color;

        // the length unit switches between cm and yd; the screen opens with its unit labels and the language arrow closed.
        [Fact]
        public void TheLengthUnitSwitchesBetweenCmAndYd()
        {
            Click("_settingButton");
            // The object named for ft shows "yd".
            Assert.Equal(new[] { "cm", "yd", "kg", "lbs" }, new[] { "Setting_unit_length_cm_Text", "Setting_unit_length_ft_Text",
                "Setting_unit_weight_kg_Text", "Setting_unit_weight_lbs_Text" }.Select(TextOf));
            Assert.NotNull(Active("Setting_open_arrow"));
            Assert.Null(Active("Setting_close_arrow"));
            // The chosen unit's label is white.
            Assert.Equal(Color.white, ColorOf("Setting_unit_length_cm_Text"));

            Click("Setting_unit_length");
            Host.Execute("wait 0.5");
            // The switch stores yd, which LoadCurrentLengh reads back.
            Assert.Equal(BF_Enum.eLengthUnit.yd, BF_DataManager.Instance.LoadCurrentLengh());
            Assert.Equal(Color.white, ColorOf("Setting_unit_length_ft_Text"));

            Click("Setting_unit_length");
            Host.Execute("wait 0.5");
            // A second click returns to cm. BB_GlobalData.curUnitLength follows too, and the yd
            // label turns gray.
            Assert.Equal(BF_Enum.eLengthUnit.cm, BB_GlobalData.curUnitLength);
            Assert.Equal(Color.white, ColorOf("Setting_unit_length_cm_Text"));
            Assert.Equal(Color.gray, ColorOf("Setting_unit_length_ft_Text"));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>Runs the support reward check with GAME_HTTP_SERVER set to server (null: unset), then puts the setting back.</summary>
        void CheckReward(string server)
        {
            // The variable is process-wide, so the old value is kept and restored in finally, even
            // when an assert fails.
            string old = Environment.GetEnvironmentVariable(HttpClient.SERVER_SETTING);
            Environment.SetEnvironmentVariable(HttpClient.SERVER_SETTING, server);
            try
            {
                Click("_settingButton");
                Click("Setting_CustomerSupport");
                // The support button asks first, in a TwoBtnLinkUrl notice.
                Assert.Equal(BF_Enum.ePopupType.TwoBtnLinkUrl, Notice.PopupType);
                Assert.Contains("reward", Notice.Message);
                // Yes closes the notice and sends the check. The loop then waits up to 10 real
                // seconds for a new notice. With no server that notice never comes, and the full
                // 10 seconds pass.
                Click("_yesButton");
                // the answer comes over the network, in real time
                for (var until = DateTime.Now.AddSeconds(10); Notice == null && DateTime.Now < until; ) Host.Execute("wait 0.1");
            }
            finally { Environment.SetEnvironmentVariable(HttpClient.SERVER_SETTING, old); }
        }

        static int FreePort()
        {
            // Port 0 lets the system pick a free loopback port. The probe is stopped so the
            // HttpListener can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        // the reward server's answer is the diamonds the player gets.
        [Fact]
        public void TheSupportRewardCheckAddsTheDiamondsTheServerAnswers()
        {
            int port = FreePort();
            var listener = new HttpListener();
            // HttpListener prefixes must end in "/".
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            string form = null;
            // Serves exactly one request: it keeps the posted form text and answers "30".
            var serve = Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                form = new StreamReader(context.Request.InputStream).ReadToEnd();
                var body = System.Text.Encoding.UTF8.GetBytes("30");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            try
            {
                int diamonds = Player.Diamond.Value;
                CheckReward($"http://127.0.0.1:{port}");
                // True only if the request arrived and was answered within 5 seconds.
                Assert.True(serve.Wait(TimeSpan.FromSeconds(5)));

                // The server's answer, 30, is added to the diamonds, and an ItemReward1 notice
                // shows.
                Assert.Equal(diamonds + 30, Player.Diamond.Value);
                Assert.Equal(BF_Enum.ePopupType.ItemReward1, Notice.PopupType);
                // The posted form carries gameid and idx fields.
                Assert.Contains("gameid=", form);
                Assert.Contains("idx=", form);
                Assert.Empty(Engine.Errors);

                // a new start on the same data folder has them
                Restart();
                Host.Execute("wait 5");
                // The 30 diamonds were saved and survive the restart.
                Assert.Equal(diamonds + 30, Player.Diamond.Value);
            }
            finally { listener.Stop(); listener.Close(); }
        }

        [Fact]
        public void WithoutTheRewardServerNothingIsAdded()
        {
            int diamonds = Player.Diamond.Value;
            // Null unsets the variable, so no request goes out.
            CheckReward(null);

            Assert.Equal(diamonds, Player.Diamond.Value);
            // No notice appeared within the 10-second wait.
            Assert.Null(Notice);
            Assert.Empty(Engine.Errors);
        }
    }
}
