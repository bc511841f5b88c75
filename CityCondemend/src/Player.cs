/*
 * Runs the first-person sniper player as one set of static state shared across the game. UpDate
 * runs once per frame. It first calls HandleInput, which turns keyboard and gamepad input into
 * aiming, walking, zoom, scope, firing, weapon switching and the animated reload. It then rebuilds
 * the gun, hand and aim-marker transforms, places the camera, applies breath sway and recoil, and
 * sizes the health bar. The held weapon is whichever object sits in sniperGun, and the methods
 * read and write that one reference. SetUp prepares the bar textures for the Draw methods, and
 * Reset puts the held weapon and camera back to a starting state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Core;
using Microsoft.Xna.Framework;
using ValdaLor;
using Microsoft.Xna.Framework.Graphics;


using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace CityCondemend
{
    /// <summary>
    /// Every member is static, so there is one player per process. Reset does not touch Health,
    /// MoneyLeft, prestigePoints or the weapon lists, so those carry over between rounds.
    /// </summary>
    class Player
    {
        public static int MoneyLeft = 100000;
        public static List<Weapon> lstWeapons = new List<Weapon>();
        /// <summary>
        /// Weapons the D-pad cycles through. selectedWeapon indexes this list and wraps at both
        /// ends.
        /// </summary>
        public static List<Weapon> lstAvailableWeapons = new List<Weapon>();
        /// <summary>
        /// Distance along the aim heading at which the aim marker is placed each frame. J and K
        /// change it by 0.1 per frame held, and nothing bounds it.
        /// </summary>
        private static float PointDistance = 42;

        public static Weapon sniperGun;
        public static float Health = 100;
        /// <summary>
        /// Screen position of the health fill. UpdateHealth places the background up and to the
        /// left of it.
        /// </summary>
        private static Vector2 HealthPosition = new Vector2(960, 640 - 15);
        /// <summary>
        /// Paces automatic fire: a held trigger fires when fireTime.CheckTimeCounter(fireInterval)
        /// reports true.
        /// </summary>
        public static CheckTime fireTime = new CheckTime();
        /// <summary>
        /// Polled with the weapon's reloadTime once the gun reaches its lowered reload angle. The
        /// magazine refills only when it reports true.
        /// </summary>
        public static CheckTime reloadTime = new CheckTime();
        public static CheckTime zombieAchivementTimer = new CheckTime();
        public static CheckTime batAchivementTimer = new CheckTime();

        /// <summary>
        /// Polled with 0.5 before an automatic reload of an empty magazine starts.
        /// </summary>
        public static CheckTime reloadDelayTimer = new CheckTime();
        /// <summary>
        /// Times both the breath hold, polled with 4, and the recovery before the next hold, polled
        /// with 6. It is reset at each change of phase, so one counter serves both.
        /// </summary>
        private static CheckTime breathTime = new CheckTime();
        /// <summary>
        /// True when a new breath hold may start. Starting a hold clears it, and it comes back only
        /// after the recovery period passes with no hold active.
        /// </summary>
        public static bool allowBreathHold = true;
        /// <summary>
        /// Spare scope batteries. Each one refills currentScopeChargeLeft to 60 when the current
        /// charge runs out.
        /// </summary>
        public static int ScopeBatteryLeft = 0;
        /// <summary>
        /// Charge of the battery in use. It drops by 0.1 per frame while the scope is on, and its
        /// integer part is used directly as the battery bar height in pixels.
        /// </summary>
        public static float currentScopeChargeLeft = 0;
        /// <summary>
        /// Appears as a divisor in every analog aim formula, so raising it slows analog aiming.
        /// </summary>
        private static float aimSensitivity = 1.25f;

        public static int selectedWeapon = 0;
        private static float walkSpeed = 0;
        /// <summary>
        /// Scratch position: the candidate position tested for wall collision, and the position
        /// carried over when weapons are swapped.
        /// </summary>
        private static Vector3 tempWeaponPos = Vector3.Zero;
        private static Vector3 tempWeaponRotation = Vector3.Zero;
        /// <summary>
        /// Reload runs in two phases. While isReloadingStarted is set, the gun swings toward
        /// reloadAngle and waits for reloadTime. Once it is cleared, the gun swings back to
        /// currentGunAngle and isReloading ends. While isReloading is true, HandleInput skips
        /// aiming, walking, zoom, firing and weapon changes, and UpDateCamera leaves the camera
        /// where it is.
        /// </summary>
        private static bool isReloading = false;
        private static bool isReloadingStarted = false;
        /// <summary>
        /// Rotation captured when the reload begins. It is restored exactly at the end, so the aim
        /// comes back to where it was.
        /// </summary>
        private static Vector3 currentGunAngle = Vector3.Zero;
        private static Vector3 reloadAngle = Vector3.Zero;
        /// <summary>
        /// Set by horizontal stick aiming this frame and cleared at the top of HandleInput.
        /// SniperRecoil uses them to choose the side the kick drifts toward.
        /// </summary>
        private static bool moveLeft = false;
        private static bool moveRight = false;
        /// <summary>
        /// Frame time in milliseconds. With stick input it is divided by 25 for vertical or 50 for
        /// horizontal aim, then used as a divisor in the aim formulas.
        /// </summary>
        private static float delta = 1;
        /// <summary>
        /// Subtracted from the body's Euler rotation before the aim matrix is built. It is zero
        /// here, so the aim follows the body rotation as it is.
        /// </summary>
        private static Vector3 rotOffset = new Vector3(0, 0, 0);
        public static Vector3 position = new Vector3(-270, 66, 0);


        /// <summary>
        /// Updated only when a reload is tried with an empty reserve, or in Reset. True means no
        /// available weapon has reserve bullets.
        /// </summary>
        public static bool IsOutofAmmo = false;
        public static int maxZombieAchivmentsUnlocked = 0;
        /// <summary>
        /// Scale of the per-frame vertical breath sway, and the base of each random sway span.
        /// </summary>
        private static float zamplitude = 0.008f;
        /// <summary>
        /// Horizontal sway span that Reset puts on the weapon.
        /// </summary>
        private static float yamplitude = 0.001f;
        /// <summary>
        /// How far ztheta moves per frame. It decays while the sway runs and is reset to 0.00005 at
        /// each reversal.
        /// </summary>
        private static float zSpeed = 0.00005f;
        public static bool hasScope = false;
        /// <summary>
        /// True only while the trigger is held, the player has the scope, the weapon is zoomed and
        /// charge remains. Leaving zoom through the right shoulder, the stick click, Z or a reload
        /// clears it.
        /// </summary>
        public static bool IsScopeActive = false;
        /// <summary>
        /// While true, DrawAchivementUnlocked shows the banner until zombieAchivementTimer reports
        /// 3.
        /// </summary>
        public static bool zombieAchivementUnlocked = false;
        public static bool batAchivementUnlocked = false;
        /// <summary>
        /// Length of each reload-swing step. It starts at 0.06 and decays by 0.0001 per frame down
        /// to about 0.01.
        /// </summary>
        private static float reloadSpeed = 1;

        /// <summary>
        /// Hand model that follows the held gun each frame, placed at the gun position plus
        /// handOffset and given the same rotation.
        /// </summary>
        public static SunburnObject Hand;
        public static int prestigePoints = 0;
        /// <summary>
        /// True while a breath hold is active. MoveSniper freezes the vertical sway and its phase
        /// while it is set.
        /// </summary>
        public static bool holdBreath = false;
        /// <summary>
        /// Per-frame entry point, and the order of steps matters. Input changes sniperGun.rotation
        /// first. The clamp and Euler build then turn it into the body transform. The hand and aim
        /// marker are placed from that transform, and only then is the camera positioned, so the
        /// camera uses this frame's gun pose. Breath sway and recoil run after the camera update,
        /// so their rotation changes show from the next frame.
        /// </summary>
        public static void UpDate()
        {
            HandleInput();
            // Pitch is clamped to ±45 degrees only outside a reload, so the reload swing may take
            // the gun past the limit.
            if (!isReloading)
                sniperGun.rotation.Z = MathHelper.Clamp(sniperGun.rotation.Z, MathHelper.ToRadians(-45), MathHelper.ToRadians(45));
            // Body yaw is the stored Y rotation minus 90 degrees, so Reset's Y of 1.54 gives a
            // body yaw close to zero.
            sniperGun.body.EulerRotation = new Vector3(sniperGun.rotation.X, sniperGun.rotation.Y - MathHelper.ToRadians(90), sniperGun.rotation.Z);
            sniperGun.UpdateWorld();
            // handOffset is added in world space, so it does not turn with the gun.
            Hand.body.Position = sniperGun.body.Position + sniperGun.handOffset;
            Hand.body.EulerRotation = sniperGun.body.EulerRotation;
            Hand.UpdateWorld();

            // The aim heading is the local +X axis rotated by the body's Euler angles. Fire builds
            // the bullet direction the same way, so the marker and the shot line agree.
            Rotation = MathUtil.Vector3ToMatrix(sniperGun.body.EulerRotation - rotOffset);
            heading = Vector3.Transform(new Vector3(1, 0, 0), Rotation);
            // The marker sits PointDistance units out along the heading, 42 units at the default.
            sniperGun.point.body.Position = sniperGun.body.Position + heading * PointDistance;
            sniperGun.point.body.EulerRotation = sniperGun.body.EulerRotation;
            sniperGun.point.UpdateWorld();
            if (Engine.KeyBoardDevice.IsKeyDown(Keys.J))
            {
                PointDistance += 0.1f;
            }
            if (Engine.KeyBoardDevice.IsKeyDown(Keys.K))
            {
                PointDistance -= 0.1f;
            }

            sniperGun.point.body.Scale = new Vector3(8);

            
            
            // Runs after the hand and marker are placed, and before sway and recoil change the
            // rotation again.
            UpDateCamera();

            if (GameScene.EnableBreathing)
            {
                #region breathing
                // A hold needs the left stick clicked with C not held, so holding C ends a hold
                // even while the stick is clicked.
                if (Engine.GamePadDevice.IsButtonDown(Buttons.LeftStick) && !Engine.KeyBoardDevice.IsKeyDown(Keys.C))
                {

                    // Starting a hold uses up the permission and restarts the timer, so the hold
                    // length counts from this frame.
                    if (allowBreathHold)
                    {
                        holdBreath = true;
                        breathTime.Reset();
                        allowBreathHold = false;
                    }
                    if (holdBreath)
                    {
                        // A hold ends when breathTime reports 4. allowBreathHold stays false, so
                        // the recovery wait below applies even if the stick is still clicked.
                        if (breathTime.CheckTimeCounter(4))
                        {
                            holdBreath = false;
                            allowBreathHold = false;
                            breathTime.Reset();
                        }
                    }
                }
                else
                {
                    // Letting go early also ends the hold and restarts the timer, so the recovery
                    // wait is measured from the release.
                    if (holdBreath)
                    {
                        holdBreath = false;
                        breathTime.Reset();
                    }
                }
                // Recovery: with no hold and no permission, breathTime reporting 6 restores
                // permission. A hold kept to its limit of 4 is followed by a wait of 6 before the
                // next hold can start.
                if (!holdBreath && !allowBreathHold)
                {
                    if (breathTime.CheckTimeCounter(6))
                    {
                        allowBreathHold = true;
                        breathTime.Reset();
                    }
                }
                // Sway only runs while zoomed.
                if (sniperGun.Zoomed)
                    MoveSniper();
                #endregion
            }
            // Runs every frame but only acts while sniperGun.fired is set.
            SniperRecoil();
            // The background sits 10 left of and 5 above the fill and is 220 wide.
            UpdateHealth(10, 5, 220);
        }

        /// <summary>
        /// Reads this frame's input and changes the held weapon's state. Everything except the
        /// reload section is skipped while isReloading is true. The reload section runs last: it
        /// either starts a reload on the X button or advances the two-phase reload animation.
        /// </summary>
        private static void HandleInput()
        {
            if (!isReloading)
            {
                // The side flags are cleared each frame, so SniperRecoil only sees horizontal
                // stick input from this frame.
                moveLeft = moveRight = false;
                #region Rotations
                // The Up key also enters this branch. With the stick idle, ZrotationSpeed keeps
                // its last value, so the analog step uses whatever speed was set before.
                if (Engine.KeyBoardDevice.IsKeyDown(Keys.Up) || Engine.GamePadDevice.IsButtonDown(Buttons.RightThumbstickUp))
                {
                    if (Math.Abs(Engine.GamePadDevice.State.ThumbSticks.Right.X) < 0.95f)
                    {
                        delta = (float)Engine.GameTime.ElapsedGameTime.TotalMilliseconds;

                    }
                    else
                    {
                        delta = (float)Engine.GameTime.ElapsedGameTime.TotalMilliseconds;

                    }
                    // With the stick deflected, its magnitude becomes the speed and delta drops to
                    // a 25th, giving a much larger step.
                    if (Math.Abs(Engine.GamePadDevice.State.ThumbSticks.Right.Y) > 0)
                    {
                        sniperGun.ZrotationSpeed = Math.Abs(Engine.GamePadDevice.State.ThumbSticks.Right.Y);
                        delta /= 25;
                    }
                    // InvertY flips the sign of the pitch change.
                    if (Engine.InvertY == false)
                    {
                        if (sniperGun.Zoomed)
                        {
                            // Step = speed / ((100 - FOV) * (32 - FOV) * aimSensitivity * delta) *
                            // Engine.AimSensitivity. Zoomed uses 32 - FOV and unzoomed uses 52 -
                            // FOV. Example: zoomed at FOV 10 with full stick and a 16 ms frame
                            // (delta 0.64), and Engine.AimSensitivity 1: 1 / (90 * 22 * 1.25 *
                            // 0.64) = 1/1584, about 0.00063 radians per frame.
                            sniperGun.rotation.Z += sniperGun.ZrotationSpeed / ((100 - GameScene.camera.FOV) * (30 - GameScene.camera.FOV + 2) * aimSensitivity * delta) * Engine.AimSensitivity;
                        }
                        else
                        {
                            sniperGun.rotation.Z += sniperGun.ZrotationSpeed / ((100 - GameScene.camera.FOV) * (50 - GameScene.camera.FOV + 2) * aimSensitivity * delta) * Engine.AimSensitivity;

                        }

                    }
                    else
                    {
                        if (sniperGun.Zoomed)
                        {
                            sniperGun.rotation.Z -= sniperGun.ZrotationSpeed / ((100 - GameScene.camera.FOV) * (30 - GameScene.camera.FOV + 2) * aimSensitivity * delta) * Engine.AimSensitivity;
                        }
                        else
                        {
                            sniperGun.rotation.Z -= sniperGun.ZrotationSpeed / ((100 - GameScene.camera.FOV) * (50 - GameScene.camera.FOV + 2) * aimSensitivity * delta) * Engine.AimSensitivity;

                        }

                    }

                }

                // Keyboard pitch uses a fixed speed of ±0.5. The step is 0.5/50 = 0.01 per frame
                // unzoomed. Zoomed, it is 0.001 per frame, or 0.0001 at FOV 2 or below.
                if (Engine.KeyBoardDevice.IsKeyDown(Keys.Down) || Engine.KeyBoardDevice.IsKeyDown(Keys.Up))
                {
                    sniperGun.ZrotationSpeed = Engine.KeyBoardDevice.IsKeyDown(Keys.Up) ? 0.5f : -0.5f;
                    if (!sniperGun.Zoomed)
                    {
                        sniperGun.rotation.Z += sniperGun.ZrotationSpeed / 50;
                    }
                    else
                    {
                        if (GameScene.camera.FOV <= 2)
                        {
                            sniperGun.rotation.Z += sniperGun.ZrotationSpeed * 0.0002f;
                        }
                        else
                        {
                            sniperGun.rotation.Z += sniperGun.ZrotationSpeed * 0.002f;
                        }
                    }
                }

                // Mirrors the up branch with the sign reversed.
                if (Engine.KeyBoardDevice.IsKeyDown(Keys.Down) || Engine.GamePadDevice.IsButtonDown(Buttons.RightThumbstickDown))
                {
                    if (Math.Abs(Engine.GamePadDevice.State.ThumbSticks.Right.X) < 0.95f)
                    {
                        delta = (float)Engine.GameTime.ElapsedGameTime.TotalMilliseconds;

                    }
                    else
                    {
                        delta = (float)Engine.GameTime.ElapsedGameTime.TotalMilliseconds;
                    }
                    if (Math.Abs(Engine.GamePadDevice.State.ThumbSticks.Right.Y) > 0)
                    {
                        sniperGun.ZrotationSpeed = Math.Abs(Engine.GamePadDevice.State.ThumbSticks.Right.Y);
                        delta /= 25;
                    }
                    if (Engine.InvertY == false)
                    {
                        if (sniperGun.Zoomed)
                        {
                            sniperGun.rotation.Z -= sniperGun.ZrotationSpeed / ((100 - GameScene.camera.FOV) * (30 - GameScene.camera.FOV + 2) * aimSensitivity * delta) * Engine.AimSensitivity;
                        }
                        else
                        {
                            sniperGun.rotation.Z -= sniperGun.ZrotationSpeed / ((100 - GameScene.camera.FOV) * (50 - GameScene.camera.FOV + 2) * aimSensitivity * delta) * Engine.AimSensitivity;

                        }

                    }
                    else
                    {
                        if (sniperGun.Zoomed)
                        {
                            sniperGun.rotation.Z += sniperGun.ZrotationSpeed / ((100 - GameScene.camera.FOV) * (30 - GameScene.camera.FOV + 2) * aimSensitivity * delta) * Engine.AimSensitivity;
                        }
                        else
                        {
                            sniperGun.rotation.Z += sniperGun.ZrotationSpeed / ((100 - GameScene.camera.FOV) * (50 - GameScene.camera.FOV + 2) * aimSensitivity * delta) * Engine.AimSensitivity;

                        }

                    }
                }
                // Keyboard yaw left uses the same fixed steps as keyboard pitch, added to Y.
                if (Engine.KeyBoardDevice.IsKeyDown(Keys.Left))
                {
                    sniperGun.YrotationSpeed = 0.5f;
                    if (!sniperGun.Zoomed)
                    {
                        sniperGun.rotation.Y += sniperGun.YrotationSpeed / 50;
                    }
                    else
                    {
                        if (GameScene.camera.FOV <= 2)
                        {
                            sniperGun.rotation.Y += sniperGun.YrotationSpeed * 0.0002f;
                        }
                        else
                        {
                            sniperGun.rotation.Y += sniperGun.YrotationSpeed * 0.002f;
                        }
                    }
                }

                // Analog yaw left. Horizontal stick input divides delta by 50 instead of 25 and
                // records moveLeft for recoil. Speed is the absolute stick X, so the direction
                // comes only from which branch runs.
                if (Engine.KeyBoardDevice.IsKeyDown(Keys.Left) || Engine.GamePadDevice.IsButtonDown(Buttons.RightThumbstickLeft))
                {
                    if (Math.Abs(Engine.GamePadDevice.State.ThumbSticks.Right.X) < 0.95f)
                    {
                        delta = (float)Engine.GameTime.ElapsedGameTime.TotalMilliseconds;

                    }
                    else
                    {
                        delta = (float)Engine.GameTime.ElapsedGameTime.TotalMilliseconds;
                    }
                    if (Math.Abs(Engine.GamePadDevice.State.ThumbSticks.Right.X) > 0)
                    {
                        sniperGun.YrotationSpeed = Math.Abs(Engine.GamePadDevice.State.ThumbSticks.Right.X);
                        delta /= 50;
                        moveLeft = true;
                    }
                    if (sniperGun.Zoomed)
                    {
                        sniperGun.rotation.Y += sniperGun.YrotationSpeed / ((100 - GameScene.camera.FOV) * (30 - GameScene.camera.FOV + 2 )* aimSensitivity * delta) * Engine.AimSensitivity;
                    }
                    else
                    {
                        sniperGun.rotation.Y += sniperGun.YrotationSpeed / ((100 - GameScene.camera.FOV) * (50 - GameScene.camera.FOV + 2) * aimSensitivity * delta) * Engine.AimSensitivity;

                    }
                }
                if (Engine.KeyBoardDevice.IsKeyDown(Keys.Right))
                {
                    sniperGun.YrotationSpeed = 0.5f;
                    if (!sniperGun.Zoomed)
                    {

                        sniperGun.rotation.Y -= sniperGun.YrotationSpeed / 50;

                    }
                    else
                    {
                        if (GameScene.camera.FOV <= 2)
                        {
                            sniperGun.rotation.Y -= sniperGun.YrotationSpeed * 0.0002f;
                        }
                        else
                        {
                            sniperGun.rotation.Y -= sniperGun.YrotationSpeed * 0.002f;
                        }
                    }
                }
                // Mirrors the left branch: it subtracts from Y and records moveRight.
                if (Engine.KeyBoardDevice.IsKeyDown(Keys.Right) || Engine.GamePadDevice.IsButtonDown(Buttons.RightThumbstickRight))
                {
                    if (Math.Abs(Engine.GamePadDevice.State.ThumbSticks.Right.X) < 0.95f)
                    {
                        delta = (float)Engine.GameTime.ElapsedGameTime.TotalMilliseconds;

                    }
                    else
                    {
                        delta = (float)Engine.GameTime.ElapsedGameTime.TotalMilliseconds;
                    }
                    if (Math.Abs(Engine.GamePadDevice.State.ThumbSticks.Right.X) > 0)
                    {
                        sniperGun.YrotationSpeed = Math.Abs(Engine.GamePadDevice.State.ThumbSticks.Right.X);
                        delta /= 50;
                        moveRight = true;
                    }
                    if (sniperGun.Zoomed)
                    {
                        sniperGun.rotation.Y -= sniperGun.YrotationSpeed / ((100 - GameScene.camera.FOV) * (30 - GameScene.camera.FOV + 2) * aimSensitivity * delta) * Engine.AimSensitivity;
                    }
                    else
                    {
                        sniperGun.rotation.Y -= sniperGun.YrotationSpeed / ((100 - GameScene.camera.FOV) * (50 - GameScene.camera.FOV + 2) * aimSensitivity * delta) * Engine.AimSensitivity;
                    }
                }
                #endregion
                // Walking forward follows a yaw-only heading, so pitch does not lift the player.
                // The candidate position is tested first. On a hit, the player is moved 0.05
                // toward PlayerBuilding.center instead of along the heading.
                if (Engine.KeyBoardDevice.IsKeyDown(Keys.W) || Engine.GamePadDevice.IsButtonDown(Buttons.LeftThumbstickUp))
                {
                    Rotation = Matrix.CreateRotationY(sniperGun.body.EulerRotation.Y - rotOffset.Y);
                    heading = Vector3.Transform(new Vector3(1, 0, 0), Rotation);
                    walkSpeed = Math.Abs(Engine.GamePadDevice.State.ThumbSticks.Left.Y);
                    // The fixed 0.1 replaces the stick reading, so walk speed does not depend on
                    // how far the stick is pushed.
                    walkSpeed = 0.1f;
                    tempWeaponPos = sniperGun.body.Position + heading * walkSpeed;
                    if (!CheckCollisionWithWalls(tempWeaponPos))
                    {
                        sniperGun.body.Position += heading * walkSpeed;

                    }
                    else
                    {
                        heading = Vector3.Normalize(PlayerBuilding.center - sniperGun.body.Position);
                        sniperGun.body.Position += heading * 0.05f;
                    }
                }
                // Backward walking tests the position one step behind. A collision moves the
                // player toward the building center, as in forward walking.
                if (Engine.KeyBoardDevice.IsKeyDown(Keys.S) || Engine.GamePadDevice.IsButtonDown(Buttons.LeftThumbstickDown))
                {
                    Rotation = Matrix.CreateRotationY(sniperGun.body.EulerRotation.Y - rotOffset.Y);
                    heading = Vector3.Transform(new Vector3(1, 0, 0), Rotation);
                    walkSpeed = Math.Abs(Engine.GamePadDevice.State.ThumbSticks.Left.Y);
                    walkSpeed = 0.1f;
                    tempWeaponPos = sniperGun.body.Position - heading * walkSpeed; 
                    if (!CheckCollisionWithWalls(tempWeaponPos))
                    {
                        sniperGun.body.Position -= heading * walkSpeed;

                    }
                    else
                    {
                        heading = Vector3.Normalize(PlayerBuilding.center - sniperGun.body.Position);
                        sniperGun.body.Position += heading * 0.05f;
                    }
                }
                #region zoom
                // Entering zoom raises the camera and its look point to zoomYUp, clears their Z
                // offsets, sets the widest zoom FOV, and hides the gun, hand and marker.
                if (Engine.GamePadDevice.WasButtonPressed(Buttons.LeftShoulder) || Engine.KeyBoardDevice.WasKeyPressed(Keys.Z))
                {
                    if (!sniperGun.Zoomed)
                    {
                        sniperGun.camOffset.Y = sniperGun.zoomYUp;
                        sniperGun.camLookOffset.Y = sniperGun.zoomYUp;
                        sniperGun.camOffset.Z = 0;
                        sniperGun.camLookOffset.Z = 0;
                        GameScene.camera.FOV = sniperGun.LowestZoomRange;
                        sniperGun.Zoomed = true;
                        sniperGun.sceneObject.Visibility = ObjectVisibility.None;
                        Hand.sceneObject.Visibility = ObjectVisibility.None;
                        sniperGun.point.sceneObject.Visibility = ObjectVisibility.None;
                    }
                }
                // Holding the left shoulder zooms in by 0.75 FOV per frame, clamped at
                // HighestZoomRange. For example, going from 20 to 5 takes 20 frames.
                if (Engine.GamePadDevice.IsButtonDown(Buttons.LeftShoulder))
                {
                    if (sniperGun.Zoomed)
                    {

                        if (GameScene.camera.FOV > sniperGun.HighestZoomRange)
                        {
                            GameScene.camera.FOV -= 0.75f;
                            if (GameScene.camera.FOV < (sniperGun.HighestZoomRange))
                            {
                                GameScene.camera.FOV = sniperGun.HighestZoomRange;
                            }
                        }
                        else
                        {
                            GameScene.camera.FOV = sniperGun.HighestZoomRange;
                        }
                    }

                }

                // Holding the right shoulder zooms out by 0.75 per frame. Once FOV is back at
                // LowestZoomRange or beyond, one more frame held leaves zoom and restores the hip
                // camera at FOV 50.
                if (Engine.GamePadDevice.IsButtonDown(Buttons.RightShoulder))
                {
                    if (sniperGun.Zoomed)
                    {
                        if (GameScene.camera.FOV < (sniperGun.LowestZoomRange))
                        {
                            GameScene.camera.FOV += 0.75f;
                        }
                        else
                        {
                            sniperGun.camOffset.Y = sniperGun.gunCamOffset.Y;
                            sniperGun.camLookOffset.Y = sniperGun.gunCamLookOffset.Y;
                            sniperGun.camOffset.Z = sniperGun.gunCamOffset.Z;
                            sniperGun.camLookOffset.Z = sniperGun.gunCamLookOffset.Z;
                            GameScene.camera.FOV = 50;
                            sniperGun.Zoomed = false;
                            sniperGun.sceneObject.Visibility = ObjectVisibility.Rendered;
                            Hand.sceneObject.Visibility = ObjectVisibility.Rendered;
                            sniperGun.point.sceneObject.Visibility = ObjectVisibility.Rendered;
                            IsScopeActive = false;
                        }
                    }

                }


                // Leaves zoom on a stick click or when Z is released. Since pressing Z enters
                // zoom, keyboard zoom lasts only while Z is held.
                if (sniperGun.Zoomed && (Engine.GamePadDevice.WasButtonPressed(Buttons.RightStick) || Engine.KeyBoardDevice.WasKeyReleased(Keys.Z)))
                {
                    sniperGun.camOffset.Y = sniperGun.gunCamOffset.Y;
                    sniperGun.camLookOffset.Y = sniperGun.gunCamLookOffset.Y;
                    sniperGun.camOffset.Z = sniperGun.gunCamOffset.Z;
                    sniperGun.camLookOffset.Z = sniperGun.gunCamLookOffset.Z;
                    GameScene.camera.FOV = 50;
                    sniperGun.Zoomed = false;
                    sniperGun.sceneObject.Visibility = ObjectVisibility.Rendered;
                    Hand.sceneObject.Visibility = ObjectVisibility.Rendered;
                    sniperGun.point.sceneObject.Visibility = ObjectVisibility.Rendered;
                    IsScopeActive = false;

                }
                if (Engine.KeyBoardDevice.WasKeyReleased(Keys.Z))
                {
                    if (sniperGun.Zoomed)
                    {
                        GameScene.camera.FOV = sniperGun.LowestZoomRange;
                    }
                }

                // Short-circuit evaluation calls UpDateScopeBattery only when hasScope and Zoomed
                // are both true, so charge drains only while the scope can actually be on.
                if (Engine.GamePadDevice.IsButtonDown(Buttons.LeftTrigger))
                {
                    if (hasScope && sniperGun.Zoomed && UpDateScopeBattery())
                    {
                        IsScopeActive = true;
                        GameScene.ZombieScopeShown = true;
                    }
                    else
                    {
                        IsScopeActive = false;
                    }
                }
                else
                {
                    // Letting go of the trigger turns the scope off.
                    if (hasScope && IsScopeActive)
                    {
                        IsScopeActive = false;
                    }
                }

                #endregion

                // The bullet is switched off here each frame and Fire switches it on, so outside a
                // reload a shot is active only in the frame it was fired.
                sniperGun.bullet.isActive = false;
                #region Firing
                // Semi-automatic: one shot per Space release or trigger press. With an empty
                // magazine and AutoReload on, a reload starts once recoil has finished (fired is
                // false) and reloadDelayTimer reports 0.5.
                if (!sniperGun.isAutomatic)
                {
                    if (sniperGun.noOfBulletsLeftInBox > 0)
                    {
                        if (Engine.KeyBoardDevice.WasKeyReleased(Keys.Space) || Engine.GamePadDevice.WasButtonPressed(Buttons.RightTrigger))
                        {
                            Fire();
                        }
                    }
                    else
                    {
                        if (GameScene.AutoReload && !sniperGun.fired && reloadDelayTimer.CheckTimeCounter(0.5f))
                        {
                            Reload();
                        }
                    }
                }
                else
                {
                    // Automatic: a held trigger fires each time fireTime reports fireInterval, a
                    // fresh trigger press fires at once, and a Space release fires only when the
                    // timer allows it.
                    if (sniperGun.noOfBulletsLeftInBox > 0)
                    {
                        if (Engine.KeyBoardDevice.WasKeyReleased(Keys.Space) || Engine.GamePadDevice.IsButtonDown(Buttons.RightTrigger))
                        {
                            if (fireTime.CheckTimeCounter(sniperGun.fireInterval) || Engine.GamePadDevice.WasButtonPressed(Buttons.RightTrigger))
                            {
                                Fire();
                            }
                        }
                    }
                    else
                    {
                        if (GameScene.AutoReload && !sniperGun.fired && reloadDelayTimer.CheckTimeCounter(0.5f))
                        {
                            Reload();
                        }
                    }
                }
                #endregion
                #region Weapon Change
                // DPad right steps forward and wraps to 0: with 3 weapons, index 2 becomes 0.
                // Nothing happens with fewer than two weapons. Zoom is undone on the old weapon
                // first. Its position and rotation then carry over to the new weapon so the aim
                // does not jump, and the new weapon's camera offsets are set to its hip values.
                if (Engine.GamePadDevice.WasButtonReleased(Buttons.DPadRight))
                {
                    if (lstAvailableWeapons.Count > 1)
                    {
                        GameScene.ChangeWeaponControlShown = true;
                        Engine.GameSound.SoundName = "change_weapon";
                        Engine.GameSound.PlaySound();
                        selectedWeapon++;
                        if (selectedWeapon == lstAvailableWeapons.Count)
                        {
                            selectedWeapon = 0;
                        }
                        if (sniperGun.Zoomed)
                        {
                            sniperGun.camOffset.Y = sniperGun.gunCamOffset.Y;
                            sniperGun.camLookOffset.Y = sniperGun.gunCamLookOffset.Y;
                            sniperGun.camOffset.Z = sniperGun.gunCamOffset.Z;
                            sniperGun.camLookOffset.Z = sniperGun.gunCamLookOffset.Z;
                            GameScene.camera.FOV = 50;
                            sniperGun.Zoomed = false;
                            sniperGun.point.sceneObject.Visibility = ObjectVisibility.Rendered;
                            IsScopeActive = false;
                        }
                        sniperGun.sceneObject.Visibility = ObjectVisibility.None;
                     
                        tempWeaponPos = sniperGun.body.Position;
                        tempWeaponRotation = sniperGun.rotation;
                        sniperGun = lstAvailableWeapons[selectedWeapon];
                        sniperGun.sceneObject.Visibility = ObjectVisibility.Rendered;
                        Hand.sceneObject.Visibility = ObjectVisibility.Rendered;
                        sniperGun.body.Position = tempWeaponPos;
                        sniperGun.rotation = tempWeaponRotation;
                        sniperGun.camOffset.Y = sniperGun.gunCamOffset.Y;
                        sniperGun.camLookOffset.Y = sniperGun.gunCamLookOffset.Y;
                        sniperGun.camOffset.Z = sniperGun.gunCamOffset.Z;
                        sniperGun.camLookOffset.Z = sniperGun.gunCamLookOffset.Z;
                    }
                }
                else if (Engine.GamePadDevice.WasButtonReleased(Buttons.DPadLeft))
                {
                    if (lstAvailableWeapons.Count > 1)
                    {
                        GameScene.ChangeWeaponControlShown = true;
                        // DPad left steps backward and wraps from -1 to the last index, then swaps
                        // weapons the same way.
                        selectedWeapon--;
                        if (selectedWeapon == -1)
                        {
                            selectedWeapon = lstAvailableWeapons.Count - 1;
                        }
                        if (sniperGun.Zoomed)
                        {
                            sniperGun.camOffset.Y = sniperGun.gunCamOffset.Y;
                            sniperGun.camLookOffset.Y = sniperGun.gunCamLookOffset.Y;
                            sniperGun.camOffset.Z = sniperGun.gunCamOffset.Z;
                            sniperGun.camLookOffset.Z = sniperGun.gunCamLookOffset.Z;
                            GameScene.camera.FOV = 50;
                            sniperGun.Zoomed = false;
                        }
                        sniperGun.sceneObject.Visibility = ObjectVisibility.None;
                      
                        tempWeaponPos = sniperGun.body.Position;
                        tempWeaponRotation = sniperGun.rotation;
                        sniperGun = lstAvailableWeapons[selectedWeapon];
                        sniperGun.sceneObject.Visibility = ObjectVisibility.Rendered;
                        Hand.sceneObject.Visibility = ObjectVisibility.Rendered;
                        sniperGun.body.Position = tempWeaponPos;
                        sniperGun.rotation = tempWeaponRotation;
                        sniperGun.camOffset.Y = sniperGun.gunCamOffset.Y;
                        sniperGun.camLookOffset.Y = sniperGun.gunCamLookOffset.Y;
                        sniperGun.camOffset.Z = sniperGun.gunCamOffset.Z;
                        sniperGun.camLookOffset.Z = sniperGun.gunCamLookOffset.Z;

                    } 
                }
                #endregion
            }
            #region reload
            // The reload section runs even while reloading, because it drives the animation.
            if (!isReloading)
            {
                // A manual reload needs room in the magazine and reserve bullets.
                if (Engine.GamePadDevice.WasButtonPressed(Buttons.X))
                    if (sniperGun.noOfBulletsLeftInBox < sniperGun.noOfRoundsPerBox && sniperGun.totalBullets > 0)
                    {
                        Reload();
                    }
            }
            else
            {
                // Phase one: the gun steps reloadSpeed along the direction to reloadAngle until it
                // is within 0.02. The two angles are about 0.354 apart, so this takes roughly six
                // frames, and then reloadTime is awaited.
                if (isReloadingStarted)
                {
                    if (Vector3.Distance(sniperGun.rotation, reloadAngle) >= 0.02f)
                    {
                        sniperGun.rotation += Vector3.Normalize(reloadAngle - sniperGun.rotation) * reloadSpeed;
                        if (reloadSpeed > 0.01f)
                        {
                            reloadSpeed -= 0.0001f;
                        }
                    }
                    else
                    {

                        if (reloadTime.CheckTimeCounter(sniperGun.reloadTime))
                        {
                            if (sniperGun.totalBullets > 0)
                            {
                                // Bullets move one at a time from reserve to magazine until the
                                // magazine is full or the reserve is empty. Example: 3 of 10
                                // loaded with 5 in reserve gives 8 loaded and 0 in reserve.
                                while (sniperGun.noOfBulletsLeftInBox != sniperGun.noOfRoundsPerBox && sniperGun.totalBullets != 0)
                                {
                                    sniperGun.totalBullets--;
                                    sniperGun.noOfBulletsLeftInBox++;
                                }
                                isReloadingStarted = false;
                                // The speed restarts at 0.06 for the swing back.
                                reloadSpeed = 0.06f;
                            }
                            else
                            {
                                isReloadingStarted = false;
                                reloadSpeed = 0.06f;
                            }
                        }
                    }
                }
                else
                {
                    // Phase two: the gun swings back toward currentGunAngle. Within 0.02 the
                    // rotation snaps exactly to it and the lockout ends.
                    if ((Vector3.Distance(currentGunAngle, sniperGun.rotation)) >= 0.02f)
                    {
                        sniperGun.rotation -= Vector3.Normalize(sniperGun.rotation - currentGunAngle) * reloadSpeed;
                        if (reloadSpeed > 0.01f)
                        {
                            reloadSpeed -= 0.0001f;
                        }
                    }
                    else
                    {
                        isReloading = false;
                        isReloadingStarted = false;
                        sniperGun.rotation = currentGunAngle;
                    }
                }

            }
            #endregion
        }

        /// <summary>
        /// Starts the reload animation only when reserve bullets exist; otherwise it records
        /// whether every available weapon is dry. Zoom is dropped and the camera placed first,
        /// because UpDateCamera stops moving the camera once isReloading is set, so the hip view
        /// has to be in place beforehand.
        /// </summary>
        private static void Reload()
        {
            if (sniperGun.totalBullets > 0)
            {
                if (sniperGun.Zoomed)
                {
                    sniperGun.camOffset.Y = sniperGun.gunCamOffset.Y;
                    sniperGun.camLookOffset.Y = sniperGun.gunCamLookOffset.Y;
                    sniperGun.camOffset.Z = sniperGun.gunCamOffset.Z;
                    sniperGun.camLookOffset.Z = sniperGun.gunCamLookOffset.Z;
                    GameScene.camera.FOV = 50;
                    sniperGun.Zoomed = false;
                    sniperGun.sceneObject.Visibility = ObjectVisibility.Rendered;
                    Hand.sceneObject.Visibility = ObjectVisibility.Rendered;
                    sniperGun.point.sceneObject.Visibility = ObjectVisibility.Rendered;
                    IsScopeActive = false;
                    UpDateCamera();
                }
                isReloading = true;
                currentGunAngle = sniperGun.rotation;
                // The target has 0.25 more yaw and 0.25 less pitch: (0, 1.54, -0.19) gives (0,
                // 1.79, -0.44).
                reloadAngle = currentGunAngle + new Vector3(0, 0.25f, -0.25f);
                isReloadingStarted = true;
                reloadSpeed = 0.06f;
                Engine.GameSound.SoundName = "generic_shot_reload";
                Engine.GameSound.PlaySound();
            }
            else
            {
                IsOutofAmmo = IsOutOfAmmuno();
            }
        }

        /// <summary>
        /// True when no available weapon has reserve bullets. Rounds already loaded do not count,
        /// and an empty list returns true.
        /// </summary>
        private static bool IsOutOfAmmuno()
        {
            for (int i = 0; i < lstAvailableWeapons.Count; i++)
            {
                if (lstAvailableWeapons[i].totalBullets > 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Fires one shot from the held weapon: sound, bullet ray, recoil and muzzle flash, then
        /// one round leaves the magazine. The callers check the magazine count; Fire does not.
        /// </summary>
        private static void Fire()
        {
            Engine.GameSound.SoundName = sniperGun.SoundName;
            Engine.GameSound.PlaySound();
            sniperGun.bullet.isActive = true;
            if (sniperGun.Zoomed)
            {
                sniperGun.bullet.ray.Position = sniperGun.body.Position;
            }
            else
            {
                // Unzoomed, the ray origin is raised by zoomYUp. Zoomed, it starts at the body
                // position.
                sniperGun.bullet.ray.Position = sniperGun.body.Position + new Vector3(0, sniperGun.zoomYUp, 0);
            }

            Rotation = MathUtil.Vector3ToMatrix(sniperGun.body.EulerRotation - rotOffset);
            heading = Vector3.Transform(new Vector3(1, 0, 0), Rotation);

            sniperGun.bullet.ray.Direction = heading;
            sniperGun.fired = true;
            sniperGun.recoilUp = true;

            sniperGun.currentRecoil = 0;
            // The recoil span scales with FOV, so zoomed shots kick less. With recoil 0.01, FOV 50
            // gives 0.5 and FOV 10 gives 0.1.
            sniperGun.recoilValue = GameScene.camera.FOV * sniperGun.recoil;

            // The flash sits FlashHeight below the body and FlashDistance out along the heading.
            // It is only emitted unzoomed, when the gun model is visible.
            flashPos = sniperGun.body.Position;
            flashPos.Y -= sniperGun.FlashHeight;
            flashPos += heading * sniperGun.FlashDistance;
            if (!sniperGun.Zoomed)
            {
                // Five particles per shot. The null-conditional skips weapons with no flash
                // particles.
                for (int i = 0; i < 5; i++)
                    sniperGun.flashParticles?.AddParticle(flashPos, Vector3.Zero);
            }
            Engine.GamePadDevice.SetVibration(0.5f, 1);
            sniperGun.noOfBulletsLeftInBox--;
        }

        /// <summary>
        /// Tests the body's bounding sphere, moved to pos, against each building box and returns on
        /// the first hit. An empty box list means no collision. The weapon's own boundingBox is
        /// also moved to pos and turned to its yaw, but the test uses the sphere.
        /// </summary>
        private static bool CheckCollisionWithWalls(Vector3 pos)
        {
            sniperGun.boundingBox.Center = pos;
            sniperGun.boundingBox.Orientation = Quaternion.CreateFromAxisAngle(Vector3.Up, sniperGun.body.EulerRotation.Y);
            for (int i = 0; i < PlayerBuilding.lstBoundingBox.Count; i++)
            {
                if (PlayerBuilding.lstBoundingBox[i].Intersects(sniperGun.body.BoundingSphere.Transform(Matrix.CreateTranslation(pos - sniperGun.body.Position))))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Places the camera from the gun pose. The look target and the camera position are the
        /// body position plus camLookOffset and camOffset, each rotated by the body's Euler
        /// rotation, so both offsets are in gun-local space. It is skipped while reloading, which
        /// keeps the view still during the swing.
        /// </summary>
        private static void UpDateCamera()
        {
            if (!isReloading)
            {
                Rotation = MathUtil.Vector3ToMatrix(sniperGun.body.EulerRotation - rotOffset);
                GameScene.camera.LookAt = sniperGun.body.Position;
                translation = Vector3.Transform(sniperGun.camLookOffset, Rotation);
                GameScene.camera.LookAt += translation;
                cameraPos = sniperGun.body.Position;
                translation = Vector3.Transform(sniperGun.camOffset, Rotation);
                cameraPos += translation;
                GameScene.camera.Position = cameraPos;
                translation = Vector3.Zero;
            }
        }
        /// <summary>
        /// Scratch values shared by UpDate, HandleInput, Fire and UpDateCamera. Each method sets
        /// them before use.
        /// </summary>
        static Matrix Rotation;
        private static Vector3 translation;
        private static Vector3 cameraPos;
        private static Vector3 heading;


        private static Vector3 flashPos = Vector3.Zero;
        #region health+scope
        public static Texture2D healthText, healthBakText;
        public static Rectangle healthRect, healthBakRect;
        public static Texture2D batteryText, batteryBakText;
        public static Rectangle batteryRect, batteryBakRect;
        /// <summary>
        /// Creates the bar textures and fixed sizes, and must run before DrawHealth or
        /// DrawScopeCharge. UpdateHealth and UpDateScopeBattery set the fill widths, positions and
        /// battery height again each frame.
        /// </summary>
        public static void SetUp()
        {
            healthText = Util.DrawRectangle(Color.DarkGreen);
            healthRect.Height = 20;
            healthBakRect.Height = 25;
            healthBakRect.Width = 130;

            batteryText = Util.DrawRectangle(Color.DarkGreen);
            batteryBakText = Engine.Content.Load<Texture2D>("Content/Textures/battery_2");
            batteryRect.Height = 50;
            batteryBakRect.Height = 65;
            batteryRect.Width = 28;
            batteryRect.X = 135;
            batteryRect.Y = 520;
            batteryBakRect.X = 135;
            batteryBakRect.Y = 350;
            batteryBakRect.Width = 35;
            healthBakText = Engine.Content.Load<Texture2D>("Content/Textures/zs_healthtex_v001");
        }
        /// <summary>
        /// Fill width is the integer part of Health times 2: 100 health gives 200 pixels inside the
        /// 220-wide background, and 37.9 gives 74.
        /// </summary>
        private static void UpdateHealth(int widthOffset, int heightOffset, int thickness)
        {
            #region Head
            healthRect.X = (int)HealthPosition.X;
            healthBakRect.X = (int)HealthPosition.X - widthOffset;

            healthRect.Y = (int)HealthPosition.Y;
            healthBakRect.Y = (int)HealthPosition.Y - heightOffset;

            healthBakRect.Width = thickness;
            healthRect.Width = ((int)Health * 2);
            #endregion


        }
        /// <summary>
        /// Drains the current battery by 0.1 per call and returns true while charge remains or a
        /// spare can be swapped in. At zero or below, a spare refills it to 60; with no spares left
        /// it returns false. A full 60 lasts about 600 frames of scope use. The bar height is taken
        /// before the drain.
        /// </summary>
        private static bool UpDateScopeBattery()
        {
            // This position replaces the Y of 520 that SetUp gave the battery fill.
            batteryRect.X = 138;
            batteryRect.Y = 413;
            batteryRect.Height = (int)currentScopeChargeLeft;
            if (currentScopeChargeLeft > 0)
            {
                currentScopeChargeLeft-= 0.1f;
            }
            else
            {
                if (ScopeBatteryLeft > 0)
                {

                    ScopeBatteryLeft--;
                    currentScopeChargeLeft = 60;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// The background is drawn after the fill, so it lies on top of it.
        /// </summary>
        public static void DrawHealth()
        {

            Engine.SpriteBatch.Draw(healthText, healthRect, Color.White);
            Engine.SpriteBatch.Draw(healthBakText, healthBakRect, Color.White);
        }
        /// <summary>
        /// Shown while the trigger is held and the player has the scope, whether or not the weapon
        /// is zoomed. The fill's origin is the bottom of its texture, so the rectangle hangs from
        /// its Y position. The spare count is drawn 40 right of and 30 above the fill.
        /// </summary>
        public static void DrawScopeCharge()
        {
            if (hasScope)
            {
                if (Engine.GamePadDevice.IsButtonDown(Buttons.LeftTrigger))
                {
                    Engine.SpriteBatch.Draw(batteryText, batteryRect, null, Color.White, 0, new Vector2(0, batteryText.Height), SpriteEffects.None, 0);
                    Engine.SpriteBatch.Draw(batteryBakText, batteryBakRect, null, Color.White, 0, new Vector2(0, batteryText.Height), SpriteEffects.None, 0);
                    Engine.SpriteBatch.DrawString(GameScene.font, ScopeBatteryLeft.ToString(), new Vector2(batteryRect.X + 40, batteryRect.Y - 30), Color.Green);
                }
            }
        }

        /// <summary>
        /// Each banner stays until its timer reports 3, then clears its flag. Both draw at the same
        /// spot, so they overlap when both are active.
        /// </summary>
        public static void DrawAchivementUnlocked()
        {
            if (zombieAchivementUnlocked)
            {
                Engine.SpriteBatch.DrawString(GameScene.font, "ZOMBIE ACHIVEMENT UNLOCKED ", new Vector2(200, 400), Color.White);
                if (zombieAchivementTimer.CheckTimeCounter(3))
                {
                    zombieAchivementUnlocked = false;
                }
            }
            if (batAchivementUnlocked)
            {
                Engine.SpriteBatch.DrawString(GameScene.font, "BAT ACHIVEMENT UNLOCKED ", new Vector2(200, 400), Color.White);
                if (batAchivementTimer.CheckTimeCounter(3))
                {
                    batAchivementUnlocked = false;
                }
            }
        }
        #endregion
        /// <summary>
        /// Two-phase kick after a shot. Rise: each frame pitch goes up 0.001 × FOV and yaw drifts
        /// by GetRandomInt(1, 6) × 0.0001 × FOV toward the recorded side, until the kick reaches
        /// recoilValue. Settle: pitch comes down 0.0001 × FOV per frame until another recoilValue
        /// is covered, then fired clears. At FOV 50 with recoilValue 0.5, that is about 10 frames
        /// up and 100 down, so pitch ends close to where it began.
        /// </summary>
        private static void SniperRecoil()
        {
            if (sniperGun.fired)
            {
                if (sniperGun.recoilUp)
                {
                    if (sniperGun.currentRecoil < sniperGun.recoilValue)
                    {
                        sniperGun.rotation.Z += 0.001f * GameScene.camera.FOV;
                        // With no horizontal stick input this frame, the drift goes left.
                        if (!moveLeft && !moveRight)
                        {
                            moveLeft = true;
                        }
                        if (moveLeft)
                        {
                            sniperGun.rotation.Y += RandomVarClass.GetRandomInt(1, 6) * 0.0001f * GameScene.camera.FOV;
                        }
                        if (moveRight)
                        {
                            sniperGun.rotation.Y -= RandomVarClass.GetRandomInt(1, 6) * 0.0001f * GameScene.camera.FOV;
                        }


                        sniperGun.currentRecoil += 0.001f * GameScene.camera.FOV;
                    }
                    else
                    {
                        sniperGun.recoilUp = false;
                        sniperGun.currentRecoil = 0;
                    }
                }
                else
                {
                    if (sniperGun.currentRecoil < sniperGun.recoilValue)
                    {
                        sniperGun.rotation.Z -= 0.0001f * GameScene.camera.FOV;
                        sniperGun.currentRecoil += 0.0001f * GameScene.camera.FOV;
                    }
                    else
                    {
                        sniperGun.recoilUp = false;
                        sniperGun.currentRecoil = 0;
                        sniperGun.fired = false;
                    }
                }
            }
        }

        /// <summary>
        /// Zoomed breathing sway that alternates between an up half and a down half. Each frame
        /// pitch moves by zamplitude × sin(ztheta), and currentZVal adds the same amount. When
        /// currentZVal reaches zOffset, the direction flips, a new span and horizontal drift are
        /// drawn, and zSpeed restarts. While holdBreath is set, pitch, phase and zSpeed freeze, but
        /// the horizontal drift keeps going.
        /// </summary>
        private static void MoveSniper()
        {
            if (sniperGun.zUp)
            {
                if (sniperGun.currentZVal < (sniperGun.zOffset))
                {
                    if (!holdBreath)
                    {
                        sniperGun.rotation.Z += zamplitude * (float)Math.Sin(ztheta);
                        sniperGun.currentZVal += zamplitude * (float)Math.Sin(ztheta);
                    }
                    // Horizontal drift moves 0.00001 per frame until yOffset is covered: a draw of
                    // 15 gives 0.0015, covered in 150 frames.
                    if (sniperGun.currentYval < (sniperGun.yOffset))
                    {
                        if (moveInverse)
                        {
                            sniperGun.rotation.Y -= 0.00001f;
                        }
                        else
                        {
                            sniperGun.rotation.Y += 0.00001f;
                        }
                        sniperGun.currentYval += 0.00001f;
                    }
                    if (ztheta < 3.14f)
                    {
                        if (!holdBreath)
                        {
                            ztheta += zSpeed;
                        }
                    }
                    // zSpeed decays by 0.0000005 per frame from 0.00005, reaching its floor near
                    // 0.000001 after about 98 frames.
                    if (zSpeed > 0.000001f)
                    {
                        if (holdBreath)
                        {
                        }
                        else
                        {
                            zSpeed -= 0.0000005f;
                        }
                    }
                }
                else
                {
                    sniperGun.zUp = false;
                    sniperGun.currentZVal = 0;
                    // The new span is zamplitude plus a random draw times 0.0001: a draw of 10
                    // gives 0.008 + 0.001 = 0.009.
                    sniperGun.zOffset = zamplitude + RandomVarClass.GetRandomInt(-10, 30) * 0.0001f;
                    ztheta = 3.14f;
                    sniperGun.yOffset = RandomVarClass.GetRandomInt(10, 20) * 0.0001f;
                    sniperGun.currentYval = 0;
                    // A positive draw sends the drift toward negative Y.
                    if (RandomVarClass.GetRandomInt(-5, 5) > 0)
                    {
                        moveInverse = true;
                    }
                    else
                    {
                        moveInverse = false;
                    }
                    zSpeed = 0.00005f;
                }
            }
            else
            {
                // The down half mirrors the up half: it lowers pitch, runs ztheta from 3.14 back
                // toward 0, and flips back to up when its span is covered.
                if (sniperGun.currentZVal < (sniperGun.zOffset))
                {
                    if (!holdBreath)
                    {
                        sniperGun.rotation.Z -= zamplitude * (float)Math.Sin(ztheta);
                        sniperGun.currentZVal += zamplitude * (float)Math.Sin(ztheta);
                    }
                    if (sniperGun.currentYval < (Math.Abs(sniperGun.yOffset)))
                    {
                        if (moveInverse)
                        {
                            sniperGun.rotation.Y -= 0.00001f;
                        }
                        else
                        {
                            sniperGun.rotation.Y += 0.00001f;
                        }
                        sniperGun.currentYval += 0.00001f;
                    }
                    if (ztheta > 0)
                    {
                        if (!holdBreath)
                        {
                            ztheta -= zSpeed;
                        }
                    }
                    if (zSpeed > 0.000001f)
                    {
                        if (holdBreath)
                        {
                        }
                        else
                        {
                            zSpeed -= 0.0000005f;
                        }
                    }
                }
                else
                {
                    sniperGun.zUp = true;
                    sniperGun.currentZVal = 0;
                    sniperGun.zOffset = zamplitude + RandomVarClass.GetRandomInt(-10, 30) * 0.0001f;
                    ztheta = 0;
                    sniperGun.yOffset = RandomVarClass.GetRandomInt(10, 20) * 0.0001f;
                    sniperGun.currentYval = 0;
                    if (RandomVarClass.GetRandomInt(-5, 5) > 0)
                    {
                        moveInverse = true;
                    }
                    else
                    {
                        moveInverse = false;
                    }
                    zSpeed = 0.00005f;
                }
            }
        }

        /// <summary>
        /// Sway phase, kept roughly between 0 and 3.14, where the sine is non-negative.
        /// </summary>
        private static double ztheta = 0;
        private static bool moveInverse = false;
        /// <summary>
        /// Puts the held weapon back to a starting state for a new round: hip view at FOV 50,
        /// recoil and sway counters cleared, starting aim of (0, 1.54, -0.19), and gun, hand and
        /// marker visible. selectedWeapon goes to 0 while sniperGun stays the same object, so the
        /// next D-pad press steps from index 0.
        /// </summary>
        public static void Reset()
        {
            IsOutofAmmo = IsOutOfAmmuno();
            allowBreathHold = true;
            sniperGun.recoilUp = sniperGun.fired = sniperGun.Zoomed = false;
            sniperGun.zUp = sniperGun.yUp = true;
            // Starting recoil span, used until the next shot sets its own.
            sniperGun.recoilValue = 0.02f;
            sniperGun.currentRecoil = 0;
            sniperGun.yOffset = yamplitude;
            sniperGun.zOffset = zamplitude;
            sniperGun.currentYval = 0;
            sniperGun.currentZVal = 0;
            sniperGun.camOffset = sniperGun.gunCamOffset;
            sniperGun.camLookOffset = sniperGun.gunCamLookOffset;
            GameScene.camera.FOV = 50;

            sniperGun.Zoomed = false;
            // The Euler rotation is set straight from rotation, without the 90-degree yaw offset
            // that UpDate applies; the next UpDate rebuilds it.
            sniperGun.rotation = new Vector3(0, 1.54f, -0.19f);
            sniperGun.body.EulerRotation = sniperGun.rotation;
            sniperGun.sceneObject.Visibility = ObjectVisibility.Rendered;
            Hand.sceneObject.Visibility = ObjectVisibility.Rendered;
            sniperGun.point.sceneObject.Visibility = ObjectVisibility.Rendered;
            selectedWeapon = 0;

            // Ends any reload in progress. isReloadingStarted and reloadSpeed keep their values
            // until the next Reload sets them.
            isReloading = false;
        }
    }
}
