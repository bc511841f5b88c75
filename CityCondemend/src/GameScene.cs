/*
 * Holds the shared, static state of a round and the sniper-bullet hit logic that acts on it. Once
 * per frame, Update runs the building tests in a fixed order while the bullet is active: the first
 * test that hits places a bullet mark through ShowBulletMark and sets the bullet inactive, so
 * every later test skips it. The same method ages the pooled bullet marks and hides them.
 * InitializeZombies reuses a zombie object: it picks a target building and start point from
 * gameMode, currentRound and ZombieBuilding, and it raises that building's zombie counter. The two
 * CheckIfZombieHit methods only measure a distance along the bullet ray; they leave the bullet and
 * the marks unchanged.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Core;
using DPSF.ParticleSystems;
using DPSF;
using ValdaLor;

namespace CityCondemend
{
    class GameScene
    {
        #region Declarations
        /// <summary>
        /// All members are static, so this state stays alive across rounds until some code resets
        /// it; Reset here clears only the player's weapon list.
        /// </summary>
        public static SunburnObject backDrop = null;
        public static Camera camera = null;
        public static bool AutoReload = false;
        public static SpriteFont font;
        public static ParticleSystem hitParticle;
        public static ParticleSystem hitDustParticle;

        public static List<Bat> lstBats = new List<Bat>();
        public static List<Zombie> zombies = new List<Zombie>();
        public static List<Zombie> fastZombies = new List<Zombie>();
        public static List<Civilian> civilians = new List<Civilian>();

        public static List<WeaponItem> lstWeaponItems = new List<WeaponItem>();
        /// <summary>
        /// Twenty zombie counts. They are not read anywhere in this class.
        /// </summary>
        public static List<int> lstNoOfZombiesInWeekEndFun = new List<int>
        {
            5, 10, 10, 15, 20, 25, 30, 30, 30, 30, 35, 35, 40, 40, 40, 50, 50, 55, 65, 75
        };
        /// <summary>
        /// Twenty bat counts, sorted from low to high.
        /// </summary>
        public static List<int> lstNoOfBatsInWeekEndFun = new List<int>() { 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 50, 55, 60, 65, 70, 75, 85, 90, 90, 100 };
        /// <summary>
        /// Twenty kill-count thresholds, from 5 up to 100000.
        /// </summary>
        public static List<int> lstNoOfZombiesAchivments = new List<int>() { 5, 20, 50, 100, 500, 750, 1000, 1500, 2500, 5000, 10000, 15000, 20000, 25000, 30000, 35000, 40000, 50000, 75000, 100000 };
        public static int selectedWeaponItem = 0;

        public static int groundTarget1NoOfZombies = 0;
        public static int groundTarget2NoOfZombies = 0;

        /// <summary>
        /// Together with TotalSeconds this gives a starting value of 3:00.
        /// </summary>
        public static int TotalMinutes = 3;
        public static int TotalSeconds = 0;
        public static int currentRound = 1;
        /// <summary>
        /// Sets the upper bound of the target roll in InitializeZombies for early rounds, for
        /// Mission, and for any other mode. With the starting value 1, the roll is GetRandomInt(1,
        /// 2).
        /// </summary>
        public static int ZombieBuilding = 1;
        public static Vector2 roundPos = new Vector2(-50, 350);

        public static int TotalZombieToKill;
        public static int CurrentKill;
        public static int CiviliansKilled;
        public static int TotalZombiesGenereted = 0;

        public static int TotalBatToKill;
        public static int CurrentBatKill;
        public static int TotalBatGenereted;

        public static int TotalNoOfZombieKilled = 0;
        public static int TotalNoOfBatsKilled = 0;

        /// <summary>
        /// A fixed pool of mark objects. A mark is free when its Visibility is None, and
        /// ShowBulletMark takes the first free one.
        /// </summary>
        public static List<SunburnObject> bulletMarks = new List<SunburnObject>();

        public static List<RoofTarget> roofTargets = new List<RoofTarget>();

        public static Texture2D zombieSpot;

        /// <summary>
        /// Scratch hit point shared by every collision test. It is written just before each
        /// ShowBulletMark call that uses it.
        /// </summary>
        private static Vector3 tempPos;

        /// <summary>
        /// Scratch flag for the window tests. It is true when the ray hits a wall and passes
        /// through none of that building's window boxes.
        /// </summary>
        private static bool isHit;


        public static bool EnableBreathing = true;
        public static bool EnableBatAttack = true;
        public static bool EnableOnlyHeadShotKill = false;
        public static bool prestigeSetOnce = false;

        public static DPSF.ParticleSystems.ExplosionFlyingSparksParticleSystem bloodParticleSystemTemplate = null;
        public static DPSF.ParticleSystems.ExplosionDebrisParticleSystem blood1ParticleSystem = null;
        public static FountainParticleSystem bloodParticleSystemFPS = null;
        /// <summary>
        /// Starts as None, so a zombie set up before a mode is chosen takes the ZombieBuilding
        /// branch in InitializeZombies.
        /// </summary>
        public static GameMode gameMode = GameMode.None;
        public static bool showAchivementUnlock = false;
        public static bool closeAchivmentUnlocked = false;
        public static bool ChangeWeaponControlShown = false;
        public static bool ZombieScopeShown = false;
        public static bool zombieAttackingCivilian = false;

        public static CheckTime achivementTime = new CheckTime();
        public static CheckTime attackTime = new CheckTime();
        public static float achivementTextureScale = 0.5f;
        public static float achivementTextureRotation = 0f;

        public static TimeSpan currentBestTime = new TimeSpan();
        public static TimeSpan timer = new TimeSpan(0,0,0);

        private static float tempDis;
        #endregion

        #region Tests
        /// <summary>
        /// Tests the active bullet against each roof wall in list order. The first wall hit places
        /// a mark at the impact point and deactivates the bullet. The isActive check inside the
        /// loop then fails for every remaining wall, so at most one mark is placed.
        /// </summary>
        public static void LargeBuilding1RoofCollisionTest()
        {
            for (int i = 0; i < LargeBuilding1.lstRoofWalls.Count; i++)
            {
                if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(LargeBuilding1.lstRoofWalls[i]) != null)
                {
                    // The same ray is tested against the same box a second time. It was non-null a
                    // line earlier, so the impact point is position + direction * distance.
                    float? distance = Player.sniperGun.bullet.ray.Intersects(LargeBuilding1.lstRoofWalls[i]);
                    if (distance != null)
                    {
                        tempPos = Player.sniperGun.body.Position + (Player.sniperGun.bullet.ray.Direction * distance.Value);
                    }

                    ShowBulletMark(tempPos);
                    Player.sniperGun.bullet.isActive = false;
                }
            }
        }

        /// <summary>
        /// Runs per target in this order: show the health box, spin it, then test whether the
        /// bullet picks it up. A box can therefore appear and be collected in the same call.
        /// </summary>
        public static void UpdateTargetHealth()
        {
            for (int i = 0; i < roofTargets.Count; i++)
            {

                // A visible target below 50 health shows its health box once. This method never
                // clears isDisplayedHealth, so it does not show the box again for that target.
                if (roofTargets[i].targetBody.sceneObject.Visibility != ObjectVisibility.None && roofTargets[i].health < 50 && !roofTargets[i].isDisplayedHealth)
                {
                    roofTargets[i].HealthBox.sceneObject.Visibility = ObjectVisibility.RenderedAndCastShadows;

                    // Target index 1 puts its box 12 units above the target body; every other
                    // target uses 10 units.
                    if (i == 1)
                    {
                        roofTargets[i].HealthBox.body.Position = roofTargets[i].targetBody.body.Position + new Vector3(0, 12, 0);
                    }
                    else
                    {
                        roofTargets[i].HealthBox.body.Position = roofTargets[i].targetBody.body.Position + new Vector3(0, 10, 0);
                    }
                    roofTargets[i].HealthBox.UpdateWorld();
                    roofTargets[i].isDisplayedHealth = true;
                }

                if (roofTargets[i].HealthBox.sceneObject.Visibility != ObjectVisibility.None)
                {
                    // Spins a visible box by 0.01 radians about Y on each call.
                    roofTargets[i].HealthBox.body.EulerRotation = (roofTargets[i].HealthBox.body.EulerRotation + new Vector3(0, 0.01f, 0));
                    roofTargets[i].HealthBox.UpdateWorld();
                }

                // A bullet ray through a visible box collects it: the box is hidden, the target's
                // health is set back to 100, and a sound plays. The bullet stays active, so the
                // building tests can still stop it.
                if (roofTargets[i].HealthBox.sceneObject.Visibility != ObjectVisibility.None && (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(roofTargets[i].HealthBox.body.BoundingBox) != null))
                {
                    roofTargets[i].HealthBox.sceneObject.Visibility = ObjectVisibility.None;
                    roofTargets[i].HealthBox.UpdateWorld();
                    roofTargets[i].health = 100;
                    Engine.GameSound.SoundName = "pop_up";
                    Engine.GameSound.PlaySound();
                }
            }
        }


        /// <summary>
        /// Tests wall1 first and wall2 only if the ray misses wall1, so a single call handles at
        /// most one of the two walls.
        /// </summary>
        private static void LargeBuilding1CollisionTest()
        {
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(LargeBuilding1.wall1) != null)
            {
                isHit = true;
                // If the ray hits any window box, isHit becomes false and both loops stop. The
                // shot then passes through the window: no mark is placed and the bullet stays
                // active. An empty window list leaves isHit true, so the wall counts as hit.
                for (int i = 0; i < LargeBuilding1.lstWindowPoints.Count; i++)
                {
                    for (int j = 0; j < LargeBuilding1.lstWindowPoints[i].Count; j++)
                    {
                        if (Player.sniperGun.bullet.ray.Intersects(LargeBuilding1.lstWindowPoints[i][j]) != null)
                        {
                            isHit = false;
                            break;
                        }
                        else
                        {
                            isHit = true;
                        }
                    }

                    if (!isHit)
                    {
                        break;
                    }
                }

                // The wall was hit and no window was passed through, so a mark goes at the wall
                // impact point and the bullet stops.
                if (isHit)
                {
                    float? distance = Player.sniperGun.bullet.ray.Intersects(LargeBuilding1.wall1);
                    if (distance != null)
                    {
                        tempPos = Player.sniperGun.body.Position + (Player.sniperGun.bullet.ray.Direction * distance.Value);
                    }
                    ShowBulletMark(tempPos);
                    Player.sniperGun.bullet.isActive = false;
                }
            }
            else if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(LargeBuilding1.wall2) != null)
            {
                // Same window check as for wall1, using the same window list.
                isHit = true;
                for (int i = 0; i < LargeBuilding1.lstWindowPoints.Count; i++)
                {
                    for (int j = 0; j < LargeBuilding1.lstWindowPoints[i].Count; j++)
                    {
                        if (Player.sniperGun.bullet.ray.Intersects(LargeBuilding1.lstWindowPoints[i][j]) != null)
                        {
                            isHit = false;
                            break;
                        }
                        else
                        {
                            isHit = true;
                        }
                    }

                    if (!isHit)
                    {
                        break;
                    }
                }

                if (isHit)
                {
                    float? distance = Player.sniperGun.bullet.ray.Intersects(LargeBuilding1.wall2);
                    if (distance != null)
                    {
                        tempPos = Player.sniperGun.body.Position + (Player.sniperGun.bullet.ray.Direction * distance.Value);
                    }
                    ShowBulletMark(tempPos);
                    Player.sniperGun.bullet.isActive = false;
                }
            }
        }

        /// <summary>
        /// Same wall-and-window logic as LargeBuilding1CollisionTest, for the single wall of this
        /// building.
        /// </summary>
        private static void SmallBuilding1CollisionTest()
        {
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(SmallBuilding1.wall) != null)
            {
                isHit = true;
                for (int i = 0; i < SmallBuilding1.lstWindowPoints.Count; i++)
                {
                    for (int j = 0; j < SmallBuilding1.lstWindowPoints[i].Count; j++)
                    {
                        if (Player.sniperGun.bullet.ray.Intersects(SmallBuilding1.lstWindowPoints[i][j]) != null)
                        {
                            isHit = false;
                            break;
                        }
                        else
                        {
                            isHit = true;
                        }
                    }

                    if (!isHit)
                    {
                        break;
                    }
                }

                if (isHit)
                {
                    float? distance = Player.sniperGun.bullet.ray.Intersects(SmallBuilding1.wall);
                    if (distance != null)
                    {
                        tempPos = Player.sniperGun.body.Position + (Player.sniperGun.bullet.ray.Direction * distance.Value);
                    }
                    ShowBulletMark(tempPos);
                    Player.sniperGun.bullet.isActive = false;
                }
            }
        }

        /// <summary>
        /// Stops at the first box in list order that the ray hits. That box is not always the
        /// closest one along the ray.
        /// </summary>
        private static void PlayerBuildingCollisionTest()
        {
            if (Player.sniperGun.bullet.isActive)
            {
                for (int i = 0; i < PlayerBuilding.lstBoundingBox.Count; i++)
                {
                    if (Player.sniperGun.bullet.ray.Intersects(PlayerBuilding.lstBoundingBox[i]) != null)
                    {
                        float? distance = Player.sniperGun.bullet.ray.Intersects(PlayerBuilding.lstBoundingBox[i]);
                        if (distance != null)
                        {
                            tempPos = Player.sniperGun.body.Position + (Player.sniperGun.bullet.ray.Direction * distance.Value);
                        }
                        ShowBulletMark(tempPos);
                        Player.sniperGun.bullet.isActive = false;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the ray distance to the first box hit. The player-check boxes are tested before
        /// the general boxes. It returns 0 when the bullet is inactive or nothing is hit, so a hit
        /// at distance 0 cannot be told apart from a miss. The bullet is never deactivated here.
        /// </summary>
        public static float CheckIfZombieHitforRoundBuilding1()
        {
            if (Player.sniperGun.bullet.isActive)
            {
                for (int i = 0; i < RoundBuilding1.lstCheckForPlayerBoundingBox.Count; i++)
                {
                    if (Player.sniperGun.bullet.ray.Intersects(RoundBuilding1.lstCheckForPlayerBoundingBox[i]) != null)
                    {
                        float? distance = Player.sniperGun.bullet.ray.Intersects(RoundBuilding1.lstCheckForPlayerBoundingBox[i]);
                        if (distance != null)
                        {
                            return distance.Value;
                        }
                    }
                }
            }
            if (Player.sniperGun.bullet.isActive)
            {
                for (int i = 0; i < RoundBuilding1.lstBoundingBox.Count; i++)
                {
                    if (Player.sniperGun.bullet.ray.Intersects(RoundBuilding1.lstBoundingBox[i]) != null)
                    {
                        float? distance = Player.sniperGun.bullet.ray.Intersects(RoundBuilding1.lstBoundingBox[i]);
                        if (distance != null)
                        {
                            return distance.Value;
                        }
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Reuses the first hidden mark. If all marks are visible, no mark is placed, but the dust
        /// burst below still plays.
        /// </summary>
        public static void ShowBulletMark(Vector3 pos)
        {
            for (int i = 0; i < bulletMarks.Count; i++)
            {
                if (bulletMarks[i].sceneObject.Visibility == ObjectVisibility.None)
                {
                    bulletMarks[i].body.Position = pos;
                    // Turns the mark about Y to the angle Util.AngleTo gives from the hit point to
                    // the gun, plus half a turn.
                    bulletMarks[i].body.EulerRotation = new Vector3(0, Util.AngleTo(pos, Player.sniperGun.body.Position).Y + MathHelper.ToRadians(180), 0);
                    bulletMarks[i].sceneObject.Visibility = ObjectVisibility.Rendered;
                    break;
                }
            }
            // Emits 50 dust particles at the hit point with zero velocity. This step is skipped
            // when the dust system is null.
            for(int i=0; i<50; i++)
            {
                if(hitDustParticle != null) hitDustParticle.AddParticle(pos, Vector3.Zero);
            }
        }

        /// <summary>
        /// Player-check boxes come first, and the general boxes are tested only if the bullet is
        /// still active afterwards. Within each list the first box hit in list order wins.
        /// </summary>
        private static void RoundBuilding1CollisionTest()
        {
            if (Player.sniperGun.bullet.isActive)
            {
                for (int i = 0; i < RoundBuilding1.lstCheckForPlayerBoundingBox.Count; i++)
                {
                    if (Player.sniperGun.bullet.ray.Intersects(RoundBuilding1.lstCheckForPlayerBoundingBox[i]) != null)
                    {
                        float? distance = Player.sniperGun.bullet.ray.Intersects(RoundBuilding1.lstCheckForPlayerBoundingBox[i]);
                        if (distance != null)
                        {
                            tempPos = Player.sniperGun.body.Position + (Player.sniperGun.bullet.ray.Direction * distance.Value);
                        }
                        ShowBulletMark(tempPos);
                        Player.sniperGun.bullet.isActive = false;
                        break;
                    }
                }
            }
            if (Player.sniperGun.bullet.isActive)
            {
                for (int i = 0; i < RoundBuilding1.lstBoundingBox.Count; i++)
                {
                    if (Player.sniperGun.bullet.ray.Intersects(RoundBuilding1.lstBoundingBox[i]) != null)
                    {
                        float? distance = Player.sniperGun.bullet.ray.Intersects(RoundBuilding1.lstBoundingBox[i]);
                        if (distance != null)
                        {
                            tempPos = Player.sniperGun.body.Position + (Player.sniperGun.bullet.ray.Direction * distance.Value);
                        }
                        ShowBulletMark(tempPos);
                        Player.sniperGun.bullet.isActive = false;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same two-stage test as RoundBuilding1CollisionTest, using RoundBuilding2's lists.
        /// </summary>
        private static void RoundBuilding2CollisionTest()
        {
            if (Player.sniperGun.bullet.isActive)
            {
                for (int i = 0; i < RoundBuilding2.lstCheckForPlayerBoundingBox.Count; i++)
                {
                    if (Player.sniperGun.bullet.ray.Intersects(RoundBuilding2.lstCheckForPlayerBoundingBox[i]) != null)
                    {
                        float? distance = Player.sniperGun.bullet.ray.Intersects(RoundBuilding2.lstCheckForPlayerBoundingBox[i]);
                        if (distance != null)
                        {
                            tempPos = Player.sniperGun.body.Position + (Player.sniperGun.bullet.ray.Direction * distance.Value);
                        }
                        ShowBulletMark(tempPos);
                        Player.sniperGun.bullet.isActive = false;
                        break;
                    }
                }
            }
            if (Player.sniperGun.bullet.isActive)
            {
                for (int i = 0; i < RoundBuilding2.lstBoundingBox.Count; i++)
                {
                    if (Player.sniperGun.bullet.ray.Intersects(RoundBuilding2.lstBoundingBox[i]) != null)
                    {
                        float? distance = Player.sniperGun.bullet.ray.Intersects(RoundBuilding2.lstBoundingBox[i]);
                        if (distance != null)
                        {
                            tempPos = Player.sniperGun.body.Position + (Player.sniperGun.bullet.ray.Direction * distance.Value);
                        }
                        ShowBulletMark(tempPos);
                        Player.sniperGun.bullet.isActive = false;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The order decides which building gets the mark when the ray crosses several: the
        /// player's own building first, then LargeBuilding1, RoundBuilding1, RoundBuilding2 and
        /// SmallBuilding1. The first test that hits deactivates the bullet, so the tests after it
        /// do nothing.
        /// </summary>
        public static void Update()
        {
            if (Player.sniperGun.bullet.isActive)
            {
                PlayerBuildingCollisionTest();
                LargeBuilding1CollisionTest();
                RoundBuilding1CollisionTest();
                RoundBuilding2CollisionTest();
                SmallBuilding1CollisionTest();
            }

            // Uses body Speed as an age counter for visible marks. It grows by 0.006 per call, so
            // a mark stays visible for about 10 / 0.006 ≈ 1667 calls and is then hidden and reset
            // to 0. UpdateWorld runs for every mark, hidden or not.
            for(int i=0; i<bulletMarks.Count; i++)
            {
                if (bulletMarks[i].sceneObject.Visibility == ObjectVisibility.Rendered)
                {
                    bulletMarks[i].body.Speed += 0.006f;
                    if (bulletMarks[i].body.Speed >= 10)
                    {
                        bulletMarks[i].sceneObject.Visibility = ObjectVisibility.None;
                        bulletMarks[i].body.Speed = 0;
                    }
                }
                bulletMarks[i].UpdateWorld();
            }
        }
        #endregion


        /// <summary>
        /// Scratch values that InitializeZombies overwrites on each call.
        /// </summary>
        public static float speedVariation;

        public static int noOfTargets;

        /// <summary>
        /// Prepares a reused zombie for a new spawn. It resets health and state, rolls a speed,
        /// picks a target building by mode and round, sets the start point and route, updates the
        /// per-building counters, and starts the looping walk animation.
        /// </summary>
        public static void InitializeZombies(Zombie zombie)
        {
            zombie.isDead = false;
            zombie.isUsingLadder = false;
            zombie.Health = 100;
            zombie.Body.PlayInLoop = true;
            zombie.Reset();
            // Starting position. Only the inside-building branches below move the body again.
            zombie.Body.position = (new Vector3(0, -5, 0));

            // The speed bonus grows with the round. In round 3, a fast zombie rolls from 30 to 36,
            // times 0.0015, which gives about 0.045–0.054. A normal zombie rolls from 10 to 15,
            // times 0.001, which gives about 0.010–0.015.
            if (zombie.isFastMovingZombie)
            {
                speedVariation = RandomVarClass.GetRandomInt(currentRound * 10, currentRound * 12) * 0.0015f;
            }
            else
            {
                speedVariation = RandomVarClass.GetRandomInt((currentRound - 1) * 5, currentRound * 5) * 0.001f;
            }

            // Base speed is a roll from 50 to 60 times 0.001, about 0.05–0.06, plus the round
            // bonus.
            zombie.speed = RandomVarClass.GetRandomInt(50, 60) * 0.001f + speedVariation;

            if (gameMode == GameMode.Deliverance)
            {
                // From round 6 on, Deliverance draws from up to six entries of
                // lstDeliverenceTarget; round 5 caps the roll at five. Earlier rounds cap it by
                // ZombieBuilding.
                if (currentRound > 4)
                {
                    if (currentRound == 5) noOfTargets = 5; else noOfTargets = 6;
                    zombie.target = (Target)Zombie.lstDeliverenceTarget[RandomVarClass.GetRandomInt(1, noOfTargets + 1)];
                }
                else
                {
                    zombie.target = (Target)Zombie.lstDeliverenceTarget[RandomVarClass.GetRandomInt(1, ZombieBuilding + 1)];
                }
            }
            else if (gameMode == GameMode.WeekEndFun)
            {
                // After round 4, WeekEndFun casts the roll straight to Target without the
                // Deliverance list, with a cap of 4.
                if (currentRound > 4)
                {
                    noOfTargets = 4;
                    zombie.target = (Target)RandomVarClass.GetRandomInt(1, noOfTargets + 1);
                }
                else
                {
                    zombie.target = (Target)RandomVarClass.GetRandomInt(1, ZombieBuilding + 1);
                }
            }
            else
            {
                // Mission, and None, always cap the target roll by ZombieBuilding.
                zombie.target = (Target)RandomVarClass.GetRandomInt(1, ZombieBuilding + 1);
            }

            // Each building counter is raised for its target whatever the mode. A mode with no
            // case in the switch still counts the zombie but leaves its location and target
            // position unchanged.
            if (zombie.target == Target.RoundBuilding1)
            {
                switch (gameMode)
                {
                    case GameMode.Mission:
                    case GameMode.WeekEndFun:

                        zombie.currentLocation = ZombiePosition.EntranceOfBuilding;

                        // The two round buildings use points 0 to 4 for both ends of the route,
                        // and the two ends may be equal.
                        zombie.firstPoint = RandomVarClass.GetRandomInt(0, 4);
                        zombie.lastPoint = RandomVarClass.GetRandomInt(0, 4);

                        break;
                    case GameMode.Deliverance:
                        zombie.currentLocation = ZombiePosition.OutSideBuilding;
                        zombie.targetPosition = Vector3.Zero;

                        break;
                }
                RoundBuilding1.noOfZombiesPresent++;
            }
            else if (zombie.target == Target.RoundBuilding2)
            {
                switch (gameMode)
                {
                    case GameMode.Mission:
                    case GameMode.WeekEndFun:

                        zombie.currentLocation = ZombiePosition.EntranceOfBuilding;

                        zombie.firstPoint = RandomVarClass.GetRandomInt(0, 4);
                        zombie.lastPoint = RandomVarClass.GetRandomInt(0, 4);

                        break;
                    case GameMode.Deliverance:
                        zombie.currentLocation = ZombiePosition.OutSideBuilding;
                        zombie.targetPosition = Vector3.Zero;

                        break;
                }
                RoundBuilding2.noOfZombiesPresent++;
            }
            else if (zombie.target == Target.LargeBuilding1)
            {
                LargeBuilding1.noOfZombiesPresent++;
                switch (gameMode)
                {
                    case GameMode.Mission:
                    case GameMode.WeekEndFun:
                        zombie.currentLocation = ZombiePosition.InsideBuilding;

                        // LargeBuilding1 uses route points 0 to 18. lastPoint is rolled again
                        // until it is at least 2 indexes from firstPoint, so the route never
                        // starts and ends on the same or a neighbouring point.
                        zombie.firstPoint = RandomVarClass.GetRandomInt(0, 18);
                        zombie.lastPoint = RandomVarClass.GetRandomInt(0, 18);
                        while (Math.Abs(zombie.firstPoint - zombie.lastPoint) < 2)
                        {
                            zombie.lastPoint = RandomVarClass.GetRandomInt(0, 18);
                        }

                        // A negative roll picks the clockwise list; any other roll picks the
                        // anticlockwise list. The chosen list gives the first target position.
                        if (RandomVarClass.GetRandomInt(-5, 5) < 0)//variable to determine whether zombie will be moving in clockwise or anticlockwise 
                        {
                            zombie.moveAntiClockWise = false;
                            zombie.targetPosition = LargeBuilding1.lstPointsClockWies[zombie.firstPoint];
                        }
                        else
                        {
                            zombie.moveAntiClockWise = true;
                            zombie.targetPosition = LargeBuilding1.lstPointsAntiClockWies[zombie.firstPoint];
                        }
                        // The zombie starts 5 units along −X from its first route point.
                        zombie.Body.position = zombie.targetPosition - new Vector3(5, 0, 0);
                        zombie.currentPoint = zombie.firstPoint;
                        // The floor is found by exact float equality between the point's Y and
                        // lstFloorHights. A point whose height is not in that list exactly gives
                        // no match.
                        zombie.currentFloor = ValdaLorUtilities.FindIndex(LargeBuilding1.lstFloorHights, f => f == zombie.targetPosition.Y);

                        break;
                    case GameMode.Deliverance:
                        zombie.currentLocation = ZombiePosition.OutSideBuilding;
                        zombie.targetPosition = Vector3.Zero;
                        zombie.currentFloor = 0;
                        // In Deliverance the zombie starts outside on floor 0 with takeShortCut
                        // set.
                        zombie.takeShortCut = true;

                        break;
                }
            }
            else if (zombie.target == Target.SmallBuilding1)
            {
                SmallBuilding1.noOfZombiesPresent++;
                switch (gameMode)
                {
                    case GameMode.Mission:
                    case GameMode.WeekEndFun:
                        zombie.currentLocation = ZombiePosition.InsideBuilding;

                        // Same route set-up as LargeBuilding1 with points 0 to 10, except that the
                        // body starts 5 units along +X from its first point.
                        zombie.firstPoint = RandomVarClass.GetRandomInt(0, 10);
                        zombie.lastPoint = RandomVarClass.GetRandomInt(0, 10);

                        while (Math.Abs(zombie.firstPoint - zombie.lastPoint) < 2)
                        {
                            zombie.lastPoint = RandomVarClass.GetRandomInt(0, 10);
                        }

                        if (RandomVarClass.GetRandomInt(-5, 5) < 0)
                        {
                            zombie.moveAntiClockWise = false;
                            zombie.targetPosition = SmallBuilding1.lstPointsClockWies[zombie.firstPoint];
                        }
                        else
                        {
                            zombie.moveAntiClockWise = true;
                            zombie.targetPosition = SmallBuilding1.lstPointsAntiClockWies[zombie.firstPoint];
                        }
                        zombie.Body.position = zombie.targetPosition + new Vector3(5, 0, 0);
                        zombie.currentPoint = zombie.firstPoint;
                        zombie.currentFloor = ValdaLorUtilities.FindIndex(SmallBuilding1.lstFloorHights, f => f == zombie.targetPosition.Y);

                        break;
                    case GameMode.Deliverance:
                        zombie.currentLocation = ZombiePosition.OutSideBuilding;
                        zombie.targetPosition = Vector3.Zero;

                        break;
                }
            }
            else if (zombie.target == Target.GroundTarget1 || zombie.target == Target.GroundTarget2)
            {
                // Ground targets have separate counters in this class rather than building
                // counters.
                if (zombie.target == Target.GroundTarget1)
                {
                    ++groundTarget1NoOfZombies;
                }
                else
                {
                    ++groundTarget2NoOfZombies;
                }
                zombie.currentLocation = ZombiePosition.OutSideBuilding;
                zombie.targetPosition = Vector3.Zero;
            }

            zombie.Body.PlayInLoop = true;
            // Starts the looping walk from time zero and makes the animated body visible.
            zombie.Body.PlayAnimation("Walk", TimeSpan.FromSeconds(0.0));
            zombie.Body.AnimationSceneObject.Visibility = ObjectVisibility.Rendered;
        }

        /// <summary>
        /// Clears only the player's weapon list. Counters, entity lists and the other static state
        /// are left as they are.
        /// </summary>
        internal static void Reset()
        {
            Player.lstAvailableWeapons.Clear();
        }

        /// <summary>
        /// Same distance lookup as CheckIfZombieHitforRoundBuilding1, against RoundBuilding2's
        /// boxes, with the same 0 result for a miss or an inactive bullet.
        /// </summary>
        internal static float CheckIfZombieHitforRoundBuilding2()
        {
            if (Player.sniperGun.bullet.isActive)
            {
                for (int i = 0; i < RoundBuilding2.lstCheckForPlayerBoundingBox.Count; i++)
                {
                    if (Player.sniperGun.bullet.ray.Intersects(RoundBuilding2.lstCheckForPlayerBoundingBox[i]) != null)
                    {
                        float? distance = Player.sniperGun.bullet.ray.Intersects(RoundBuilding2.lstCheckForPlayerBoundingBox[i]);
                        if (distance != null)
                        {
                            return distance.Value;
                        }
                    }
                }
            }
            if (Player.sniperGun.bullet.isActive)
            {
                for (int i = 0; i < RoundBuilding2.lstBoundingBox.Count; i++)
                {
                    if (Player.sniperGun.bullet.ray.Intersects(RoundBuilding2.lstBoundingBox[i]) != null)
                    {
                        float? distance = Player.sniperGun.bullet.ray.Intersects(RoundBuilding2.lstBoundingBox[i]);
                        if (distance != null)
                        {
                            return distance.Value;
                        }
                    }
                }
            }

            return 0;
        }
    }
}
