// The game's jobs (shared/JOBS.md), each driven through Game1 as the program runs it, in name order.
using Microsoft.Xna.Framework.Input;
using ValdaLor;
using Xunit;

namespace Tests
{
    [TestCaseOrderer("Tests.ByName", "GameTests")]
    public partial class GameJobs
    {
        [Fact]
        public void G01_StartGoesThroughSplashAndVideoToTitleThenEnterToMainMenu()
        {
            var game = GameDriver.Game;
            // The state is passed as the failure message, so a timeout reports where the game
            // stopped; 3000 frames leave room for the splash and the video.
            Assert.True(GameDriver.Until(() => GameDriver.State == "StartScreen", 3000), GameDriver.State);
            var levelManager = GameDriver.Field<LevelManager>("levelManager");
            // each rifle's camera starts at its own offsets
            foreach (object weapon in (System.Collections.IList)GameDriver.Get(GameDriver.GameType("Player"), "lstWeapons"))
            {
                Assert.Equal(GameDriver.Get(weapon, "gunCamOffset"), GameDriver.Get(weapon, "camOffset"));
                Assert.Equal(GameDriver.Get(weapon, "gunCamLookOffset"), GameDriver.Get(weapon, "camLookOffset"));
            }
            // The title screen is menu screen 10, and Enter is pressed only after it is Active,
            // the same order that RoundDriver.ToMainMenu keeps for screen 10.
            Assert.Same(levelManager.MenuSystem.MenuScreens[10], levelManager.MenuSystem.ActiveScreen);
            Assert.True(GameDriver.Until(() => levelManager.MenuSystem.ActiveScreen.windowState == WindowState.Active));

            GameDriver.Press(Keys.Enter);
            // Enter on the title leads to the Menu state with main menu screen 0 active.
            Assert.True(GameDriver.Until(() => GameDriver.State == "Menu"), GameDriver.State);
            Assert.Same(levelManager.MenuSystem.MenuScreens[0], levelManager.MenuSystem.ActiveScreen);
        }
    }
}
