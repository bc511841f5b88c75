// Engine cameras; movement; terrain and sky box; collision and picking; particles; and the rules
// under them.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ValdaLor;
using Xunit;

namespace EngineTests
{
    /// <summary>
    /// Tests step frames through Host and compare positions with expectations worked out from
    /// speeds, step counts and bounds.
    /// </summary>
    public class WorldJobs
    {
        /// <summary>
        /// Builds a GameObject with no model, a MovingBox unless another type is given.
        /// </summary>
        static GameObject Body(Vector3 position, BoundingBoxTypes type = BoundingBoxTypes.MovingBox)
        {
            Model none = null;
            return new GameObject(ref none, position, type);
        }

        /// <summary>
        /// Compares vectors by distance instead of exact equality, within 0.001 by default, and
        /// names both values on failure.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual, float within = 1e-3f)
        {
            Assert.True(Vector3.Distance(expected, actual) <= within, "expected " + expected + ", was " + actual);
        }

        [Fact]
        public void E06_ScriptedCameraMovesOut_ThenCirclesHalfway_ThenStops()
        {
            using (new Scope())
            {
                var camera = new Camera(Vector3.Zero, Vector3.Forward);
                var script = new CameraScripting1(camera);
                script.AddScriptingTypes(SelfCameraMovementTypes.Moveout, SelfCameraMovementTypes.Circling);
                // The move out runs at 0.5 per frame toward (10,0,0). The 10th frame, where frames
                // == 9, is halfway at (5,0,0), so the whole move takes 20 frames.
                script.AddParametersForMoveOut(new Vector3(10, 0, 0), 0.5f);
                // Circling then turns about the origin at 0.1 per frame. Half a turn is π/0.1,
                // about 31.4, so 32 frames; with the move's 20, the loop ends after 50 to 53
                // frames, with the camera at (-10,0,0), still 10 from the centre.
                script.AddParametersForCircling(Vector3.Zero, new Vector3(10, 0, 0), 0.1f, false, true);
                script.SetScriptingActive();
                int frames = 0;
                // The 500 cap stops the loop if scripting never turns itself off.
                for (; frames < 500 && script.ScriptingActive; frames++)
                {
                    Host.Step();
                    script.UpdateCameraScripting();
                    if (frames == 9) Near(new Vector3(5, 0, 0), camera.Position);
                }
                Assert.InRange(frames, 50, 53);
                Assert.Equal(10f, camera.Position.Length(), 3);
                Near(new Vector3(-10, 0, 0), camera.Position, 1f);
                // EulerRotation reads back what was set, and WorldViewProjection is expected to
                // equal View times Projection.
                camera.EulerRotation = new Vector3(0.1f, 0.2f, 0.3f);
                Near(new Vector3(0.1f, 0.2f, 0.3f), camera.EulerRotation);
                Assert.Equal(camera.ViewMatrix * camera.ProjectionMatrix, camera.WorldViewProjection);
            }
        }

        [Fact]
        public void CameraCircling_NeedsOnlyItsOwnCamera_AndStartsFromTheGivenPointOnEverySide()
        {
            using (new Scope())
            {
                var camera = new Camera(Vector3.Zero, Vector3.Forward);
                // The Camera service is removed while the mover is built, to show it relies only
                // on the camera passed in. The finally block puts Host.Camera back for the rest of
                // the test and for later tests.
                Engine.Services.RemoveService(typeof(Camera));
                CameraSelfMovement self;
                try
                {
                    self = new CameraSelfMovement(camera, SelfCameraMovementTypes.Circling) { RotationIncrement = 0.01f };
                }
                finally
                {
                    Engine.Services.AddService(typeof(Camera), Host.Camera);
                }
                // The starts cover all four XZ quadrants, one point off the XZ plane, and the X
                // and Z axes. Each lies about 10 to 11.2 from the centre; for example, (6,0,8) is
                // exactly 10.
                foreach (var (start, axis) in new[] { (new Vector3(6, 0, 8), RotationAxis.AxisY), (new Vector3(-6, 0, 8), RotationAxis.AxisY),
                    (new Vector3(-6, 0, -8), RotationAxis.AxisY), (new Vector3(6, 0, -8), RotationAxis.AxisY), (new Vector3(6, 5, 8), RotationAxis.AxisY),
                    (new Vector3(3, -6, 8), RotationAxis.AxisX), (new Vector3(-6, 8, 4), RotationAxis.AxisZ) })
                {
                    self.RotateAroundAxis = axis;
                    self.CirclingCenter = Vector3.Zero;
                    self.CirclingPoint = start;
                    // CirclingReset places the camera at CirclingPoint. One frame at
                    // RotationIncrement 0.01 then moves it about 0.01 times the radius, roughly
                    // 0.1 to 0.11, inside the 0.2 allowed.
                    self.CirclingReset();
                    Host.Step();
                    Near(start, camera.Position, 0.2f);
                }
                // Vertical shaking at intensity 1 is expected to move only the Y of LookAt,
                // leaving X at 0 and Z at -10. Over 300 frames, Y should reach exactly -3 and 3.
                self.CameraSelfMovementType = SelfCameraMovementTypes.Shaking;
                camera.LookAt = new Vector3(0, 0, -10);
                self.ShakingDirection = ShakingDirection.Vertical;
                self.ShakingIntensity = 1;
                self.ShakingOn = true;
                float low = 0, high = 0;
                for (int i = 0; i < 300; i++)
                {
                    Host.Step();
                    Assert.Equal(new Vector3(0, camera.LookAt.Y, -10), camera.LookAt);
                    low = Math.Min(low, camera.LookAt.Y);
                    high = Math.Max(high, camera.LookAt.Y);
                }
                Assert.Equal(-3f, low, 3);
                Assert.Equal(3f, high, 3);
            }
        }

        [Fact]
        public void ScriptedOscillation_SwingsBetweenTheGivenPoints()
        {
            using (new Scope())
            {
                var camera = new Camera(Vector3.Zero, Vector3.Forward);
                var script = new CameraScripting1(camera);
                script.AddScriptingTypes(SelfCameraMovementTypes.Oscillating);
                // CameraScripting1 and plain CameraScripting are set up identically and never
                // updated by hand before the checks, so Host's frames alone must move them.
                script.AddParametersForOscillating(Vector3.Zero, new Vector3(10, 0, 0), 0.5f, false, false, RotationAxis.AxisY);
                script.SetScriptingActive();
                var other = new Camera(Vector3.Zero, Vector3.Forward);
                var plain = new CameraScripting(other);
                plain.AddScriptingTypes(SelfCameraMovementTypes.Oscillating);
                plain.AddParametersForOscillating(Vector3.Zero, new Vector3(10, 0, 0), 0.5f, false, false, RotationAxis.AxisY);
                plain.SetScriptingActive();
                // At 0.5 per frame, 10 frames reach (5,0,0). A swing from 0 to 10 and back takes
                // 40 frames, so 104 frames are 2 × 40 + 24, four frames into the way back: 10 − 4
                // × 0.5 = 8.
                Host.Steps(10);
                Near(new Vector3(5, 0, 0), camera.Position);
                Near(new Vector3(5, 0, 0), other.Position);
                Host.Steps(94);
                Near(new Vector3(8, 0, 0), camera.Position);
                // Oscillation has no end, so scripting is still active.
                script.UpdateCameraScripting();
                Assert.True(script.ScriptingActive);
            }
        }

        [Fact]
        public void FpsCamera_FollowsItsObjectFromBehind_InsideTheObjectsBounds()
        {
            using (new Scope())
            {
                GameObject player = Body(Vector3.Zero);
                // The object has bounds of ±20 on each axis and is turned a quarter turn about Y.
                player.SetBoundaryPoints(new Vector3(-20), new Vector3(20));
                player.EulerRotation = new Vector3(0, MathHelper.PiOver2, 0);
                var camera = new FPSCamera();
                camera.AssignCameraTo(player);
                Host.Step();
                // The expected position and target of the camera behind the turned object are
                // (0,3,20) and (0,3,-15), with the view built from them by CreateLookAt with Up.
                Near(new Vector3(0, 3, 20), camera.Position);
                Near(new Vector3(0, 3, -15), camera.LookAt);
                Assert.Equal(Matrix.CreateLookAt(camera.Position, camera.LookAt, Vector3.Up), camera.ViewMatrix);
                // The camera is turned back a quarter turn, and a separate free camera with its
                // own ±100 boundary is moved by (1,0,0). After two frames the first sits at
                // (-20,3,0) looking toward (15,3,0), and the free one at (1,0,15) looking at
                // (1,0,0).
                camera.RotateTranslate(new Vector3(0, -MathHelper.PiOver2, 0), Vector3.Zero);
                var free = new FPSCamera { FPSBoundary = new BoundingBox(new Vector3(-100), new Vector3(100)) };
                free.RotateTranslate(Vector3.Zero, new Vector3(1, 0, 0));
                Host.Steps(2);
                Near(new Vector3(-20, 3, 0), camera.Position);
                Near(new Vector3(15, 3, 0), camera.LookAt);
                Near(new Vector3(1, 0, 15), free.Position);
                Near(new Vector3(1, 0, 0), free.LookAt);
            }
        }

        [Fact]
        public void E07_KeysWalkAndTurnTheObject_AndItsBoundaryStopsIt()
        {
            using (new Scope())
            {
                GameObject body = Body(Vector3.Zero);
                body.SetBoundaryPoints(new Vector3(-1), new Vector3(1));
                // Only the movement this gives body matters; the mover instance itself is not
                // kept.
                new BasicMovement(body) { Speed = 0.25f, RotationSpeed = 0.1f };
                GameObject flat = Body(Vector3.Zero);
                // A 2D object with the same speeds shows which keys move a flat object.
                flat.ComponentType = ComponentType.Type2D;
                new BasicMovement(flat) { Speed = 0.25f, RotationSpeed = 0.1f };
                // W at Speed 0.25 moves the body 0.5 along X in two frames. Four more frames would
                // reach 1.5, but the ±1 boundary holds X at 1 and reports Right.
                Host.Keys(Keys.W);
                Host.Steps(2);
                Near(new Vector3(0.5f, 0, 0), body.Position);
                Host.Steps(4);
                Near(new Vector3(1, 0, 0), body.Position);
                Assert.Equal(BoundaryTypes.Right, body.BoundryType);
                // Left turns by RotationSpeed, 0.1 radians in one frame.
                Host.Keys(Keys.Left);
                Host.Step();
                Assert.Equal(0.1f, body.EulerRotation.Y, 4);
                // S steps 0.25 back along the turned heading, giving (1 − 0.25 cos 0.1, 0, 0.25
                // sin 0.1).
                Host.Keys(Keys.S);
                Host.Step();
                Near(new Vector3(1 - 0.25f * (float)Math.Cos(0.1), 0, 0.25f * (float)Math.Sin(0.1)), body.Position);
                // The flat object moves on Up by 0.25 in its XY plane at the same 0.1 turn. That
                // fits W and S having left it at the origin while Left turned it.
                Host.Keys(Keys.Up);
                Host.Step();
                Near(new Vector3(0.25f * (float)Math.Cos(0.1), 0.25f * (float)Math.Sin(0.1), 0), flat.Position);
            }
        }

        [Fact]
        public void GameObject_StaysInsideItsBoundary_TellsTheSide_AndItsBoxesFollowIt()
        {
            using (new Scope())
            {
                // Setting the boundary clamps an object already outside it: Z -5 becomes -2, on
                // the Forward side.
                GameObject body = Body(new Vector3(0, 0, -5));
                body.SetBoundaryPoints(new Vector3(-2), new Vector3(2));
                Assert.Equal(new Vector3(0, 0, -2), body.Position);
                Assert.Equal(BoundaryTypes.Forward, body.BoundryType);
                // Y 9 is past the top, while (1,1,1) is inside and reports None.
                body.Position = new Vector3(0, 9, 1);
                Assert.Equal(BoundaryTypes.Top, body.BoundryType);
                body.Position = new Vector3(1, 1, 1);
                Assert.Equal(BoundaryTypes.None, body.BoundryType);
                // A box of size (2,4,2) is centred on the position (1,1,1), giving min (0,-1,0)
                // and max (2,3,2).
                body.BoundingBoxSize = new Vector3(2, 4, 2);
                Assert.Equal(new BoundingBox(new Vector3(0, -1, 0), new Vector3(2, 3, 2)), body.BoundingBox);

                Model box = Engine.Content.Load<Model>("Content/CityNew1/target4");
                // Scaled by 4 at X 10, the crate's simple box is expected to reach X 11.9, and its
                // first complex box equals the simple one.
                var crate = new GameObject(ref box, new Vector3(10, 0, 0), BoundingBoxTypes.StaticSimpleBox) { Scale = new Vector3(4) };
                Assert.True(crate.GetStaticSimpleBoundingBox().Contains(new Vector3(11.9f, 0, 0)) == ContainmentType.Contains);
                Assert.Equal(crate.GetStaticSimpleBoundingBox(), crate.GetStaticComplexBoundingBoxes()[0]);
                // The bounding sphere is expected to move with Position.
                BoundingSphere sphere = crate.BoundingSphere;
                crate.Position += Vector3.Up;
                Near(sphere.Center + Vector3.Up, crate.BoundingSphere.Center);
            }
        }

        [Fact]
        public void PathWalkers_ChaseTowardOrRunAwayFromTheTarget_AndSelfMoversVisitTheirPointsInOrder()
        {
            using (new Scope())
            {
                // The target is at (8,0,0). Both walkers share one graph: node 0 at the origin
                // links to node 1 at (30,0,0) and node 2 at (0,0,20), and each of those links back
                // to 0.
                GameObject target = Body(new Vector3(8, 0, 0));
                GameObject chaser = Body(Vector3.Zero), runner = Body(Vector3.Zero), visitor = Body(Vector3.Zero);
                foreach (GameObject walker in new[] { chaser, runner })
                {
                    var path = new BasicInPathMovement(walker, target, BasicInPathMovementTypes.MoveInPath) { MoveOutIncrement = 1 };
                    path.MoveInPathBehaviour = walker == chaser ? MoveInPathBehaviour.Chase : MoveInPathBehaviour.RunAway;
                    // Chase is expected to take the branch along X toward the target, and RunAway
                    // the branch along Z. After ten frames, each walker is 8 from the origin on
                    // its branch.
                    path.InitializeLogicalPositions(3);
                    path.AddLogicalPositions(Vector3.Zero, new[] { 1, 2 });
                    path.AddLogicalPositions(new Vector3(30, 0, 0), new[] { 0 });
                    path.AddLogicalPositions(new Vector3(0, 0, 20), new[] { 0 });
                    path.MoveInPathReset();
                }
                // The self mover visits its points in the order given: it is at (3,0,0) after
                // three frames at increment 1, and at (3,0,3) after ten.
                var self = new BasicSelfMovement(visitor, SelfMovementTypes.MoveInPath) { MoveOutIncrement = 1 };
                self.SetMoveInPositions(new Vector3(3, 0, 0), new Vector3(3, 0, 3));
                self.MoveInPathReset();
                Host.Steps(3);
                Assert.Equal(new Vector3(3, 0, 0), visitor.Position);
                Host.Steps(7);
                Near(new Vector3(8, 0, 0), chaser.Position);
                Near(new Vector3(0, 0, 8), runner.Position);
                Assert.Equal(new Vector3(3, 0, 3), visitor.Position);
            }
        }

        [Fact]
        public void FreeMovers_EvadeAwayFromTheThreat_AndAShotDiesAtItsBoundary()
        {
            using (new Scope())
            {
                GameObject threat = Body(new Vector3(0, 0, 10)), runner = Body(Vector3.Zero);
                // The runner evades a threat at Z 10 at speed 0.5, so three frames carry it to Z
                // -1.5, directly away.
                var evade = new BasicFreeMovement(runner, threat, BehaviourState.Evade);
                evade.SetParameters(0.5f, MathHelper.Pi, BoundaryConditionState.None);

                GameObject gun = Body(new Vector3(0, 1, 0)), shot = Body(Vector3.Zero);
                // The gun is turned a quarter turn about Y, and the shot leaves at the gun's Y of
                // 1, moving along -Z at speed 1 to reach Z -3 after three frames. Three more would
                // pass -5, so the Death condition holds it at -5 and hides it.
                gun.EulerRotation = new Vector3(0, MathHelper.PiOver2, 0);
                shot.SetBoundaryPoints(new Vector3(-5), new Vector3(5));
                var fly = new BasicFreeMovement(shot, gun, BehaviourState.FireAway);
                fly.SetParameters(1, 0, BoundaryConditionState.Death);
                fly.Fire();
                // With no target given, the seeker is expected at the origin after three frames,
                // three units at speed 1, and to stay there.
                GameObject seeker = Body(new Vector3(3, 0, 0));
                new BasicFreeMovement(seeker, BehaviourState.Chasing).SetParameters(1, 0, BoundaryConditionState.None);
                Host.Steps(3);
                Assert.Equal(Vector3.Zero, seeker.Position);
                Near(new Vector3(0, 0, -1.5f), runner.Position);
                Near(new Vector3(0, 1, -3), shot.Position);
                Assert.True(shot.Visible);
                Host.Steps(3);
                Assert.False(shot.Visible);
                Near(new Vector3(0, 1, -5), shot.Position);
                Assert.Equal(Vector3.Zero, seeker.Position);
            }
        }

        [Fact]
        public void Agent_HidesItsObjectWhileInactive_AndPutsItBackWhenReady()
        {
            using (new Scope())
            {
                GameObject body = Body(new Vector3(1, 2, 3));
                Vector3 away = new Vector3(100, 0, 0);
                // Building the Agent moves the object to the away point and marks it not alive. An
                // Update restores the first position and sets Alive.
                var agent = new Agent(body, ref away);
                Assert.Equal(away, body.Position);
                Assert.False(body.Alive);
                agent.Update();
                Assert.Equal(new Vector3(1, 2, 3), body.Position);
                Assert.True(body.Alive);
                // With the background screen hidden, Update is expected to send the object back
                // away. The finally block restores visibility.
                Engine.BackgroundScreen.Visible = false;
                try
                {
                    agent.Update();
                }
                finally
                {
                    Engine.BackgroundScreen.Visible = true;
                }
                Assert.Equal(away, body.Position);
            }
        }

        [Fact]
        public void E08_TerrainRisesUnderBrightPixels_ObjectsFollowItsHeight_AndTheSkyBoxDrawsWithTheCamera()
        {
            using (new Scope())
            {
                GraphicsDevice device = Host.Game.GraphicsDevice;
                // The height map is all black, 8 by 8, except for one white pixel at column 4, row
                // 4, since the index is x + y × 8.
                var map = new Texture2D(device, 8, 8);
                var pixels = new Color[64];
                pixels[4 + 4 * 8] = Color.White;
                map.SetData(pixels);
                var grass = new Texture2D(device, 1, 1);
                grass.SetData(new[] { Color.Green });
                var ground = new Terrain(map, grass, 50);
                float[,] height = ground.HeightData();
                Assert.Equal(0f, height[0, 0]);
                // Heights are 0 at the corner and rise toward the white pixel, never going below 0
                // in between.
                Assert.True(height[4, 4] > height[2, 2] && height[2, 2] >= 0);

                // Standing at X 4.5, Z -4 puts the walker between height[4,4] and height[5,4], and
                // the Idle mover's frame sets Y to their average plus 2. The map is symmetric
                // about the white pixel, so height[3,4] equals height[5,4].
                GameObject walker = Body(new Vector3(4.5f, 0, -4));
                walker.MoveOnTerrain = true;
                new BasicFreeMovement(walker, BehaviourState.Idle);
                Host.Step();
                Assert.Equal((height[4, 4] + height[5, 4]) / 2 + 2, walker.Position.Y, 3);
                Assert.Equal(height[3, 4], height[5, 4]);
                Assert.Equal(ContainmentType.Contains, ground.BoundingBox.Contains(new Vector3(4, height[4, 4], -4)));
                // Line of sight from (1,0,-1) to (6,0,-1) is expected to be clear, and the safe
                // position from (1,0,-4) toward (7,0,-4) is expected to be (6,0,-4).
                Assert.True(ValdaLorUtilities.CheckLineOfSight(new Vector3(1, 0, -1), new Vector3(6, 0, -1)));
                Assert.Equal(new Vector3(6, 0, -4), ValdaLorUtilities.GetSafeLineOfSightPosition(new Vector3(1, 0, -4), new Vector3(7, 0, -4)));
                // Setting Position must work with no Camera service; the finally block restores
                // Host.Camera.
                Engine.Services.RemoveService(typeof(Camera));
                try { ground.Position = Vector3.Zero; }
                finally { Engine.Services.AddService(typeof(Camera), Host.Camera); }

                // The camera is placed above and in front of the map, and the terrain draw is
                // expected to exceed 1000.
                Host.Camera.Position = new Vector3(4, 30, 20);
                Host.Camera.LookAt = new Vector3(4, 0, -4);
                Assert.True(Host.Render(() => ground.Draw()) > 1000);

                Model cube = Engine.Content.Load<Model>("Content/skyBox/skycube");
                Effect effect = Engine.Content.Load<Effect>("Content/skyBox/Skybox");
                // After a draw, the sky box's effect is on its mesh part and View matches the
                // camera. World is Scale(Size) then Translation(position), and the rasterizer
                // state is left at CullCounterClockwise.
                var sky = new SkyBox(cube, effect, Engine.Content.Load<TextureCube>("Content/skyBox/zs_skybox_v010"), new Vector3(0, -10, 0)) { Size = 100 };
                Host.Render(() => sky.Draw());
                Assert.Same(effect, cube.Meshes[0].MeshParts[0].Effect);
                Assert.Equal(Host.Camera.ViewMatrix, effect.Parameters["View"].GetValueMatrix());
                Assert.Equal(Matrix.CreateScale(100) * Matrix.CreateTranslation(0, -10, 0), effect.Parameters["World"].GetValueMatrix());
                Assert.Same(RasterizerState.CullCounterClockwise, device.RasterizerState);
                // A Terrain built from a map alone keeps that same texture as its HeightMap.
                Assert.Same(map, new Terrain(map).HeightMap);
            }
        }

        [Fact]
        public void MeshPartEffect_KeepsTheTextureWhenItsEffectIsReplaced()
        {
            using (new Scope())
            {
                Model box = Engine.Content.Load<Model>("Content/CityNew1/zs_broken_building_v002");
                ModelMeshPart part = box.Meshes[0].MeshParts[0];
                var texture = new Texture2D(Host.Game.GraphicsDevice, 1, 1);
                // Setting Texture on the wrapper is expected to reach the mesh part's own effect.
                // Replacing Effect installs the new effect on the part and carries the texture
                // over, with texturing enabled.
                var effect = (MeshPartEffect)new MeshPartEffect().CreateFromMeshPart(part);
                effect.Texture = texture;
                Assert.Same(texture, TexturedEffect.GetTextureFromEffect(part.Effect));
                var next = new BasicEffect(Host.Game.GraphicsDevice);
                effect.Effect = next;
                Assert.Same(next, part.Effect);
                Assert.Same(texture, next.Texture);
                Assert.True(next.TextureEnabled);
            }
        }

        [Fact]
        public void E09_BoxesAndSpheresCollide_AMouseRayPicksWhatIsUnderIt_AndBoundsDraw()
        {
            using (new Scope())
            {
                Model box = Engine.Content.Load<Model>("Content/CityNew1/target3");
                // One model is used with four bounding types: a at the origin, b 1.2 along X, c
                // 1.2 along X and Y, and d at X 5. The first three overlap pairwise, and d touches
                // none of them.
                var a = new GameObject(ref box, Vector3.Zero, BoundingBoxTypes.StaticSimpleBox);
                var b = new GameObject(ref box, new Vector3(1.2f, 0, 0), BoundingBoxTypes.MovingSphere);
                var c = new GameObject(ref box, new Vector3(1.2f, 1.2f, 0), BoundingBoxTypes.StaticComplexBox);
                var d = new GameObject(ref box, new Vector3(5, 0, 0), BoundingBoxTypes.MovingBox);
                Assert.True(ValdaLorUtilities.TestCollision(a, b) && ValdaLorUtilities.TestCollision(b, c) && ValdaLorUtilities.TestCollision(c, a));
                Assert.False(ValdaLorUtilities.TestCollision(a, d) || ValdaLorUtilities.TestCollision(d, b));
                // A dead object is expected not to collide.
                b.Alive = false;
                Assert.False(ValdaLorUtilities.TestCollision(a, b));
                // A point at X 3, tested as a static simple box against d at X 5, is expected to
                // report Target.
                Assert.Equal(CollisionType.Target, ValdaLorUtilities.CheckCollisionTestWithVectors(new Vector3(3, 0, 0), BoundingBoxTypes.StaticSimpleBox, d));

                var screen = new GameScreen("E09.screen");
                screen.components.Add(a);
                screen.components.Add(d);
                // Picking at (640,360), where Convert3DTo2D puts the origin, is expected to return
                // a, and at (40,40) nothing. Once front is added at Z 10 on the same ray, it is
                // returned instead.
                var picking = new Picking(Host.Game, screen);
                Assert.Same(a, picking.PickObject(new MouseState(640, 360, 0, ButtonState.Pressed, 0, 0, 0, 0), ButtonState.Pressed));
                Assert.Null(picking.PickObject(new MouseState(40, 40, 0, ButtonState.Pressed, 0, 0, 0, 0), ButtonState.Pressed));
                var front = new GameObject(ref box, new Vector3(0, 0, 10), BoundingBoxTypes.StaticSimpleBox);
                screen.components.Add(front);
                Assert.Same(front, picking.PickObject(new MouseState(640, 360, 0, ButtonState.Pressed, 0, 0, 0, 0), ButtonState.Pressed));
                Assert.Equal(new Vector2(640, 360), ValdaLorUtilities.Convert3DTo2D(Vector3.Zero));
                // The sphere of a is expected to pass the pre-draw check, and a point at Z 60 to
                // fail it.
                Assert.True(ValdaLorUtilities.CheckBeforeDrawAnyBoundingSphere(a.BoundingSphere));
                Assert.False(ValdaLorUtilities.CheckBeforeDrawAnyBoundingBox(new Vector3(0, 0, 60)));

                Assert.True(Host.Render(() => DrawBoundingBoxes.DrawBoundingBox(d.BoundingBox, Color.Red)) > 0);
                Assert.True(Host.Render(() => DrawBoundingBoxes.DrawBoundingBox(BoundingOrientedBox.CreateFromBoundingBox(d.BoundingBox), Color.Red)) > 0);
                Assert.True(Host.Render(() => DrawBoundingBoxes.DrawBoundingSphere(a.BoundingSphere)) > 0);
                // DrawBoundingSphere keeps its vertex buffer in a private static field. Reading it
                // by reflection before and after a second draw shows the same buffer is reused.
                var sphereBuffer = typeof(DrawBoundingBoxes).GetField("vertexBuffer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                object firstBuffer = sphereBuffer.GetValue(null);
                Host.Render(() => DrawBoundingBoxes.DrawBoundingSphere(a.BoundingSphere));
                Assert.Same(firstBuffer, sphereBuffer.GetValue(null));
            }
        }

        [Fact]
        public void OrientedBox_CornersComeInBoundingBoxOrder_AndItsFrustumHoldsWhatTheTurnedBoxHolds()
        {
            var aabb = new BoundingBox(new Vector3(-1, -2, -3), new Vector3(1, 2, 3));
            // Corners come out in BoundingBox.GetCorners order, so corner 0 is (-1,2,3).
            BoundingOrientedBox box = BoundingOrientedBox.CreateFromBoundingBox(aabb);
            Assert.Equal(aabb.GetCorners(), box.GetCorners());
            box.Center = new Vector3(10, 0, 0);
            // A quarter turn about Up maps (x,y,z) to (z,y,-x), so corner 0 goes to (3,2,1), and
            // adding the centre (10,0,0) gives (13,2,1).
            box.Orientation = Quaternion.CreateFromAxisAngle(Vector3.Up, MathHelper.PiOver2);
            Near(new Vector3(13, 2, 1), box.GetCorners()[0]);
            // After the turn the box spans X 7 to 13 and Z -1 to 1. X 12.5 is inside, Z 2.5 is
            // outside, and a sphere at Z 1 with radius 0.5 crosses the face.
            BoundingFrustum frustum = box.ConvertToFrustum();
            Assert.Equal(ContainmentType.Contains, frustum.Contains(new Vector3(12.5f, 0, 0)));
            Assert.Equal(ContainmentType.Disjoint, frustum.Contains(new Vector3(10, 0, 2.5f)));
            Assert.Equal(ContainmentType.Intersects, frustum.Contains(new BoundingSphere(new Vector3(10, 0, 1), 0.5f)));
            // The axis-aligned box around the turned box swaps the X and Z extents.
            BoundingBox turned = ValdaLorUtilities.TransformBoundingBox(aabb, Matrix.CreateRotationY(MathHelper.PiOver2));
            Near(new Vector3(-3, -2, -1), turned.Min);
            Near(new Vector3(3, 2, 1), turned.Max);
        }

        [Fact]
        public void E12_ParticlesFromContentLiveTheirDuration_TheEmitterSpreadsThemAtItsRate_AndTheyDraw()
        {
            using (new Scope())
            {
                var flash = new ParticleSystem(Host.Game, Engine.Content, "Content/Particles/SniperFlashSettings");
                // The emitter runs at 100 particles per second, so 0.045 s gives 4.5 and 4 are
                // added. The next Update, through the other overload, brings the count to 5.
                var emitter = new ParticleEmitter(flash, 100, Vector3.Zero);
                emitter.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.045)), new Vector3(1, 0, 0));
                Assert.Equal(4, flash.ParticleCount);
                emitter.Update(new Vector3(0, 1, 0), Vector3.Zero);
                Assert.Equal(5, flash.ParticleCount);

                // The camera sits at Z 5 looking at the origin, so the particles are in view for
                // the draw.
                flash.SetCamera(Matrix.CreateLookAt(new Vector3(0, 0, 5), Vector3.Zero, Vector3.Up), Host.Camera.ProjectionMatrix);
                Assert.True(Host.Render(() => flash.Draw()) > 100);
                // Particles survive 0.06 s but not 0.11 s in all, so the duration from their
                // settings lies between the two.
                flash.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.06)));
                Assert.Equal(5, flash.ParticleCount);
                flash.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.05)));
                Assert.Equal(0, flash.ParticleCount);

                // Sixty adds leave 50, the most the system holds, and disposing the emitter clears
                // the system.
                for (int i = 0; i < 60; i++) flash.AddParticle(Vector3.Zero, Vector3.Zero);
                Assert.Equal(50, flash.ParticleCount);
                emitter.Dispose();
                Assert.Equal(0, flash.ParticleCount);
            }
        }
    }
}
