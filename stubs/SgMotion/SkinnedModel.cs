// Stand-in for SgMotion's skinned model (a skinned animation library), which cannot be had.
// Working: a model with its skeleton (bind poses) and named animation clips, each with a
// duration and per-bone keyframes, as the pipeline stand-in
// (stubs/ContentPipeline/SgMotionContent.cs) writes them. Only the members the game calls.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SgMotion
{
    /// <summary>
    /// A model with the skeleton its skin is bound to and its animation clips.
    /// </summary>
    public class SkinnedModel
    {
        internal SkinnedModel(Model model, Skeleton skeleton, AnimationClipDictionary clips)
        {
            Model = model;
            SkeletonBones = skeleton;
            AnimationClips = clips;
        }

        public Model Model { get; private set; }
        public Skeleton SkeletonBones { get; private set; }
        public AnimationClipDictionary AnimationClips { get; private set; }
    }

    /// <summary>
    /// The skeleton's bones, each after its parent: parent index (-1 for a root), bind pose
    /// relative to the parent, and the inverse of the absolute bind pose.
    /// </summary>
    public class Skeleton
    {
        internal readonly string[] Names;
        internal readonly int[] Parents;
        internal readonly Matrix[] BindPose;
        internal readonly Matrix[] InverseBindPose;

        internal Skeleton(int count)
        {
            Names = new string[count];
            Parents = new int[count];
            BindPose = new Matrix[count];
            InverseBindPose = new Matrix[count];
        }

        internal int Count
        {
            get { return Names.Length; }
        }
    }

    /// <summary>
    /// A named clip of the given duration; each channel holds one bone's keyframes in time order.
    /// </summary>
    public class AnimationClip
    {
        internal readonly string Name;
        internal readonly TimeSpan Duration;
        internal readonly List<AnimationChannel> Channels = new List<AnimationChannel>();

        internal AnimationClip(string name, TimeSpan duration)
        {
            Name = name;
            Duration = duration;
        }
    }

    internal class AnimationChannel
    {
        public int Bone;
        public TimeSpan[] Times;
        public Matrix[] Transforms;
    }

    /// <summary>
    /// Clips by name; an unknown name gives null.
    /// </summary>
    public class AnimationClipDictionary
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

        public AnimationClip this[string name]
        {
            get
            {
                AnimationClip clip;
                return name != null && clips.TryGetValue(name, out clip) ? clip : null;
            }
        }

        internal void Add(AnimationClip clip)
        {
            clips[clip.Name] = clip;
        }
    }

    /// <summary>
    /// Reads what SkinnedModelWriter (stubs/ContentPipeline/SgMotionContent.cs) writes: the
    /// model; the bone count and each bone's name, parent, bind pose and inverse bind pose; the
    /// clip count and each clip's name, duration (ticks) and channels (bone index, keyframe
    /// count, each keyframe's time in ticks and transform).
    /// </summary>
    public class SkinnedModelReader : ContentTypeReader<SkinnedModel>
    {
        protected override SkinnedModel Read(ContentReader input, SkinnedModel existingInstance)
        {
            Model model = input.ReadObject<Model>();

            Skeleton skeleton = new Skeleton(input.ReadInt32());
            for (int i = 0; i < skeleton.Count; i++)
            {
                skeleton.Names[i] = input.ReadString();
                skeleton.Parents[i] = input.ReadInt32();
                skeleton.BindPose[i] = input.ReadMatrix();
                skeleton.InverseBindPose[i] = input.ReadMatrix();
            }

            AnimationClipDictionary clips = new AnimationClipDictionary();
            int clipCount = input.ReadInt32();
            for (int i = 0; i < clipCount; i++)
            {
                AnimationClip clip = new AnimationClip(input.ReadString(), TimeSpan.FromTicks(input.ReadInt64()));
                int channelCount = input.ReadInt32();
                for (int c = 0; c < channelCount; c++)
                {
                    AnimationChannel channel = new AnimationChannel();
                    channel.Bone = input.ReadInt32();
                    int keyCount = input.ReadInt32();
                    channel.Times = new TimeSpan[keyCount];
                    channel.Transforms = new Matrix[keyCount];
                    for (int k = 0; k < keyCount; k++)
                    {
                        channel.Times[k] = TimeSpan.FromTicks(input.ReadInt64());
                        channel.Transforms[k] = input.ReadMatrix();
                    }
                    clip.Channels.Add(channel);
                }
                clips.Add(clip);
            }

            return new SkinnedModel(model, skeleton, clips);
        }
    }
}
