/*
 * Loads everything the game needs before play and places it in shared holders such as GameScene,
 * Player and the building objects. It first calls LoadEngine, LoadLevelManager and LoadMenu in
 * that order. It then sets up audio, the glitch post processor, lighting and the static city
 * meshes, and creates pools of objects that start hidden: bullet marks, roof targets, zombies and
 * bats. Most 3D objects follow one pattern: a GameObject body, a World matrix built from its
 * rotation, scale and position, then LoadEffect to submit a scene object. The rest is placed data:
 * floor heights, walking paths, window, wall and boundary boxes for each building, shop entries
 * and prestige options.
 */
using System;
using System.Collections.Generic;

using ValdaLor;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using SynapseGaming.LightingSystem;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

using SgMotion;

using DPSF;
using DPSF.ParticleSystems;
namespace CityCondemend
{
    public partial class Game1 : Game
    {
        /// <summary>
        /// XNA calls this once before the first Update. Loading happens here in one pass, and the
        /// order matters wherever one step reads what an earlier step created.
        /// </summary>
        protected override void LoadContent()
        {
            #region Map and Scene
            // LoadEngine comes first: it sets up Engine and creates camera, which is handed to
            // GameScene on the next line.
            LoadEngine();
            GameScene.camera = camera;

            // LoadLevelManager creates levelManager and the menu textures that LoadMenu reads, so
            // these two calls stay in this order.
            LoadLevelManager();
            LoadMenu();

            // GameScene.font is set to the menu font loaded in LoadEngine. Player.SetUp runs
            // before any weapon is added to Player.lstWeapons below.
            GameScene.font = menuFont;
            Player.SetUp();

            // One Sound object is built from the "SniperGame_Audio" name. It gets a looping
            // background track and overlapping playback, is assigned to Engine.GameSound, and has
            // 3D sound switched on after that assignment.
            gameAudio = new ValdaLor.Sound("SniperGame_Audio");
            gameAudio.Name = "SniperGame_Audio";
            gameAudio.BackGroundSound = "BackgroundMusic/Devastation and Revenge";
            gameAudio.PlayBackgroundInLoop = true;
            gameAudio.PlaySimultaniously = true;
            gameAudio.IsDisposable = false;
            Engine.GameSound = gameAudio;
            gameAudio.Apply3DSound = true;

            // The glitch post processor loads its content through this game's Content manager and
            // is added to the scene interface's post-process chain.
            glitch = new GlitchPostProcessor(this.graphics);
            glitch.LoadContent(this.Content);
            this.sceneInterface.PostProcessManager.AddPostProcessor(glitch);

            // The "light_rig" scene is submitted through the ISubmit<IScene> interfaces of both
            // the light manager and the object manager, so its lights and its objects both enter
            // the scene.
            scene = Content.Load<Scene>("light_rig");
            (sceneInterface.LightManager as ISubmit<IScene>).Submit(scene);
            (sceneInterface.ObjectManager as ISubmit<IScene>).Submit(scene);
            environment = Content.Load<SceneEnvironment>("scene_environment");

            // Both coordinates are taken from the viewport width with integer division, by 3 and
            // by 4. A 1280-wide viewport gives (426, 320).
            loadingTextPos = new Vector2(Engine.GraphicsDevice.Viewport.Width / 3, Engine.GraphicsDevice.Viewport.Width / 4);
            loadingTex = Engine.Content.Load<Texture2D>("Content/loading8");


            // A full-viewport rectangle, sized from the viewport at load time.
            rectangle = new Rectangle(0, 0, Engine.GraphicsDevice.Viewport.Width, Engine.GraphicsDevice.Viewport.Height);

            // Controller button images, HUD icons, prestige artwork and menu button textures are
            // loaded into fields here. Nothing in this method draws them.
            buttonTexture_A = Engine.Content.Load<Texture2D>("Content/Buttons/A");
            buttonTexture_B = Engine.Content.Load<Texture2D>("Content/Buttons/B");
            buttonTexture_X = Engine.Content.Load<Texture2D>("Content/Buttons/X");
            buttonTexture_Y = Engine.Content.Load<Texture2D>("Content/Buttons/Y");
            buttonTexture_LT_Trigger = Engine.Content.Load<Texture2D>("Content/Buttons/xboxControllerLeftTrigger");
            buttonTexture_LT_Thumbstick = Engine.Content.Load<Texture2D>("Content/Buttons/xboxControllerLeftThumbstick");
            buttonTexture_DPad = Engine.Content.Load<Texture2D>("Content/Buttons/xboxControllerDPad");

            zombieHUDTex = Engine.Content.Load<Texture2D>("Content/Textures/zombieIcon");
            timerHUDTex = Engine.Content.Load<Texture2D>("Content/Textures/timer-icon");
            achivementTexture = Engine.Content.Load<Texture2D>("Content/Textures/gun_shield5");

            prestigeTex = Engine.Content.Load<Texture2D>("Content/Textures/prestigepointsScreen");
            batHudTexture = Engine.Content.Load<Texture2D>("Content/Textures/bat");

            continueButtonTex = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_continue_v001");
            shopButtonTex = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_shop_v001");
            prestigeButtonTex = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_prestigemode_v001");
            lockTex = Engine.Content.Load<Texture2D>("Content/Textures/lock_icon");

            prestige_bat = Engine.Content.Load<Texture2D>("Content/PrestigeItems/zs_bat_v002");
            prestige_breath = Engine.Content.Load<Texture2D>("Content/PrestigeItems/zs_breathing_v002");
            prestige_headshot = Engine.Content.Load<Texture2D>("Content/PrestigeItems/zs_zombie_headshot_v002");
            prestige_background = Engine.Content.Load<Texture2D>("Content/PrestigeItems/zs_prestage_bg_v002");
            prestige_Star = Engine.Content.Load<Texture2D>("Content/PrestigeItems/zs_star_v002");

            blink_BatTex = Engine.Content.Load<Texture2D>("Content/PrestigeItems/zs_bat_v003");
            blink_FemaleTex = Engine.Content.Load<Texture2D>("Content/Textures/ladyIcon");

            // Subscribes Game1_VibrationChanged, which sends leftVibration and rightVibration to
            // the gamepad whenever VibrationChanged is raised.
            VibrationChanged += new EventHandler(Game1_VibrationChanged);

            // The logo video is loaded with its own VideoPlayer. Playback is not started in this
            // method.
            videoPlayer = new VideoPlayer();
            myLogoVideo = Engine.Content.Load<Video>("Content/LogoVideo/logo_v001");
            Engine.GameSound = gameAudio;
            gameTimer = new CheckTime();
            // TotalTime takes GameScene.TotalMinutes as minutes, with zero hours and zero seconds,
            // so a value of 5 gives 00:05:00. It is a snapshot taken at this point in loading.
            TotalTime = new TimeSpan(0, GameScene.TotalMinutes, 0);
            // The city model is loaded once, and its meshes are submitted one by one as static
            // scene objects at unit scale.
            Microsoft.Xna.Framework.Graphics.Model mModel = Engine.Content.Load<Microsoft.Xna.Framework.Graphics.Model>("Content/CityNew1/zs_snippercity_v021");
            Matrix scale = Matrix.CreateScale(1.0f);

            for (int index = 0; index < mModel.Meshes.Count; ++index)
            {
                ModelMesh mesh = mModel.Meshes[index];
                // ParentBone is tested for null first, so .Name is never read on a null bone, and
                // meshes with no parent bone are submitted. Meshes whose parent bone has one of
                // the four listed names are left out of the static submission.
                if (mesh.ParentBone==null || (mesh.ParentBone.Name != "part2_building" && mesh.ParentBone.Name != "building9" && mesh.ParentBone.Name != "building_11" && mesh.ParentBone.Name != "part4_building"))
                {
                    sceneInterface.ObjectManager.SubmitStaticSceneObject(mesh, scale, ObjectVisibility.Rendered);
                }
            }
            #endregion
            #region Targets
            // Loads target1 to target4 (the file name uses i + 1) as separate dynamic scene
            // objects and stores each in lstTargetBuildings. tempObject is a reused field, so the
            // list entries are what keep hold of each object.
            for (int i = 0; i < 4; i++)
            {
                Microsoft.Xna.Framework.Graphics.Model body = Engine.Content.Load<Microsoft.Xna.Framework.Graphics.Model>("Content/CityNew1/target" + (i + 1));
                tempObject = new SunburnObject();
                tempObject.body = new ValdaLor.GameObject(ref body, Vector3.Zero, BoundingBoxTypes.StaticSimpleBox);
                tempObject.body.SetBoundaryPoints(minPos, maxPos);
                tempObject.body.IsDisposable = false;

                // This World has no rotation term, only the body's scale followed by a translation
                // to its position.
                tempObject.World = Matrix.CreateScale(tempObject.body.Scale) * Matrix.CreateTranslation(tempObject.body.Position);
                LoadEffect(tempObject.body.Model, ref tempObject.World, ref tempObject.sceneObject);

                tempObject.sceneObject.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.Rendered;

                lstTargetBuildings.Add(tempObject);
            }
            #endregion

            // Weapon 0 (OldSniper) is built first. It becomes Player.sniperGun and is the one
            // weapon this method adds to lstAvailableWeapons; the two guns built after it go into
            // lstWeapons alone.
            Weapon weapon = new Weapon();

            Microsoft.Xna.Framework.Graphics.Model gun = Engine.Content.Load<Microsoft.Xna.Framework.Graphics.Model>("Content/Scene/SniperGun/zs_snippergun1_v001");


            // Player.position serves as the spawn point for each gun body and is overwritten
            // before each of the next two guns. After this method it holds (0, 50, 0) from the
            // last of these assignments.
            Player.position.X = -1.5f;
            Player.position.Z = -0.38f;
            Player.position.Y = 70.2f;

            // The body takes the spawn position and a moving box type. Like the other bodies here,
            // it gets the shared minPos and maxPos boundary points and IsDisposable false.
            weapon.body = new ValdaLor.GameObject(ref gun, Player.position, ValdaLor.BoundingBoxTypes.MovingBox);
            weapon.body.SetBoundaryPoints(minPos, maxPos);
            weapon.body.ComponentType = ValdaLor.ComponentType.Type3D;
            weapon.body.IsDisposable = false;
            weapon.inverseWorld = true;
            // World is composed as Y rotation (axis-angle about the up vector), then X, then Z,
            // then scale, then translation. With XNA's row-vector matrices, this rotates and
            // scales about the model origin before moving the model to body.Position. The aim
            // point, hand, roof targets and ladders use the same product, so a change in order
            // here should be mirrored there.
            weapon.World = Matrix.CreateFromAxisAngle(new Vector3(0, 1, 0), weapon.body.EulerRotation.Y) * Matrix.CreateRotationX(weapon.body.EulerRotation.X) * Matrix.CreateRotationZ(weapon.body.EulerRotation.Z) * Matrix.CreateScale(weapon.body.Scale) * Matrix.CreateTranslation(weapon.body.Position);
            // LoadEffect reads World and fills weapon.sceneObject with the new scene object, so
            // World has to be complete before this call.
            LoadEffect(weapon.body.Model, ref weapon.World, ref weapon.sceneObject);
            // Each gun gets its own Bullet, holding a default Ray.
            weapon.bullet = new Bullet();
            weapon.bullet.ray = new Ray();


            weapon.Name = "OldSniper";
            weapon.SoundName = "fire1";


            // The chained assignment gives gunCamLookOffset and camLookOffset the same value. The
            // three guns use identical camera and look offsets.
            weapon.gunCamLookOffset = weapon.camLookOffset = new Vector3(0, 0.5f, -0.5f);
            weapon.gunCamOffset = weapon.camOffset = new Vector3(-1.2f, 0.3f, -0.5f);
            // Weapon 0's stats against the other two guns: fireInterval 0.5 against 0.15 and 0.12,
            // reloadTime 2.5 against 1.5 and 1.0, reloadSpeed 0.04 against 0.06 and 0.08, recoil
            // 0.0025 against 0.0015 and 0.0005. HighestZoomRange falls from 4 to 2.5 to 0.5, while
            // LowestZoomRange is 30 for all three.
            weapon.fireInterval = 0.5f;
            weapon.FlashHeight = 0f;
            weapon.zoomYUp = 0f;
            weapon.HighestZoomRange = 4f;
            weapon.LowestZoomRange = 30f;

            weapon.reloadTime = 2.5f;
            weapon.reloadSpeed = 0.04f;

            weapon.recoil = 0.0025f;

            // Each gun gets its own ParticleSystem from the same settings file. Adding it to
            // Components puts it in the game's component collection, so the Game runs it along
            // with its other components.
            weapon.flashParticles = new ParticleSystem(this, ValdaLor.Engine.Content, "Content/Particles/SniperFlashSettings");
            Components.Add(weapon.flashParticles);

            // The bounding size is set before the oriented box is created from body.BoundingBox,
            // so boundingBox is built from this size.
            weapon.body.BoundingBoxSize = CustomVector3(4.0f, 1.0f, 2.0f);
            weapon.boundingBox = ValdaLor.BoundingOrientedBox.CreateFromBoundingBox(weapon.body.BoundingBox);

            Player.lstWeapons.Add(weapon);
            Player.lstAvailableWeapons.Add(Player.lstWeapons[0]);
            // Player.sniperGun is taken from lstWeapons[0], the weapon just added, and the
            // aim-cross point is created on it.
            Player.sniperGun = Player.lstWeapons[0];
            Player.sniperGun.point = new SunburnObject();
            Microsoft.Xna.Framework.Graphics.Model aim = Engine.Content.Load<Microsoft.Xna.Framework.Graphics.Model>("Content/Scene/SniperGun/aims/zs_aim_cross_v001");

            // The aim cross gets the usual moving-body setup. The other two guns are given
            // lstWeapons[0].point further down, so all three share this point.
            Player.sniperGun.point.body = new ValdaLor.GameObject(ref aim, Vector3.Zero, BoundingBoxTypes.MovingBox);
            Player.sniperGun.point.body.SetBoundaryPoints(minPos, maxPos);
            Player.sniperGun.point.body.ComponentType = ValdaLor.ComponentType.Type3D;
            Player.sniperGun.point.body.IsDisposable = false;
            // The aim cross is scaled by 5 in each axis before its World is built, so the
            // submitted scene object carries that scale.
            Player.sniperGun.point.body.Scale = new Vector3(5.0f);
            Player.sniperGun.point.inverseWorld = true;
            Player.sniperGun.point.World = Matrix.CreateFromAxisAngle(new Vector3(0, 1, 0), Player.sniperGun.point.body.EulerRotation.Y) * Matrix.CreateRotationX(Player.sniperGun.point.body.EulerRotation.X) * Matrix.CreateRotationZ(Player.sniperGun.point.body.EulerRotation.Z) * Matrix.CreateScale(Player.sniperGun.point.body.Scale) * Matrix.CreateTranslation(Player.sniperGun.point.body.Position);

            LoadEffect(Player.sniperGun.point.body.Model, ref Player.sniperGun.point.World, ref Player.sniperGun.point.sceneObject);


            // The scope overlay texture for weapon 0. Each gun has its own scope texture.
            Player.sniperGun.ScopeTexture = Engine.Content.Load<Texture2D>("Content/Scene/SniperGun/ZoomTexture/zs_gun1_scope_v001");



            // Weapon 1 (NewSniper) repeats the gun setup with a second model and a spawn at (0,
            // 50, 0). It is automatic, holds 10 rounds per box and starts hidden.
            Weapon weapon1 = new Weapon();

            Microsoft.Xna.Framework.Graphics.Model gun1 = Engine.Content.Load<Microsoft.Xna.Framework.Graphics.Model>("Content/Scene/SniperGun/zs_snippergun2_v001");


            Player.position.X = 0;
            Player.position.Z = 0;
            Player.position.Y = 50;

            weapon1.body = new ValdaLor.GameObject(ref gun1, Player.position, ValdaLor.BoundingBoxTypes.MovingBox);
            weapon1.body.SetBoundaryPoints(minPos, maxPos);
            weapon1.body.ComponentType = ValdaLor.ComponentType.Type3D;
            weapon1.body.IsDisposable = false;
            weapon1.inverseWorld = true;
            weapon1.World = Matrix.CreateFromAxisAngle(new Vector3(0, 1, 0), weapon1.body.EulerRotation.Y) * Matrix.CreateRotationX(weapon1.body.EulerRotation.X) * Matrix.CreateRotationZ(weapon1.body.EulerRotation.Z) * Matrix.CreateScale(weapon1.body.Scale) * Matrix.CreateTranslation(weapon1.body.Position);
            LoadEffect(weapon1.body.Model, ref weapon1.World, ref weapon1.sceneObject);
            weapon1.bullet = new Bullet();
            weapon1.bullet.ray = new Ray();

            weapon1.ScopeTexture = Engine.Content.Load<Texture2D>("Content/Scene/SniperGun/ZoomTexture/zs_gun2_scope_v001");

     
            weapon1.Name = "NewSniper";
            weapon1.SoundName = "fire2";
            weapon1.zoomYUp = 0f;
            weapon1.HighestZoomRange = 2.5f;
            weapon1.LowestZoomRange = 30f;
            weapon1.reloadTime = 1.5f;
            weapon1.reloadSpeed = 0.06f;
            weapon1.recoil = 0.0015f;
            weapon1.isAutomatic = true;
            weapon1.gunCamLookOffset = weapon1.camLookOffset = new Vector3(0, 0.5f, -0.5f);
            weapon1.gunCamOffset = weapon1.camOffset = new Vector3(-1.2f, 0.3f, -0.5f);

            weapon1.flashParticles = new ParticleSystem(this, ValdaLor.Engine.Content, "Content/Particles/SniperFlashSettings");
            Components.Add(weapon1.flashParticles);

            weapon1.fireInterval = 0.15f;
            // Hidden from rendering at start. Weapon 0's visibility is not changed in this method.
            weapon1.sceneObject.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.None;
            weapon1.noOfRoundsPerBox = 10;
            // Reuses weapon 0's aim point rather than creating another one.
            weapon1.point = Player.lstWeapons[0].point;
            Player.lstWeapons.Add(weapon1);

            // Weapon 2 (NewGoodSniper) is automatic, holds 20 rounds per box and starts hidden. It
            // also sets a hand offset of 0.07 upward and a FlashDistance of 3, which this method
            // does not set on the other two guns.
            Weapon weapon2 = new Weapon();

            Microsoft.Xna.Framework.Graphics.Model gun2 = Engine.Content.Load<Microsoft.Xna.Framework.Graphics.Model>("Content/Scene/SniperGun/zs_snippergun3_v003");


            Player.position.X = 0;
            Player.position.Z = 0;
            Player.position.Y = 50;

            weapon2.body = new ValdaLor.GameObject(ref gun2, Player.position, ValdaLor.BoundingBoxTypes.MovingBox);
            weapon2.body.SetBoundaryPoints(minPos, maxPos);
            weapon2.body.ComponentType = ValdaLor.ComponentType.Type3D;
            weapon2.body.IsDisposable = false;
            weapon2.inverseWorld = true;
            weapon2.World = Matrix.CreateFromAxisAngle(new Vector3(0, 1, 0), weapon2.body.EulerRotation.Y) * Matrix.CreateRotationX(weapon2.body.EulerRotation.X) * Matrix.CreateRotationZ(weapon2.body.EulerRotation.Z) * Matrix.CreateScale(weapon2.body.Scale) * Matrix.CreateTranslation(weapon2.body.Position);
            LoadEffect(weapon2.body.Model, ref weapon2.World, ref weapon2.sceneObject);
            weapon2.bullet = new Bullet();
            weapon2.bullet.ray = new Ray();


            weapon2.ScopeTexture = Engine.Content.Load<Texture2D>("Content/Scene/SniperGun/ZoomTexture/zs_gun3_scope_v001");


            weapon2.Name = "NewGoodSniper";
            weapon2.SoundName = "fire3";
            weapon2.flashParticles = new ParticleSystem(this, ValdaLor.Engine.Content, "Content/Particles/SniperFlashSettings"); 
            Components.Add(weapon2.flashParticles);

            weapon2.fireInterval = 0.12f;
            
            weapon2.HighestZoomRange = 0.5f;
            weapon2.LowestZoomRange = 30f;

            weapon2.reloadTime = 1.0f;
            weapon2.reloadSpeed = 0.08f;
            weapon2.isAutomatic = true;
            weapon2.recoil = 0.0005f;
            weapon2.gunCamLookOffset = weapon2.camLookOffset = new Vector3(0, 0.5f, -0.5f);
            weapon2.gunCamOffset = weapon2.camOffset = new Vector3(-1.2f, 0.3f, -0.5f);
            
            weapon2.sceneObject.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.None;
            weapon2.noOfRoundsPerBox = 20;
            weapon2.point = Player.lstWeapons[0].point;

            weapon2.handOffset = new Vector3(0, 0.07f, 0);
            weapon2.FlashDistance = 3;
            Player.lstWeapons.Add(weapon2);

            
            // The hand's World is built while its body is still at Vector3.Zero, and the position
            // is copied from the sniper gun only after LoadEffect. The submitted scene object
            // therefore does not pick up the gun's position at this step.
            Player.Hand = new SunburnObject();
            Microsoft.Xna.Framework.Graphics.Model HandBody = Engine.Content.Load<Microsoft.Xna.Framework.Graphics.Model>("Content/Scene/HandModel/zs_hand_model_v005");

            Player.Hand.body = new ValdaLor.GameObject(ref HandBody, Vector3.Zero, ValdaLor.BoundingBoxTypes.MovingBox);
            Player.Hand.body.SetBoundaryPoints(minPos, maxPos);
            Player.Hand.body.ComponentType = ValdaLor.ComponentType.Type3D;
            Player.Hand.body.IsDisposable = false;
            Player.Hand.inverseWorld = true;
            Player.Hand.World = Matrix.CreateFromAxisAngle(new Vector3(0, 1, 0), Player.Hand.body.EulerRotation.Y) * Matrix.CreateRotationX(Player.Hand.body.EulerRotation.X) * Matrix.CreateRotationZ(Player.Hand.body.EulerRotation.Z) * Matrix.CreateScale(Player.Hand.body.Scale) * Matrix.CreateTranslation(Player.Hand.body.Position);
            LoadEffect(Player.Hand.body.Model, ref Player.Hand.World, ref Player.Hand.sceneObject);
            Player.Hand.body.Position = Player.sniperGun.body.Position;


            #region Bullet shot
            // Builds a pool of 50 hidden bullet-mark objects in GameScene.bulletMarks. For each
            // entry, GetRandomInt(-5, 5) chooses the model: a result above zero picks the first
            // model at scale 0.5, and any other result picks the second at scale 0.2.
            Microsoft.Xna.Framework.Graphics.Model bulletShot = Engine.Content.Load<Microsoft.Xna.Framework.Graphics.Model>("Content/Scene/bullet_shot/bullet_shot_model");
            Microsoft.Xna.Framework.Graphics.Model bulletShot2 = Engine.Content.Load<Microsoft.Xna.Framework.Graphics.Model>("Content/Scene/bullet_shot/bullet_shot_model2");
            SunburnObject shotBody;
            for (int i = 0; i < 50; i++)
            {
                shotBody = new SunburnObject();

                if(ValdaLor.RandomVarClass.GetRandomInt(-5,5) > 0)
                {
                    shotBody.body = new ValdaLor.GameObject(ref bulletShot, Vector3.Zero, ValdaLor.BoundingBoxTypes.MovingBox);
                    shotBody.body.Scale = new Vector3(0.5f);
                }
                else
                {
                    shotBody.body = new ValdaLor.GameObject(ref bulletShot2, Vector3.Zero, ValdaLor.BoundingBoxTypes.MovingBox);
                    shotBody.body.Scale = new Vector3(0.2f);
                }
                shotBody.body.SetBoundaryPoints(minPos, maxPos);
                shotBody.body.ComponentType = ValdaLor.ComponentType.Type3D;
                shotBody.body.IsDisposable = false;
                // CreateRotationY gives the same matrix as the axis-angle form about (0, 1, 0)
                // used for the other objects.
                shotBody.World = Matrix.CreateRotationY(shotBody.body.EulerRotation.Y) * Matrix.CreateRotationX(shotBody.body.EulerRotation.X) * Matrix.CreateRotationZ(shotBody.body.EulerRotation.Z) * Matrix.CreateScale(shotBody.body.Scale) * Matrix.CreateTranslation(shotBody.body.Position);
                LoadEffect(shotBody.body.Model, ref shotBody.World, ref shotBody.sceneObject);

                // Every mark starts invisible once submitted, so the pool can be built without
                // showing anything.
                shotBody.sceneObject.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.None;

                GameScene.bulletMarks.Add(shotBody);
            }


            #endregion


            // GameScene.backDrop receives a new SunburnObject. The female zombie model loaded next
            // is the body of the roof targets, and the power model is the body of their health
            // boxes.
            GameScene.backDrop = new SunburnObject();
            Microsoft.Xna.Framework.Graphics.Model backDropBody = Engine.Content.Load<Microsoft.Xna.Framework.Graphics.Model>("Content/Scene/TargetModel/femalezombie2");
            Microsoft.Xna.Framework.Graphics.Model HealthtargetBody = Engine.Content.Load<Microsoft.Xna.Framework.Graphics.Model>("Content/Scene/Health/power2");

            #region roof  targets

            // Six roof targets, indices 0 to 5, each pairing a hidden zombie body with a hidden
            // health box. The building sections below pick them by index: [1] the small building,
            // [3] the large building, [4] round building 1 and [5] round building 2. [0] and [2]
            // only receive positions near the end of the method.
            for (int i = 0; i < 6; i++)
            {
                RoofTarget roofTarget = new RoofTarget();
                roofTarget.targetBody = new SunburnObject();
                roofTarget.targetBody.body = new ValdaLor.GameObject(ref backDropBody, Vector3.Zero, ValdaLor.BoundingBoxTypes.MovingBox);
                roofTarget.targetBody.body.SetBoundaryPoints(minPos, maxPos);
                roofTarget.targetBody.body.ComponentType = ValdaLor.ComponentType.Type3D;
                roofTarget.targetBody.body.IsDisposable = false;
                // Scale 1.2 and a Y rotation of 1.57 radians (about 90 degrees) are set before
                // World is built, so both enter the submitted matrix.
                roofTarget.targetBody.body.Scale = new Vector3(1.2f);
                roofTarget.targetBody.body.EulerRotation = new Vector3(0, 1.57f, 0);
                roofTarget.targetBody.inverseWorld = true;
                roofTarget.targetBody.World = Matrix.CreateFromAxisAngle(new Vector3(0, 1, 0), roofTarget.targetBody.body.EulerRotation.Y) * Matrix.CreateRotationX(roofTarget.targetBody.body.EulerRotation.X) * Matrix.CreateRotationZ(roofTarget.targetBody.body.EulerRotation.Z) * Matrix.CreateScale(roofTarget.targetBody.body.Scale) * Matrix.CreateTranslation(roofTarget.targetBody.body.Position);
                LoadEffect(roofTarget.targetBody.body.Model, ref roofTarget.targetBody.World, ref roofTarget.targetBody.sceneObject);
                roofTarget.targetBody.sceneObject.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.None;
                // Every roof target starts at health 100.
                roofTarget.health = 100;

                roofTarget.HealthBox = new SunburnObject();
                roofTarget.HealthBox.body = new ValdaLor.GameObject(ref HealthtargetBody, Vector3.Zero, ValdaLor.BoundingBoxTypes.MovingBox);
                roofTarget.HealthBox.body.SetBoundaryPoints(minPos, maxPos);
                roofTarget.HealthBox.body.ComponentType = ValdaLor.ComponentType.Type3D;
                roofTarget.HealthBox.body.IsDisposable = false;
                roofTarget.HealthBox.inverseWorld = true;
                // A fixed 3 x 3 x 3 bounding size for the health box, set before its World is
                // built.
                roofTarget.HealthBox.body.BoundingBoxSize = new Vector3(3,3,3);
                roofTarget.HealthBox.World = Matrix.CreateFromAxisAngle(new Vector3(0, 1, 0), roofTarget.HealthBox.body.EulerRotation.Y) * Matrix.CreateRotationX(roofTarget.HealthBox.body.EulerRotation.X) * Matrix.CreateRotationZ(roofTarget.HealthBox.body.EulerRotation.Z) * Matrix.CreateScale(roofTarget.HealthBox.body.Scale) * Matrix.CreateTranslation(roofTarget.HealthBox.body.Position);
                LoadEffect(roofTarget.HealthBox.body.Model, ref roofTarget.HealthBox.World, ref roofTarget.HealthBox.sceneObject);
                roofTarget.HealthBox.sceneObject.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.None;
                // Positions assigned to these targets later in this method change body.Position
                // only, not the World already given to their scene objects.
                GameScene.roofTargets.Add(roofTarget);

            }

            #endregion
            #region Fractured Irregulars
            
            // The broken building is submitted as a dynamic scene object through the shared
            // tempObject field and is not added to any list. tempObject still refers to it after
            // this block.
            Microsoft.Xna.Framework.Graphics.Model fract = Engine.Content.Load<Microsoft.Xna.Framework.Graphics.Model>("Content/CityNew1/zs_broken_building_v002");
            tempObject = new SunburnObject();
            tempObject.body = new ValdaLor.GameObject(ref fract, Vector3.Zero, ValdaLor.BoundingBoxTypes.StaticSimpleBox);
            tempObject.body.SetBoundaryPoints(minPos, maxPos);
            tempObject.body.IsDisposable = false;
            tempObject.World = Matrix.CreateScale(tempObject.body.Scale) * Matrix.CreateTranslation(tempObject.body.Position);
            LoadEffect(tempObject.body.Model, ref tempObject.World, ref tempObject.sceneObject);

            #endregion

            #region Zombies
            // One skinned model with its animations is shared by the 15 regular zombies, and each
            // wraps it in its own AnimationGO. The blood model is likewise shared by the splatter
            // objects of both zombie kinds.
            SgMotion.SkinnedModel anim = Engine.Content.Load<SgMotion.SkinnedModel>("Content/Zombies/Zombie_animations-1");

            Microsoft.Xna.Framework.Graphics.Model blood = Engine.Content.Load<Microsoft.Xna.Framework.Graphics.Model>("Content/Zombies/blood_splaters/blood_model");

            for (int i = 0; i < 15; i++)
            {
                Zombie zombie = new Zombie();
                zombie.Body = new AnimationGO(anim);


                // The animated scene object is submitted before the animation, scale and position
                // are set. Those settings are then made on the same object after submission.
                sceneInterface.ObjectManager.Submit(zombie.Body.AnimationSceneObject);

                // Starts the "Idle" clip from time zero.
                zombie.Body.PlayAnimation("Idle", TimeSpan.FromSeconds(0));


                // Slightly taller than wide: 0.75 in X and Z, 0.85 in Y.
                zombie.Body.scale = CustomVector3(0.75f, 0.85f, 0.75f);


                // Random start on the ground: X from about -50 to 400, Z from about -200 to 200, Y
                // fixed at 1.5. Whether the ends are included depends on GetRandomInt.
                zombie.Body.position = CustomVector3(ValdaLor.RandomVarClass.GetRandomInt(-50, 400), 1.5f, ValdaLor.RandomVarClass.GetRandomInt(-200, 200));
                // -1.57 radians turns the zombie about -90 degrees around Y. The fast zombies and
                // the bats use the same turn.
                zombie.Body.Rotation = CustomVector3(0, -1.57f, 0);
                zombie.Body.BoundingBoxSize = CustomVector3(1.5f, 11, 1.5f);

                if (i < 20)
                {
                    // Speed is a random integer from GetRandomInt(50, 75) times 0.001. A draw of
                    // 62 gives a speed of 0.062, and the animation then plays at 1.062, so a
                    // faster walker also animates faster.
                    zombie.speed = ValdaLor.RandomVarClass.GetRandomInt(50, 75) * 0.001f;
                    zombie.Body.AnimationController.Speed = 1.0f + zombie.speed;
                }
                else
                {
                    zombie.speed = ValdaLor.RandomVarClass.GetRandomFloat() / 2 * 0.1f;
                    zombie.Body.AnimationController.Speed = 2.0f + zombie.speed;
                }
                // Regular zombies start invisible.
                zombie.Body.AnimationSceneObject.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.None;

                // Each zombie gets its own blood-splatter object, submitted at the origin through
                // LoadEffect and hidden.
                zombie.bloodSpot = new SunburnObject();
                zombie.bloodSpot.body = new ValdaLor.GameObject(ref blood, Vector3.Zero, ValdaLor.BoundingBoxTypes.MovingBox);
                zombie.bloodSpot.body.SetBoundaryPoints(minPos, maxPos);
                zombie.bloodSpot.body.IsDisposable = false;
                zombie.bloodSpot.World = Matrix.CreateScale(zombie.bloodSpot.body.Scale) * Matrix.CreateTranslation(zombie.bloodSpot.body.Position);
                LoadEffect(zombie.bloodSpot.body.Model, ref zombie.bloodSpot.World, ref zombie.bloodSpot.sceneObject);
                zombie.bloodSpot.sceneObject.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.None;


                // Regular zombies go into GameScene.zombies. The fast ones built below go into a
                // separate list.
                GameScene.zombies.Add(zombie);
            }

            GameScene.zombieSpot = Engine.Content.Load<Texture2D>("Content/Zombies/sniper_aim");



            // Five fast zombies use a second animation model at scale 2 and are stored in
            // GameScene.fastZombies. Their speed is GetRandomFloat() / 2 * 0.4, so a random value
            // of 0.5 gives 0.1. Their animation speed is not set in this loop.
            SgMotion.SkinnedModel fastAnim = Engine.Content.Load<SgMotion.SkinnedModel>("Content/Zombies/FastZombie/zombie_animation_v005");

            for (int i = 0; i < 5; i++)
            {
                Zombie zombie = new Zombie();
                zombie.Body = new AnimationGO(fastAnim);
                sceneInterface.ObjectManager.Submit(zombie.Body.AnimationSceneObject);
                zombie.Body.PlayAnimation("Idle", TimeSpan.FromSeconds(0));

                zombie.Body.scale = CustomVector3(2f, 2f, 2f);
                zombie.Body.position = CustomVector3(ValdaLor.RandomVarClass.GetRandomInt(-50, 400), 1.5f, ValdaLor.RandomVarClass.GetRandomInt(-200, 200));
                zombie.Body.Rotation = CustomVector3(0, -1.57f, 0);
                zombie.Body.BoundingBoxSize = CustomVector3(1.5f, 11, 1.5f);
                zombie.speed = ValdaLor.RandomVarClass.GetRandomFloat() / 2 * 0.4f;
                zombie.Body.AnimationSceneObject.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.None;
                
                // Fields set on fast zombies and not on regular ones: isFastMovingZombie true,
                // target Target.None, a body radius of 0.55 and a position offset of 1.1.
                zombie.isFastMovingZombie = true;
                zombie.target = Target.None;
                zombie.Body.radius = 0.55f;
                zombie.Body.posOffset = 1.1f;
                zombie.bloodSpot = new SunburnObject();
                zombie.bloodSpot.body = new ValdaLor.GameObject(ref blood, Vector3.Zero, ValdaLor.BoundingBoxTypes.MovingBox);
                zombie.bloodSpot.body.SetBoundaryPoints(minPos, maxPos);
                zombie.bloodSpot.body.IsDisposable = false;
                zombie.bloodSpot.World = Matrix.CreateScale(zombie.bloodSpot.body.Scale) * Matrix.CreateTranslation(zombie.bloodSpot.body.Position);
                LoadEffect(zombie.bloodSpot.body.Model, ref zombie.bloodSpot.World, ref zombie.bloodSpot.sceneObject);
                zombie.bloodSpot.sceneObject.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.None;
                
                GameScene.fastZombies.Add(zombie);
            }



            #endregion

            #region Bat2
            // Ten bats share one animation model and start their "Fly" clip. Each begins at a
            // random X of -200 to 50, height of 50 to 100 and Z of -200 to 200. Its first
            // nextPosition is drawn between batMinPosition and batMaxPosition by the DPSF helper.
            SgMotion.SkinnedModel bat2Anim = Engine.Content.Load<SgMotion.SkinnedModel>("Content/Zombies/batanimations");
            for (int i = 0; i < 10; i++)
            {
                Bat bat = new Bat();
                bat.Body = new AnimationGO(bat2Anim);

                sceneInterface.ObjectManager.Submit(bat.Body.AnimationSceneObject);

                bat.Body.PlayAnimation("Fly", TimeSpan.FromSeconds(0));


                bat.Body.scale = new Vector3(2.0f, 2.0f, 2.0f);
                bat.Body.position = CustomVector3(ValdaLor.RandomVarClass.GetRandomInt(-200, 50), ValdaLor.RandomVarClass.GetRandomInt(50, 100), ValdaLor.RandomVarClass.GetRandomInt(-200, 200));
                bat.Body.Rotation = CustomVector3(0, -1.57f, 0);
                bat.Body.BoundingBoxSize = CustomVector3(2f, 2f, 2f);

                bat.Body.yOffset = 0f;
                bat.Body.posOffset = -0.5f;
                bat.Body.radius = 1.0f;
                bat.nextPosition = DPSF.DPSFHelper.RandomVectorBetweenTwoVectors(batMinPosition, batMaxPosition);
                // Set to 10 inside the loop, matching the ten bats it creates. If the loop count
                // changes, this value should change with it.
                GameScene.TotalBatGenereted = 10;

                GameScene.lstBats.Add(bat);
            }
            #endregion
            #region Particles

            // sniperFlash is a flash system separate from the three per-gun ones above, added to
            // Components in the same way.
            this.sniperFlash = new ParticleSystem(this, ValdaLor.Engine.Content, "Content/Particles/SniperFlashSettings");
            Components.Add(sniperFlash);

            #region hitParticle
            // Blood and dust hit effects are kept in GameScene and added to Components like the
            // flash systems.
            GameScene.hitParticle = new ParticleSystem(this, ValdaLor.Engine.Content, "Content/Particles/BloodSettings");
            Components.Add(GameScene.hitParticle);
            GameScene.hitDustParticle = new ParticleSystem(this, ValdaLor.Engine.Content, "Content/Particles/DustSettings");
            Components.Add(GameScene.hitDustParticle);
            #endregion



            // The DPSF fountain system is set up with AutoInitialize, using the graphics device,
            // this game's Content and Engine.SpriteBatch. Unlike the ParticleSystem objects, it is
            // not added to Components here.
            GameScene.bloodParticleSystemFPS = new FountainParticleSystem(this);
            GameScene.bloodParticleSystemFPS.AutoInitialize(GraphicsDevice, Content, Engine.SpriteBatch);





            #endregion

            #region Round Buildings

            // Round building 1 uses roof target 4. The target stands at the building centre's X
            // and Z and at height 72.6, the same value as the top entry of the floor list below.
            RoundBuilding1.targetObj = GameScene.roofTargets[4];
            RoundBuilding1.center = new Vector3(841.667f, 0, -346.608f);
            RoundBuilding1.targetObj.targetBody.body.Position = new Vector3(RoundBuilding1.center.X, 72.6f, RoundBuilding1.center.Z);

            // Indicator positions sit 20 units above each building's roof target. Index 2 is round
            // building 1, giving (841.667, 92.6, -346.608). Index 1 is the large building, 3 is
            // round building 2 and 0 is the small building further down.
            lstIndicationPos[2] = RoundBuilding1.targetObj.targetBody.body.Position + new Vector3(0, 20, 0);


            // Gate and start points lie at ground height 1.5.
            RoundBuilding1.gatePoint = new Vector3(421.500f, 1.5f, -63.585f);
            RoundBuilding1.startPoint = new Vector3(454.675f, 1.5f, -69.500f);

            // minRadius 50 and maxRadius 62 leave a 12-unit band around center, with initialAngle
            // 3.0.
            RoundBuilding1.minRadius = 50;
            RoundBuilding1.maxRadius = 62;
            RoundBuilding1.initialAngle = 3.0f;

            // Five floor heights from the ground (1.35) up to the roof (72.6), listed lowest
            // first.
            List<float> roundBuilding1FloorHeights = new List<float>();
            roundBuilding1FloorHeights.Add(1.35f);
            roundBuilding1FloorHeights.Add(18.15f);
            roundBuilding1FloorHeights.Add(33.9f);
            roundBuilding1FloorHeights.Add(49.5f);

            roundBuilding1FloorHeights.Add(72.6f);
            RoundBuilding1.lstFloorHights = roundBuilding1FloorHeights;

            // Both roof door positions sit at the roof height of 72.6.
            RoundBuilding1.roofDoorPos1 = new Vector3(816.1f, 72.6f, -391.8f);
            RoundBuilding1.roofDoorPos2 = new Vector3(877.3f, 72.6f, -301.86f);

            #endregion
            #region Large Building


            // The large building uses roof target 3.
            LargeBuilding1.targetObj = GameScene.roofTargets[3];


            // Three ground-level corner points. point2 is the middle one, and the roof target
            // stands over it.
            LargeBuilding1.point1 = CustomVector3(411.5f, 1f, 135.8f);
            LargeBuilding1.point2 = CustomVector3(350.9f, 1f, 254.75f);
            LargeBuilding1.point3 = CustomVector3(256.25f, 1, 349.25f);



            // Six floor heights from 1 to 52, listed lowest first. The path and window loops below
            // index them by floor.
            List<float> largeBuilding1FloorHeights = new List<float>();
            largeBuilding1FloorHeights.Add(1);
            largeBuilding1FloorHeights.Add(11);
            largeBuilding1FloorHeights.Add(21.5f);
            largeBuilding1FloorHeights.Add(31.5f);
            largeBuilding1FloorHeights.Add(42.5f);
            largeBuilding1FloorHeights.Add(52);

            LargeBuilding1.lstFloorHights = largeBuilding1FloorHeights;

            // reversed alternates on each floor so the walking path zigzags. Floor 0 runs point1
            // to point2 to point3, floor 1 runs point3 to point2 to point1, and so on. The loop
            // bound 6 equals the number of floor heights, so adding a floor means changing both.
            bool reversed = false;

            Vector3 p1, p2, p3;
            p1 = LargeBuilding1.point1;
            p2 = LargeBuilding1.point2;
            p3 = LargeBuilding1.point3;

            // Roof target 3 stands over point2 at height 62, above the top floor height of 52.
            LargeBuilding1.targetObj.targetBody.body.Position = new Vector3(LargeBuilding1.point2.X, 62, LargeBuilding1.point2.Z);

            // Indicator index 1, 20 units above the target: (350.9, 82, 254.75).
            lstIndicationPos[1] = LargeBuilding1.targetObj.targetBody.body.Position + new Vector3(0, 20, 0);

            for (int i = 0; i < 6; i++)
            {
                if (reversed == false)
                {
                    p1 = LargeBuilding1.point1;
                    p2 = LargeBuilding1.point2;
                    p3 = LargeBuilding1.point3;
                    reversed = !reversed;
                }
                else
                {
                    p1 = LargeBuilding1.point3;
                    p2 = LargeBuilding1.point2;
                    p3 = LargeBuilding1.point1;
                    reversed = !reversed;

                }

                // p1, p2 and p3 are Vector3 copies, so setting their Y to this floor's height
                // leaves LargeBuilding1.point1 to point3 unchanged.
                float height;
                p3.Y = height = LargeBuilding1.lstFloorHights[i];
                p2.Y = height;
                p1.Y = height;



                // The clockwise list gets this floor's points in walking order and the
                // anticlockwise list gets the same three reversed, 3 points per floor and 18 over
                // six floors. On floor 1 (height 11), clockwise adds point3, point2, point1 and
                // anticlockwise adds point1, point2, point3.
                LargeBuilding1.lstPointsClockWies.Add(p1);
                LargeBuilding1.lstPointsClockWies.Add(p2);
                LargeBuilding1.lstPointsClockWies.Add(p3);

                LargeBuilding1.lstPointsAntiClockWies.Add(p3);
                LargeBuilding1.lstPointsAntiClockWies.Add(p2);
                LargeBuilding1.lstPointsAntiClockWies.Add(p1);

            }




            // Eight ground-floor door positions along the front, listed from the point1 end toward
            // the point3 end: X falls from 405.34 to 277.5 while Z rises from 148 to 328.1.
            LargeBuilding1.lstDoors.Add(CustomVector3(405.34f, 1, 148.0f));
            LargeBuilding1.lstDoors.Add(CustomVector3(396f, 1, 166.0f));
            LargeBuilding1.lstDoors.Add(CustomVector3(374.7f, 1, 208.2f));
            LargeBuilding1.lstDoors.Add(CustomVector3(365.35f, 1, 226.35f));
            LargeBuilding1.lstDoors.Add(CustomVector3(339.7f, 1, 266.0f));
            LargeBuilding1.lstDoors.Add(CustomVector3(325.25f, 1, 280.53f));
            LargeBuilding1.lstDoors.Add(CustomVector3(291.9f, 1, 313.75f));
            LargeBuilding1.lstDoors.Add(CustomVector3(277.5f, 1, 328.1f));




            // lstWindowPoints gets one list of window boxes per floor, in the same order as
            // lstFloorHights. On this floor each box starts at Y 1 and reaches 1 + 8.37 = 9.37.
            List<BoundingBox> bb = new List<BoundingBox>();


            bb.Add(CustomBB(CustomVector3(403.24f, 1, 145.680f), CustomVector3(402.75f, 1 + 8.37f, 148.6f)));
            bb.Add(CustomBB(CustomVector3(395.07f, 1, 163.63f), CustomVector3(393.56f, 1 + 8.37f, 166.630f)));
            bb.Add(CustomBB(CustomVector3(373.6f, 1, 205.820f), CustomVector3(372.2f, 1 + 8.37f, 208.55f)));
            bb.Add(CustomBB(CustomVector3(364.29f, 1, 224.09f), CustomVector3(362.92f, 1 + 8.37f, 226.70f)));
            bb.Add(CustomBB(CustomVector3(339.420f, 1, 263.48f), CustomVector3(337.12f, 1 + 8.37f, 265.78f)));
            bb.Add(CustomBB(CustomVector3(324.87f, 1, 278.04f), CustomVector3(322.780f, 1 + 8.37f, 280.120f)));
            bb.Add(CustomBB(CustomVector3(291.67f, 1, 311.24f), CustomVector3(289.48f, 1 + 8.37f, 313.43f)));
            bb.Add(CustomBB(CustomVector3(277.33f, 1, 325.58f), CustomVector3(275.09f, 1 + 8.37f, 327.816f)));


            LargeBuilding1.lstWindowPoints.Add(bb);


            // bb is given a new list rather than being cleared, because the previous list object
            // is now held by lstWindowPoints and clearing it would empty that floor.
            bb = new List<BoundingBox>();


            // Second floor windows: each box runs from 14.7 up to 14.7 + 4.79 = 19.49.
            bb.Add(CustomBB(CustomVector3(408.8f, 14.7f, 136.750f), CustomVector3(408.09f, 14.7f + 4.79f, 138.130f)));
            bb.Add(CustomBB(CustomVector3(399.61f, 14.7f, 154.77f), CustomVector3(398.150f, 14.7f + 4.79f, 157.630f)));
            bb.Add(CustomBB(CustomVector3(378.12f, 14.7f, 196.940f), CustomVector3(377.340f, 14.7f + 4.79f, 198.47f)));
            bb.Add(CustomBB(CustomVector3(368.95f, 14.7f, 214.95f), CustomVector3(367.42f, 14.7f + 4.79f, 217.950f)));
            bb.Add(CustomBB(CustomVector3(346.570f, 14.7f, 256.34f), CustomVector3(345.27f, 14.7f + 4.79f, 257.63f)));

            bb.Add(CustomBB(CustomVector3(332.04f, 14.7f, 270.87f), CustomVector3(329.86f, 14.7f + 4.79f, 273.040f)));
            bb.Add(CustomBB(CustomVector3(298.92f, 14.7f, 303.99f), CustomVector3(297.63f, 14.7f + 4.79f, 305.27f)));
            bb.Add(CustomBB(CustomVector3(284.34f, 14.7f, 318.56f), CustomVector3(282.185f, 14.7f + 4.79f, 320.72f)));


            LargeBuilding1.lstWindowPoints.Add(bb);


            bb = new List<BoundingBox>();
            // Third floor windows run from 26.023 to 29.95.
            bb.Add(CustomBB(CustomVector3(404.035f, 26.023f, 146.09f), CustomVector3(402.75f, 29.95f, 148.6f)));
            bb.Add(CustomBB(CustomVector3(395.07f, 26.023f, 163.68f), CustomVector3(393.56f, 29.95f, 166.63f)));
            bb.Add(CustomBB(CustomVector3(389.74f, 26.023f, 174.14f), CustomVector3(388.96f, 29.95f, 175.66f)));
            bb.Add(CustomBB(CustomVector3(373.38f, 26.023f, 206.25f), CustomVector3(372.2f, 29.95f, 208.55f)));
            bb.Add(CustomBB(CustomVector3(364.29f, 26.023f, 224.09f), CustomVector3(362.92f, 29.95f, 226.77f)));
            bb.Add(CustomBB(CustomVector3(359.12f, 26.023f, 234.24f), CustomVector3(358.28f, 29.95f, 235.88f)));
            bb.Add(CustomBB(CustomVector3(339.1f, 26.023f, 263.81f), CustomVector3(337.12f, 29.95f, 265.78f)));
            bb.Add(CustomBB(CustomVector3(324.87f, 26.023f, 278.04f), CustomVector3(322.78f, 29.95f, 280.13f)));
            bb.Add(CustomBB(CustomVector3(316.9f, 26.023f, 286f), CustomVector3(315.75f, 29.95f, 287.16f)));
            bb.Add(CustomBB(CustomVector3(291.39f, 26.023f, 311.52f), CustomVector3(289.48f, 29.95f, 313.43f)));
            bb.Add(CustomBB(CustomVector3(277.83f, 26.023f, 325.58f), CustomVector3(275.09f, 29.95f, 327.82f)));
            bb.Add(CustomBB(CustomVector3(269.11f, 26.023f, 333.8f), CustomVector3(267.83f, 29.95f, 335.07f)));
            bb.Add(CustomBB(new Vector3(), new Vector3()));

            LargeBuilding1.lstWindowPoints.Add(bb);


            bb = new List<BoundingBox>();
            // Fourth floor windows: 36.19 up to 36.19 + 3.485 = 39.675.
            bb.Add(CustomBB(CustomVector3(408.8f, 36.19f, 136.750f), CustomVector3(407.35f, 36.19f + 3.485f, 139.600f)));
            bb.Add(CustomBB(CustomVector3(404.24f, 36.19f, 145.68f), CustomVector3(403.54f, 36.19f + 3.485f, 147.060f)));
            bb.Add(CustomBB(CustomVector3(395.07f, 36.19f, 163.68f), CustomVector3(393.56f, 36.19f + 3.485f, 166.634f)));
            bb.Add(CustomBB(CustomVector3(389.74f, 36.19f, 174.14f), CustomVector3(388.96f, 36.19f + 3.485f, 175.66f)));
            bb.Add(CustomBB(CustomVector3(378.12f, 36.19f, 196.94f), CustomVector3(376.64f, 36.19f + 3.485f, 199.84f)));
            bb.Add(CustomBB(CustomVector3(373.6f, 36.19f, 205.82f), CustomVector3(372.95f, 36.19f + 3.485f, 207.10f)));
            bb.Add(CustomBB(CustomVector3(364.29f, 36.19f, 224.09f), CustomVector3(362.920f, 36.19f + 3.485f, 226.77f)));
            bb.Add(CustomBB(CustomVector3(359.12f, 36.19f, 234.24f), CustomVector3(358.28f, 36.19f + 3.485f, 235.88f)));
            bb.Add(CustomBB(CustomVector3(346.57f, 36.19f, 256.34f), CustomVector3(344.3f, 36.19f + 3.485f, 258.6f)));
            bb.Add(CustomBB(CustomVector3(339.55f, 36.19f, 263.35f), CustomVector3(338.42f, 36.19f + 3.485f, 264.49f)));
            bb.Add(CustomBB(CustomVector3(324.87f, 36.19f, 278.04f), CustomVector3(322.78f, 36.19f + 3.485f, 280.120f)));
            bb.Add(CustomBB(CustomVector3(316.83f, 36.19f, 286.08f), CustomVector3(315.56f, 36.19f + 3.485f, 287.34f)));
            bb.Add(CustomBB(CustomVector3(298.92f, 36.19f, 303.99f), CustomVector3(296.57f, 36.19f + 3.485f, 306.33f)));
            bb.Add(CustomBB(CustomVector3(291.67f, 36.19f, 311.240f), CustomVector3(290.720f, 36.19f + 3.485f, 312.2f)));
            bb.Add(CustomBB(CustomVector3(277.33f, 36.19f, 325.58f), CustomVector3(275.09f, 36.19f + 3.485f, 327.816f)));
            bb.Add(CustomBB(CustomVector3(269.11f, 36.19f, 333.8f), CustomVector3(267.80f, 36.19f + 3.485f, 335.07f)));


            LargeBuilding1.lstWindowPoints.Add(bb);


            bb = new List<BoundingBox>();
            // Fifth floor windows: 46.52 up to 46.52 + 3.24 = 49.76.
            bb.Add(CustomBB(CustomVector3(408.8f, 46.52f, 136.750f), CustomVector3(407.35f, 46.52f + 3.24f, 139.600f)));
            bb.Add(CustomBB(CustomVector3(404.24f, 46.52f, 145.68f), CustomVector3(402.75f, 46.52f + 3.24f, 148.6f)));
            bb.Add(CustomBB(CustomVector3(395.07f, 46.52f, 163.68f), CustomVector3(393.56f, 46.52f + 3.24f, 166.630f)));
            bb.Add(CustomBB(CustomVector3(378.12f, 46.52f, 196.94f), CustomVector3(376.650f, 46.52f + 3.24f, 199.84f)));
            bb.Add(CustomBB(CustomVector3(373.6f, 46.52f, 205.82f), CustomVector3(372.200f, 46.52f + 3.24f, 208.55f)));
            bb.Add(CustomBB(CustomVector3(364.29f, 46.52f, 224.09f), CustomVector3(362.920f, 46.52f + 3.24f, 226.77f)));
            bb.Add(CustomBB(CustomVector3(346.57f, 46.520f, 256.34f), CustomVector3(344.3f, 46.52f + 3.24f, 258.6f)));
            bb.Add(CustomBB(CustomVector3(339.42f, 46.52f, 263.48f), CustomVector3(337.12f, 46.52f + 3.24f, 265.78f)));
            bb.Add(CustomBB(CustomVector3(324.87f, 46.52f, 278.04f), CustomVector3(322.780f, 46.52f + 3.24f, 280.120f)));
            bb.Add(CustomBB(CustomVector3(298.92f, 46.52f, 303.99f), CustomVector3(296.57f, 46.52f + 3.24f, 306.33f)));
            bb.Add(CustomBB(CustomVector3(291.67f, 46.52f, 311.240f), CustomVector3(289.50f, 46.52f + 3.24f, 313.43f)));
            bb.Add(CustomBB(CustomVector3(277.33f, 46.52f, 325.58f), CustomVector3(275.09f, 46.52f + 3.24f, 327.81f)));


            LargeBuilding1.lstWindowPoints.Add(bb);


            bb = new List<BoundingBox>();
            // Sixth floor windows: 55.92 up to 55.92 + 2.98 = 58.9.
            bb.Add(CustomBB(CustomVector3(408.68f, 55.92f, 136.97f), CustomVector3(408.1f, 55.92f + 2.98f, 138.130f)));
            bb.Add(CustomBB(CustomVector3(404.243f, 55.92f, 145.68f), CustomVector3(403.540f, 55.92f + 2.98f, 147.060f)));
            bb.Add(CustomBB(CustomVector3(399.61f, 55.92f, 154.770f), CustomVector3(398.150f, 55.92f + 2.98f, 157.630f)));
            bb.Add(CustomBB(CustomVector3(390.35f, 55.92f, 172.93f), CustomVector3(388.96f, 55.92f + 2.98f, 175.66f)));
            bb.Add(CustomBB(CustomVector3(378.03f, 55.92f, 197.13f), CustomVector3(377.420f, 55.92f + 2.98f, 198.320f)));
            bb.Add(CustomBB(CustomVector3(373.6f, 55.92f, 205.82f), CustomVector3(372.86f, 55.92f + 2.98f, 207.26f)));
            bb.Add(CustomBB(CustomVector3(368.95f, 55.92f, 214.940f), CustomVector3(367.420f, 55.92f + 2.98f, 217.950f)));
            bb.Add(CustomBB(CustomVector3(359.6f, 55.92f, 233.24f), CustomVector3(358.28f, 55.92f + 2.98f, 235.88f)));
            bb.Add(CustomBB(CustomVector3(346.34f, 55.92f, 256.56f), CustomVector3(345.4f, 55.92f + 2.98f, 257.5f)));
            bb.Add(CustomBB(CustomVector3(339.4f, 55.92f, 263.5f), CustomVector3(338.27f, 55.92f + 2.98f, 264.63f)));
            bb.Add(CustomBB(CustomVector3(332.040f, 55.92f, 270.870f), CustomVector3(329.86f, 55.92f + 2.98f, 273.04f)));
            bb.Add(CustomBB(CustomVector3(318.05f, 55.92f, 284.85f), CustomVector3(315.75f, 55.92f + 2.98f, 287.16f)));
            bb.Add(CustomBB(CustomVector3(298.6f, 55.92f, 304.3f), CustomVector3(297.6f, 55.92f + 2.98f, 305.28f)));
            bb.Add(CustomBB(CustomVector3(291.67f, 55.92f, 311.24f), CustomVector3(290.53f, 55.92f + 2.98f, 312.37f)));
            bb.Add(CustomBB(CustomVector3(284.35f, 55.92f, 318.56f), CustomVector3(282.18f, 55.92f + 2.98f, 320.72f)));
            bb.Add(CustomBB(CustomVector3(270.10f, 55.92f, 332.80f), CustomVector3(267.80f, 55.92f + 2.98f, 335.070f)));

            // The sixth list completes one window list for each of the six floor heights.
            LargeBuilding1.lstWindowPoints.Add(bb);



            // Each wall starts as a box 128.9 long, 65 high (1 to 66) and 5 thick. It is then
            // turned about the vertical axis only, since the quaternion's X and Z parts are 0, and
            // centred at height 32. tempBox is a reused field, so each shape is converted with
            // ConvertToFrustum before tempBox is overwritten.
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(CustomBB(CustomVector3(0, 1, 0), CustomVector3(128.9f, 66, 5.0f)));
            tempBox.Orientation = CustomQuaternion(0, -0.848f, 0, 0.51f);
            tempBox.Center = CustomVector3(379.996f, 32f, 193.528f);
            LargeBuilding1.wall1 = tempBox.ConvertToFrustum();

            // Each wall centre lies close to the midpoint of one side. wall1 is near the point1 to
            // point2 midpoint (381.2, 195.3), and wall2 is near the point2 to point3 midpoint
            // (303.6, 302.0).
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(CustomBB(CustomVector3(0, 1, 0), CustomVector3(128.9f, 66, 5.0f)));
            tempBox.Orientation = CustomQuaternion(0, 0.9181139f, 0, -0.3692277f);
            tempBox.Center = CustomVector3(301.62f, 32, 301.40f);
            LargeBuilding1.wall2 = tempBox.ConvertToFrustum();




            // Roof walls are boxes 6 high (1 to 7) and 2 thick, centred at height 66.75. They use
            // the two orientations of wall1 and wall2, with lengths of 44, 60, 10, 60 and 27 in
            // the order added.
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(CustomBB(CustomVector3(0, 1, 0), CustomVector3(44.0f, 7.0f, 2.0f)));
            tempBox.Orientation = CustomQuaternion(0, -0.848f, 0, 0.51f);
            tempBox.Center = CustomVector3(399f, 66.75f, 156.22f);
            LargeBuilding1.lstRoofWalls.Add(tempBox.ConvertToFrustum());


            tempBox = BoundingOrientedBox.CreateFromBoundingBox(CustomBB(CustomVector3(0, 1, 0), CustomVector3(60.0f, 7.0f, 2.0f)));
            tempBox.Orientation = CustomQuaternion(0, -0.848f, 0, 0.51f);
            tempBox.Center = CustomVector3(372.455f, 66.75f, 208.17f);
            LargeBuilding1.lstRoofWalls.Add(tempBox.ConvertToFrustum());


            tempBox = BoundingOrientedBox.CreateFromBoundingBox(CustomBB(CustomVector3(0, 1, 0), CustomVector3(10.0f, 7.0f, 2.0f)));
            tempBox.Orientation = CustomQuaternion(0, 0.9181139f, 0, -0.3692277f);
            tempBox.Center = CustomVector3(260, 66.75f, 342.70f);
            LargeBuilding1.lstRoofWalls.Add(tempBox.ConvertToFrustum());


            tempBox = BoundingOrientedBox.CreateFromBoundingBox(CustomBB(CustomVector3(0, 1, 0), CustomVector3(60.0f, 7.0f, 2.0f)));
            tempBox.Orientation = CustomQuaternion(0, 0.9181139f, 0, -0.3692277f);
            tempBox.Center = CustomVector3(289.46f, 66.75f, 313.50f);
            LargeBuilding1.lstRoofWalls.Add(tempBox.ConvertToFrustum());

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(CustomBB(CustomVector3(0, 1, 0), CustomVector3(27.0f, 7.0f, 2.0f)));
            tempBox.Orientation = CustomQuaternion(0, 0.9181139f, 0, -0.3692277f);
            tempBox.Center = CustomVector3(325.68f, 66.75f, 277.385f);
            LargeBuilding1.lstRoofWalls.Add(tempBox.ConvertToFrustum());

            // Four ladders share one model and are placed at ground level along the large
            // building.
            Microsoft.Xna.Framework.Graphics.Model ladder = Engine.Content.Load<Microsoft.Xna.Framework.Graphics.Model>("Content/Scene/zs_ladder_v001");
            for (int i = 0; i < 4; i++)
            {
                SunburnObject ladderObj = new SunburnObject();
                ladderObj.body = new ValdaLor.GameObject(ref ladder, Vector3.Zero, ValdaLor.BoundingBoxTypes.MovingBox);
                ladderObj.body.SetBoundaryPoints(minPos, maxPos);
                ladderObj.body.ComponentType = ValdaLor.ComponentType.Type3D;
                ladderObj.body.IsDisposable = false;

                // Position and Y rotation are chosen by index. The first two ladders turn 61
                // degrees and the last two 45 degrees, converted to radians with
                // MathHelper.ToRadians.
                if (i == 0)
                {
                    ladderObj.body.Position = new Vector3(386.5f, 0, 178.8f + 1.0f);
                    ladderObj.body.EulerRotation = new Vector3(0, MathHelper.ToRadians(61), 0);
                }
                else if (i == 1)
                {
                    ladderObj.body.Position = new Vector3(355.7f, 0, 240.0f);
                    ladderObj.body.EulerRotation = new Vector3(0, MathHelper.ToRadians(61), 0);
                }
                else if (i == 2)
                {
                    ladderObj.body.Position = new Vector3(312f, 0, 290.4f);
                    ladderObj.body.EulerRotation = new Vector3(0, MathHelper.ToRadians(45), 0);
                }
                else
                {
                    ladderObj.body.Position = new Vector3(264.4f, 0, 338.0f);
                    ladderObj.body.EulerRotation = new Vector3(0, MathHelper.ToRadians(45f), 0);
                }
                // World is built only after Position and EulerRotation are set, so these scene
                // objects are submitted in their final place, unlike the hand and the roof
                // targets.
                ladderObj.inverseWorld = true;
                ladderObj.World = Matrix.CreateFromAxisAngle(new Vector3(0, 1, 0), ladderObj.body.EulerRotation.Y) * Matrix.CreateRotationX(ladderObj.body.EulerRotation.X) * Matrix.CreateRotationZ(ladderObj.body.EulerRotation.Z) * Matrix.CreateScale(ladderObj.body.Scale) * Matrix.CreateTranslation(ladderObj.body.Position);
                LoadEffect(ladderObj.body.Model, ref ladderObj.World, ref ladderObj.sceneObject);

                ladderObj.sceneObject.Visibility = ObjectVisibility.Rendered;

                LargeBuilding1.lstLadders.Add(ladderObj);
            }


            #endregion
            #region Rounded2

            // Round building 2 uses roof target 5, placed at (-72, 75.2, 723) rather than at the
            // centre, with 75.2 equal to the top floor height below.
            RoundBuilding2.targetObj = GameScene.roofTargets[5];
            RoundBuilding2.center = new Vector3(-48.059f, 0f, 736.486f);
            RoundBuilding2.targetObj.targetBody.body.Position = new Vector3(-72, 75.2f, 723);


            // Indicator index 3, 20 units above the target: (-72, 95.2, 723).
            lstIndicationPos[3] = RoundBuilding2.targetObj.targetBody.body.Position + new Vector3(0, 20, 0);

            // minRadius 29 and maxRadius 35 leave a 6-unit band, with initialAngle 5.0.
            RoundBuilding2.minRadius = 29;
            RoundBuilding2.maxRadius = 35;
            RoundBuilding2.initialAngle = 5.0f;

            List<float> roundBuilding2FloorHeights = new List<float>();
            roundBuilding2FloorHeights.Add(1);
            roundBuilding2FloorHeights.Add(18);
            roundBuilding2FloorHeights.Add(34.1f);
            roundBuilding2FloorHeights.Add(49.9f);

            roundBuilding2FloorHeights.Add(75.2f);
            RoundBuilding2.lstFloorHights = roundBuilding2FloorHeights;
            // The roof door is the building centre raised to the roof height of 75.2.
            RoundBuilding2.roofDoorPos1 = new Vector3(-48.059f, 75.2f, 736.486f);
            #endregion
            #region skyBox
            Microsoft.Xna.Framework.Graphics.Model skyCube = Engine.Content.Load<Microsoft.Xna.Framework.Graphics.Model>(@"Content/skyBox/skycube");
            Effect skyBoxEffect = Engine.Content.Load<Effect>(@"Content/skyBox/Skybox");
            TextureCube skyBoxTexture = Engine.Content.Load<TextureCube>(@"Content/skyBox/zs_skybox_v010");
            // The sky box takes the cube model, its effect and the cube texture, a position 1500
            // below the origin, and level1[1]. Size 1024 is set afterwards.
            skyBox = new ValdaLor.SkyBox(skyCube, skyBoxEffect, skyBoxTexture, CustomVector3(0, -1500f, 0), level1[1]);
            skyBox.Size = 1024;
            skyBox.IsDisposable = false;
            #endregion

            // Roof targets 0 and 2 are given ground-level positions here. No building section in
            // this method uses them.
            GameScene.roofTargets[0].targetBody.body.Position = CustomVector3(423.582f, 0, -65.398f);
            GameScene.roofTargets[2].targetBody.body.Position = CustomVector3(102.476f, 0, 402.368f);


            #region Gun Shop
            // Five shop entries are added to GameScene.lstWeaponItems in order 0 to 4. M21 starts
            // bought and selected, and no Price is set for it. For the three guns, WeaponName
            // repeats the Name given to the matching weapon ("OldSniper", "NewSniper",
            // "NewGoodSniper"), so those strings should change together.
            WeaponItem weaponItem = new WeaponItem();
            weaponItem.texture = Engine.Content.Load<Texture2D>("Content/WeaponShop/M21");
            weaponItem.IsBought = true;
            weaponItem.isSelected = true;

            weaponItem.AmunoPrice= 100;
            weaponItem.WeaponName = "OldSniper";
            weaponItem.WeaponTitle = "M21";
            weaponItem.pos = new Vector2(200, 250);
            weaponItem.Info = "";
            weaponItem.tabTexture = Engine.Content.Load<Texture2D>("Content/WeaponShop/m21_button");

            // AWM: not bought at start, price 20000, ammunition 300.
            WeaponItem weaponItem1 = new WeaponItem();
            weaponItem1.texture = Engine.Content.Load<Texture2D>("Content/WeaponShop/AWM");
            weaponItem1.IsBought = false;

            weaponItem1.Price = 20000;
            weaponItem1.AmunoPrice = 300;
            weaponItem1.WeaponName = "NewSniper";
            weaponItem1.WeaponTitle = "AWM";
            weaponItem1.pos = new Vector2(200, 250);
            weaponItem1.Info = "";
            weaponItem1.tabTexture = Engine.Content.Load<Texture2D>("Content/WeaponShop/awm_button");




            // M1000: not bought at start, price 40000, ammunition 500.
            WeaponItem weaponItem2 = new WeaponItem();
            weaponItem2.texture = Engine.Content.Load<Texture2D>("Content/WeaponShop/M1000");
            weaponItem2.IsBought = false;
            weaponItem2.Price = 40000;
            weaponItem2.AmunoPrice = 500;
            weaponItem2.WeaponName = "NewGoodSniper";
            weaponItem2.WeaponTitle = "M1000";
            weaponItem2.pos = new Vector2(200, 250);
            weaponItem2.Info = "";
            weaponItem2.tabTexture = Engine.Content.Load<Texture2D>("Content/WeaponShop/m1000_button");




            // Zombie Scope entry: not bought at start, price 5000, drawn at x 150 rather than 200.
            // Its Info holds three lines joined with Environment.NewLine.
            WeaponItem weaponItem3 = new WeaponItem();
            weaponItem3.texture = Engine.Content.Load<Texture2D>("Content/WeaponShop/infraRedScope");
            weaponItem3.IsBought = false;
            weaponItem3.Price = 5000;
            weaponItem3.AmunoPrice = 500;
            weaponItem3.WeaponName = "ZombieTrackerScope";
            weaponItem3.WeaponTitle = "Zombie Scope";
            weaponItem3.pos = new Vector2(150, 250);
            weaponItem3.tabTexture = Engine.Content.Load<Texture2D>("Content/WeaponShop/scope_button");
            weaponItem3.Info = "Zombie-Scope enables you to" + Environment.NewLine +
             "spot the zombies easily." + Environment.NewLine + "Don't forget to buy Cells.";

            // The health pack entry starts with IsBought true and has a price of 5000.
            WeaponItem weaponItem4 = new WeaponItem();
            weaponItem4.texture = Engine.Content.Load<Texture2D>("Content/WeaponShop/zs_healthbox");
            weaponItem4.IsBought = true;
            weaponItem4.Price = 5000;
            weaponItem4.AmunoPrice = 500;
            weaponItem4.WeaponName = "HealthPack";
            weaponItem4.WeaponTitle = "Health Pack";
            weaponItem4.pos = new Vector2(150, 250);
            weaponItem4.tabTexture = Engine.Content.Load<Texture2D>("Content/WeaponShop/health_button");

            GameScene.lstWeaponItems.Add(weaponItem);
            GameScene.lstWeaponItems.Add(weaponItem1);
            GameScene.lstWeaponItems.Add(weaponItem2);
            GameScene.lstWeaponItems.Add(weaponItem3);

            GameScene.lstWeaponItems.Add(weaponItem4);
            #endregion

            transitionTexture = Engine.Content.Load<Texture2D>("Content/Textures/greyTransitionTex");
            indicationTexture = Engine.Content.Load<Texture2D>("Content/Textures/arrow_tex");

            // The initial game state is set to SunburnScreen.
            gameState = GamePlayState.SunburnScreen;
            
            #region Small Building
            // The small building uses roof target 1, placed further down at (455.497, 54, 67.5).
            SmallBuilding1.targetObj = GameScene.roofTargets[1];


            // Two ground-level end points at Y 0.9. The path, the door and the floors are all
            // built from them.
            SmallBuilding1.point1 = CustomVector3(428.126f, 0.9f, 38.2f);
            SmallBuilding1.point2 = CustomVector3(420.234f, 0.9f, 87.6f);

            // Six floor heights from 0.9 to 55, listed lowest first.
            List<float> smallBuilding1FloorHeights = new List<float>();
            smallBuilding1FloorHeights.Add(0.9f);
            smallBuilding1FloorHeights.Add(13);
            smallBuilding1FloorHeights.Add(23.5f);
            smallBuilding1FloorHeights.Add(34);
            smallBuilding1FloorHeights.Add(44.5f);

            smallBuilding1FloorHeights.Add(55);



            SmallBuilding1.lstFloorHights = smallBuilding1FloorHeights;

            // The door is the midpoint of the two end points: ((428.126 + 420.234) / 2, 0.9, (38.2
            // + 87.6) / 2) = (424.18, 0.9, 62.9).
            SmallBuilding1.lstDoors.Add((SmallBuilding1.point1 + SmallBuilding1.point2) / 2);

            SmallBuilding1.targetObj.targetBody.body.Position = new Vector3(455.497f, 54f, 67.5f);

            // Indicator index 0, 20 units above the target: (455.497, 74, 67.5).
            lstIndicationPos[0] = SmallBuilding1.targetObj.targetBody.body.Position + new Vector3(0, 20, 0);

            // reset to false here. The large building's six toggles already leave it false, but
            // the reset keeps this loop independent of that count.
            reversed = false;

            Vector3 p01, p02;
            p01 = SmallBuilding1.point1;
            p02 = SmallBuilding1.point2;



            // The same zigzag as the large building, with two points per floor. Even floors run
            // point1 to point2 and odd floors point2 to point1, and each list gains 2 points per
            // floor.
            for (int i = 0; i < 6; i++)
            {
                if (reversed == false)
                {
                    p01 = SmallBuilding1.point1;
                    p02 = SmallBuilding1.point2;
                    reversed = !reversed;
                }
                else
                {
                    p01 = SmallBuilding1.point2;
                    p02 = SmallBuilding1.point1;
                    reversed = !reversed;

                }

                // p01 and p02 are Vector3 copies, so setting Y here leaves SmallBuilding1.point1
                // and point2 unchanged.
                float height;
                p02.Y = height = SmallBuilding1.lstFloorHights[i];
                p01.Y = height;




                SmallBuilding1.lstPointsClockWies.Add(p01);
                SmallBuilding1.lstPointsClockWies.Add(p02);
                SmallBuilding1.lstPointsAntiClockWies.Add(p02);
                SmallBuilding1.lstPointsAntiClockWies.Add(p01);


            }

            #region small building 

            // One window list per floor, as for the large building. Most ground-floor boxes run
            // from 5.609 up 5.216. One taller box runs from 2.441 to 10.682.
            List<BoundingBox> bb1 = new List<BoundingBox>();

            bb1.Add(CustomBB(CustomVector3(425.139f, 5.609f, 41.47f), CustomVector3(424.868f, 5.609f + 5.216f, 43.203f)));
            bb1.Add(CustomBB(CustomVector3(424.077f, 5.609f, 48.24f), CustomVector3(423.516f, 5.609f + 5.216f, 51.802f)));
            bb1.Add(CustomBB(CustomVector3(422.203f, 2.441f, 60.136f), CustomVector3(421.351f, 2.441f + 8.241f, 65.545f)));
            bb1.Add(CustomBB(CustomVector3(420.03f, 5.609f, 73.929f), CustomVector3(419.748f, 5.609f + 5.216f, 75.721f)));
            bb1.Add(CustomBB(CustomVector3(418.701f, 5.609f, 82.372f), CustomVector3(418.219f, 5.609f + 5.217f, 85.427f)));

            SmallBuilding1.lstWindowPoints.Add(bb1);

            bb1 = new List<BoundingBox>();

            // Second floor windows, starting near 16.23 and about 5.29 high.
            bb1.Add(CustomBB(CustomVector3(425.139f, 16.229f, 41.47f), CustomVector3(424.868f, 16.229f + 5.29f, 43.203f)));
            bb1.Add(CustomBB(CustomVector3(424.077f, 16.238f, 48.24f), CustomVector3(423.796f, 16.238f + 5.292f, 50.021f)));
            bb1.Add(CustomBB(CustomVector3(422.765f, 16.238f, 56.567f), CustomVector3(422.275f, 16.238f + 5.292f, 59.681f)));
            bb1.Add(CustomBB(CustomVector3(421.351f, 16.238f, 65.545f), CustomVector3(420.806f, 16.238f + 5.292f, 69.003f)));
            bb1.Add(CustomBB(CustomVector3(420.03f, 16.238f, 73.929f), CustomVector3(419.748f, 16.238f + 5.293f, 75.721f)));
            bb1.Add(CustomBB(CustomVector3(418.701f, 16.239f, 82.372f), CustomVector3(418.46f, 16.239f + 5.292f, 83.899f)));



            SmallBuilding1.lstWindowPoints.Add(bb1);

            bb1 = new List<BoundingBox>();

            // Third floor windows, starting near 26.8 and about 5.05 high.
            bb1.Add(CustomBB(CustomVector3(425.411f, 26.789f, 39.738f), CustomVector3(424.868f, 26.789f + 5.07f, 43.203f)));
            bb1.Add(CustomBB(CustomVector3(424.077f, 26.818f, 48.24f), CustomVector3(423.516f, 26.818f + 5.05f, 51.802f)));
            bb1.Add(CustomBB(CustomVector3(422.765f, 26.818f, 56.567f), CustomVector3(422.52f, 26.818f + 5.05f, 58.124f)));
            bb1.Add(CustomBB(CustomVector3(421.351f, 26.819f, 65.545f), CustomVector3(420.806f, 26.819f + 5.05f, 69.003f)));
            bb1.Add(CustomBB(CustomVector3(420.03f, 26.819f, 73.929f), CustomVector3(419.748f, 26.819f + 5.05f, 75.721f)));
            bb1.Add(CustomBB(CustomVector3(418.701f, 26.82f, 82.372f), CustomVector3(418.46f, 26.82f + 5.05f, 83.899f)));


            SmallBuilding1.lstWindowPoints.Add(bb1);
            bb1 = new List<BoundingBox>();

            // Fourth floor windows, starting near 37.2 and about 5.13 high.
            bb1.Add(CustomBB(CustomVector3(425.407f, 37.193f, 39.737f), CustomVector3(424.865f, 37.193f + 5.141f, 43.202f)));
            bb1.Add(CustomBB(CustomVector3(424.077f, 37.207f, 48.24f), CustomVector3(423.796f, 37.207f + 5.129f, 50.021f)));
            bb1.Add(CustomBB(CustomVector3(422.765f, 37.207f, 56.567f), CustomVector3(422.275f, 37.207f + 5.129f, 59.681f)));
            bb1.Add(CustomBB(CustomVector3(421.351f, 37.207f, 65.545f), CustomVector3(421.079f, 37.207f + 5.129f, 67.274f)));
            bb1.Add(CustomBB(CustomVector3(419.75f, 37.2f, 75.72f), CustomVector3(419.466f, 37.2f + 5.13f, 77.513f)));
            bb1.Add(CustomBB(CustomVector3(418.701f, 37.208f, 82.372f), CustomVector3(418.219f, 37.208f + 5.128f, 85.427f)));

            SmallBuilding1.lstWindowPoints.Add(bb1);
            bb1 = new List<BoundingBox>();
            // Fifth floor windows, starting near 47.67 and about 5.2 high.
            bb1.Add(CustomBB(CustomVector3(425.134f, 47.665f, 41.469f), CustomVector3(424.863f, 47.665f + 5.199f, 43.203f)));
            bb1.Add(CustomBB(CustomVector3(424.073f, 47.666f, 48.24f), CustomVector3(423.507f, 47.666f + 5.199f, 51.802f)));
            bb1.Add(CustomBB(CustomVector3(422.762f, 47.666f, 56.567f), CustomVector3(422.512f, 47.666f + 5.2f, 58.124f)));
            bb1.Add(CustomBB(CustomVector3(421.348f, 47.667f, 65.545f), CustomVector3(420.798f, 47.667f + 5.2f, 69.003f)));
            bb1.Add(CustomBB(CustomVector3(420.027f, 47.667f, 73.929f), CustomVector3(419.74f, 47.667f + 5.2f, 75.721f)));
            bb1.Add(CustomBB(CustomVector3(418.7f, 47.667f, 82.372f), CustomVector3(418.211f, 47.667f + 5.202f, 85.427f)));
            SmallBuilding1.lstWindowPoints.Add(bb1);

            bb1 = new List<BoundingBox>();
            // The sixth floor has three windows, starting near 56.52.
            bb1.Add(CustomBB(CustomVector3(423.727f, 56.517f, 49.211f), CustomVector3(423.727f, 56.517f + 5.494f, 50.39f)));
            bb1.Add(CustomBB(CustomVector3(422.145f, 56.518f, 60.431f), CustomVector3(421.541f, 56.518f + 5.494f, 64.268f)));
            bb1.Add(CustomBB(CustomVector3(420.151f, 56.519f, 73.323f), CustomVector3(419.915f, 56.519f + 5.481f, 74.4f)));


            SmallBuilding1.lstWindowPoints.Add(bb1);
            #endregion
            // The single wall box is 52 long, 74 high (1 to 75) and 2 thick. It is turned about Y
            // and centred at height 28.305.
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(CustomBB(CustomVector3(0, 1, 0), CustomVector3(52f, 75f, 2f)));
            tempBox.Orientation = CustomQuaternion(0, -0.7562f, 0, 0.6382f);
            tempBox.Center = CustomVector3(421.782f, 28.305f, 62.406f);
            SmallBuilding1.wall = tempBox.ConvertToFrustum();

            #endregion
            #region Bundary Building
            // PlayerBuilding's centre is at height 70.2, the same height weapon 0's spawn used.
            // Seven boxes go into its lstBoundingBox below.
            PlayerBuilding.center = CustomVector3(-4.579f, 70.2f, -3.256f);

            // tempBoundingBox is a shared field whose Min and Max are overwritten before every
            // CreateFromBoundingBox call, so each box depends only on the lines just above it. Min
            // is zero, so Max is the box size.
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(9.9f, 6.50f, 0.4f);

            // A wall 9.9 long, 6.5 high and 0.4 thick, turned about Y and centred at height
            // 70.285.
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, -0.9440f, 0, -0.29644f);
            tempBox.Center = new Vector3(-1.463f, 70.285f, -9.498f);

            PlayerBuilding.lstBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(9f, 6.50f, 0.4f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, -0.9440f, 0, -0.29644f);
            tempBox.Center = CustomVector3(-9.47f, 70.28f, 1.520f);

            PlayerBuilding.lstBoundingBox.Add(tempBox.ConvertToFrustum());
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(13, 6.5f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.4568f, 0f, 0.8776f);
            tempBox.Center = CustomVector3(-9.760f, 70.28f, -7.127f);

            PlayerBuilding.lstBoundingBox.Add(tempBox.ConvertToFrustum());



            // The last four boxes are lower, centred between 67.89 and 68.28, and between 1.6 and
            // 2.4 high.
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(2, 2.4f, 0.40f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.94f, 0f, 0.307300f);

            tempBox.Center = CustomVector3(3.48f, 68.28f, -5.87f);

            PlayerBuilding.lstBoundingBox.Add(tempBox.ConvertToFrustum());

            
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(3, 1.6f, 0.40f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.94f, 0f, 0.307300f);

            tempBox.Center = CustomVector3(-4.69f, 67.9f, 5.01f);
            PlayerBuilding.lstBoundingBox.Add(tempBox.ConvertToFrustum());


            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(11, 2.1f, 0.4f);
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.4568f, 0f, 0.8776f);
            tempBox.Center = CustomVector3(1.1f, 68.17f, -0.85f);
            PlayerBuilding.lstBoundingBox.Add(tempBox.ConvertToFrustum());
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(2.5f, 1.6f, 0.40f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.4568f, 0f, 0.8776f);
            tempBox.Center = CustomVector3(-2.920f, 67.89f, 4.71f);

            PlayerBuilding.lstBoundingBox.Add(tempBox.ConvertToFrustum());


            #endregion
            #region Round1


            // Round building 1 outer walls: seven boxes 20.5 wide, 64 high and 0.2 to 0.4 thick.
            // Each is centred at height 32 so it spans the ground to 64, and each has its own
            // rotation about Y around the curve.
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(20.5f, 64f, 0.2f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.975f, 0, -0.378f);
            tempBox.Center = CustomVector3(811.749f, 32f, -384.315f);

            RoundBuilding1.lstBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(20.5f, 64f, 0.3f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.8457f, 0, -0.5134f);
            tempBox.Center = CustomVector3(798.954f, 32f, -368.87f);

            RoundBuilding1.lstBoundingBox.Add(tempBox.ConvertToFrustum());


            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(20.5f, 64f, 0.4f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.6858f, 0, 0.7130f);
            tempBox.Center = CustomVector3(793.503f, 32f, -349.61f);

            RoundBuilding1.lstBoundingBox.Add(tempBox.ConvertToFrustum());
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(20.5f, 64f, 0.4f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.5770f, 0, -0.8037f);
            tempBox.Center = CustomVector3(796.53f, 32f, -329.700f);

            RoundBuilding1.lstBoundingBox.Add(tempBox.ConvertToFrustum());



            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(20.5f, 64f, 0.4f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.9145f, 0, 0.3774f);
            tempBox.Center = CustomVector3(807f, 32f, -312.819f);

            RoundBuilding1.lstBoundingBox.Add(tempBox.ConvertToFrustum());



            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(20.5f, 64f, 0.4f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.973f, 0, 0.17890f);
            tempBox.Center = CustomVector3(824f, 32f, -301.75f);

            RoundBuilding1.lstBoundingBox.Add(tempBox.ConvertToFrustum());


            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(20.5f, 64f, 0.4f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.9890f, 0, -0.01793f);
            tempBox.Center = CustomVector3(843.9f, 32f, -298.46f);

            RoundBuilding1.lstBoundingBox.Add(tempBox.ConvertToFrustum());
            #region Ceil Last one

            // For each of seven faces, four thin boxes 5 high are stacked at centre heights
            // 48.907, 33.304, 17.554 and 0.836. They go into lstCheckForPlayerBoundingBox, not
            // lstBoundingBox. Within a face the four share orientation, X and Z, and differ only
            // in height.
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(26f, 5f, 0.2f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.975f, 0, -0.378f);
            tempBox.Center = CustomVector3(801.378f, 48.907f, -397.362f);


            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());
            
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(26f, 5f, 0.2f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.975f, 0, -0.378f);
            tempBox.Center = CustomVector3(801.378f, 33.304f, -397.362f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(26f, 5f, 0.2f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.975f, 0, -0.378f);
            tempBox.Center = CustomVector3(801.378f, 17.554f, -397.362f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(26f, 5f, 0.2f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.975f, 0, -0.378f);
            tempBox.Center = CustomVector3(801.378f, 0.836f, -397.362f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());






            // Second face: 27.5 wide, orientation (0.8457, -0.5134), the same as the second outer
            // wall.
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(27.5f, 5f, 0.2f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.8457f, 0, -0.5134f);
            tempBox.Center = CustomVector3(783.9f, 48.907f, -376.234f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(27.5f, 5f, 0.2f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.8457f, 0, -0.5134f);
            tempBox.Center = CustomVector3(783.9f, 33.304f, -376.234f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(27.5f, 5f, 0.2f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.8457f, 0, -0.5134f);
            tempBox.Center = CustomVector3(783.9f, 17.554f, -376.234f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(27.5f, 5f, 0.2f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.8457f, 0, -0.5134f);
            tempBox.Center = CustomVector3(783.9f, 0.836f, -376.234f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());




            // Third face: 27.5 wide and 0.3 thick, orientation (0.6858, 0.7130).
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(27.5f, 5f, 0.3f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.6858f, 0, 0.7130f);
            tempBox.Center = CustomVector3(776.8f, 48.907f, -350.368f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(27.5f, 5f, 0.3f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.6858f, 0, 0.7130f);
            tempBox.Center = CustomVector3(776.8f, 33.304f, -350.368f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(27.5f, 5f, 0.3f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.6858f, 0, 0.7130f);
            tempBox.Center = CustomVector3(776.8f, 17.554f, -350.368f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(27.5f, 5f, 0.3f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.6858f, 0, 0.7130f);
            tempBox.Center = CustomVector3(776.8f, 0.836f, -350.368f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());



            // Fourth face: four boxes at the same four heights, orientation (0.5570, -0.8037).
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(27.5f, 5f, 0.3f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.5570f, 0, -0.8037f);
            tempBox.Center = CustomVector3(780.92f, 48.907f, -323.771f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(27.5f, 5f, 0.3f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.5570f, 0, -0.8037f);
            tempBox.Center = CustomVector3(780.92f, 33.304f, -323.771f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(27.5f, 5f, 0.3f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.5570f, 0, -0.8037f);
            tempBox.Center = CustomVector3(780.92f, 17.554f, -323.771f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(27.5f, 5f, 0.3f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.5570f, 0, -0.8037f);
            tempBox.Center = CustomVector3(780.92f, 0.836f, -323.771f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());



            // Fifth face: orientation (0.9145, 0.3774), the same as the fifth outer wall.
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(27.5f, 5f, 0.3f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.9145f, 0, 0.3774f);
            tempBox.Center = CustomVector3(795.36f, 48.907f, -301.144f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(27.5f, 5f, 0.3f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.9145f, 0, 0.3774f);
            tempBox.Center = CustomVector3(795.36f, 33.304f, -301.144f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(27.5f, 5f, 0.3f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.9145f, 0, 0.3774f);
            tempBox.Center = CustomVector3(795.36f, 17.554f, -301.144f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(27.5f, 5f, 0.3f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.9145f, 0, 0.3774f);
            tempBox.Center = CustomVector3(795.36f, 0.836f, -301.144f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());



            // Sixth face: orientation (0.973, 0.1789).
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(27.5f, 5f, 0.3f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.973f, 0, 0.1789f);
            tempBox.Center = CustomVector3(817.911f, 48.907f, -286.132f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(27.5f, 5f, 0.3f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.973f, 0, 0.1789f);
            tempBox.Center = CustomVector3(817.911f, 33.304f, -286.132f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(27.5f, 5f, 0.3f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.973f, 0, 0.1789f);
            tempBox.Center = CustomVector3(817.911f, 17.554f, -286.132f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(27.5f, 5f, 0.3f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.973f, 0, 0.1789f);
            tempBox.Center = CustomVector3(817.911f, 0.836f, -286.132f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());







            // Seventh face: 26 wide and 0.2 thick, orientation (0.989, -0.01793).
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(26f, 5f, 0.2f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.989f, 0, -0.017930f);
            tempBox.Center = CustomVector3(844.673f, 48.907f, -281.722f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(26f, 5f, 0.2f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.989f, 0, -0.017930f);
            tempBox.Center = CustomVector3(844.673f, 33.304f, -281.722f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(26f, 5f, 0.2f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.989f, 0, -0.017930f);
            tempBox.Center = CustomVector3(844.673f, 17.554f, -281.722f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(26f, 5f, 0.2f);
            
            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.989f, 0, -0.017930f);
            tempBox.Center = CustomVector3(844.673f, 0.836f, -281.722f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());
            #endregion

            // After the stacked boxes, nine tall boxes (7 wide, 64 high, centred at 32) go into
            // the same list. Seven sit close to the faces above, and two more stand at (870.386,
            // -289.077) and (891.225, -305.777).
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(7f, 64f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.9413f, 0, -0.3037f);
            tempBox.Center = CustomVector3(801.705f, 32f, -396.789f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(7f, 64f, 1.2f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.8457f, 0, -0.5134f);
            tempBox.Center = CustomVector3(784.804f, 32f, -376.169f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(7f, 64f, 1.2f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.6858f, 0, 0.7130f);
            tempBox.Center = CustomVector3(777.688f, 32f, -350.489f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(7f, 64f, 1.2f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.5570f, 0, -0.8037f);
            tempBox.Center = CustomVector3(781.597f, 32f, -324.132f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(7f, 64f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.9145f, 0, 0.3774f);
            tempBox.Center = CustomVector3(795.914f, 32f, -301.607f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(7f, 64f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.973f, 0, 0.1789f);
            tempBox.Center = CustomVector3(818.009f, 32f, -286.789f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(7f, 64f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.989f, 0, -0.017930f);
            tempBox.Center = CustomVector3(844.296f, 32f, -282.275f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(7f, 64f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.9625f, 0, -0.228f);
            tempBox.Center = CustomVector3(870.386f, 32f, -289.077f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(7f, 64f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.9025f, 0, -0.4047f);
            tempBox.Center = CustomVector3(891.225f, 32f, -305.777f);

            RoundBuilding1.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());
            #endregion
            #region Round2

            // Round building 2 outer walls: seven boxes 11.5 wide (the seventh 8 wide), 64 high,
            // centred at height 32 and turned about Y.
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(11.5f, 64f, 0.5f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.5526f, 0, -0.82056f);
            tempBox.Center = CustomVector3(-23.061f, 32f, 725.291f);

            RoundBuilding2.lstBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(11.5f, 64f, 0.5f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.3684f, 0, -0.918f);
            tempBox.Center = CustomVector3(-29.673f, 32f, 715.885f);

            RoundBuilding2.lstBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(11.5f, 64f, 0.5f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.9766f, 0, 0.158035f);
            tempBox.Center = new Vector3(-39.444f, 32f, 710.009f);

            RoundBuilding2.lstBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(11.5f, 64f, 0.5f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.9879f, 0, -0.05198f);
            tempBox.Center = CustomVector3(-50.63f, 32f, 708.81f);

            RoundBuilding2.lstBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(11.5f, 64f, 0.5f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.9568f, 0, -0.251f);
            tempBox.Center = CustomVector3(-61.474f, 32f, 712.326f);

            RoundBuilding2.lstBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(11.5f, 64f, 0.5f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.8841f, 0, -0.4436f);
            tempBox.Center = CustomVector3(-69.874f, 32f, 719.967f);

            RoundBuilding2.lstBoundingBox.Add(tempBox.ConvertToFrustum());

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(8f, 64f, 0.1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.7746f, 0, -0.615f);
            tempBox.Center = new Vector3(-74.683f, 32f, 730.524f);

            RoundBuilding2.lstBoundingBox.Add(tempBox.ConvertToFrustum());

            // Sixteen 6 x 15 x 1 boxes go to lstCheckForPlayerBoundingBox, and tempBox itself is
            // also added to lstTestBox. Their centre heights are 8, 24.5, 41 and 57: three at 8
            // and five at 24.5. The rows at 41 and 57 repeat the positions of the rows at 8 and
            // 24.5 higher up.
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(6f, 15f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.3661f, 0, -0.9187f);
            tempBox.Center = CustomVector3(-22.615f, 8f, 709.935f);

            RoundBuilding2.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());
            lstTestBox.Add(tempBox);

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(6f, 15f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, -1.0381f, 0, 0.0397f);
            tempBox.Center = CustomVector3(-50.757f, 8f, 699.809f);

            RoundBuilding2.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());
            lstTestBox.Add(tempBox);

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(6f, 15f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, -0.4485f, 0, -0.8814f);
            tempBox.Center = CustomVector3(-77.115f, 8f, 713.946f);

            RoundBuilding2.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());
            lstTestBox.Add(tempBox);

            // Second row at height 24.5: five boxes.
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(6f, 15f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, -0.5289f, 0, -0.8357f);
            tempBox.Center = CustomVector3(-14.818f, 24.5f, 752.693f);

            RoundBuilding2.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());
            lstTestBox.Add(tempBox);

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(6f, 15f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.5476f, 0, -0.8236f);
            tempBox.Center = CustomVector3(-13.869f, 24.5f, 722.784f);

            RoundBuilding2.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());
            lstTestBox.Add(tempBox);

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(6f, 15f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.1592f, 0, -0.9761f);
            tempBox.Center = CustomVector3(-35.502f, 24.5f, 702.063f);

            RoundBuilding2.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());
            lstTestBox.Add(tempBox);

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(6f, 15f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, -0.2559f, 0, -0.9553f);
            tempBox.Center = CustomVector3(-65.317f, 24.5f, 704.255f);

            RoundBuilding2.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());
            lstTestBox.Add(tempBox);

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(6f, 15f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.7746f, 0, -0.615f);
            tempBox.Center = CustomVector3(-83.643f, 24.5f, 727.912f);

            RoundBuilding2.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());
            lstTestBox.Add(tempBox);

            // Third row at height 41: the same three positions and orientations as the row at 8.
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(6f, 15f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.3661f, 0, -0.9187f);
            tempBox.Center = CustomVector3(-22.615f, 41f, 709.935f);

            RoundBuilding2.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());
            lstTestBox.Add(tempBox);

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(6f, 15f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, -1.0381f, 0, 0.0397f);
            tempBox.Center = CustomVector3(-50.757f, 41f, 699.809f);

            RoundBuilding2.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());
            lstTestBox.Add(tempBox);

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(6f, 15f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, -0.4485f, 0, -0.8814f);
            tempBox.Center = CustomVector3(-77.115f, 41f, 713.946f);

            RoundBuilding2.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());
            lstTestBox.Add(tempBox);

            // Fourth row at height 57: the same five positions and orientations as the row at
            // 24.5.
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(6f, 15f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, -0.5289f, 0, -0.8357f);
            tempBox.Center = CustomVector3(-14.818f, 57f, 752.693f);

            RoundBuilding2.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());
            lstTestBox.Add(tempBox);

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(6f, 15f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.5476f, 0, -0.8236f);
            tempBox.Center = CustomVector3(-13.869f, 57f, 722.784f);

            RoundBuilding2.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());
            lstTestBox.Add(tempBox);

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(6f, 15f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.1592f, 0, -0.9761f);
            tempBox.Center = CustomVector3(-35.502f, 57f, 702.063f);

            RoundBuilding2.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());
            lstTestBox.Add(tempBox);

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(6f, 15f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, -0.2559f, 0, -0.9553f);
            tempBox.Center = CustomVector3(-65.317f, 57f, 704.255f);

            RoundBuilding2.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());
            lstTestBox.Add(tempBox);

            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(6f, 15f, 1f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.7746f, 0, -0.615f);
            tempBox.Center = CustomVector3(-83.643f, 57f, 727.912f);

            RoundBuilding2.lstCheckForPlayerBoundingBox.Add(tempBox.ConvertToFrustum());
            lstTestBox.Add(tempBox);

            // An eighth outer wall box, 10.8 wide, with the same orientation and centre as the
            // first box of this section.
            tempBoundingBox.Min = CustomVector3(0, 0, 0);
            tempBoundingBox.Max = CustomVector3(10.8f, 64f, 0.5f);

            tempBox = BoundingOrientedBox.CreateFromBoundingBox(tempBoundingBox);
            tempBox.Orientation = CustomQuaternion(0, 0.5526f, 0, -0.82056f);
            tempBox.Center = CustomVector3(-23.061f, 32f, 725.291f);

            RoundBuilding2.lstBoundingBox.Add(tempBox.ConvertToFrustum());
            #endregion
            #region Prestige
            // The check box textures are set through the type name, so every CheckBox uses these
            // two textures.
            CheckBox.boxTexture = Engine.Content.Load<Texture2D>("Content/Textures/checkbox");
            CheckBox.tickTexture = Engine.Content.Load<Texture2D>("Content/PrestigeItems/zs_star_v002");

            // Three prestige check boxes start checked. Their list indices 0 to 2 match the Text
            // and Info lines below: breathing, headshot-only kills and bat attacks.
            for (int i = 0; i < 3; i++)
            {
                CheckBox checkBox = new CheckBox();
                checkBox.IsChecked = true;
                lstPrestigeCheckBox.Add(checkBox);
            }

            lstPrestigeCheckBox[0].Text = "Breathing Enabled";
            lstPrestigeCheckBox[1].Text = "Kill Only HeadShot";
            lstPrestigeCheckBox[2].Text = "Bat Attack On"; 
            lstPrestigeCheckBox[0].Info = "It enables breathing" + Environment.NewLine + "simulation for gun";
            lstPrestigeCheckBox[1].Info = "Kills the zombies only" + Environment.NewLine + "when you blow the head";
            lstPrestigeCheckBox[2].Info = "Enables the bats" + Environment.NewLine + "to attack you";


            #endregion

            #region Particles
            // Two more DPSF systems, initialised the same way as the fountain system and, like it,
            // not added to Components here.
            GameScene.bloodParticleSystemTemplate = new ExplosionFlyingSparksParticleSystem(this);
            GameScene.bloodParticleSystemTemplate.AutoInitialize(GraphicsDevice, Content, Engine.SpriteBatch);


            GameScene.blood1ParticleSystem = new ExplosionDebrisParticleSystem(this);
            GameScene.blood1ParticleSystem.AutoInitialize(GraphicsDevice, Content, Engine.SpriteBatch);

            #endregion

            // global:: selects the FrameRateCounter in the global namespace instead of any type of
            // that name in the imported namespaces. It gets IsDisposable false like the bodies
            // above.
            fps = new global::FrameRateCounter();
            
            fps.IsDisposable = false;
        }
    }
}
