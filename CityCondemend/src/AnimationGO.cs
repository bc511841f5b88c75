/*
 * Drives a skinned character: the constructor wraps the model in a dynamic, renderable scene
 * object with an identity world matrix, builds an animation controller over the skeleton and
 * starts the "Idle" clip. Each Update hands the controller's skinned bone transforms to the scene
 * object, then advances the controller by the engine's elapsed game time. PlayAnimation
 * cross-fades to a named clip and records its name. HeadSpear and BoundingBox rebuild hit volumes
 * on every read from position and Rotation, sharing the scratch fields tmpRot and tempPos.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using SgMotion;
using SgMotion.Controllers;
using SynapseGaming.LightingSystem.Rendering;
using ValdaLor;

namespace CityCondemend
{
    public class AnimationGO : Component
    {
        internal int activeAnimationClip = 0;
        internal SgMotion.SkinnedModel skinnedModel;
        internal SgMotion.Controllers.AnimationController animationController = null;

        SceneObject animationSceneObject = null;
        public SceneObject AnimationSceneObject
        {
            get { return animationSceneObject; }
            set { animationSceneObject = value; }
        }

        /// <summary>
        /// Only the hit-volume getters read position here; no code in this class writes it into the
        /// scene object's World matrix, which the constructor leaves at identity.
        /// </summary>
        internal Vector3 position = new Vector3();
        internal Vector3 scale = new Vector3(1);

        Vector3 rotation = new Vector3();

        
        internal float speed = .01f;

        public bool PlayInLoop
        {
            get { return animationController.LoopEnabled; }
            // Setting is ignored while there is no controller.
            set { if (animationController != null) animationController.LoopEnabled = value; }
        }

        internal string currentAction;
        public string CurrentAction
        {
            get { return currentAction; }
        }

        Vector3 bbSize = new Vector3();
        public Vector3 BoundingBoxSize { get { return bbSize; } set { bbSize = value; } }

        public Vector3 Rotation
        {
            get { return rotation; }
            // Each axis is passed through Util.WrapAngle on assignment, so reading Rotation
            // returns the processed angles rather than the raw ones assigned.
            set { rotation = value; rotation = new Vector3(Util.WrapAngle(rotation.X), Util.WrapAngle(rotation.Y), Util.WrapAngle(rotation.Z)); }
        }

        private BoundingSphere headSpear = new BoundingSphere();
        /// <summary>
        /// Public tuning values for the head sphere: its facing offset, distance ahead of position,
        /// height above it and radius.
        /// </summary>
        public Vector3 rotOffsetHead = new Vector3(0f, 1.16f, 0f);
        public float posOffset = 0.2f;
        public float yOffset = 6;
        public float radius = 0.7f;

        Vector3 rotOffsetBody = new Vector3(0f, 1.57f, 0f);

        /// <summary>
        /// Scratch values overwritten by every read of HeadSpear or BoundingBox.
        /// </summary>
        Matrix tmpRot;
        Vector3 tempPos;

        public BoundingSphere HeadSpear
        {
            get
            {
                // The unit X axis is turned by the facing minus rotOffsetHead, pushed posOffset
                // along it, then raised by yOffset; with the defaults the centre sits 0.2 units
                // out and 6 up, radius 0.7.
                tmpRot = MathUtil.Vector3ToMatrix(Rotation - rotOffsetHead);
                tempPos = Vector3.Transform(new Vector3(1, 0, 0), tmpRot);
                tempPos = position + tempPos * posOffset;
                tempPos.Y += yOffset;
                headSpear.Center = tempPos;
                headSpear.Radius = radius;
                return headSpear;
            }
        }

        public BoundingBox BoundingBox
        {
            get
            {
                // The box centre lies 0.5 units along the unit X axis turned by facing minus
                // rotOffsetBody. Its bottom is at the centre's height and its top half of bbSize.Y
                // above; e.g. bbSize (2,4,2) at centre origin gives min (-1,0,-1), max (1,2,1).
                tmpRot = MathUtil.Vector3ToMatrix(Rotation - rotOffsetBody);
                tempPos = Vector3.Transform(new Vector3(1, 0, 0), tmpRot);
                tempPos = position + tempPos * .5f;
                return new BoundingBox(tempPos - new Vector3(bbSize.X / 2, 0, bbSize.Z / 2),
                    tempPos + bbSize / 2);
            }
        }

        public SgMotion.Controllers.AnimationController AnimationController { get { return animationController; } }

        public int ActiveAnimationClip
        {
            get { return activeAnimationClip; }
            set { activeAnimationClip = value; }
        }

        public AnimationGO(SgMotion.SkinnedModel Model)
        {
            skinnedModel = Model;

            //setup the scene objects for display
            animationSceneObject = new SceneObject(skinnedModel.Model);
            animationSceneObject.ObjectType = SynapseGaming.LightingSystem.Core.ObjectType.Dynamic;
            animationSceneObject.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.Renderable;
            animationSceneObject.World = Matrix.Identity;

            animationController = new SgMotion.Controllers.AnimationController(skinnedModel.SkeletonBones);
            // The model's clips must include one named "Idle"; currentAction stays null until a
            // PlayAnimation call succeeds.
            animationController.StartClip(skinnedModel.AnimationClips["Idle"]);
        }

        public override void Update()
        {
            //update animation
            if (animationController != null)
            {
                //apply the updated bone transforms to the skinned model
                animationSceneObject.SkinBones = animationController.SkinnedBoneTransforms;

                //update the standard controller and pass in elapsed game time
                animationController.Update(global::ValdaLor.Engine.GameTime.ElapsedGameTime, Matrix.Identity);
            }

            base.Update();
        }

        /// <summary>
        /// Does nothing when there is no controller or the clip lookup yields null; only an
        /// accepted clip changes CurrentAction.
        /// </summary>
        public void PlayAnimation(string action, TimeSpan fadeTime)
        {
            if (animationController != null && 
                skinnedModel.AnimationClips[action] != null)
            {
                currentAction = action;
                animationController.CrossFade(skinnedModel.AnimationClips[action], fadeTime);
            }
        }
    }
}
