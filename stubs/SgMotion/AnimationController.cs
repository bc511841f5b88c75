// Stand-in for SgMotion's animation controller (a skinned animation library), which cannot be
// had. Working: plays a clip of a SkinnedModel (see SkinnedModel.cs), cross-fades to another,
// loops it or stops on its last pose, and gives the skinned bone transforms (inverse bind pose
// times the animated absolute bone pose; identity when the skeleton has no bones). Only the
// members the game calls.
using System;
using Microsoft.Xna.Framework;

namespace SgMotion.Controllers
{
    public class AnimationController
    {
        readonly Skeleton skeleton;
        readonly Matrix[] localPose;
        readonly Matrix[] fadePose;
        readonly Matrix[] absolutePose;
        readonly Matrix[] skinnedBoneTransforms;

        AnimationClip clip;
        TimeSpan time;
        AnimationClip fadeFromClip;
        TimeSpan fadeFromTime;
        TimeSpan fadeDuration;
        TimeSpan fadeElapsed;

        public AnimationController(Skeleton skeleton)
        {
            this.skeleton = skeleton;
            int count = skeleton.Count;
            localPose = new Matrix[count];
            fadePose = new Matrix[count];
            absolutePose = new Matrix[count];
            skinnedBoneTransforms = new Matrix[Math.Max(count, 1)];
            Speed = 1f;
            LoopEnabled = true;
            ComputePose(Matrix.Identity);
        }

        /// <summary>
        /// Playback rate: 1 is the clip's own speed.
        /// </summary>
        public float Speed { get; set; }

        /// <summary>
        /// When true a clip starts over at its end; when false it stops on its last pose.
        /// </summary>
        public bool LoopEnabled { get; set; }

        public Matrix[] SkinnedBoneTransforms
        {
            get { return skinnedBoneTransforms; }
        }

        /// <summary>
        /// Plays the clip from its start at once (null stops playing: the skeleton keeps its bind pose).
        /// </summary>
        public void StartClip(AnimationClip animationClip)
        {
            clip = animationClip;
            time = TimeSpan.Zero;
            fadeFromClip = null;
        }

        /// <summary>
        /// Plays the clip from its start, blending from the current pose over fadeTime.
        /// </summary>
        public void CrossFade(AnimationClip animationClip, TimeSpan fadeTime)
        {
            if (fadeTime <= TimeSpan.Zero || clip == null)
            {
                StartClip(animationClip);
                return;
            }
            fadeFromClip = clip;
            fadeFromTime = time;
            fadeDuration = fadeTime;
            fadeElapsed = TimeSpan.Zero;
            clip = animationClip;
            time = TimeSpan.Zero;
        }

        /// <summary>
        /// Advances playback by elapsedTime times Speed and recomputes the bone transforms, with
        /// parent as the root bones' parent transform.
        /// </summary>
        public void Update(TimeSpan elapsedTime, Matrix parent)
        {
            TimeSpan step = TimeSpan.FromTicks((long)(elapsedTime.Ticks * Speed));
            time = Advance(clip, time, step);
            if (fadeFromClip != null)
            {
                fadeFromTime = Advance(fadeFromClip, fadeFromTime, step);
                fadeElapsed += step;
                if (fadeElapsed >= fadeDuration)
                    fadeFromClip = null;
            }
            ComputePose(parent);
        }

        TimeSpan Advance(AnimationClip animationClip, TimeSpan current, TimeSpan step)
        {
            if (animationClip == null || animationClip.Duration <= TimeSpan.Zero)
                return TimeSpan.Zero;
            TimeSpan next = current + step;
            if (next < TimeSpan.Zero)
                next = TimeSpan.Zero;
            if (next >= animationClip.Duration)
            {
                if (LoopEnabled)
                    next = TimeSpan.FromTicks(next.Ticks % animationClip.Duration.Ticks);
                else
                    next = animationClip.Duration;
            }
            return next;
        }

        void ComputePose(Matrix parent)
        {
            int count = skeleton.Count;
            if (count == 0)
            {
                skinnedBoneTransforms[0] = Matrix.Identity;
                return;
            }

            SamplePose(clip, time, localPose);
            if (fadeFromClip != null)
            {
                SamplePose(fadeFromClip, fadeFromTime, fadePose);
                float amount = (float)(fadeElapsed.TotalSeconds / fadeDuration.TotalSeconds);
                for (int i = 0; i < count; i++)
                    localPose[i] = Blend(fadePose[i], localPose[i], amount);
            }

            for (int i = 0; i < count; i++)
            {
                int parentIndex = skeleton.Parents[i];
                absolutePose[i] = localPose[i] * (parentIndex >= 0 ? absolutePose[parentIndex] : parent);
                skinnedBoneTransforms[i] = skeleton.InverseBindPose[i] * absolutePose[i];
            }
        }

        void SamplePose(AnimationClip animationClip, TimeSpan at, Matrix[] pose)
        {
            Array.Copy(skeleton.BindPose, pose, pose.Length);
            if (animationClip == null)
                return;
            foreach (AnimationChannel channel in animationClip.Channels)
            {
                if (channel.Bone < 0 || channel.Bone >= pose.Length || channel.Times.Length == 0)
                    continue;
                int last = channel.Times.Length - 1;
                if (at <= channel.Times[0])
                {
                    pose[channel.Bone] = channel.Transforms[0];
                }
                else if (at >= channel.Times[last])
                {
                    pose[channel.Bone] = channel.Transforms[last];
                }
                else
                {
                    int k = 0;
                    while (channel.Times[k + 1] <= at)
                        k++;
                    double span = (channel.Times[k + 1] - channel.Times[k]).TotalSeconds;
                    float amount = span > 0 ? (float)((at - channel.Times[k]).TotalSeconds / span) : 0f;
                    pose[channel.Bone] = Blend(channel.Transforms[k], channel.Transforms[k + 1], amount);
                }
            }
        }

        /// <summary>
        /// Interpolates two bone transforms by scale, rotation and translation.
        /// </summary>
        static Matrix Blend(Matrix from, Matrix to, float amount)
        {
            Vector3 fromScale, toScale, fromTranslation, toTranslation;
            Quaternion fromRotation, toRotation;
            if (!from.Decompose(out fromScale, out fromRotation, out fromTranslation) ||
                !to.Decompose(out toScale, out toRotation, out toTranslation))
                return Matrix.Lerp(from, to, amount);
            return Matrix.CreateScale(Vector3.Lerp(fromScale, toScale, amount)) *
                   Matrix.CreateFromQuaternion(Quaternion.Slerp(fromRotation, toRotation, amount)) *
                   Matrix.CreateTranslation(Vector3.Lerp(fromTranslation, toTranslation, amount));
        }
    }
}
