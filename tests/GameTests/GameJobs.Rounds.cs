// The round jobs (shared/JOBS.md G9–G18, G22) driven through Game1 as the program runs them, and the
// rules they rest on (scoring, prices, round difficulty, fail conditions, best time).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using ValdaLor;
using Xunit;
using static Tests.RoundDriver;

namespace Tests
{
    public partial class GameJobs
    {
        /// <summary>
        /// In trial mode the mode list shows items 1 and 2 as locked. Enter on locked item 1 leaves
        /// the menu where it is. Enter on item 0 starts a Deliverance round, and the game waits at
        /// the prestige options with round 1 set.
        /// </summary>
        [Fact]
        public void G09_ModeSelectStartsDeliveranceAndLocksTheOtherModesInTrial()
        {
            ToModeSelect();
            // The mode list is menu screen 11. The screen object is kept so the assert after the
            // locked press can check that this same screen is still the active one.
            MenuScreen modes = Screen(11);
            Assert.True(modes.itemList[1].isLocked);
            Assert.True(modes.itemList[2].isLocked);

            // The cursor can rest on a locked item, so selectedItem does read 1. Thirty frames
            // then give a mode switch time to show, yet the state stays Menu.
            SelectMode(1);
            Assert.Equal(1, modes.selectedItem);
            GameDriver.Press(Keys.Enter);
            Frames(30);
            Assert.Equal("Menu", State);
            Assert.Same(modes, Levels.MenuSystem.ActiveScreen);

            SelectMode(0);
            GameDriver.Press(Keys.Enter);
            // Until is given the current state as its failure message, so a run that stalls
            // reports the state it reached rather than just false.
            Assert.True(Until(() => State == "SetLevelPrestigeParams", 600), State);
            Assert.Equal("Deliverance", GameMode);
            Assert.True(GameDriver.Field<Level>("level1")[1].Visible);
            Assert.Equal(1, (int)Scene("currentRound"));
        }

        /// <summary>
        /// The prestige cursor moves forward with G and back with T over three options. In trial
        /// mode, Y on an option leaves its box unchecked. With trial off, Y checks the option under
        /// the cursor and Enter carries the choices into the round's scene flags.
        /// </summary>
        [Fact]
        public void G10_PrestigeOptionsAreLockedInTrialAndOtherwiseToggledWithYThenSetByA()
        {
            ToPrestigeOptions(0);
            IList boxes = (IList)Game("lstPrestigeCheckBox");
            // PrestigeCursor reads the live static field on every Value call, so one instance
            // follows the cursor through all the presses below.
            PrestigeCursor selected = new PrestigeCursor();
            int first = selected.Value;
            GameDriver.Press(Keys.G);
            // With three options the forward step wraps: if first is 2, one G press makes the
            // cursor 0, which is (2 + 1) % 3, and T brings it back to 2.
            Assert.Equal((first + 1) % 3, selected.Value);
            GameDriver.Press(Keys.T);
            Assert.Equal(first, selected.Value);
            GameDriver.Press(Keys.Y);
            // boxes[first] is read after the Y press, so this checks that Y had no effect while
            // the trial flag is set.
            Assert.False((bool)Of(boxes[first], "IsChecked"));

            // The trial flag is static game state shared by every test, so the finally block sets
            // it back to true whatever the asserts in between do.
            try
            {
                // Two frames run with the flag cleared before any key is pressed, so the next
                // presses are handled as in the paid game.
                Guide.IsTrialMode = false;
                Frames(2);
                // The loop ends only when the field reads 0, so it works from any starting option.
                while (selected.Value != 0)
                {
                    GameDriver.Press(Keys.T);
                }
                // Y checks option 0, G moves to option 1, and Y checks that too. The third option
                // stays unchecked, which is why EnableBatAttack below is false while the other two
                // flags are true.
                GameDriver.Press(Keys.Y);
                GameDriver.Press(Keys.G);
                GameDriver.Press(Keys.Y);
                GameDriver.Press(Keys.Enter);
                Assert.Equal("MissionStartScreen", State);
                Assert.True((bool)Scene("EnableBreathing"));
                Assert.True((bool)Scene("EnableOnlyHeadShotKill"));
                Assert.False((bool)Scene("EnableBatAttack"));
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }

        /// <summary>
        /// Enter on the prestige options starts the round intro, where the round label slides
        /// right. The round then runs with ten walking zombies, moving bats, and the HUD's starting
        /// values.
        /// </summary>
        [Fact]
        public void G11_RoundIntroShowsTheRoundThenZombiesAndBatsMoveWithTheHudValues()
        {
            ToPrestigeOptions(0);
            GameDriver.Press(Keys.Enter);
            Assert.Equal("MissionStartScreen", State);
            // Only the X of roundPos is sampled; five frames later it must be larger, which shows
            // the label is moving right rather than standing still.
            float x = ((Vector2)Scene("roundPos")).X;
            Frames(5);
            Assert.True(((Vector2)Scene("roundPos")).X > x);
            Assert.True(Until(() => State == "Run", 600), State);

            // Zombies whose animation scene object has visibility None are not in play. Only the
            // rest are wrapped and counted, and round 1 of Deliverance puts exactly ten of them in
            // play, the same as the kill target.
            List<Zombie> walking = new List<Zombie>();
            foreach (object zombie in List("GameScene", "zombies"))
            {
                if (Visibility(Of(Of(zombie, "Body"), "AnimationSceneObject")) != "None")
                    walking.Add(new Zombie(zombie));
            }
            Assert.Equal(10, walking.Count);
            Assert.Equal(10, (int)Scene("TotalZombieToKill"));
            Frames(5);
            // Position, clip time and bat position are all taken after the same five frames, so
            // the 30 frames that follow are the only interval being compared.
            Vector3 before = walking[0].Position;
            // The animation controller's time is checked separately from the position, so a zombie
            // that slides without its Walk clip playing would fail here.
            object clip = Of(Of(walking[0].Target, "Body"), "AnimationController");
            TimeSpan clipTime = (TimeSpan)Of(clip, "time");
            object bat = List("GameScene", "lstBats")[0];
            Vector3 batBefore = (Vector3)Of(Of(bat, "Body"), "position");
            Frames(30);
            Assert.NotEqual(before, walking[0].Position);
            Assert.Equal("Walk", walking[0].Action);
            Assert.NotEqual(clipTime, (TimeSpan)Of(clip, "time"));
            Assert.NotEqual(batBefore, (Vector3)Of(Of(bat, "Body"), "position"));

            // what the HUD draws: kills/to kill, money, round, bullets in the box/in all
            Assert.True(GameDriver.Field<Level>("level1")[1].Visible);
            // At the start of round 1 the HUD reads no kills, no money and round 1, and the gun
            // holds 5 in the box and 50 in all.
            Assert.Equal(StateOfGame.Run, Engine.StateOfGame);
            Assert.Equal(0, (int)Scene("CurrentKill"));
            Assert.Equal(0, (int)Player("MoneyLeft"));
            Assert.Equal(1, (int)Scene("currentRound"));
            Assert.Equal(5, (int)Of(Gun, "noOfBulletsLeftInBox"));
            Assert.Equal(50, (int)Of(Gun, "totalBullets"));
        }

        /// <summary>
        /// Each of the arrows, W/S, Z, Space and X is checked against the gun, the camera or the
        /// sound name it changes.
        /// </summary>
        [Fact]
        public void G12_ArrowsAimWAndSStepZZoomsSpaceFiresAndPadXReloads()
        {
            // A round still running from an earlier test is reused. Otherwise mode 0, Deliverance,
            // is started.
            if (State != "Run") ToRound(0);
            Vector3 rotation = (Vector3)Of(Gun, "rotation");
            // Each aiming check compares with the rotation read just before that press. Only the
            // direction of the change is tested, not its size. Left raises rotation.Y, Up raises
            // Z, and Down lowers it.
            GameDriver.Press(Keys.Left, 10);
            Assert.True(((Vector3)Of(Gun, "rotation")).Y > rotation.Y);
            rotation = (Vector3)Of(Gun, "rotation");
            GameDriver.Press(Keys.Up, 10);
            Assert.True(((Vector3)Of(Gun, "rotation")).Z > rotation.Z);
            rotation = (Vector3)Of(Gun, "rotation");
            GameDriver.Press(Keys.Down, 10);
            Assert.True(((Vector3)Of(Gun, "rotation")).Z < rotation.Z);
            Vector3 position = (Vector3)Of(Of(Gun, "body"), "Position");
            GameDriver.Press(Keys.W, 10);
            Vector3 stepped = (Vector3)Of(Of(Gun, "body"), "Position");
            Assert.NotEqual(position, stepped);
            // S is only required to bring the body nearer its start than W left it, not back to
            // the exact same point.
            GameDriver.Press(Keys.S, 10);
            Assert.True(Vector3.Distance(position, (Vector3)Of(Of(Gun, "body"), "Position")) < Vector3.Distance(position, stepped));

            // Z held looks through the scope
            Camera camera = (Camera)Scene("camera");
            // Key holds the key down until it is released with false. The camera's FOV is 30 while
            // Z is held and 50 once it is let go.
            Key(Keys.Z, true);
            Frames(3);
            Assert.True((bool)Of(Gun, "Zoomed"));
            Assert.Equal(30f, camera.FOV);
            Key(Keys.Z, false);
            Frames(3);
            Assert.False((bool)Of(Gun, "Zoomed"));
            Assert.Equal(50f, camera.FOV);

            // a shot (into the sky, so that no zombie's cue follows the gun's)
            GameDriver.Press(Keys.Up, 30);
            // The box count is read after aiming 30 frames upward, so the single shot's cost is
            // the only change measured.
            int inBox = (int)Of(Gun, "noOfBulletsLeftInBox");
            GameDriver.Press(Keys.Space);
            Assert.Equal(inBox - 1, (int)Of(Gun, "noOfBulletsLeftInBox"));
            Assert.Equal("fire1", Engine.GameSound.SoundName);

            // The total is read after the shot. The reload refills the box to 5 and takes the
            // spent round out of the total. For example, 4 in the box and 50 in all end as 5 and
            // 49.
            int total = (int)Of(Gun, "totalBullets");
            GameDriver.Press(Keys.X);
            Assert.Equal("generic_shot_reload", Engine.GameSound.SoundName);
            Assert.True(Until(() => (int)Of(Gun, "noOfBulletsLeftInBox") == 5, 600));
            Assert.Equal(total - 1, (int)Of(Gun, "totalBullets"));
        }

        /// <summary>
        /// Q and E zoom in and out, D1 works the Zombie-Scope, D3 holds the breath, and H and F
        /// move between the available weapons.
        /// </summary>
        [Fact]
        public void G12a_PadShouldersZoomDPadChangesWeaponTriggerScopesAndStickClickHoldsBreath()
        {
            if (State != "Run") ToRound(0);
            Steady();
            Camera camera = (Camera)Scene("camera");
            // Held for 30 frames, Q zooms further than Z does, taking the FOV below Z's 30.
            GameDriver.Press(Keys.Q, 30);
            Assert.True((bool)Of(Gun, "Zoomed"));
            Assert.True(camera.FOV < 30f);

            // Zombie-Scope: held left trigger while zoomed, with cells, switches the glitch on
            Set("Player", "hasScope", true);
            // One cell is enough to switch the scope on. The glitch effect follows the scope and
            // goes off as soon as D1 is released.
            Set("Player", "ScopeBatteryLeft", 1);
            object glitch = Game("glitch");
            Key(Keys.D1, true);
            Frames(3);
            Assert.True((bool)Player("IsScopeActive"));
            Assert.True((bool)Of(glitch, "IsActive"));
            Key(Keys.D1, false);
            Frames(3);
            Assert.False((bool)Of(glitch, "IsActive"));

            // The breath hold needs the EnableBreathing prestige flag. Releasing D3 ends the hold
            // and also leaves allowBreathHold false.
            Set("GameScene", "EnableBreathing", true);
            Key(Keys.D3, true);
            Frames(3);
            Assert.True((bool)Player("holdBreath"));
            Key(Keys.D3, false);
            Frames(3);
            Assert.False((bool)Player("holdBreath"));
            Assert.False((bool)Player("allowBreathHold"));

            // Sixty frames of E take the zoom all the way out to the default FOV of 50.
            GameDriver.Press(Keys.E, 60);
            Assert.False((bool)Of(Gun, "Zoomed"));
            Assert.Equal(50f, camera.FOV);

            // Weapon changes move only among lstAvailableWeapons. Adding weapons[1] gives H a
            // second gun to select, with the change_weapon sound, and F selects weapons[0] again.
            IList weapons = List("Player", "lstWeapons");
            IList available = List("Player", "lstAvailableWeapons");
            available.Add(weapons[1]);
            GameDriver.Press(Keys.H);
            Assert.Same(weapons[1], Gun);
            Assert.Equal("change_weapon", Engine.GameSound.SoundName);
            GameDriver.Press(Keys.F);
            Assert.Same(weapons[0], Gun);
        }

        /// <summary>
        /// A zombie has 100 health. A body shot takes 50 and pays nothing, so the second body shot
        /// kills and pays 500, while a head shot kills at once and pays 750. With head-shot-only
        /// set, body shots do nothing. A downed bat pays 200.
        /// </summary>
        [Fact]
        public void G12b_BodyShotsWoundHeadShotsKillAndKillsEarnMoneyHeadShotsMore()
        {
            ToRound(0);
            int money = (int)Player("MoneyLeft");
            Zombie zombie = LiveZombie();
            ShootAt(zombie, false);
            Assert.Equal(50f, zombie.Health);
            Assert.False(zombie.IsDead);
            // The blood emitter is placed where the shot hit: within 2 units of a point 3 above
            // the zombie's position.
            object blood = Of(Of(Scene("bloodParticleSystemTemplate"), "Emitter"), "PositionData");
            Assert.InRange(Vector3.Distance((Vector3)Of(blood, "Position"), zombie.Position + new Vector3(0, 3, 0)), 0f, 2f);
            Assert.Equal(money, (int)Player("MoneyLeft"));
            ShootAt(zombie, false);
            Assert.True(zombie.IsDead);
            Assert.Equal("Die", zombie.Action);
            Assert.Equal(1, (int)Scene("CurrentKill"));
            Assert.Equal(money + 500, (int)Player("MoneyLeft"));

            // After two kills the money is the start plus 500 for the body-shot kill and 750 for
            // the head shot, 1250 in all.
            zombie = LiveZombie();
            ShootAt(zombie, true);
            Assert.True(zombie.IsDead);
            Assert.Equal(money + 500 + 750, (int)Player("MoneyLeft"));

            // with the head-shot-only prestige option a body shot does no harm
            Set("GameScene", "EnableOnlyHeadShotKill", true);
            zombie = LiveZombie();
            ShootAt(zombie, false);
            Assert.Equal(100f, zombie.Health);
            // The zombie's target is switched to RoundBuilding2 and it is shot in the body again.
            // Its health still stays at 100.
            SetOf(zombie.Target, "target", "RoundBuilding2");
            ShootAt(zombie, false);
            Assert.Equal(100f, zombie.Health);
            Set("GameScene", "EnableOnlyHeadShotKill", false);
            // The shots above spent bullets, so the box is refilled to 5 before the bat shot.
            SetOf(Gun, "noOfBulletsLeftInBox", 5);

            // a bat shot down earns 200
            object bat = List("GameScene", "lstBats")[0];
            object body = Of(bat, "Body");
            // With speed 0 the bat stays where it is placed for the shot.
            SetOf(bat, "speed", 0f);
            Steady();
            Vector3 from = (Vector3)Of(Of(Gun, "body"), "Position");
            Vector3 aim = (Vector3)Of(Of(Of(Gun, "point"), "body"), "Position");
            // The bat is put 20 units from the gun body along the unit line toward the gun's
            // aiming point, which is the path the next shot takes.
            SetOf(body, "position", from + Vector3.Normalize(aim - from) * 20);
            money = (int)Player("MoneyLeft");
            // One frame of Space fires, and one more frame runs before isDead and the money are
            // read.
            GameDriver.Press(Keys.Space, 1);
            GameDriver.Frame();
            Assert.True((bool)Of(bat, "isDead"));
            Assert.Equal(money + 200, (int)Player("MoneyLeft"));
        }

        /// <summary>
        /// The gun is aimed at the centre of SmallBuilding1's wall and fired once. Exactly one
        /// bullet mark that was hidden before the shot becomes Rendered, and it lies on the
        /// bullet's ray.
        /// </summary>
        [Fact]
        public void G12b1_AShotIntoABuildingLeavesABulletMarkOnTheLineOfFire()
        {
            if (State != "Run") ToRound(0);
            Steady();
            BoundingFrustum wall = (BoundingFrustum)Get("SmallBuilding1", "wall");
            Vector3 center = Vector3.Zero;
            // A frustum has eight corners, so adding each corner divided by 8 gives their average,
            // the wall's centre.
            foreach (Vector3 corner in wall.GetCorners())
            {
                center += corner / 8;
            }
            Vector3 from = (Vector3)Of(Of(Gun, "body"), "Position");
            Vector3 to = Vector3.Normalize(center - from);
            // The yaw is atan2(-z, x) plus a quarter turn and the pitch is asin(y) of the unit
            // direction. For example, the direction (0, 0, -1) gives atan2(1, 0) = π/2, plus π/2,
            // a yaw of π. The direction (1, 0, 0) gives a yaw of π/2. A level direction gives a
            // pitch of 0.
            SetOf(Gun, "rotation", new Vector3(0, (float)Math.Atan2(-to.Z, to.X) + MathHelper.PiOver2, (float)Math.Asin(to.Y)));
            Steady();
            // Only marks hidden before the shot are listed, so marks left visible by earlier shots
            // cannot be counted as the new one.
            List<object> hidden = new List<object>();
            foreach (object mark in List("GameScene", "bulletMarks"))
            {
                if (Visibility(Of(mark, "sceneObject")) == "None") hidden.Add(mark);
            }

            GameDriver.Press(Keys.Space, 1);
            GameDriver.Frame();
            // one mark, on the line of fire where it meets a building
            List<object> shown = hidden.FindAll(mark => Visibility(Of(mark, "sceneObject")) == "Rendered");
            Assert.Single(shown);
            Ray ray = (Ray)Of(Of(Gun, "bullet"), "ray");
            Vector3 hit = (Vector3)Of(Of(shown[0], "body"), "Position");
            // The hit is compared with its projection onto the ray, ray.Position plus Direction
            // times dot(hit − Position, Direction). For a unit Direction that is the ray's closest
            // point, so a distance under 0.01 puts the mark on the line of fire.
            Assert.InRange(Vector3.Distance(hit, ray.Position + ray.Direction * Vector3.Dot(hit - ray.Position, ray.Direction)), 0f, 0.01f);
        }

        /// <summary>
        /// Mission is locked in trial mode, so the flag is cleared. In Mission a head-shot kill
        /// pays 1200 and a two-body-shot kill pays 1000, against 750 and 500 in Deliverance.
        /// </summary>
        [Fact]
        public void G12c_KillsOutsideDeliveranceEarnMore()
        {
            try
            {
                Guide.IsTrialMode = false;
                ToRound(1);
                Assert.Equal("Mission", GameMode);
                int money = (int)Player("MoneyLeft");
                Zombie first = LiveZombie();
                ShootAt(first, true);
                Assert.True(first.IsDead);
                Assert.Equal(money + 1200, (int)Player("MoneyLeft"));
                Zombie zombie = LiveZombie();
                ShootAt(zombie, false);
                ShootAt(zombie, false);
                Assert.Equal(money + 1200 + 1000, (int)Player("MoneyLeft"));
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }

        /// <summary>
        /// In Deliverance a zombie set on GroundTarget1 attacks the first roof civilian when it
        /// stands at its target position. The civilian's loss ends the round on the FailScreen.
        /// </summary>
        [Fact]
        public void G13_DeliveranceZombiesAttackTheCivilianAndLosingItFailsTheRound()
        {
            ToRound(0);
            object civilian = List("GameScene", "roofTargets")[0];
            Assert.Equal("Rendered", Visibility(Of(Of(civilian, "targetBody"), "sceneObject")));
            Assert.Equal(100f, (float)Of(civilian, "health"));

            Zombie zombie = LiveZombie();
            Assert.Equal("GroundTarget1", Of(zombie.Target, "target").ToString());
            // Zig-zag movement is switched off so the zombie stays on the target position it is
            // moved to. Three frames later it has switched to Attack and the civilian's health has
            // fallen.
            SetOf(zombie.Target, "moveZigZag", false);
            zombie.Position = (Vector3)Of(zombie.Target, "targetPosition");
            Frames(3);
            Assert.Equal("Attack", zombie.Action);
            Assert.True((bool)Of(civilian, "isZombieAttacking"));
            Assert.True((bool)Scene("zombieAttackingCivilian"));
            Assert.True((float)Of(civilian, "health") < 100f);

            // The health is left just above zero, so reaching the FailScreen within ten frames
            // relies on the ongoing attack taking the rest.
            SetOf(civilian, "health", 0.001f);
            Assert.True(Until(() => State == "FailScreen", 10), State);
            Assert.Equal("You Failed to save them", (string)Game("FailMassage"));
        }

        /// <summary>
        /// The Mission clock loses as much as the game time that passes. Inside the last minute it
        /// plays tick_tick, and at zero the round fails.
        /// </summary>
        [Fact]
        public void G14_MissionTimerCountsDownInGameTimeAndTicksInItsLastMinute()
        {
            try
            {
                Guide.IsTrialMode = false;
                ToRound(1);
                Assert.Equal("Mission", GameMode);
                // start and gameTime are read in the same frame, after one frame of running, so
                // both measure the same 120 frames. They must agree to within 0.1 s.
                Frames(1);
                TimeSpan start = (TimeSpan)Game("CurrentTime");
                TimeSpan gameTime = Engine.GameTime.TotalGameTime;
                Frames(120);
                double passed = (Engine.GameTime.TotalGameTime - gameTime).TotalSeconds;
                double counted = (start - (TimeSpan)Game("CurrentTime")).TotalSeconds;
                Assert.InRange(counted, passed - 0.1, passed + 0.1);

                // the last minute: the clock pulses and tick_tick plays every second
                SetOf(GameDriver.Game, "TotalTime", (TimeSpan)Game("TotalTime") - TimeSpan.FromSeconds(70));
                Assert.True(Until(() => Engine.GameSound.SoundName == "tick_tick", 90));
                Assert.True((TimeSpan)Game("CurrentTime") < TimeSpan.FromMinutes(1));

                // A further 60 seconds takes the time left below zero, and within five frames the
                // round fails with the out-of-time message.
                SetOf(GameDriver.Game, "TotalTime", (TimeSpan)Game("TotalTime") - TimeSpan.FromSeconds(60));
                Assert.True(Until(() => State == "FailScreen", 5), State);
                Assert.Equal("You are out of time", (string)Game("FailMassage"));
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }

        /// <summary>
        /// Weekend Fun loads the stored best time into the scene. Its first round asks for 5
        /// zombies and 5 bats, and a bat's bite costs 4 health. A finished round faster than the
        /// stored time replaces it and adds a record line to the end messages.
        /// </summary>
        [Fact]
        public void G14a_WeekendFunBatsFlyAndAFasterRoundSavesTheBestTime()
        {
            try
            {
                Guide.IsTrialMode = false;
                // Best-time slot 0 is set to an hour, so any round finished here counts as faster.
                HighScores.SetNewBestTime(0, TimeSpan.FromHours(1).Ticks);
                ToRound(2);
                Assert.Equal("WeekEndFun", GameMode);
                Assert.Equal(TimeSpan.FromHours(1), (TimeSpan)Scene("currentBestTime"));
                Assert.Equal(5, (int)Scene("TotalZombieToKill"));
                Assert.Equal(5, (int)Scene("TotalBatToKill"));
                object bat = List("GameScene", "lstBats")[0];
                Vector3 batBefore = (Vector3)Of(Of(bat, "Body"), "position");
                Frames(10);
                Assert.NotEqual(batBefore, (Vector3)Of(Of(bat, "Body"), "position"));

                // a bat that reaches the player takes 4 of its health
                Vector3 eye = ((Camera)Scene("camera")).Position;
                // The bat is forced into an attack right at the camera's eye, half a unit above
                // it, so its bite lands in the next frame.
                SetOf(bat, "isAttacking", true);
                SetOf(bat, "nextPosition", eye);
                SetOf(Of(bat, "Body"), "position", eye + new Vector3(0, 0.5f, 0));
                float health = (float)Player("Health");
                Frames(1);
                Assert.Equal(health - 4, (float)Player("Health"));

                // all zombies but no bats: the round goes on
                Set("GameScene", "CurrentKill", 5);
                Frames(3);
                Assert.Equal("Run", State);

                // The kill count is reset before FinishRound so the round ends through that call
                // and its timing.
                Set("GameScene", "CurrentKill", 0);
                FinishRound();
                // timer holds the finished round's time. It becomes the scene's best time and is
                // stored in slot 0 as ticks.
                TimeSpan time = (TimeSpan)Scene("timer");
                Assert.True(time > TimeSpan.Zero);
                Assert.Equal(time, (TimeSpan)Scene("currentBestTime"));
                Assert.Equal(time.Ticks, HighScores.GetBestTime(0));
                Assert.Contains((List<string>)Game("lstLevelEndData"), m => m.StartsWith("New Record Time: "));
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }

        [Fact]
        public void G14b_ASlowerWeekendFunRoundKeepsTheBestTime()
        {
            try
            {
                Guide.IsTrialMode = false;
                // A best time of one tick cannot be beaten, so the stored value stays 1 and no
                // record line is added.
                HighScores.SetNewBestTime(0, 1);
                ToRound(2);
                FinishRound();
                Assert.Equal(1, HighScores.GetBestTime(0));
                Assert.DoesNotContain((List<string>)Game("lstLevelEndData"), m => m.StartsWith("New Record Time: "));
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }

        /// <summary>
        /// Finishing a round lists three end messages. The display steps through them to the tip
        /// and then moves to the FinishScreen, with the round counter already at the next round.
        /// </summary>
        [Fact]
        public void G15_ARoundFinishedShowsItsMessagesThenTheBetweenRoundsScreen()
        {
            ToRound(0);
            FinishRound();
            Assert.Equal(new List<string> { "Round finished successfully", "Prestige Points Earned: 0",
                "Tip: Buy Zombie-Scope for spotting zombies" }, (List<string>)Game("lstLevelEndData"));
            Assert.True(Until(() => (string)Game("RoundDataDisplay") == "Tip: Buy Zombie-Scope for spotting zombies", 1500));
            Assert.True(Until(() => State == "FinishScreen", 1500), State);
            Assert.Equal(2, (int)Scene("currentRound"));

            // Y on the FinishScreen opens the prestige options. Enter there returns to the
            // FinishScreen rather than starting the round. Enter on the FinishScreen then goes
            // through the intro to round 2.
            GameDriver.Press(Keys.Y);
            Assert.Equal("SetLevelPrestigeParams", State);
            GameDriver.Press(Keys.Enter);
            Assert.Equal("FinishScreen", State);
            GameDriver.Press(Keys.Enter);
            Assert.Equal("MissionStartScreen", State);
            Assert.True(Until(() => State == "Run", 600), State);
            Assert.Equal(2, (int)Scene("currentRound"));
        }

        [Fact]
        public void G15a_EachNextRoundIsHarder()
        {
            // Deliverance round 2 (from G15 or afresh): ten more zombies, a second civilian
            if (State != "Run" || (int)Scene("currentRound") != 2)
            {
                // The Until result is not asserted here. If Run is not reached, the count asserts
                // below fail instead.
                ToBetweenRounds();
                GameDriver.Press(Keys.Enter);
                Until(() => State == "Run", 600);
            }
            // Round 2 of Deliverance asks for 20 zombies against round 1's 10, sets ZombieBuilding
            // to 2, and shows the second roof civilian.
            Assert.Equal(20, (int)Scene("TotalZombieToKill"));
            Assert.Equal(2, (int)Scene("ZombieBuilding"));
            Assert.Equal("Rendered", Visibility(Of(Of(List("GameScene", "roofTargets")[1], "targetBody"), "sceneObject")));

            // Mission: five more zombies and two more minutes; Weekend Fun: its table
            Action next = () => typeof(CityCondemend.Game1).GetMethod("MissionStartConditions",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(GameDriver.Game, null);
            // next calls Game1's private MissionStartConditions by reflection, so the counts for a
            // new round can be checked without playing one. The scene's mode is saved so the
            // finally block can put it back.
            object mode = Scene("gameMode");
            try
            {
                // from round 5 the fast zombies come too (paid: the trial ends after round 2)
                Guide.IsTrialMode = false;
                ToBetweenRounds();
                // At the between-rounds screen currentRound already names the coming round, so
                // setting 5 here makes Enter start round 5, where every fast zombie is Rendered.
                Set("GameScene", "currentRound", 5);
                GameDriver.Press(Keys.Enter);
                Assert.True(Until(() => State == "Run", 600), State);
                foreach (object zombie in List("GameScene", "fastZombies"))
                {
                    Assert.Equal("Rendered", Visibility(Of(Of(zombie, "Body"), "AnimationSceneObject")));
                }

                // From 5 zombies and 2 minutes, one call gives 10 zombies and 4 minutes: five more
                // and two more.
                Set("GameScene", "gameMode", Mode("Mission"));
                Set("GameScene", "TotalZombieToKill", 5);
                Set("GameScene", "TotalMinutes", 2);
                next();
                Assert.Equal(10, (int)Scene("TotalZombieToKill"));
                Assert.Equal(4, (int)Scene("TotalMinutes"));

                // Weekend Fun counts come from the round number, not from the counts before the
                // call. TotalZombieToKill goes from 10 to 15 at round 4, with 20 bats, and to 25
                // at round 21.
                Set("GameScene", "gameMode", Mode("WeekEndFun"));
                Set("GameScene", "currentRound", 4);
                next();
                Assert.Equal(15, (int)Scene("TotalZombieToKill"));
                Assert.Equal(20, (int)Scene("TotalBatToKill"));
                Set("GameScene", "currentRound", 21);
                next();
                Assert.Equal(25, (int)Scene("TotalZombieToKill"));
            }
            finally
            {
                // The saved mode is put back before the trial flag, so later tests find the scene
                // as they left it.
                Set("GameScene", "gameMode", mode);
                Guide.IsTrialMode = true;
            }
        }

        /// <summary>
        /// X on the FinishScreen opens the shop. Buying weapon item 1 costs 20000 and makes that
        /// weapon available. Enter on the bought item then sells 10 bullets for 300, and X returns
        /// to the FinishScreen.
        /// </summary>
        [Fact]
        public void G16_TheWeaponShopSellsWithTheMoneyLeft()
        {
            ToBetweenRounds();
            Set("Player", "MoneyLeft", 25000);
            GameDriver.Press(Keys.X);
            Assert.Equal("WeaponShopScreen", State);
            IList items = List("GameScene", "lstWeaponItems");
            // H is pressed until item 1 is selected, so the loop works from any starting item.
            while ((int)Scene("selectedWeaponItem") != 1)
            {
                GameDriver.Press(Keys.H);
            }
            Assert.True((bool)Of(items[1], "isSelected"));

            IList weapons = List("Player", "lstWeapons");
            GameDriver.Press(Keys.Enter);
            Assert.True((bool)Of(items[1], "IsBought"));
            Assert.Equal(5000, (int)Player("MoneyLeft"));
            Assert.True(List("Player", "lstAvailableWeapons").Contains(weapons[1]));
            int bullets = (int)Of(weapons[1], "totalBullets");
            // Enter on an item already bought buys ammunition instead: 5000 becomes 4700, and the
            // weapon gains 10 bullets.
            GameDriver.Press(Keys.Enter);
            Assert.Equal(4700, (int)Player("MoneyLeft"));
            Assert.Equal(bullets + 10, (int)Of(weapons[1], "totalBullets"));

            GameDriver.Press(Keys.X);
            Assert.Equal("FinishScreen", State);
        }

        [Fact]
        public void G16a_ShopPricesScopeCellsHealthAndNoSaleWithoutTheMoney()
        {
            ToBetweenRounds();
            GameDriver.Press(Keys.X);
            IList items = List("GameScene", "lstWeaponItems");
            // 39999 is too little for item 2. The purchase is refused and the money is left as it
            // was.
            Set("Player", "MoneyLeft", 39999);
            while ((int)Scene("selectedWeaponItem") != 2) GameDriver.Press(Keys.F);
            GameDriver.Press(Keys.Enter);
            Assert.False((bool)Of(items[2], "IsBought"));
            Assert.Equal(39999, (int)Player("MoneyLeft"));

            // One H press moves to the Zombie-Scope. It costs 5000 and comes with 2 cells, so 6000
            // leaves 1000. A further Enter buys one more cell for 500.
            GameDriver.Press(Keys.H);
            Set("Player", "MoneyLeft", 6000);
            GameDriver.Press(Keys.Enter);
            Assert.True((bool)Player("hasScope"));
            Assert.Equal(2, (int)Player("ScopeBatteryLeft"));
            Assert.Equal(1000, (int)Player("MoneyLeft"));
            GameDriver.Press(Keys.Enter);
            Assert.Equal(3, (int)Player("ScopeBatteryLeft"));
            Assert.Equal(500, (int)Player("MoneyLeft"));

            // The next item is health. 500 takes 98 health to 100 and leaves 0 money.
            GameDriver.Press(Keys.H);
            Set("Player", "Health", 98f);
            GameDriver.Press(Keys.Enter);
            Assert.Equal(100f, (float)Player("Health"));
            Assert.Equal(0, (int)Player("MoneyLeft"));
            // At full health Enter sells nothing, and the 500 stays.
            Set("Player", "MoneyLeft", 500);
            GameDriver.Press(Keys.Enter);
            Assert.Equal(500, (int)Player("MoneyLeft"));
            GameDriver.Press(Keys.X);
        }

        [Fact]
        public void G17_DyingFailsTheRoundThenTheMessageFadesBackToTheMenu()
        {
            // a bat's bite that takes the last health in the frame that finds every zombie killed: the round is won
            ToRound(0);
            // Kills are set equal to the target and health to one bite's worth, 4. The frame that
            // empties health also finds every zombie killed, and the state moves to
            // DisplayRoundData, not the FailScreen.
            Set("GameScene", "CurrentKill", Scene("TotalZombieToKill"));
            Set("Player", "Health", 4f);
            object bat = List("GameScene", "lstBats")[0];
            Vector3 eye = ((Camera)Scene("camera")).Position;
            SetOf(bat, "isAttacking", true);
            SetOf(bat, "nextPosition", eye);
            SetOf(Of(bat, "Body"), "position", eye + new Vector3(0, 0.5f, 0));
            Frames(1);
            Assert.Equal(0f, (float)Player("Health"));
            Assert.Equal("DisplayRoundData", State);

            // A fresh round with health set to 0 fails with the death message. It then settles
            // back on menu screen 0 with the engine state None within 1000 frames.
            ToRound(0);
            Set("Player", "Health", 0f);
            Assert.True(Until(() => State == "FailScreen", 5), State);
            Assert.Equal("You are Dead", (string)Game("FailMassage"));
            Assert.True(Until(() => Settled, 1000), State);
            Assert.Same(Screen(0), Levels.MenuSystem.ActiveScreen);
            Assert.Equal(StateOfGame.None, Engine.StateOfGame);
        }

        [Fact]
        public void G17a_RunningOutOfAmmoFailsTheRound()
        {
            ToRound(0);
            // With nothing in the box and nothing in all, the round fails with the out-of-ammo
            // message within 120 frames.
            SetOf(Gun, "totalBullets", 0);
            SetOf(Gun, "noOfBulletsLeftInBox", 0);
            Assert.True(Until(() => State == "FailScreen", 120), State);
            Assert.Equal("You are Out of Ammo", (string)Game("FailMassage"));
        }

        /// <summary>
        /// The trial ends after round 2, so the flag is cleared. Finishing round 15 leads to the
        /// EndScreen, and Enter there settles on menu screen 0.
        /// </summary>
        [Fact]
        public void G18_AfterRoundFifteenTheGameIsCompleteAndABackToTheMenu()
        {
            try
            {
                Guide.IsTrialMode = false;
                ToRound(0);
                Set("GameScene", "currentRound", 15);
                FinishRound();
                Assert.True(Until(() => State == "EndScreen", 3000), State);
                GameDriver.Press(Keys.Enter);
                Assert.True(Until(() => Settled, 300), State);
                Assert.Same(Screen(0), Levels.MenuSystem.ActiveScreen);
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }

        /// <summary>
        /// Weekend Fun kills move the award index. The fifth kill unlocks index 0, and index 19,
        /// all twenty, goes no higher. At game over the kill total and award count go into
        /// Profiles.lst. SaveHighScores writes highscores.lst, and both are read back after the
        /// in-memory values are cleared.
        /// </summary>
        [Fact]
        public void G22_ProfileAndHighScoresAreSavedToTheStorageFolderAndReadBack()
        {
            try
            {
                Guide.IsTrialMode = false;
                // Weekend Fun kills count toward the awards; the fifth unlocks the first
                ToRound(2);
                string player = Levels.MenuSystem.PlayerName;
                // Both save files are looked for in the CityCondemned folder under the path named
                // by CITYCONDEMEND_STORAGE.
                string folder = Path.Combine(Environment.GetEnvironmentVariable("CITYCONDEMEND_STORAGE"), "CityCondemned");
                Set("GameScene", "TotalNoOfZombieKilled", 4);
                // With 4 kills counted and index −1, one more kill brings the total to 5, which
                // unlocks index 0.
                Set("Player", "maxZombieAchivmentsUnlocked", -1);
                ShootAt(LiveZombie(), true);
                Assert.Equal(0, (int)Player("maxZombieAchivmentsUnlocked"));
                // with all twenty unlocked, a further kill unlocks none
                Set("Player", "maxZombieAchivmentsUnlocked", 19);
                ShootAt(LiveZombie(), true);
                Assert.Equal(19, (int)Player("maxZombieAchivmentsUnlocked"));
                Set("Player", "maxZombieAchivmentsUnlocked", 0);
                Set("GameScene", "TotalNoOfZombieKilled", 5);
                HighScores.SetNewBestTime(3, 12345);

                // game over: the kills and awards go into the profile, which is saved
                File.Delete(Path.Combine(folder, "Profiles.lst"));
                Set("Player", "Health", 0f);
                ToMainMenu();
                // The profile holds the 5 kills and one award: index 0 means one unlocked. The
                // file stores the 5 in XML as <int>5</int>.
                Assert.Equal(5, ProfileScreen.GetCurrentLevelScore(player));
                Assert.Equal(1, ProfileScreen.GetCurrentAchievement(player));
                Assert.Contains("<int>5</int>", File.ReadAllText(Path.Combine(folder, "Profiles.lst")));

                // on exit (paid) the high scores are saved too
                Levels.SaveHighScores();
                Assert.True(File.Exists(Path.Combine(folder, "highscores.lst")));

                // the next start reads them back (into a fresh pool, as in a new process)
                ProfileScreen.UpdateProfileData(player, 0, 0, DifficultyLevel.Easy);
                ((IDictionary)typeof(GlobalVariablePool).GetField("globalVarPool", System.Reflection.BindingFlags.NonPublic
                    | System.Reflection.BindingFlags.Static).GetValue(null)).Remove("HighScoreData");
                // The profile's score is zeroed and the pooled high-score data removed before the
                // reload. The 5 and 12345 read afterwards can then only come from the two files.
                Levels.LoadProfile();
                // Constructing HighScores is what brings highscores.lst back in, so GetBestTime(3)
                // returns the 12345 stored before the save.
                new HighScores(6, LevelManager.device);
                Assert.Equal(5, ProfileScreen.GetCurrentLevelScore(player));
                Assert.Equal(12345, HighScores.GetBestTime(3));
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }

        /// <summary>Game1's private CheckBox.selectedItem (the prestige option under the cursor).</summary>
        class PrestigeCursor
        {
            /// <summary>
            /// The field is looked up once, on Game1's non-public nested CheckBox type.
            /// selectedItem is static, so it is read with a null instance.
            /// </summary>
            readonly System.Reflection.FieldInfo info = typeof(CityCondemend.Game1)
                .GetNestedType("CheckBox", System.Reflection.BindingFlags.NonPublic)
                .GetField("selectedItem");

            public int Value
            {
                // The value is read again on every access, so it always gives the cursor's current
                // option.
                get { return (int)info.GetValue(null); }
            }
        }
    }
}
