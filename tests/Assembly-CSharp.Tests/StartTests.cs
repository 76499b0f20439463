/*
 * Drives the game as a player would and checks the scene reached and what the save holds. Each
 * test prepares a data directory, either empty or through Saves, then runs the game on it with
 * PlayerProcess and inspects the returned output lines. The last test instead loads the configs in
 * this process under a decimal-comma culture.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void ANewPlayerLoadsToTheLoginAndIsSentToTheGuidedFightWithANewSave()
        {
            string dir = PlayerProcess.NewDataDir();
            // The first "scene" runs before any click, so lines[0] is the boot scene, and the
            // final "scene" gives the last line.
            List<string> lines = PlayerProcess.Run(dir, "wait 3", "scene", "show", "click " + PlayerProcess.Start, "wait 4", "scene");

            Assert.Equal("Login", lines[0]);
            Assert.EndsWith("click", PlayerProcess.Line(lines, PlayerProcess.Start));
            Assert.Contains("Fight", lines[lines.Count - 1]);

            // The new game has written a save, which holds the starting coin, occ value and five
            // items.
            UserInfo info = Saves.Info(dir);
            int items = Saves.Items(dir).Count;
            Assert.Equal(2000, info.coin);
            Assert.Equal(4000013, info.occ);
            Assert.Equal(5, items);
        }

        [Fact]
        public void AReturningPlayerPastTheGuideBootsToTheMainCityWithTheSavedNameAndMoneyAndTheNotice()
        {
            // The value passed here comes back below as the gold label text.
            string dir = Saves.PastGuide(777);
            // The value keeps its quotes, yet the label expected below shows Ann without them.
            Saves.SetUser(dir, new[] { "username" }, new[] { "'Ann'" });

            // No "scene" comes before the click, so lines[0] is the scene reached after Start.
            List<string> lines = PlayerProcess.Run(dir, "wait 3", "click " + PlayerProcess.Start, "wait 4", "scene", "show");

            Assert.Equal("Main", lines[0]);
            Assert.Contains("label \"Ann\"", PlayerProcess.Line(lines, "UI Root/uimaincity(Clone)/content/LT/content/hero/heroname/label"));
            Assert.Contains("label \"777\"", PlayerProcess.Line(lines, "UI Root/uimaincity(Clone)/content/CT/content/golditems/txt"));
            Assert.Contains("label \"Notice\"", PlayerProcess.Line(lines, "UI Root/noticeui(Clone)/content/CC/GameObject/LabelTitle"));
        }

        [Fact]
        public void OnADeviceWhoseNumbersUseADecimalCommaTheConfigsDecimalsReadAsWritten()
        {
            // The device culture is restored in finally so later tests parse numbers as before.
            CultureInfo device = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // The configs load in this process, so they are parsed under the de-DE culture set
                // above, where the comma is the decimal separator.
                ShopTests.InProcess(Saves.PastGuide(), (runner, role) =>
                {
                    Assert.Equal(1.5f, ConfigManager.Instance.SkillConfigClass.GetSkillData(1001).per);
                    Assert.Equal(0.2f, ConfigManager.Instance.ActionDetailConfigClass.GetData(1001).attackdatas[0].attackanim_front);
                    Assert.Equal(1.5f, ConfigManager.Instance.NpcConfigClass.GetNpcData(2000002).warning_time);
                    Assert.Equal(0.3f, ConfigManager.Instance.UserGuideClasee.GetAllSteps()[0].mUserSteps[0].clickDelay);
                });
            }
            finally
            {
                CultureInfo.CurrentCulture = device;
            }
        }
    }
}
