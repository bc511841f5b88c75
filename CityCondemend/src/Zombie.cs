/*
 * Moves and resolves one zombie or civilian each frame. Update picks a movement routine from the
 * zombie's target building and GameScene.gameMode. Each routine is a state machine over
 * currentLocation that steps Body.position toward targetPosition by speed and picks the next
 * waypoint on arrival. After moving, the same routine tests the active sniper bullet against the
 * body box and then the head sphere, subtracts health, calls Die and switches the bullet off. Die
 * updates the shared GameScene and Player counters, and while dead, Update respawns non-civilians
 * through GameScene.InitializeZombies. Reset sets targetPosition to Vector3.Zero, which the
 * Deliverance routines read as the signal to place a fresh spawn point.
 */
using System;
using Microsoft.Xna.Framework;
using ValdaLor;
using SynapseGaming.LightingSystem.Rendering;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using SynapseGaming.LightingSystem.Core;
using DPSF;

namespace CityCondemend
{
    #region class:	Zombie
    /********************************************
     * CLASS:	Zombie
     * *******************************************/
    class Zombie
    {
        #region Variables
        // Body of type AnimationGO
        //   The object used to represent this zombie.
        public AnimationGO Body;

        /// <summary>
        /// Chooses which building routine Update runs. Die also uses it to decide which building's
        /// or ground target's zombie counter to decrement.
        /// </summary>
        public Target target;
        /// <summary>
        /// Current state of the movement state machine. Each routine handles only some
        /// ZombiePosition values, and any other value leaves the zombie standing still. For
        /// example, InLargeBuilding1 and InSmallBuilding1 act only on InsideBuilding.
        /// </summary>
        public ZombiePosition currentLocation;
        /// <summary>
        /// The point the zombie is walking toward this frame. During a zigzag detour it holds the
        /// side-step point rather than the real destination. In the Deliverance building routines,
        /// a value of Vector3.Zero means no spawn has been placed yet.
        /// </summary>
        public Vector3 targetPosition;
        /// <summary>
        /// Radius of the circular path around a round building's center. It is drawn as a random
        /// integer between the building's minRadius and maxRadius.
        /// </summary>
        public float MoveingRadius;
        /// <summary>
        /// Polar angle, in radians, of the current circle waypoint around a round building's
        /// center. It moves 0.1 per waypoint. RomeInGround reuses it as scratch space for random
        /// spawn and destination angles.
        /// </summary>
        public float currentAngle;
        /// <summary>
        /// Radians to sweep on the current floor before changing floor. It is set to 3.1 on entry,
        /// roughly half a turn, and to 6.2 after each floor change, roughly a full turn.
        /// </summary>
        public float halfAngleValue;
        /// <summary>
        /// Radians swept on the current floor. Every waypoint adds 0.1 whichever way the zombie
        /// circles, so it only counts up. For example, 31 waypoints reach 3.1 and trigger a floor
        /// change on the entry floor.
        /// </summary>
        public float currentAngleIncrement;

        #region Base Movement Variables
        // speed of type float
        //   The movement speed of the zombie object.	
        public float speed;
        #endregion

        /// <summary>
        /// Index into the current building's lstFloorHights. The window hit tests use the same
        /// index into lstWindowPoints, so it must stay within both lists.
        /// </summary>
        public int currentFloor;
        /// <summary>
        /// Start of the patrol range. In the round-building patrols it is a floor index; in the
        /// large and small building patrols it is a waypoint index.
        /// </summary>
        public int firstPoint;
        /// <summary>
        /// End of the patrol range. It has the same meaning as firstPoint and can be lower than it,
        /// in which case the patrol runs through the indices downward.
        /// </summary>
        public int lastPoint;
        /// <summary>
        /// Index into a building's waypoint lists, lstPointsAntiClockWies or lstPointsClockWies.
        /// </summary>
        public int currentPoint;
        /// <summary>
        /// In the waypoint buildings it picks which of the two waypoint lists to follow. In the
        /// round buildings it picks the sign of the 0.1 angle step: the angle decreases when it is
        /// true.
        /// </summary>
        public bool moveAntiClockWise;
        /// <summary>
        /// Once true, Update skips movement and hit tests and runs the respawn and ladder-fall code
        /// instead. Every hit test also checks it, so a zombie killed this frame is not hit again.
        /// </summary>
        public bool isDead;
        /// <summary>
        /// Direction of the ping-pong patrol. It turns true at lastPoint and false at firstPoint.
        /// </summary>
        public bool moveBack;
        /// <summary>
        /// Civilians are never respawned. Their deaths raise GameScene.CiviliansKilled instead of
        /// paying money or counting as kills.
        /// </summary>
        public bool isCivilian;
        /// <summary>
        /// Chooses the alternative route through LargeBuilding1 that alternates between point2 and
        /// a random corner on each floor.
        /// </summary>
        public bool takeShortCut;
        /// <summary>
        /// True while the zombie walks a temporary side-step point. Arriving there restores the
        /// real destination and restarts the timer rather than counting as arrival at the
        /// destination.
        /// </summary>
        public bool moveZigZag;
        /// <summary>
        /// Set when the LargeBuilding1 route picks a ladder. After death, Update lowers the body
        /// 0.5 per call while its Y is above 0, and Die pushes the body sideways.
        /// </summary>
        public bool isUsingLadder;
        public bool isFastMovingZombie;
        /// <summary>
        /// A scene object that Update grows each frame while it is visible. Update hides it again
        /// once its X scale passes 5.
        /// </summary>
        public SunburnObject bloodSpot;
        /// <summary>
        /// Shared by zigzag pacing, the 4-second respawn check and Die. Die resets it, so the
        /// respawn wait is measured from the reset done at death.
        /// </summary>
        public CheckTime timer = new CheckTime();

        /// <summary>
        /// Scratch rotation and heading used to compute side steps and the small position pushes
        /// after ladder climbs and deaths.
        /// </summary>
        Matrix Rotation;
        /// <summary>
        /// Remembers the real destination while a zigzag detour overwrites targetPosition. It is
        /// also the distance reference for the 15-unit zigzag guard in the round-building and
        /// wander routines.
        /// </summary>
        Vector3 tempTargetPos;
        /// <summary>
        /// Last computed world hit point. It is reused as it stands when a ray intersection yields
        /// no distance.
        /// </summary>
        Vector3 tempPos;
        Vector3 heading;
        /// <summary>
        /// Result of the window visibility test. The hit is applied only while it is true.
        /// </summary>
        bool isHit;
        /// <summary>
        /// In the LargeBuilding1 shortcut route, makes sure the extra walk to a corner on the top
        /// floor happens once before the final climb.
        /// </summary>
        bool goUp;
        /// <summary>
        /// Seconds between zigzag detours in RomeInGround. After each detour it is redrawn as a
        /// random integer from 5 to 31 scaled by 0.1, so roughly 0.5 to 3.
        /// </summary>
        float zigzagTime = 2f;
        /// <summary>
        /// Per-frame growth of bloodSpot's scale. It drops by 0.01 a frame while above 0.1 and
        /// returns to 0.3 when the spot is hidden.
        /// </summary>
        float bloodSpeed = 0.3f;
        #endregion

        /// <summary>
        /// Called once per frame for each zombie. While alive it runs exactly one movement-and-hit
        /// routine. When dead it handles respawn and the ladder fall. In both cases it then
        /// rebuilds the world matrix and animates the blood spot.
        /// </summary>
        public void Update()
        {
            if (!isDead)
            {
                switch (target)
                {
                    // In Mission and WeekEndFun the zombie patrols inside the building with the
                    // In* routines. In Deliverance it walks in from outside and attacks the
                    // building's target with the MoveIn* routines.
                    case Target.RoundBuilding1:
                        switch (GameScene.gameMode)
                        {
                            case GameMode.Mission:
                                InRoundBuilding1();
                                break;
                            case GameMode.Deliverance:
                                MoveInRoundBuilding1();
                                break;
                            case GameMode.WeekEndFun:
                                InRoundBuilding1();                                
                                break;
                        } 
                        break;
                    case Target.LargeBuilding1:
                        switch (GameScene.gameMode)
                        {
                            case GameMode.Mission:
                                InLargeBuilding1();
                                break;
                            case GameMode.Deliverance:
                                MoveInLargeBuilding1();
                                break;
                            case GameMode.WeekEndFun:
                                InLargeBuilding1();                                
                                break;
                        } 
                        break;
                    case Target.RoundBuilding2:
                        switch (GameScene.gameMode)
                        {
                            case GameMode.Mission:
                                InRoundBuilding2();
                                break;
                            case GameMode.Deliverance:
                                MoveInRoundBuilding2();
                                break;
                            case GameMode.WeekEndFun:
                                InRoundBuilding2();                                
                                break;
                        }
                        break;
                    case Target.SmallBuilding1:
                        switch (GameScene.gameMode)
                        {
                            case GameMode.Mission:
                                InSmallBuilding1();
                                break;
                            case GameMode.Deliverance:
                                MoveInSmallBuilding1();
                                break;
                            case GameMode.WeekEndFun:
                                InSmallBuilding1();                                
                                break;
                        }                        
                        break;
                    // Ground targets have no Mission case, so in Mission mode a zombie aimed at
                    // them does not move or take hits.
                    case Target.GroundTarget1:
                        switch (GameScene.gameMode)
                        {
                            case GameMode.Deliverance:
                                MoveInGroundTarget1();
                                break;
                            case GameMode.WeekEndFun:
                                // In WeekEndFun both ground targets share the same random
                                // wandering routine; only Deliverance uses separate attack
                                // routines for them.
                                RomeInGround();                                
                                break;
                        }                        
                        break;
                    case Target.GroundTarget2:
                        switch (GameScene.gameMode)
                        {
                            case GameMode.Deliverance:
                                MoveInGroundTarget2();
                                break;
                            case GameMode.WeekEndFun:
                                RomeInGround();                                
                                break;
                        }                        
                        break;
                }
            }
            else
            {
                // Only non-civilians respawn, and only while fewer zombies have been generated
                // than GameScene.TotalZombieToKill. This same object is reinitialized rather than
                // a new one created.
                if (!isCivilian)
                {
                    if (GameScene.TotalZombiesGenereted < GameScene.TotalZombieToKill)
                        if (timer.CheckTimeCounter(4))
                        {
                            GameScene.InitializeZombies(this);
                            // Counting each respawn stops the generation once TotalZombieToKill is
                            // reached. For example, with a quota of 20, the twentieth generation
                            // ends all further respawns.
                            GameScene.TotalZombiesGenereted++;                            
                        }
                }

                if (isUsingLadder)
                {
                    // A zombie killed on a ladder drops 0.5 per frame until its Y is no longer
                    // above 0. It can end slightly below 0 when the last step overshoots.
                    if (Body.position.Y > 0)
                    {
                        Body.position.Y -= 0.5f;
                    }
                }
            }

            // Runs whether the zombie is alive or dead, so the death animation and the ladder fall
            // stay at the right place.
            UpDateWorld();

            #region BloodSpot Update Code

            // The spot grows 0.3 on X and Z and half that on Y in its first frame. The step then
            // shrinks by 0.01 per frame toward 0.1 until the X scale passes 5, when the spot is
            // hidden and the step restored.
            if (bloodSpot.sceneObject.Visibility != ObjectVisibility.None)
            {
                bloodSpot.body.Scale += new Vector3(bloodSpeed, bloodSpeed / 2, bloodSpeed);
                if (bloodSpeed > 0.1f)
                {
                    bloodSpeed -= 0.01f;
                }

                if (bloodSpot.body.Scale.X > 5)
                {
                    bloodSpot.sceneObject.Visibility = ObjectVisibility.None;
                    bloodSpeed = 0.3f;
                }
                bloodSpot.UpdateWorld();
            }

            #endregion
        }

        #region Declarations for Rome in Ground Zombie
        /// <summary>
        /// Random wandering for WeekEndFun ground targets. The first call places the zombie at a
        /// random point. Later calls walk it to random destinations with occasional side steps; it
        /// never attacks.
        /// </summary>
        private void RomeInGround()
        {
            switch (currentLocation)
            {
                // Spawn and destination are drawn at a polar angle of 10 to 135 degrees. The X and
                // Z radii are drawn separately from 300 to 420, so points fall in a band rather
                // than on one circle.
                case ZombiePosition.OutSideBuilding:                    
                    // get the angle const we need to start calculating.
                    currentAngle = MathHelper.ToRadians(RandomVarClass.GetRandomInt(10, 135));

                    Body.position = new Vector3((float)((RandomVarClass.GetRandomInt(300, 420)) * Math.Cos(currentAngle)), 0,
                                                (float)((RandomVarClass.GetRandomInt(300, 420)) * Math.Sin(currentAngle)));

                    currentAngle = MathHelper.ToRadians(RandomVarClass.GetRandomInt(10, 135));
                    // tempTargetPos keeps the destination so that a zigzag detour can return to
                    // it.
                    tempTargetPos = targetPosition = new Vector3((float)((RandomVarClass.GetRandomInt(300, 420)) * Math.Cos(currentAngle)), 0,
                                                (float)((RandomVarClass.GetRandomInt(300, 420)) * Math.Sin(currentAngle)));  
                    currentLocation = ZombiePosition.OnTheGround;
                    break;
                case ZombiePosition.OnTheGround:
                    // Stops walking once within 1 unit. Each walking call moves exactly speed
                    // units along the normalized direction.
                    if (Vector3.Distance(Body.position, targetPosition) >= 1)
                    {
                        // Util.AngleTo gives the yaw toward the target, and the extra 180 degrees
                        // turns the model to face the way it walks.
                        Body.Rotation = new Vector3(0, (Util.AngleTo(Body.position, targetPosition).Y) + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;

                        #region Zigzag Code
                        // Once the zigzag interval has passed and no detour is in progress, a side
                        // step is taken, but only while more than 15 units remain to the real
                        // destination.
                        if (timer.CheckTimeCounter(zigzagTime) && moveZigZag == false)
                        {
                            if (Vector3.Distance(Body.position, tempTargetPos) > 15)
                            {
                                // Unit X is rotated by the body yaw less 90 degrees, jittered by
                                // up to 50 degrees either way, giving a heading. The detour point
                                // lies 5 to 15 units along it.
                                Rotation = Matrix.CreateRotationY(Body.Rotation.Y - MathHelper.ToRadians(90) + MathHelper.ToRadians(RandomVarClass.GetRandomInt(-50, 50)));
                                heading = Vector3.Transform(new Vector3(1, 0, 0), Rotation);

                                targetPosition = Body.position + heading * (RandomVarClass.GetRandomInt(5, 15));
                                moveZigZag = true;
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        // On arrival at a real destination a new random one is drawn. On arrival
                        // at a detour point the saved destination returns, the timer restarts and
                        // a new interval is drawn.
                        if (!moveZigZag)
                        {
                            currentAngle = MathHelper.ToRadians(RandomVarClass.GetRandomInt(10, 135));

                            targetPosition = tempTargetPos = new Vector3((float)((RandomVarClass.GetRandomInt(300, 420)) * Math.Cos(currentAngle)), 0,
                                                        (float)((RandomVarClass.GetRandomInt(300, 420)) * Math.Sin(currentAngle))); 
                        }
                        else
                        {
                            targetPosition = tempTargetPos;
                            moveZigZag = false;
                            timer.Reset();
                            zigzagTime = (RandomVarClass.GetRandomInt(5, 31)) * 0.1f;
                        }
                    }
                    break;
            }

            // The body box is tested before the head sphere. Because the bullet is switched off
            // after a body hit, a ray passing through both counts once, as a body hit.
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox).HasValue && !isDead)
            {
                isHit = true;                

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;

                        // In head-shot-only mode a body hit costs no health and plays no hurt
                        // sound, but blood still shows and the bullet is still used up.
                        if (!GameScene.EnableOnlyHeadShotKill)
                        {
                            Health -= 50;
                            Body.PlayAnimation("Hurt_walk", TimeSpan.FromSeconds(0.1f));
                        }

                        // The world hit point is found by stepping the intersection distance along
                        // the ray direction from the gun's position.
                        tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;                        
                    }
                    // From the starting 100 health, two body hits kill: 100 minus 50 leaves 50,
                    // and minus 50 again leaves 0.
                    if (Health <= 0)
                        Die(false, tempPos);
                    else
                    {
                        if (!GameScene.EnableOnlyHeadShotKill)
                        {
                            ValdaLor.Engine.GameSound.SoundName = "Scream";
                            ValdaLor.Engine.GameSound.PlaySound();
                        }
                        DisplayBlood(tempPos);
                    }

                    // Switching the bullet off means later zombies in the same frame, and the head
                    // test below, ignore this shot.
                    Player.sniperGun.bullet.isActive = false;
                }                
            }

            // Head hits always cost 100, even in head-shot-only mode. A zombie at 100 dies from
            // one head hit, and otherwise no sound or blood is shown.
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear).HasValue && !isDead)
            {                
                isHit = true;                

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;                         
                        tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;
                    }

                    Health -= 100;
                    
                    if (Health <= 0)
                        Die(true, tempPos);                      


                    Player.sniperGun.bullet.isActive = false;
                }   
            }
        }
        #endregion               

        #region Declarations for MoveInGroundTarget2()

        /// <summary>
        /// Deliverance route to ground target 2. The zombie spawns near roofTargets[2], zigzags
        /// toward it and drains its health once it arrives.
        /// </summary>
        private void MoveInGroundTarget2()
        {
            switch (currentLocation)
            {
                case ZombiePosition.OutSideBuilding:
                    // The spawn point is 50 to 100 units from the target along the line back
                    // toward the world origin, then shifted up to 20 units on X and Z. For
                    // example, a target at (200,0,0) and a draw of 80 give (120,0,0) before the
                    // shift.
                    targetPosition = GameScene.roofTargets[2].targetBody.body.Position;
                    Body.position = targetPosition -
                                    Vector3.Normalize(targetPosition - Vector3.Zero) * (RandomVarClass.GetRandomInt(50, 100));
                    Body.position += new Vector3(RandomVarClass.GetRandomInt(-20, 20), 0, RandomVarClass.GetRandomInt(-20, 20));
                    currentFloor = 0;
                    // The walk-in state goes straight to GoToTarget; this target has no entrance
                    // or inside states.
                    currentLocation = ZombiePosition.GoToTarget;
                    break;
                case ZombiePosition.GoToTarget:
                    if (Vector3.Distance(Body.position, targetPosition) >= 1)
                    {
                        Body.Rotation = new Vector3(0, (Util.AngleTo(Body.position, targetPosition).Y) + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;

                        #region Zigzag Code
                        // A side step is taken every 2 seconds of timer with jitter of up to 30
                        // degrees and a fixed length of 5 units. Unlike the other routines, this
                        // one has no distance guard near the target.
                        if (timer.CheckTimeCounter(2) && moveZigZag == false)
                        {
                            Rotation = Matrix.CreateRotationY(Body.Rotation.Y - MathHelper.ToRadians(90) + MathHelper.ToRadians(RandomVarClass.GetRandomInt(-30, 30)));
                            heading = Vector3.Transform(new Vector3(1, 0, 0), Rotation);

                            targetPosition = Body.position + heading * 5;
                            moveZigZag = true;
                        }
                        #endregion
                    }
                    else
                    {
                        // Arrival counts as an attack only when it is not the end of a detour.
                        // Health drops 0.005 per call, so 200 calls remove 1.0, and the rate
                        // follows the frame rate.
                        if (!moveZigZag)
                        {
                            if (Body.currentAction != "Attack")
                            { Body.PlayAnimation("Attack", TimeSpan.FromSeconds(0)); }

                            GameScene.roofTargets[2].health -= 0.005f;
                            // These flags tell GameScene and the target that an attack is under
                            // way. This code sets them here and never clears them.
                            GameScene.zombieAttackingCivilian = true;
                            GameScene.roofTargets[2].isZombieAttacking = true;

                            // GameScene.attackTime is one shared timer, so the help cry is
                            // rate-limited across all attacking zombies, not per zombie.
                            if (GameScene.attackTime.CheckTimeCounter(2))
                            {
                                ValdaLor.Engine.GameSound.SoundName = "HELP5";
                                ValdaLor.Engine.GameSound.PlaySound();   
                            }
                        }
                        else
                        {
                            // Ending a detour re-reads the target's current position and restarts
                            // the timer for the next side step.
                            targetPosition = GameScene.roofTargets[2].targetBody.body.Position;
                            moveZigZag = false;
                            timer.Reset();
                        }
                    }
                    break;
            }

            #region Collission with Zombie Body/Head
            // Body-hit handling for this route, which also adds ten hit particles at the hit
            // point.
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox).HasValue && !isDead)
            {
                isHit = true;                

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;
                        
                        if (!GameScene.EnableOnlyHeadShotKill)
                        {
                            Health -= 50;
                            Body.PlayAnimation("Hurt_walk", TimeSpan.FromSeconds(0.1f));
                        }

                        tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;
                    }
                    if (Health <= 0)
                        Die(false, tempPos);
                    else
                    {
                        if (!GameScene.EnableOnlyHeadShotKill)
                        {
                            ValdaLor.Engine.GameSound.SoundName = "Scream";
                            ValdaLor.Engine.GameSound.PlaySound();
                        }
                        DisplayBlood(tempPos);
                    }

                    #region DotParticle Generator

                    // Ten particles are added at the hit point when GameScene.hitParticle exists,
                    // whether or not the hit killed the zombie.
                    for (int j = 0; j < 10; j++)
                    {
                        if (GameScene.hitParticle != null)
                            GameScene.hitParticle.AddParticle(tempPos, Vector3.Zero);
                    }

                    #endregion

                    Player.sniperGun.bullet.isActive = false;
                }
            }

            // Head-hit handling, the same as in the other open-ground routes, with no window or
            // environment check.
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear).HasValue && !isDead)
            {                
                isHit = true;                

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;                        
                        tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;
                    }

                    Health -= 100;
                    
                    if (Health <= 0)
                        Die(true, tempPos);
                    

                    Player.sniperGun.bullet.isActive = false;
                }
            }
            #endregion
        }
        #endregion

        #region Declarations for MoveInGroundTarget1()
        /// <summary>
        /// Deliverance route to ground target 1. It mirrors the ground target 2 route, with a spawn
        /// farther out and more scattered and with side steps guarded by distance.
        /// </summary>
        private void MoveInGroundTarget1()
        {
            switch (currentLocation)
            {
                case ZombiePosition.OutSideBuilding:
                    targetPosition = GameScene.roofTargets[0].targetBody.body.Position;
                    // The spawn is 100 to 150 units back from roofTargets[0] toward the origin,
                    // shifted up to 50 units on X and Z.
                    Body.position = targetPosition -
                                    Vector3.Normalize(targetPosition - Vector3.Zero) * (RandomVarClass.GetRandomInt(100, 150));
                    Body.position += new Vector3(RandomVarClass.GetRandomInt(-50, 50), 0, RandomVarClass.GetRandomInt(-50, 50));
                    currentFloor = 0;
                    currentLocation = ZombiePosition.GoToTarget;
                    break;
                case ZombiePosition.GoToTarget:
                    if (Vector3.Distance(Body.position, targetPosition) >= 1)
                    {
                        Body.Rotation = new Vector3(0, (Util.AngleTo(Body.position, targetPosition).Y) + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;

                        #region Zigzag Code
                        if (timer.CheckTimeCounter(2) && moveZigZag == false)
                        {
                            // Side steps happen only while more than 15 units from the real
                            // target, so the final approach is straight.
                            if (Vector3.Distance(Body.position, GameScene.roofTargets[0].targetBody.body.Position) > 15)
                            {
                                // Jitter of up to 40 degrees either way; the detour length is 5 to
                                // 15 units.
                                Rotation = Matrix.CreateRotationY(Body.Rotation.Y - MathHelper.ToRadians(90) + MathHelper.ToRadians(RandomVarClass.GetRandomInt(-40, 40)));
                                heading = Vector3.Transform(new Vector3(1, 0, 0), Rotation);

                                targetPosition = Body.position + heading * (RandomVarClass.GetRandomInt(5, 15));
                                moveZigZag = true;
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        if (!moveZigZag)
                        {
                            if (Body.currentAction != "Attack")
                            { Body.PlayAnimation("Attack", TimeSpan.FromSeconds(0));}

                            // Same drain as the other attack states: 0.005 per call while the
                            // zombie stays within 1 unit.
                            GameScene.roofTargets[0].health -= 0.005f;
                            GameScene.zombieAttackingCivilian = true;
                            GameScene.roofTargets[0].isZombieAttacking = true;

                            if (GameScene.attackTime.CheckTimeCounter(2))
                            {
                                ValdaLor.Engine.GameSound.SoundName = "HELP5";
                                ValdaLor.Engine.GameSound.PlaySound();  
                            }
                        }
                        else
                        {
                            targetPosition = GameScene.roofTargets[0].targetBody.body.Position;
                            moveZigZag = false;
                            timer.Reset();
                        }
                    }
                    break;
            }

            #region Collission with Zombie Body/Head
            // Plain body and head tests with no window or environment check, since this route
            // stays in the open.
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox).HasValue && !isDead)
            {
                isHit = true;                

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;
                        
                        if (!GameScene.EnableOnlyHeadShotKill)
                        {
                            Health -= 50;
                            Body.PlayAnimation("Hurt_walk", TimeSpan.FromSeconds(0.1f));
                        }

                        tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;
                    }
                    if (Health <= 0)
                        Die(false, tempPos);
                    else
                    {
                        if (!GameScene.EnableOnlyHeadShotKill)
                        {
                            ValdaLor.Engine.GameSound.SoundName = "Scream";
                            ValdaLor.Engine.GameSound.PlaySound();
                        }
                        DisplayBlood(tempPos);
                    }

                    Player.sniperGun.bullet.isActive = false;
                }
            }

            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear).HasValue && !isDead)
            {                
                isHit = true;                

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;                        
                        tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;
                    }

                    Health -= 100;                    
                    if (Health <= 0)
                        Die(true, tempPos);


                    Player.sniperGun.bullet.isActive = false;
                }
            }
            #endregion
        }
        #endregion

        #region Declarations for MoveInSmallBuilding1()
        /// <summary>
        /// Deliverance route into SmallBuilding1. The zombie walks to the building's first door,
        /// follows one of two waypoint lists up through the building, then attacks the building's
        /// target object.
        /// </summary>
        private void MoveInSmallBuilding1()
        {
            switch (currentLocation)
            {
                case ZombiePosition.OutSideBuilding:                    
                    // Placement happens once per life, while targetPosition is still Vector3.Zero
                    // as Reset leaves it. The spawn is 80 to 120 units back from the door toward
                    // the origin, shifted up to 50 units.
                    if (targetPosition == Vector3.Zero)
                    {
                        targetPosition = SmallBuilding1.lstDoors[0];
                        Body.position = targetPosition -
                                        Vector3.Normalize(targetPosition - Vector3.Zero) * (RandomVarClass.GetRandomInt(80, 120));
                        Body.position += new Vector3(RandomVarClass.GetRandomInt(-50, 50), 0, RandomVarClass.GetRandomInt(-50, 50));
                        currentFloor = 0;                        
                    }

                    // Arrival tolerance is 0.5 here, tighter than the 1 used on open ground.
                    if (Vector3.Distance(Body.position, targetPosition) >= 0.5f)
                    {
                        Body.Rotation = new Vector3(0, (Util.AngleTo(Body.position, targetPosition).Y) + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;

                        #region Zigzag Code
                        if (timer.CheckTimeCounter(2) && moveZigZag == false)
                        {
                            // The guard measures to the door itself, not to the current target, so
                            // no detour starts within 15 units of the door.
                            if (Vector3.Distance(Body.position, SmallBuilding1.lstDoors[0]) > 15)
                            {
                                Rotation = Matrix.CreateRotationY(Body.Rotation.Y - MathHelper.ToRadians(90) + MathHelper.ToRadians(RandomVarClass.GetRandomInt(-45, 45)));
                                heading = Vector3.Transform(new Vector3(1, 0, 0), Rotation);

                                targetPosition = Body.position + heading * (RandomVarClass.GetRandomInt(5, 15));
                                moveZigZag = true;
                            }
                        }
                        #endregion

                    }
                    else
                    {
                        // Reaching the door picks the circling direction by which of point1 and
                        // point2 is nearer, then aims at waypoint 0 of the matching list.
                        if (!moveZigZag)
                        {
                            currentLocation = ZombiePosition.EntranceOfBuilding;
                            currentPoint = 0;
                            if (Vector3.Distance(Body.position, SmallBuilding1.point1) < Vector3.Distance(Body.position, SmallBuilding1.point2))
                            {
                                moveAntiClockWise = true;
                            }
                            else
                            {
                                moveAntiClockWise = false;
                            }

                            if (moveAntiClockWise)
                            {
                                targetPosition = SmallBuilding1.lstPointsAntiClockWies[currentPoint];
                            }
                            else
                            {
                                targetPosition = SmallBuilding1.lstPointsClockWies[currentPoint];
                            }
                            // The floor is found by exact float equality between the waypoint's Y
                            // and a floor height, so every waypoint Y must equal one entry of
                            // lstFloorHights exactly.
                            currentFloor = ValdaLorUtilities.FindIndex(SmallBuilding1.lstFloorHights, f => f == targetPosition.Y);
                        }
                        else
                        {
                            targetPosition = SmallBuilding1.lstDoors[0];
                            moveZigZag = false;
                            timer.Reset();
                        }
                    }
                    break;
                // A one-frame pass-through state, so the first waypoint set at the door carries
                // straight into the inside walk.
                case ZombiePosition.EntranceOfBuilding:
                    currentLocation = ZombiePosition.InsideBuilding;
                    break;
                case ZombiePosition.InsideBuilding:
                    if (Vector3.Distance(Body.position, targetPosition) >= 0.5f)
                    {
                        Body.Rotation = new Vector3(0, (Util.AngleTo(Body.position, targetPosition).Y) + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;
                    }
                    else
                    {
                        // The walk ends at index Count - 2 of the anticlockwise list even when the
                        // clockwise list is followed, so the two lists must line up for the
                        // clockwise route to end at the same point.
                        if (currentPoint == SmallBuilding1.lstPointsAntiClockWies.Count - 2)
                        {
                            currentLocation = ZombiePosition.GoToTarget;
                            targetPosition = SmallBuilding1.targetObj.targetBody.body.Position;
                        }
                        else
                        {
                            currentPoint++;
                            if (moveAntiClockWise)
                            {
                                targetPosition = SmallBuilding1.lstPointsAntiClockWies[currentPoint];
                            }
                            else
                            {
                                targetPosition = SmallBuilding1.lstPointsClockWies[currentPoint];
                            }
                            currentFloor = ValdaLorUtilities.FindIndex(SmallBuilding1.lstFloorHights, f => f == targetPosition.Y);
                        }
                    }
                    break;                    
                case ZombiePosition.GoToTarget:
                    // The larger 1.5 tolerance stops the zombie short of the target body before it
                    // attacks.
                    if (Vector3.Distance(Body.position, targetPosition) >= 1.5f)
                    {
                        Body.Rotation = new Vector3(0, (Util.AngleTo(Body.position, targetPosition).Y) + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;
                    }
                    else
                    {
                        if (Body.currentAction != "Attack")
                        { Body.PlayAnimation("Attack", TimeSpan.FromSeconds(0)); }

                        SmallBuilding1.targetObj.health -= 0.005f;
                        GameScene.zombieAttackingCivilian = true;
                        SmallBuilding1.targetObj.isZombieAttacking = true;

                        if (GameScene.attackTime.CheckTimeCounter(2))
                        {
                            ValdaLor.Engine.GameSound.SoundName = "HELP5";
                            ValdaLor.Engine.GameSound.PlaySound();
                        }
                    }
                    break;
            }

            #region Collission with Zombie Body/Head
            // Body-hit test with a window check for zombies inside the building.
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox).HasValue && !isDead)
            {
                isHit = true;
                // Inside the building, below the top floor, a hit counts only if the ray also
                // passes through one of the current floor's window shapes. The loop ends true on
                // the first window hit and false if every window misses. An empty window list
                // leaves the hit counted.
                if (currentLocation != ZombiePosition.OutSideBuilding)
                {
                    // The top floor, index Count - 1, has no window test, so any ray that reaches
                    // the zombie there counts.
                    if (currentFloor != SmallBuilding1.lstFloorHights.Count - 1)
                    {
                        for (int j = 0; j < SmallBuilding1.lstWindowPoints[currentFloor].Count; j++)
                        {
                            if (Player.sniperGun.bullet.ray.Intersects(SmallBuilding1.lstWindowPoints[currentFloor][j]).HasValue)
                            {
                                isHit = true;
                                break;
                            }
                            else
                            {
                                isHit = false;
                            }
                        }
                    }
                }

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;
                        
                        if (!GameScene.EnableOnlyHeadShotKill)
                        {
                            Health -= 50;
                            Body.PlayAnimation("Hurt_walk", TimeSpan.FromSeconds(0.1f));
                        }

                        tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;                        
                    }
                    if (Health <= 0)
                        Die(false, tempPos);
                    else
                    {
                        if (!GameScene.EnableOnlyHeadShotKill)
                        {
                            ValdaLor.Engine.GameSound.SoundName = "Scream";
                            ValdaLor.Engine.GameSound.PlaySound();
                        }
                        DisplayBlood(tempPos);
                    }

                    Player.sniperGun.bullet.isActive = false;
                }
            }

            // Head-hit test with the same window rule as the body test above.
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear).HasValue && !isDead)
            {
                isHit = true;
                if (currentLocation != ZombiePosition.OutSideBuilding)
                {
                    if (currentFloor != SmallBuilding1.lstFloorHights.Count - 1)
                    {
                        for (int j = 0; j < SmallBuilding1.lstWindowPoints[currentFloor].Count; j++)
                        {
                            if (Player.sniperGun.bullet.ray.Intersects(SmallBuilding1.lstWindowPoints[currentFloor][j]).HasValue)
                            {
                                isHit = true;
                                break;
                            }
                            else
                            {
                                isHit = false;
                            }
                        }
                    }
                }

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;                        
                        tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;
                    }

                    Health -= 100;                    
                    if (Health <= 0)
                        Die(true, tempPos);


                    Player.sniperGun.bullet.isActive = false;
                }
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Starts at 100. Body hits take 50 and head hits 100, and Die runs when it reaches 0 or
        /// below.
        /// </summary>
        public float Health = 100;

        /// <summary>
        /// With row-vector matrices, the mesh is rotated about Y, X and Z first, then scaled, then
        /// moved to Body.position. Rebuilding it every frame keeps the drawn model in step with
        /// movement.
        /// </summary>
        void UpDateWorld()
        {
            // Build a world matrix that the mesh can be placed at.
            Body.AnimationSceneObject.World = Matrix.CreateRotationY(Body.Rotation.Y) * 
                                                Matrix.CreateRotationX(Body.Rotation.X) * 
                                                Matrix.CreateRotationZ(Body.Rotation.Z) *
                                                Matrix.CreateScale(Body.scale) *
                                                Matrix.CreateTranslation(Body.position);
        }

        /// <summary>
        /// Clears only the waypoint state. Setting targetPosition to Vector3.Zero makes the next
        /// Deliverance building routine place a new spawn point. Location, health, death and
        /// direction flags are left as they are.
        /// </summary>
        public void Reset()
        {            
            currentAngle = 0;
            currentFloor = 0;
            targetPosition = Vector3.Zero;
            currentPoint = 0;            
        }

        /// <summary>
        /// LargeBuilding1 route index. 0 is the point1 corner, 2 the point3 corner and 1 the point2
        /// between them; the route moves only between neighbouring values.
        /// </summary>
        public int directionIndex = 0;

        #region Declarations for MoveInRoundBuilding1()

        /// <summary>
        /// Deliverance route around RoundBuilding1. The zombie walks to a point on the ground-floor
        /// circle and circles the center, stepping 0.1 radians per waypoint. It changes floor after
        /// each sweep, then appears at a roof door and attacks the target at the center.
        /// </summary>
        private void MoveInRoundBuilding1()
        {
            switch (currentLocation)
            {
                case ZombiePosition.OutSideBuilding:
                    if (targetPosition == Vector3.Zero)
                    {
                        // This first radius only places the approach point. On arrival a new
                        // radius is drawn and the zombie walks to the circle at that radius.
                        MoveingRadius = RandomVarClass.GetRandomInt(RoundBuilding1.minRadius, RoundBuilding1.maxRadius);

                        currentAngle = RoundBuilding1.initialAngle;
                        currentFloor = 0;

                        // The first waypoint is on the ground floor at initialAngle: center, plus
                        // the floor height on Y, plus radius times the cosine and sine of the
                        // angle on X and Z.
                        tempTargetPos = targetPosition = RoundBuilding1.center + new Vector3(0, (RoundBuilding1.lstFloorHights[currentFloor]), 0) +
                                                        new Vector3((float)(MoveingRadius * Math.Cos(currentAngle)), 0,
                                                                            (float)(MoveingRadius * Math.Sin(currentAngle)));

                        // The spawn is 60 to 100 units back toward the origin from that point,
                        // shifted up to 50 units.
                        Body.position = targetPosition -
                                        Vector3.Normalize(targetPosition - Vector3.Zero) * (RandomVarClass.GetRandomInt(60,100));
                        Body.position += new Vector3(RandomVarClass.GetRandomInt(-50, 50), 0, RandomVarClass.GetRandomInt(-50, 50));
                    }

                    if (Vector3.Distance(Body.position, targetPosition) >= 0.5f)
                    {
                        Body.Rotation = new Vector3(0, (Util.AngleTo(Body.position, targetPosition).Y) + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;

                        #region Zigzag Code
                        if (timer.CheckTimeCounter(2) && moveZigZag == false)
                        {
                            // No detour starts within 15 units of the saved approach point, so the
                            // final approach to the circle is straight.
                            if (Vector3.Distance(Body.position, tempTargetPos) > 15)
                            {
                                Rotation = Matrix.CreateRotationY(Body.Rotation.Y - MathHelper.ToRadians(90) + MathHelper.ToRadians(RandomVarClass.GetRandomInt(-40, 40)));
                                heading = Vector3.Transform(new Vector3(1, 0, 0), Rotation);

                                targetPosition = Body.position + heading * (RandomVarClass.GetRandomInt(5, 15));
                                moveZigZag = true;
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        // Arriving at the approach point draws the real radius and circling
                        // direction. Recomputing the target at initialAngle sends the zombie
                        // straight to its own circle in EntranceOfBuilding.
                        if (!moveZigZag)
                        {
                            currentLocation = ZombiePosition.EntranceOfBuilding;

                            MoveingRadius = RandomVarClass.GetRandomInt(RoundBuilding1.minRadius, RoundBuilding1.maxRadius);
                            // Only positive draws pick anticlockwise; zero and negative draws pick
                            // clockwise, so the two directions are not equally likely.
                            if (RandomVarClass.GetRandomInt(-5, 5) > 0)
                            {
                                moveAntiClockWise = true;
                            }
                            else
                            {
                                moveAntiClockWise = false;
                            }

                            currentAngle = RoundBuilding1.initialAngle;
                            targetPosition = RoundBuilding1.center + new Vector3(0, (RoundBuilding1.lstFloorHights[currentFloor]), 0) +
                                                new Vector3((float)(MoveingRadius * Math.Cos(currentAngle)), 0,
                                                                    (float)(MoveingRadius * Math.Sin(currentAngle)));
                        }
                        else
                        {
                            targetPosition = tempTargetPos;
                            moveZigZag = false;
                            timer.Reset();
                        }
                    }
                    break;
                case ZombiePosition.EntranceOfBuilding:
                    // On reaching the circle the zombie advances one 0.1 step and starts the
                    // half-turn entry sweep. The step just added to currentAngleIncrement is
                    // cleared, so the count starts at zero.
                    if (Vector3.Distance(Body.position, targetPosition) >= 1)
                    {
                        Body.Rotation = new Vector3(0, (Util.AngleTo(Body.position, targetPosition).Y) + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;
                    }
                    else
                    {
                        currentLocation = ZombiePosition.InsideBuilding;
                        if (!moveAntiClockWise)
                        {
                            // The angle grows when moveAntiClockWise is false and shrinks when it
                            // is true, while currentAngleIncrement grows either way.
                            currentAngle += 0.1f;
                            currentAngleIncrement += 0.1f;
                        }
                        else
                        {
                            currentAngle -= 0.1f;
                            currentAngleIncrement += 0.1f;
                        }
                        targetPosition = RoundBuilding1.center + new Vector3(0, (RoundBuilding1.lstFloorHights[currentFloor]), 0) +
                                                new Vector3((float)(MoveingRadius * Math.Cos(currentAngle)), 0,
                                                                    (float)(MoveingRadius * Math.Sin(currentAngle)));
                        // About 31 waypoints of 0.1 radians make up the entry sweep before the
                        // first floor change.
                        halfAngleValue = 3.1f;
                        currentAngleIncrement = 0;
                    }
                    break;
                // Each waypoint lies 0.1 radians further around the circle. For a radius of 40
                // that is about 4 units of chord per waypoint.
                case ZombiePosition.InsideBuilding:
                    if (Vector3.Distance(Body.position, targetPosition) >= 0.5f)
                    {
                        Body.Rotation = new Vector3(0, (Util.AngleTo(Body.position, targetPosition).Y) + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;
                    }
                    else
                    {
                        if (!moveAntiClockWise)
                        {
                            currentAngle += 0.1f;
                            currentAngleIncrement += 0.1f;
                        }
                        else
                        {
                            currentAngle -= 0.1f;
                            currentAngleIncrement += 0.1f;
                        }
                        // The next waypoint is computed before currentFloor changes, so the zombie
                        // finishes one more step at the old height. The following waypoint is at
                        // the new height, and the walk between them climbs diagonally in 3D.
                        targetPosition = RoundBuilding1.center + new Vector3(0, (RoundBuilding1.lstFloorHights[currentFloor]), 0) +
                                                new Vector3((float)(MoveingRadius * Math.Cos(currentAngle)), 0,
                                                                    (float)(MoveingRadius * Math.Sin(currentAngle)));

                        // After the sweep the state becomes GoingUp and the floor index rises by
                        // one.
                        if (currentAngleIncrement >= halfAngleValue)
                        {
                            currentLocation = ZombiePosition.GoingUp;                            
                            currentFloor++;

                            // Reaching the last floor index ends the circling. The body jumps to
                            // one of two roof door positions at random and heads for the building
                            // center at that floor's height.
                            if (currentFloor == RoundBuilding1.lstFloorHights.Count - 1)
                            {
                                currentLocation = ZombiePosition.GoToTarget;
                                if (RandomVarClass.GetRandomInt(-5, 5) > 0)
                                {
                                    Body.position = RoundBuilding1.roofDoorPos1;
                                }
                                else
                                {
                                    Body.position = RoundBuilding1.roofDoorPos2;
                                }

                                targetPosition = RoundBuilding1.center + new Vector3(0, (RoundBuilding1.lstFloorHights[currentFloor]), 0);
                            }
                        }
                    }
                    break;
                // A one-frame state between floors. It redraws the direction and sets a full-turn
                // sweep of 6.2 radians before circling resumes.
                case ZombiePosition.GoingUp:
                    currentLocation = ZombiePosition.InsideBuilding;

                    if (RandomVarClass.GetRandomInt(-5,5) > 0)
                    {
                        moveAntiClockWise = true;
                    }
                    else
                    {
                        moveAntiClockWise = false;
                    }
                    currentAngleIncrement = 0;
                    halfAngleValue = 6.2f;
                    break;
                // Attacks within 1.5 units, draining RoundBuilding1.targetObj by 0.005 per call
                // with the shared cry timer.
                case ZombiePosition.GoToTarget:
                    if (Vector3.Distance(Body.position, targetPosition) >= 1.5f)
                    {
                        Body.Rotation = new Vector3(0, (Util.AngleTo(Body.position, targetPosition).Y) + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;
                    }
                    else
                    {
                        RoundBuilding1.targetObj.health -= 0.005f;
                        GameScene.zombieAttackingCivilian = true;
                        RoundBuilding1.targetObj.isZombieAttacking = true;

                        if (Body.currentAction != "Attack")
                        { Body.PlayAnimation("Attack", TimeSpan.FromSeconds(0)); }

                        if (GameScene.attackTime.CheckTimeCounter(2))
                        {
                            ValdaLor.Engine.GameSound.SoundName = "HELP5";
                            ValdaLor.Engine.GameSound.PlaySound();
                        }
                    }
                    break;
            }

            #region Collission with Zombie Body/Head
            // Body and head hits here are also checked against
            // GameScene.CheckIfZombieHitforRoundBuilding1, whose result is compared with the
            // distance along the ray to the zombie.
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox).HasValue && !isDead)
            {
                isHit = true;                

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;
                        float environtmentDistance = GameScene.CheckIfZombieHitforRoundBuilding1();
                        // A result of 0 is handled as no obstruction and the hit counts.
                        // Otherwise, if the obstruction is nearer than the zombie, a bullet mark
                        // is left there and no damage is done. For example, zombie at 30 and wall
                        // at 25 puts the mark at 25.
                        if (environtmentDistance != 0)
                        {
                            if (distance < environtmentDistance)
                            {
                                tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;
                                if (!GameScene.EnableOnlyHeadShotKill)
                                {
                                    Health -= 50;
                                    Body.PlayAnimation("Hurt_walk", TimeSpan.FromSeconds(0.1f));
                                }

                                if (Health <= 0)
                                    Die(false, tempPos);
                                else
                                {
                                    if (!GameScene.EnableOnlyHeadShotKill)
                                    {
                                        ValdaLor.Engine.GameSound.SoundName = "Scream";
                                        ValdaLor.Engine.GameSound.PlaySound();
                                    }
                                    DisplayBlood(tempPos);
                                }
                            }
                            else
                            {
                                tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * environtmentDistance;
                                GameScene.ShowBulletMark(tempPos);
                            }
                        }
                        else
                        {
                            tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;
                            if (!GameScene.EnableOnlyHeadShotKill)
                            {
                                Health -= 50;
                                Body.PlayAnimation("Hurt_walk", TimeSpan.FromSeconds(0.1f));
                            }

                            if (Health <= 0)
                                Die(false, tempPos);
                            else
                            {
                                if (!GameScene.EnableOnlyHeadShotKill)
                                {
                                    ValdaLor.Engine.GameSound.SoundName = "Scream";
                                    ValdaLor.Engine.GameSound.PlaySound();
                                }
                                DisplayBlood(tempPos);
                            }
                        }
                    }

                    // The bullet is used up whether it struck the zombie or the obstruction.
                    Player.sniperGun.bullet.isActive = false;
                }
            }

            // Head-hit test against the same obstruction distance as the body test.
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear).HasValue && !isDead)
            {                
                isHit = true;                

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;
                        float environtmentDistance = GameScene.CheckIfZombieHitforRoundBuilding1();
                        if (environtmentDistance != 0)
                        {
                            if (distance < environtmentDistance)
                            {
                                tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;

                                Health -= 100;
                                if (Health <= 0)
                                    Die(true, tempPos);
                            }
                            else
                            {
                                tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * environtmentDistance;
                                GameScene.ShowBulletMark(tempPos);
                            }
                        }
                        else
                        {
                            tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;

                            Health -= 100;
                            if (Health <= 0)
                                Die(true, tempPos);
                        }
                    }

                    Player.sniperGun.bullet.isActive = false;
                }
            }
            #endregion            
        }

        /// <summary>
        /// Moves both blood particle systems to the hit point and sets each to burst on an interval
        /// of 1. The systems are shared, so blood shows only at the latest hit.
        /// </summary>
        private void DisplayBlood(Vector3 pos)
        {
            GameScene.bloodParticleSystemTemplate.Emitter.PositionData.Position = pos;
            GameScene.bloodParticleSystemTemplate.SetupToAutoExplodeEveryInterval(1);
            GameScene.bloodParticleSystemTemplate.SetupToAutoExplodeEveryInterval(1);

            GameScene.blood1ParticleSystem.Emitter.PositionData.Position = pos;
            GameScene.blood1ParticleSystem.SetupToAutoExplodeEveryInterval(1);
            GameScene.blood1ParticleSystem.SetupToAutoExplodeEveryInterval(1);                            
        }

        #endregion

        #region Declarations for InRoundBuilding1()
        /// <summary>
        /// Patrol around RoundBuilding1 for Mission and WeekEndFun. The zombie appears directly on
        /// its circle at floor firstPoint with no walk-in. It circles and moves floor by floor
        /// between firstPoint and lastPoint and back, never attacking.
        /// </summary>
        private void InRoundBuilding1()
        {
            switch (currentLocation)
            {
                // Setup runs once: radius, direction and a half-turn first sweep are drawn, and
                // the body is placed on the circle at initialAngle. The first waypoint is the next
                // 0.1 step, and the state moves to InsideBuilding.
                case ZombiePosition.EntranceOfBuilding:
                    MoveingRadius = RandomVarClass.GetRandomInt(RoundBuilding1.minRadius, RoundBuilding1.maxRadius);
                    if (RandomVarClass.GetRandomInt(-5, 5) > 0)
                    {
                        moveAntiClockWise = true;
                    }
                    else
                    {
                        moveAntiClockWise = false;
                    }
                    currentAngle = RoundBuilding1.initialAngle;
                    halfAngleValue = 3.1f;
                    currentFloor = firstPoint;
                    currentAngleIncrement = 0;

                    Body.position = RoundBuilding1.center + new Vector3(0, (RoundBuilding1.lstFloorHights[currentFloor]), 0) +
                                                new Vector3((float)(MoveingRadius * Math.Cos(currentAngle)), 0,
                                                                    (float)(MoveingRadius * Math.Sin(currentAngle)));

                    if (!moveAntiClockWise)
                    {
                        currentAngle += 0.1f;
                        currentAngleIncrement += 0.1f;
                    }
                    else
                    {
                        currentAngle -= 0.1f;
                        currentAngleIncrement += 0.1f;
                    }

                    targetPosition = RoundBuilding1.center + new Vector3(0, (RoundBuilding1.lstFloorHights[currentFloor]), 0) +
                                                new Vector3((float)(MoveingRadius * Math.Cos(currentAngle)), 0,
                                                                    (float)(MoveingRadius * Math.Sin(currentAngle)));
                    currentLocation = ZombiePosition.InsideBuilding;
                    break;
                // Walks to each circle waypoint within 0.5, then advances the angle 0.1 and adds
                // 0.1 to the swept count.
                case ZombiePosition.InsideBuilding:
                    if (Vector3.Distance(Body.position, targetPosition) >= 0.5f)
                    {
                        Body.Rotation = new Vector3(0, (Util.AngleTo(Body.position, targetPosition).Y) + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;                                           
                    }
                    else
                    {
                        if (!moveAntiClockWise)
                        {
                            currentAngle += 0.1f;
                            currentAngleIncrement += 0.1f;
                        }
                        else
                        {
                            currentAngle -= 0.1f;
                            currentAngleIncrement += 0.1f;
                        }
                        targetPosition = RoundBuilding1.center + new Vector3(0, (RoundBuilding1.lstFloorHights[currentFloor]), 0) +
                                                new Vector3((float)(MoveingRadius * Math.Cos(currentAngle)), 0,
                                                                    (float)(MoveingRadius * Math.Sin(currentAngle)));

                        // Floors move between firstPoint and lastPoint and back. With firstPoint 0
                        // and lastPoint 2 the order is 0, 1, 2, 1, 0, 1, and so on. When the two
                        // are equal neither branch changes the floor, and the zombie keeps
                        // circling one floor.
                        if (currentAngleIncrement >= halfAngleValue)
                        {
                            if (currentFloor == lastPoint)
                            {
                                moveBack = true;
                            }
                            else if (currentFloor == firstPoint)
                            {
                                moveBack = false;
                            }

                            if (firstPoint > lastPoint)
                            {
                                if (!moveBack)
                                {
                                    currentFloor--;
                                }
                                else
                                {
                                    currentFloor++;
                                }
                            }
                            else if (firstPoint < lastPoint)
                            {
                                if (!moveBack)
                                {
                                    currentFloor++;
                                }
                                else
                                {
                                    currentFloor--;
                                }
                            }

                            // Each floor change redraws the direction and sets a full-turn sweep
                            // of 6.2 radians.
                            if (RandomVarClass.GetRandomInt(-5, 5) > 0)
                            {
                                moveAntiClockWise = true;
                            }
                            else
                            {
                                moveAntiClockWise = false;
                            }

                            currentAngleIncrement = 0;
                            halfAngleValue = 6.2f;

                            // The body's Y snaps to the new floor height at once. The pending
                            // waypoint still holds the previous floor's height, so the first
                            // waypoint at the new height is the one after it.
                            Body.position.Y = RoundBuilding1.lstFloorHights[currentFloor];
                        }
                    }
                    break;
            }

            #region Collission with Zombie Body/Head
            // Body hits use the RoundBuilding1 obstruction check, as in the Deliverance route.
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox).HasValue && !isDead)
            {
                isHit = true;                

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;
                        float environtmentDistance = GameScene.CheckIfZombieHitforRoundBuilding1();
                        if (environtmentDistance != 0)
                        {
                            if (distance < environtmentDistance)
                            {
                                tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;
                                if (!GameScene.EnableOnlyHeadShotKill)
                                {
                                    Health -= 50;
                                    Body.PlayAnimation("Hurt_walk", TimeSpan.FromSeconds(0.1f));
                                }

                                if (Health <= 0)
                                    Die(false, tempPos);
                                else
                                {
                                    if (!GameScene.EnableOnlyHeadShotKill)
                                    {
                                        ValdaLor.Engine.GameSound.SoundName = "Scream";
                                        ValdaLor.Engine.GameSound.PlaySound();
                                    }
                                    DisplayBlood(tempPos);
                                }
                            }
                            else
                            {
                                tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * environtmentDistance;
                                GameScene.ShowBulletMark(tempPos);
                            }
                        }
                        else
                        {
                            tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;
                            if (!GameScene.EnableOnlyHeadShotKill)
                            {
                                Health -= 50;
                                Body.PlayAnimation("Hurt_walk", TimeSpan.FromSeconds(0.1f));
                            }

                            if (Health <= 0)
                                Die(false, tempPos);
                            else
                            {
                                if (!GameScene.EnableOnlyHeadShotKill)
                                {
                                    ValdaLor.Engine.GameSound.SoundName = "Scream";
                                    ValdaLor.Engine.GameSound.PlaySound();
                                }
                                DisplayBlood(tempPos);
                            }
                        }
                    }

                    Player.sniperGun.bullet.isActive = false;
                }
            }

            // Head hits use the same obstruction check. Only the unobstructed branch adds 50 hit
            // particles.
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear).HasValue && !isDead)
            {                
                isHit = true;                

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;
                        float environtmentDistance = GameScene.CheckIfZombieHitforRoundBuilding1();
                        if (environtmentDistance != 0)
                        {
                            if (distance < environtmentDistance)
                            {
                                tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;

                                Health -= 100;

                                if (Health <= 0)
                                    Die(true, tempPos);
                            }
                            else
                            {
                                tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * environtmentDistance;
                                GameScene.ShowBulletMark(tempPos);
                            }
                        }
                        else
                        {
                            tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;

                            Health -= 100;
                            if (Health <= 0)
                                Die(true, tempPos);

                            // Fifty particles are added at the head-hit point when
                            // GameScene.hitParticle exists, even when the zombie survives.
                            for (int j = 0; j < 50; j++)
                            {
                                if (GameScene.hitParticle != null)
                                    GameScene.hitParticle.AddParticle(tempPos, Vector3.Zero);
                            }
                        }                        
                    }

                    Player.sniperGun.bullet.isActive = false;
                }
            }
            #endregion            
        }
        #endregion

        #region Declarations for InRoundBuilding2()

        /// <summary>
        /// Same patrol as InRoundBuilding1, using RoundBuilding2's center, radii, floor heights and
        /// obstruction check.
        /// </summary>
        private void InRoundBuilding2()
        {
            switch (currentLocation)
            {
                // One-time setup: the body is placed on the circle at floor firstPoint and aimed
                // at the next 0.1-radian step.
                case ZombiePosition.EntranceOfBuilding:
                    MoveingRadius = RandomVarClass.GetRandomInt(RoundBuilding2.minRadius, RoundBuilding2.maxRadius);
                    if (RandomVarClass.GetRandomInt(-5, 5) > 0)
                    {
                        moveAntiClockWise = true;
                    }
                    else
                    {
                        moveAntiClockWise = false;
                    }
                    currentAngle = RoundBuilding2.initialAngle;
                    halfAngleValue = 3.1f;
                    currentFloor = firstPoint;
                    currentAngleIncrement = 0;

                    Body.position = RoundBuilding2.center + new Vector3(0, (RoundBuilding2.lstFloorHights[currentFloor]), 0) +
                                                new Vector3((float)(MoveingRadius * Math.Cos(currentAngle)), 0,
                                                                    (float)(MoveingRadius * Math.Sin(currentAngle)));

                    if (!moveAntiClockWise)
                    {
                        currentAngle += 0.1f;
                        currentAngleIncrement += 0.1f;
                    }
                    else
                    {
                        currentAngle -= 0.1f;
                        currentAngleIncrement += 0.1f;
                    }

                    targetPosition = RoundBuilding2.center + new Vector3(0, (RoundBuilding2.lstFloorHights[currentFloor]), 0) +
                                                new Vector3((float)(MoveingRadius * Math.Cos(currentAngle)), 0,
                                                                    (float)(MoveingRadius * Math.Sin(currentAngle)));
                    currentLocation = ZombiePosition.InsideBuilding;
                    break;
                // Waypoint stepping and the sweep counting match the RoundBuilding1 patrol.
                case ZombiePosition.InsideBuilding:
                    if (Vector3.Distance(Body.position, targetPosition) >= 0.5f)
                    {
                        Body.Rotation = new Vector3(0, (Util.AngleTo(Body.position, targetPosition).Y) + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;                                           
                    }
                    else
                    {
                        if (!moveAntiClockWise)
                        {
                            currentAngle += 0.1f;
                            currentAngleIncrement += 0.1f;
                        }
                        else
                        {
                            currentAngle -= 0.1f;
                            currentAngleIncrement += 0.1f;
                        }
                        targetPosition = RoundBuilding2.center + new Vector3(0, (RoundBuilding2.lstFloorHights[currentFloor]), 0) +
                                                new Vector3((float)(MoveingRadius * Math.Cos(currentAngle)), 0,
                                                                    (float)(MoveingRadius * Math.Sin(currentAngle)));

                        // Same firstPoint-to-lastPoint floor ping-pong, with a new direction and a
                        // full-turn sweep on each change.
                        if (currentAngleIncrement >= halfAngleValue)
                        {
                            if (currentFloor == lastPoint)
                            {
                                moveBack = true;
                            }
                            else if (currentFloor == firstPoint)
                            {
                                moveBack = false;
                            }

                            if (firstPoint > lastPoint)
                            {
                                if (!moveBack)
                                {
                                    currentFloor--;
                                }
                                else
                                {
                                    currentFloor++;
                                }
                            }
                            else if (firstPoint < lastPoint)
                            {
                                if (!moveBack)
                                {
                                    currentFloor++;
                                }
                                else
                                {
                                    currentFloor--;
                                }
                            }

                            if (RandomVarClass.GetRandomInt(-5, 5) > 0)
                            {
                                moveAntiClockWise = true;
                            }
                            else
                            {
                                moveAntiClockWise = false;
                            }

                            currentAngleIncrement = 0;
                            halfAngleValue = 6.2f;

                            // The body's Y snaps straight to the new floor's height.
                            Body.position.Y = RoundBuilding2.lstFloorHights[currentFloor];
                        }
                    }
                    break;
            }

            #region Collission with Zombie Body/Head
            // Body and head hits consult GameScene.CheckIfZombieHitforRoundBuilding2, and a result
            // of 0 counts as no obstruction.
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox).HasValue && !isDead)
            {
                isHit = true;

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;
                        float environtmentDistance = GameScene.CheckIfZombieHitforRoundBuilding2();
                        if (environtmentDistance != 0)
                        {
                            if (distance < environtmentDistance)
                            {
                                tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;
                                if (!GameScene.EnableOnlyHeadShotKill)
                                {
                                    Health -= 50;
                                    Body.PlayAnimation("Hurt_walk", TimeSpan.FromSeconds(0.1f));
                                }

                                if (Health <= 0)
                                    Die(false, tempPos);
                                else
                                {
                                    if (!GameScene.EnableOnlyHeadShotKill)
                                    {
                                        ValdaLor.Engine.GameSound.SoundName = "Scream";
                                        ValdaLor.Engine.GameSound.PlaySound();
                                    }
                                    DisplayBlood(tempPos); 
                                }
                            }
                            else
                            {
                                tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * environtmentDistance;
                                GameScene.ShowBulletMark(tempPos);
                            }
                        }
                        else
                        {
                            tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;
                            if (!GameScene.EnableOnlyHeadShotKill)
                            {
                                Health -= 50;
                                Body.PlayAnimation("Hurt_walk", TimeSpan.FromSeconds(0.1f));
                            }

                            if (Health <= 0)
                                Die(false, tempPos);
                            else
                            {
                                if (!GameScene.EnableOnlyHeadShotKill)
                                {
                                    ValdaLor.Engine.GameSound.SoundName = "Scream";
                                    ValdaLor.Engine.GameSound.PlaySound();
                                }
                                DisplayBlood(tempPos);
                            }
                        }
                    }

                    Player.sniperGun.bullet.isActive = false;
                }
            }

            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear).HasValue && !isDead)
            {                
                isHit = true;                

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;
                        float environtmentDistance = GameScene.CheckIfZombieHitforRoundBuilding2();
                        if (environtmentDistance != 0)
                        {
                            if (distance < environtmentDistance)
                            {
                                tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;

                                Health -= 100;

                                if (Health <= 0)
                                    Die(true, tempPos);
                            }
                            else
                            {
                                tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * environtmentDistance;
                                GameScene.ShowBulletMark(tempPos);
                            }
                        }
                        else
                        {
                            tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;

                            Health -= 100;
                            if (Health <= 0)
                                Die(true, tempPos);

                        }                        
                    }

                    Player.sniperGun.bullet.isActive = false;
                }
            }
            #endregion            
        }

        #endregion       

        #region Declarations for InLargeBuilding1()

        /// <summary>
        /// Patrol along LargeBuilding1's waypoint lists for Mission and WeekEndFun. Only
        /// InsideBuilding is handled, so the starting point, direction and location must already be
        /// set when it first runs.
        /// </summary>
        private void InLargeBuilding1()
        {
            switch (currentLocation)
            {
                case ZombiePosition.InsideBuilding:
                    if (Vector3.Distance(Body.position, targetPosition) >= 0.5f)
                    {
                        Body.Rotation = new Vector3(0, Util.AngleTo(Body.position, targetPosition).Y + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;
                    }
                    else
                    {
                        // Waypoints move between firstPoint and lastPoint and back. With
                        // firstPoint 2 and lastPoint 5 the order is 2, 3, 4, 5, 4, 3, 2. When
                        // firstPoint is the larger index, the same pattern runs downward.
                        if (currentPoint == firstPoint)
                        {
                            moveBack = false;
                        }
                        else if (currentPoint == lastPoint)
                        {
                            moveBack = true;
                        }

                        #region Current Point
                        if (moveBack)
                        {
                            if (firstPoint < lastPoint)
                            {
                                currentPoint--;
                            }
                            else
                            {
                                currentPoint++;
                            }
                        }
                        else
                        {
                            if (firstPoint < lastPoint)
                            {
                                currentPoint++;
                            }
                            else
                            {
                                currentPoint--;
                            }
                        } 
                        #endregion

                        #region Target Positon Point
                        // The direction flag chooses the list but never changes here, so the
                        // zombie keeps to one list for its whole patrol.
                        if (moveAntiClockWise)
                        {
                            targetPosition = LargeBuilding1.lstPointsAntiClockWies[currentPoint];
                        }
                        else
                        {
                            targetPosition = LargeBuilding1.lstPointsClockWies[currentPoint];
                        } 
                        #endregion

                        // The floor is found by exact equality of the waypoint's Y with a floor
                        // height. The window tests below index lstWindowPoints with it.
                        currentFloor = ValdaLorUtilities.FindIndex(LargeBuilding1.lstFloorHights, f => f == targetPosition.Y);
                    }
                    break;
            }

            #region Collission with Zombie Body/Head
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox).HasValue && !isDead)
            {
                isHit = true;                
                // Every floor, including the top one, gets the window test. A hit counts only if
                // the ray also crosses one of that floor's window shapes, and an empty window list
                // counts as a hit.
                if (currentLocation != ZombiePosition.OutSideBuilding)
                {
                    for (int j = 0; j < LargeBuilding1.lstWindowPoints[currentFloor].Count; j++)
                    {
                        if (Player.sniperGun.bullet.ray.Intersects(LargeBuilding1.lstWindowPoints[currentFloor][j]).HasValue)
                        {
                            isHit = true;
                            break;
                        }
                        else
                        {
                            isHit = false;
                        }
                    }
                }

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;
                        
                        if (!GameScene.EnableOnlyHeadShotKill)
                        {
                            Health -= 50;
                            Body.PlayAnimation("Hurt_walk", TimeSpan.FromSeconds(0.1f));
                        }

                        tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;
                    }
                    if (Health <= 0)
                        Die(false, tempPos);
                    else
                    {
                        if (!GameScene.EnableOnlyHeadShotKill)
                        {
                            ValdaLor.Engine.GameSound.SoundName = "Scream";
                            ValdaLor.Engine.GameSound.PlaySound();
                        }
                        DisplayBlood(tempPos);
                    }

                    Player.sniperGun.bullet.isActive = false;
                }
            }

            // Head hits use the same window rule before taking 100 health.
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear).HasValue && !isDead)
            {
                isHit = true;                
                if (currentLocation != ZombiePosition.OutSideBuilding)
                {
                    for (int j = 0; j < LargeBuilding1.lstWindowPoints[currentFloor].Count; j++)
                    {
                        if (Player.sniperGun.bullet.ray.Intersects(LargeBuilding1.lstWindowPoints[currentFloor][j]).HasValue)
                        {
                            isHit = true;
                            break;
                        }
                        else
                        {
                            isHit = false;
                        }
                    }
                }

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;                                                
                        tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;
                    }

                    Health -= 100;                    
                    if (Health <= 0)
                        Die(true, tempPos);


                    Player.sniperGun.bullet.isActive = false;
                }
            }
            #endregion
        }
        #endregion      

        #region Declarations for InSmallBuilding1()

        /// <summary>
        /// Same waypoint patrol as InLargeBuilding1, over SmallBuilding1's lists, floors and
        /// windows.
        /// </summary>
        private void InSmallBuilding1()
        {
            switch (currentLocation)
            {
                case ZombiePosition.InsideBuilding:
                    if (Vector3.Distance(Body.position, targetPosition) >= 0.5f)
                    {
                        Body.Rotation = new Vector3(0, Util.AngleTo(Body.position, targetPosition).Y + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;
                    }
                    else
                    {
                        // The ping-pong between firstPoint and lastPoint matches the
                        // LargeBuilding1 patrol.
                        if (currentPoint == firstPoint)
                        {
                            moveBack = false;
                        }
                        else if (currentPoint == lastPoint)
                        {
                            moveBack = true;
                        }

                        #region Current Point
                        if (moveBack)
                        {
                            if (firstPoint < lastPoint)
                            {
                                currentPoint--;
                            }
                            else
                            {
                                currentPoint++;
                            }
                        }
                        else
                        {
                            if (firstPoint < lastPoint)
                            {
                                currentPoint++;
                            }
                            else
                            {
                                currentPoint--;
                            }
                        }
                        #endregion

                        #region Target Positon Point
                        if (moveAntiClockWise)
                        {
                            targetPosition = SmallBuilding1.lstPointsAntiClockWies[currentPoint];
                        }
                        else
                        {
                            targetPosition = SmallBuilding1.lstPointsClockWies[currentPoint];
                        }
                        #endregion

                        // Exact Y equality maps the waypoint to a floor index for the window test.
                        currentFloor = ValdaLorUtilities.FindIndex(SmallBuilding1.lstFloorHights, f => f == targetPosition.Y);
                    }
                    break;
            }

            #region Collission with Zombie Body/Head
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox).HasValue && !isDead)
            {
                isHit = true;
                // Unlike the Deliverance route into SmallBuilding1, this test also runs on the top
                // floor.
                if (currentLocation != ZombiePosition.OutSideBuilding)
                {
                    for (int j = 0; j < SmallBuilding1.lstWindowPoints[currentFloor].Count; j++)
                    {
                        if (Player.sniperGun.bullet.ray.Intersects(SmallBuilding1.lstWindowPoints[currentFloor][j]).HasValue)
                        {
                            isHit = true;
                            break;
                        }
                        else
                        {
                            isHit = false;
                        }
                    }
                }

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;

                        if (!GameScene.EnableOnlyHeadShotKill)
                        {
                            Health -= 50;
                            Body.PlayAnimation("Hurt_walk", TimeSpan.FromSeconds(0.1f));
                        }

                        tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;
                    }
                    if (Health <= 0)
                        Die(false, tempPos);
                    else
                    {
                        if (!GameScene.EnableOnlyHeadShotKill)
                        {
                            ValdaLor.Engine.GameSound.SoundName = "Scream";
                            ValdaLor.Engine.GameSound.PlaySound();
                        }
                        DisplayBlood(tempPos);
                    }

                    Player.sniperGun.bullet.isActive = false;
                }
            }

            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear).HasValue && !isDead)
            {
                isHit = true;
                if (currentLocation != ZombiePosition.OutSideBuilding)
                {
                    for (int j = 0; j < SmallBuilding1.lstWindowPoints[currentFloor].Count; j++)
                    {
                        if (Player.sniperGun.bullet.ray.Intersects(SmallBuilding1.lstWindowPoints[currentFloor][j]).HasValue)
                        {
                            isHit = true;
                            break;
                        }
                        else
                        {
                            isHit = false;
                        }
                    }
                }

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;
                        tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;
                    }

                    Health -= 100;
                    if (Health <= 0)
                        Die(true, tempPos);


                    Player.sniperGun.bullet.isActive = false;
                }
            }
            #endregion
        }
        #endregion
        
        #region Declarations for MoveInLargeBuilding1()
        public static List<int> lstDeliverenceTarget = new List<int>( new int[] { 0,5,1,6,2,3,4 });

        /// <summary>
        /// Deliverance route into LargeBuilding1. The zombie walks to a random door, or from round
        /// 2 possibly to a ladder. It climbs floor by floor through the corner points point1,
        /// point2 and point3, or up the ladder, to height 62, then attacks the building's target
        /// object at point2.
        /// </summary>
        private void MoveInLargeBuilding1()
        {
            switch (currentLocation)
            {
                case ZombiePosition.OutSideBuilding:
                    if (targetPosition == Vector3.Zero)
                    {
                        // A door is drawn by index in the range 0 to lstDoors.Count, which relies
                        // on GetRandomInt's upper bound being exclusive. A ladder is drawn the
                        // same way.
                        targetPosition = LargeBuilding1.lstDoors[RandomVarClass.GetRandomInt(0, LargeBuilding1.lstDoors.Count)];
                        isUsingLadder = false;
                        // From round 2 onward, a positive draw from -5 to 10, roughly 60 percent
                        // of the range, sends the zombie to a ladder instead of a door.
                        if (GameScene.currentRound > 1)
                        {
                            if (RandomVarClass.GetRandomInt(-5, 10) > 0)
                            {
                                targetPosition = LargeBuilding1.lstLadders[RandomVarClass.GetRandomInt(0, LargeBuilding1.lstLadders.Count)].body.Position;
                                isUsingLadder = true;
                            }
                        }
                        // The spawn is 50 to 100 units back toward the origin from the chosen door
                        // or ladder, shifted up to 20 units. The floor and the shortcut flag goUp
                        // start cleared.
                        Body.position = targetPosition -
                                        Vector3.Normalize(targetPosition - Vector3.Zero) * (RandomVarClass.GetRandomInt(50, 100));
                        Body.position += new Vector3(RandomVarClass.GetRandomInt(-20, 20), 0, RandomVarClass.GetRandomInt(-20, 20));
                        currentFloor = 0;
                        goUp = false;
                    }

                    // This route has no zigzag; the zombie walks straight to the door or ladder.
                    if (Vector3.Distance(Body.position, targetPosition) >= 0.5f)
                    {
                        Body.Rotation = new Vector3(0, (Util.AngleTo(Body.position, targetPosition).Y) + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;
                    }
                    else
                    {
                        if (!isUsingLadder)
                        {
                            // At a door the nearer of point1 and point3 sets the direction: point1
                            // gives anticlockwise and index 0, point3 gives clockwise and index 2.
                            currentLocation = ZombiePosition.EntranceOfBuilding;
                            if (Vector3.Distance(Body.position, LargeBuilding1.point1) < Vector3.Distance(Body.position, LargeBuilding1.point3))
                            {
                                moveAntiClockWise = true;
                            }
                            else
                            {
                                moveAntiClockWise = false;
                            }

                            if (!moveAntiClockWise)
                            {
                                directionIndex = 2;
                                targetPosition = LargeBuilding1.point3;
                            }
                            else
                            {
                                directionIndex = 0;
                                targetPosition = LargeBuilding1.point1;
                            }
                            
                        }
                        else
                        {
                            // At a ladder the zombie switches to OnLadder and plays the "Attack"
                            // animation while climbing.
                            currentLocation = ZombiePosition.OnLadder;
                            Body.PlayAnimation("Attack", TimeSpan.FromSeconds(0));
                        }
                    }
                    break;
                // A one-frame pass-through so the corner target chosen at the door carries
                // straight into the inside walk.
                case ZombiePosition.EntranceOfBuilding:
                    currentLocation = ZombiePosition.InsideBuilding;
                    break;
                case ZombiePosition.InsideBuilding:
                    if (Vector3.Distance(Body.position, targetPosition) >= 0.5f)
                    {
                        Body.Rotation = new Vector3(0, (Util.AngleTo(Body.position, targetPosition).Y) + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;
                    }
                    else
                    {
                        if (!takeShortCut)
                        {
                            // Normal route. At a corner (index 0 or 2) the zombie goes up a floor,
                            // heading for point2 with index 1. At point2 it heads for point3 or
                            // point1 at the current floor height. GoingUp flips the direction on
                            // every floor, so the route alternates sides like a staircase.
                            if (directionIndex == 2 || directionIndex == 0)
                            {
                                currentLocation = ZombiePosition.GoingUp;
                                currentFloor++;
                                targetPosition = LargeBuilding1.point2;
                                if (directionIndex == 2)
                                {
                                    directionIndex--;
                                }
                                else
                                {
                                    directionIndex++;
                                }
                            }
                            else
                            {
                                if (!moveAntiClockWise)
                                {
                                    directionIndex++;
                                    targetPosition = LargeBuilding1.point3;
                                    // Only X and Z come from the corner point; Y is forced to the
                                    // current floor's height so the walk stays level.
                                    targetPosition.Y = LargeBuilding1.lstFloorHights[currentFloor];
                                }
                                else
                                {
                                    directionIndex--;
                                    targetPosition = LargeBuilding1.point1;
                                    targetPosition.Y = LargeBuilding1.lstFloorHights[currentFloor];
                                }                            
                            }
                        }
                        else
                        {
                            // Shortcut route. On the top floor the zombie first walks once to a
                            // random corner; goUp stops this from repeating. Otherwise each
                            // arrival starts a climb and toggles the next target between point2
                            // and a random corner.
                            if (currentFloor == LargeBuilding1.lstFloorHights.Count - 1 && !goUp)
                            {
                                if (RandomVarClass.GetRandomInt(-5, 5) > 0)
                                {
                                    targetPosition = LargeBuilding1.point3;
                                }
                                else
                                {
                                    targetPosition = LargeBuilding1.point1;
                                }
                                targetPosition.Y = LargeBuilding1.lstFloorHights[currentFloor];
                                goUp = true;
                            }
                            else
                            {
                                currentLocation = ZombiePosition.GoingUp;
                                currentFloor++;

                                // Only X and Z are compared, because the target's Y has already
                                // been replaced by a floor height.
                                if (targetPosition.X == LargeBuilding1.point2.X && targetPosition.Z == LargeBuilding1.point2.Z)
                                {
                                    if (RandomVarClass.GetRandomInt(-5, 5) > 0)
                                    {
                                        targetPosition = LargeBuilding1.point3;
                                    }
                                    else
                                    {
                                        targetPosition = LargeBuilding1.point1;
                                    }
                                }
                                else
	                            {
                                    targetPosition = LargeBuilding1.point2;                                    
	                            }
                            }
                        }
                    }
                    break;
                case ZombiePosition.GoingUp:
                    // A floor index equal to lstFloorHights.Count means the climb has passed the
                    // top floor, so the zombie heads for point2 at height 62.
                    if (currentFloor == LargeBuilding1.lstFloorHights.Count)
                    {
                        currentLocation = ZombiePosition.GoToTarget;
                        targetPosition = LargeBuilding1.point2;
                        targetPosition.Y = 62;
                    }
                    else
                    {
                        // Climbing adds 0.1 to Y per call. A 10-unit floor gap takes about 100
                        // calls. At the floor height, the body and the target's Y are snapped to
                        // it and the direction flips.
                        if (Body.position.Y < LargeBuilding1.lstFloorHights[currentFloor])
                        {
                            Body.position.Y += 0.1f;
                        }
                        else
                        {
                            currentLocation = ZombiePosition.InsideBuilding;
                            Body.position.Y = targetPosition.Y = LargeBuilding1.lstFloorHights[currentFloor];
                            moveAntiClockWise = !moveAntiClockWise;
                        }
                    }
                    break;
                case ZombiePosition.GoToTarget:
                    // The body first rises to Y 62 at 0.1 per call, then walks to the target and
                    // attacks within 1.5 units.
                    if (Body.position.Y < 62)
                    {
                        Body.position.Y += 0.1f;
                    }
                    else if (Vector3.Distance(Body.position, targetPosition) >= 1.5f)
                    {
                        Body.Rotation = new Vector3(0, (Util.AngleTo(Body.position, targetPosition).Y) + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;
                    }
                    else
                    {
                        // Drains LargeBuilding1.targetObj by 0.005 per call, sets the attack flags
                        // and plays the shared cry when the timer allows.
                        LargeBuilding1.targetObj.health -= 0.005f;
                        GameScene.zombieAttackingCivilian = true;
                        LargeBuilding1.targetObj.isZombieAttacking = true;
                        

                        if (GameScene.attackTime.CheckTimeCounter(2))
                        {
                            ValdaLor.Engine.GameSound.SoundName = "HELP5";
                            ValdaLor.Engine.GameSound.PlaySound();
                        }

                        if (Body.currentAction != "Attack")
                        { Body.PlayAnimation("Attack", TimeSpan.FromSeconds(0)); }
                    }
                    break;
                case ZombiePosition.OnLadder:
                    // The ladder climb adds speed to Y each call until Y reaches 62.
                    if (Body.position.Y < 62)
                    {
                        Body.position.Y += speed;
                    }
                    else
                    {
                        // At the top of the ladder the zombie switches to GoToTarget toward point2
                        // at height 62. It plays "Walk" and clears the ladder flag, so the death
                        // push and fall no longer apply.
                        currentLocation = ZombiePosition.GoToTarget;
                        targetPosition = LargeBuilding1.point2;
                        targetPosition.Y = 62;
                        Body.PlayAnimation("Walk", TimeSpan.FromSeconds(0));
                        isUsingLadder = false;

                        #region Moving Zombie Body from Single point
                        // The body is pushed 3 units along its yaw less 90 degrees so it moves off
                        // the ladder point onto the walking surface.
                        Rotation = Matrix.CreateRotationY(Body.Rotation.Y - MathHelper.ToRadians(90));                        
                        heading = Vector3.Transform(new Vector3(1, 0, 0), Rotation);

                        Body.position = Body.position + heading * 3;
                        #endregion
                    }
                    break;
            }

            #region Collission with Zombie Body/Head
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox).HasValue && !isDead)
            {
                isHit = true;                
                // The window test is skipped outside, in GoToTarget and on a ladder, so an exposed
                // zombie can be hit directly. In the other states, currentFloor must index
                // lstWindowPoints.
                if (currentLocation != ZombiePosition.OutSideBuilding && currentLocation != ZombiePosition.GoToTarget && !isUsingLadder)
                {
                    for (int j = 0; j < LargeBuilding1.lstWindowPoints[currentFloor].Count; j++)
                    {
                        if (Player.sniperGun.bullet.ray.Intersects(LargeBuilding1.lstWindowPoints[currentFloor][j]).HasValue)
                        {
                            isHit = true;
                            break;
                        }
                        else
                        {
                            isHit = false;
                        }
                    }
                }

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;

                        if (!GameScene.EnableOnlyHeadShotKill)
                        {
                            Health -= 50;
                            Body.PlayAnimation("Hurt_walk", TimeSpan.FromSeconds(0.1f));
                        }

                        tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;
                    }
                    if (Health <= 0)
                        Die(false, tempPos);
                    else
                    {
                        if (!GameScene.EnableOnlyHeadShotKill)
                        {
                            ValdaLor.Engine.GameSound.SoundName = "Scream";
                            ValdaLor.Engine.GameSound.PlaySound();
                        }
                        DisplayBlood(tempPos);
                    }

                    #region DotParticle Generator
                    // Ten hit particles are added at the hit point, as in the ground-target route.
                    for (int j = 0; j < 10; j++)
                    {
                        if (GameScene.hitParticle != null)
                            GameScene.hitParticle.AddParticle(tempPos, Vector3.Zero);
                    } 
                    #endregion                        

                    Player.sniperGun.bullet.isActive = false;
                }
            }

            // Head hits follow the same window rule and skip the same states as the body test.
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear).HasValue && !isDead)
            {
                isHit = true;                
                if (currentLocation != ZombiePosition.OutSideBuilding && currentLocation != ZombiePosition.GoToTarget && !isUsingLadder)
                {
                    for (int j = 0; j < LargeBuilding1.lstWindowPoints[currentFloor].Count; j++)
                    {
                        if (Player.sniperGun.bullet.ray.Intersects(LargeBuilding1.lstWindowPoints[currentFloor][j]).HasValue)
                        {
                            isHit = true;
                            break;
                        }
                        else
                        {
                            isHit = false;
                        }
                    }
                }

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;

                        tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;
                    }

                    Health -= 100;
                    
                    if (Health <= 0)
                        Die(true, tempPos);


                    Player.sniperGun.bullet.isActive = false;
                }
            }
            #endregion
        }
        #endregion

        #region Declarations to MoveInRoundBuildng2()
        /// <summary>
        /// Deliverance route around RoundBuilding2. It is like the RoundBuilding1 route, but it
        /// keeps the approach radius, always appears at roofDoorPos1 and heads for the target
        /// object's position.
        /// </summary>
        private void MoveInRoundBuilding2()
        {
            switch (currentLocation)
            {
                case ZombiePosition.OutSideBuilding:
                    if (targetPosition == Vector3.Zero)
                    {
                        // The approach point is on the ground-floor circle at initialAngle, and
                        // the radius drawn here is kept for the circling.
                        currentAngle =  RoundBuilding2.initialAngle;
                        currentFloor = 0;
                        MoveingRadius = RandomVarClass.GetRandomInt(RoundBuilding2.minRadius, RoundBuilding2.maxRadius);
                        tempTargetPos = targetPosition = RoundBuilding2.center + new Vector3(0, (RoundBuilding2.lstFloorHights[currentFloor]), 0) +
                                                        new Vector3((float)(MoveingRadius * Math.Cos(currentAngle)), 0,
                                                                    (float)(MoveingRadius * Math.Sin(currentAngle)));
                        Body.position = targetPosition -
                                        Vector3.Normalize(targetPosition - Vector3.Zero) * (RandomVarClass.GetRandomInt(60, 100));
                        Body.position += new Vector3(RandomVarClass.GetRandomInt(-50, 50), 0, RandomVarClass.GetRandomInt(-50, 50));
                    }

                    if (Vector3.Distance(Body.position, targetPosition) >= 0.5f)
                    {
                        Body.Rotation = new Vector3(0, (Util.AngleTo(Body.position, targetPosition).Y) + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;

                        #region Zigzag Code
                        if (timer.CheckTimeCounter(2) && moveZigZag == false)
                        {
                            if (Vector3.Distance(Body.position, tempTargetPos) > 15)
                            {
                                Rotation = Matrix.CreateRotationY(Body.Rotation.Y - MathHelper.ToRadians(90) + MathHelper.ToRadians(RandomVarClass.GetRandomInt(-40, 40)));
                                heading = Vector3.Transform(new Vector3(1, 0, 0), Rotation);

                                targetPosition = Body.position + heading * (RandomVarClass.GetRandomInt(5, 15));
                                moveZigZag = true;
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        // At the approach point the zombie picks a direction and advances 0.1
                        // radians. EntranceOfBuilding then walks it to that first circle waypoint.
                        if (!moveZigZag)
                        {
                            currentLocation = ZombiePosition.EntranceOfBuilding;                            
                            if (RandomVarClass.GetRandomInt(-5, 5) > 0)
                            {
                                moveAntiClockWise = true;
                            }
                            else
                            {
                                moveAntiClockWise = false;
                            }

                            if (!moveAntiClockWise)
                            {
                                currentAngle += 0.1f;
                                currentAngleIncrement += 0.1f;
                            }
                            else
                            {
                                currentAngle -= 0.1f;
                                currentAngleIncrement += 0.1f;
                            }

                            targetPosition = RoundBuilding2.center + new Vector3(0, (RoundBuilding2.lstFloorHights[currentFloor]), 0) +
                                                    new Vector3((float)(MoveingRadius * Math.Cos(currentAngle)), 0,
                                                                        (float)(MoveingRadius * Math.Sin(currentAngle)));
                        }
                        else
                        {
                            targetPosition = tempTargetPos;
                            moveZigZag = false;
                            timer.Reset();
                        }
                    }
                    break;
                case ZombiePosition.EntranceOfBuilding:
                    if (Vector3.Distance(Body.position, targetPosition) >= 1)
                    {
                        Body.Rotation = new Vector3(0, (Util.AngleTo(Body.position, targetPosition).Y) + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;
                    }
                    else
                    {
                        // Reaching the first waypoint starts the half-turn entry sweep of 3.1
                        // radians with the count cleared.
                        currentLocation = ZombiePosition.InsideBuilding;
                        if (!moveAntiClockWise)
                        {
                            currentAngle += 0.1f;
                            currentAngleIncrement += 0.1f;
                        }
                        else
                        {
                            currentAngle -= 0.1f;
                            currentAngleIncrement += 0.1f;
                        }
                        targetPosition = RoundBuilding2.center + new Vector3(0, (RoundBuilding2.lstFloorHights[currentFloor]), 0) +
                                                new Vector3((float)(MoveingRadius * Math.Cos(currentAngle)), 0,
                                                                    (float)(MoveingRadius * Math.Sin(currentAngle)));
                        halfAngleValue = 3.1f;
                        currentAngleIncrement = 0;
                    }
                    break;
                case ZombiePosition.InsideBuilding:
                    if (Vector3.Distance(Body.position, targetPosition) >= 0.5f)
                    {
                        Body.Rotation = new Vector3(0, (Util.AngleTo(Body.position, targetPosition).Y) + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;
                    }
                    else
                    {
                        if (!moveAntiClockWise)
                        {
                            currentAngle += 0.1f;
                            currentAngleIncrement += 0.1f;
                        }
                        else
                        {
                            currentAngle -= 0.1f;
                            currentAngleIncrement += 0.1f;
                        }
                        targetPosition = RoundBuilding2.center + new Vector3(0, (RoundBuilding2.lstFloorHights[currentFloor]), 0) +
                                                new Vector3((float)(MoveingRadius * Math.Cos(currentAngle)), 0,
                                                                    (float)(MoveingRadius * Math.Sin(currentAngle)));
                        // After each sweep the state becomes GoingUp and the floor rises. On
                        // reaching the last floor index, the body jumps to roofDoorPos1 and
                        // targets the target object's position.
                        if (currentAngleIncrement >= halfAngleValue)
                        {
                            currentLocation = ZombiePosition.GoingUp;
                            currentFloor ++;

                            if (currentFloor == RoundBuilding2.lstFloorHights.Count - 1)
                            {
                                currentLocation = ZombiePosition.GoToTarget;
                                Body.position = RoundBuilding2.roofDoorPos1;
                                targetPosition = RoundBuilding2.targetObj.targetBody.body.Position;
                            }
                        }
                    }
                    break;
                // A one-frame state between floors that redraws the direction and sets a full
                // 6.2-radian sweep.
                case ZombiePosition.GoingUp:
                    currentLocation = ZombiePosition.InsideBuilding;

                    if (RandomVarClass.GetRandomInt(-5, 5) > 0)
                    {
                        moveAntiClockWise = true;
                    }
                    else
                    {
                        moveAntiClockWise = false;
                    }
                    currentAngleIncrement = 0;
                    halfAngleValue = 6.2f;
                    break;
                case ZombiePosition.GoToTarget:
                    if (Vector3.Distance(Body.position, targetPosition) >= 1.5f)
                    {
                        Body.Rotation = new Vector3(0, (Util.AngleTo(Body.position, targetPosition).Y) + MathHelper.ToRadians(180), 0);
                        Body.position += (Vector3.Normalize((targetPosition - Body.position))) * speed;
                    }
                    else
                    {
                        // Drains RoundBuilding2.targetObj by 0.005 per call within 1.5 units.
                        RoundBuilding2.targetObj.health -= 0.005f;
                        GameScene.zombieAttackingCivilian = true;
                        RoundBuilding2.targetObj.isZombieAttacking = true;
                        if (GameScene.attackTime.CheckTimeCounter(2))
                        {
                            ValdaLor.Engine.GameSound.SoundName = "HELP5";
                            ValdaLor.Engine.GameSound.PlaySound();  
                        }

                        if (Body.currentAction != "Attack")
                        { Body.PlayAnimation("Attack", TimeSpan.FromSeconds(0)); }
                    }
                    break;
            }

            #region Collission with Zombie Body/Head
            // Body hits use RoundBuilding2's obstruction distance. Only the branch where the
            // zombie is nearer than a nonzero obstruction adds ten particles.
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox).HasValue && !isDead)
            {
                isHit = true;                

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.BoundingBox);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;
                        float environtmentDistance = GameScene.CheckIfZombieHitforRoundBuilding2();
                        if (environtmentDistance != 0)
                        {
                            if (distance < environtmentDistance)
                            {
                                tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;
                                if (!GameScene.EnableOnlyHeadShotKill)
                                {
                                    Health -= 50;
                                    Body.PlayAnimation("Hurt_walk", TimeSpan.FromSeconds(0.1f));
                                }

                                if (Health <= 0)
                                    Die(false, tempPos);
                                else
                                {
                                    if (!GameScene.EnableOnlyHeadShotKill)
                                    {
                                        ValdaLor.Engine.GameSound.SoundName = "Scream";
                                        ValdaLor.Engine.GameSound.PlaySound();
                                    }
                                    DisplayBlood(tempPos);
                                }

                                #region DotParticle Generator

                                for (int j = 0; j < 10; j++)
                                {
                                    if (GameScene.hitParticle != null)
                                        GameScene.hitParticle.AddParticle(tempPos, Vector3.Zero);
                                }

                                #endregion
                            }
                            else
                            {
                                tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * environtmentDistance;
                                GameScene.ShowBulletMark(tempPos);
                            }
                        }
                        else
                        {
                            tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;
                            if (!GameScene.EnableOnlyHeadShotKill)
                            {
                                Health -= 50;
                                Body.PlayAnimation("Hurt_walk", TimeSpan.FromSeconds(0.1f));
                            }

                            if (Health <= 0)
                                Die(false, tempPos);
                            else
                            {
                                if (!GameScene.EnableOnlyHeadShotKill)
                                {
                                    ValdaLor.Engine.GameSound.SoundName = "Scream";
                                    ValdaLor.Engine.GameSound.PlaySound();
                                }
                                DisplayBlood(tempPos);
                            }
                        }
                    }

                    Player.sniperGun.bullet.isActive = false;
                }
            }

            // Head hits use the same obstruction rule and take 100 health when they count.
            if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear).HasValue && !isDead)
            {                
                isHit = true;                

                if (isHit)
                {
                    float? hitDistance = Player.sniperGun.bullet.ray.Intersects(Body.HeadSpear);
                    if (hitDistance != null)
                    {
                        float distance = (float)hitDistance;
                        float environtmentDistance = GameScene.CheckIfZombieHitforRoundBuilding2();
                        if (environtmentDistance != 0)
                        {
                            if (distance < environtmentDistance)
                            {
                                tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;

                                Health -= 100;

                                if (Health <= 0)
                                    Die(true, tempPos);
                            }
                            else
                            {
                                tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * environtmentDistance;
                                GameScene.ShowBulletMark(tempPos);
                            }
                        }
                        else
                        {
                            tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance;

                            Health -= 100;
                            if (Health <= 0)
                                Die(true, tempPos);

                        }
                    }

                    Player.sniperGun.bullet.isActive = false;
                }
            }
            #endregion            
        }
        #endregion       

        /// <summary>
        /// Called from the hit tests once Health reaches 0 or below. Setting isDead first makes the
        /// remaining hit tests in this frame skip this zombie, and Update's dead branch takes over
        /// from the next frame.
        /// </summary>
        private void Die(bool HeadShot, Vector3 pos)
        {
            isDead = true;
            // Looping is turned off before the "Die" animation starts, so it plays once.
            Body.PlayInLoop = false;            
            Body.PlayAnimation("Die", TimeSpan.FromSeconds(0));            
            DisplayBlood(pos);

            if (!isCivilian)
            {
                
                // The scream is placed at the zombie and heard from the player's position.
                ValdaLor.Engine.GameSound.emitter.Position = Body.position;
                ValdaLor.Engine.GameSound.listener.Position = Player.position;
                ValdaLor.Engine.GameSound.SoundName = "Scream";
                ValdaLor.Engine.GameSound.PlaySound();

                GameScene.CurrentKill++;

                // Achievements are tracked only in WeekEndFun. A value of -1 means none are
                // unlocked. Otherwise the kill total is compared with the next threshold in the
                // list, so at most one level unlocks per kill.
                if (GameScene.gameMode == GameMode.WeekEndFun)
                {
                    GameScene.TotalNoOfZombieKilled++;

                    #region Achivement Code
                    if (Player.maxZombieAchivmentsUnlocked == -1)
                    {
                        if (GameScene.TotalNoOfZombieKilled >= GameScene.lstNoOfZombiesAchivments[0])
                        {
                            Player.maxZombieAchivmentsUnlocked = 0;
                            GameScene.showAchivementUnlock = true;
                            GameScene.closeAchivmentUnlocked = false;
                            GameScene.achivementTime.Reset();
                            GameScene.achivementTextureScale = 0.5f;
                            GameScene.achivementTextureRotation = 0;
                        }
                    }
                    else if (Player.maxZombieAchivmentsUnlocked + 1 < GameScene.lstNoOfZombiesAchivments.Count)
                    {
                        if (GameScene.TotalNoOfZombieKilled >= GameScene.lstNoOfZombiesAchivments[Player.maxZombieAchivmentsUnlocked+1])
                        {
                            Player.maxZombieAchivmentsUnlocked++;
                            GameScene.showAchivementUnlock = true;
                            GameScene.closeAchivmentUnlocked = false;
                            GameScene.achivementTime.Reset();
                            GameScene.achivementTextureScale = 0.5f;
                            GameScene.achivementTextureRotation = 0;
                        }
                    } 
                    #endregion
                }

                // A zombie still on a ladder is pushed 5 units along its yaw plus 90 degrees
                // before Update's fall lowers it.
                if (isUsingLadder)
                {
                    #region Moving Zombie Body from Single point
                    Rotation = Matrix.CreateRotationY(Body.Rotation.Y + MathHelper.ToRadians(90));                    
                    heading = Vector3.Transform(new Vector3(1, 0, 0), Rotation);

                    Body.position = Body.position + heading * 5;
                    #endregion
                }

                // Head shots pay 1200, or 750 in Deliverance; body kills pay 1000, or 500 in
                // Deliverance.
                if (HeadShot)
                {
                    if (GameScene.gameMode != GameMode.Deliverance)
                    { Player.MoneyLeft += 1200; }
                    else
                    { Player.MoneyLeft += 750; }
                    isHeadShot = true;

                    // The head-shot text starts at the screen projection of a point 7 units above
                    // the body.
                    headShotPos = ValdaLorUtilities.Convert3DTo2D(Body.position + new Vector3(0, 7, 0));
                }
                else
                {
                    if (GameScene.gameMode != GameMode.Deliverance)
                    { Player.MoneyLeft += 1000; }
                    else
                    { Player.MoneyLeft += 500; }
                }

                // The counter for the zombie's target building or ground target is decremented so
                // GameScene's per-target zombie counts stay current.
                switch (target)
                {
                    case Target.SmallBuilding1:                        
                        SmallBuilding1.noOfZombiesPresent--;
                        break;
                    case Target.LargeBuilding1:
                        LargeBuilding1.noOfZombiesPresent--;                        
                        break;
                    case Target.RoundBuilding1:
                        RoundBuilding1.noOfZombiesPresent--;                        
                        break;
                    case Target.RoundBuilding2:
                        RoundBuilding2.noOfZombiesPresent--;                        
                        break;
                    case Target.GroundTarget1:
                        GameScene.groundTarget1NoOfZombies--;                        
                        break;
                    case Target.GroundTarget2:
                        GameScene.groundTarget2NoOfZombies--;                        
                        break;
                }
            }
            else
            {
                GameScene.CiviliansKilled++;
            }
            // Restarts the shared timer so the respawn check in Update waits from this reset.
            timer.Reset();
        }

        #region HeadShot Variables
        /// <summary>
        /// Head-shot popup state set by Die. YinCrmt counts how far the text has risen, and
        /// headShotPos is its screen position.
        /// </summary>
        bool isHeadShot = false;
        float YinCrmt;
        Vector2 headShotPos;
        #endregion
        /// <summary>
        /// While a head shot is showing, draws "HEAD SHOT" and moves it up 5 pixels per call. After
        /// 30 calls YinCrmt reaches 150 and the popup ends.
        /// </summary>
        public void DrawHeadShot()
        {
            #region HeadShot Code
            if (isHeadShot)
            {
                ValdaLor.Engine.SpriteBatch.DrawString(GameScene.font, "HEAD SHOT", headShotPos,
                                                        Color.White, 0, Vector2.Zero, 0.75f, SpriteEffects.None, 1);

                headShotPos.Y -= 5;

                YinCrmt += 5;                
                
                if (YinCrmt >= 150)
                {
                    YinCrmt = 0;
                    isHeadShot = false;
                }
            }
            #endregion
        }
    }
    #endregion
}
