// Pipeline stand-in for SgMotion's skinned model processor (the animation library cannot be
// had): working. SkinnedModelProcessor builds the model with MonoGame's ModelProcessor and adds the
// skeleton (bind poses, flattened so each bone follows its parent) and the animation clips found
// in the source; the Clips parameter (names, e.g. "Idle,Walk") with ClipDurations (seconds in the
// same order, e.g. "2,1.2") adds named clips of that duration without keyframes for any the
// source lacks (a placeholder model has none). SkinnedModelWriter names the runtime reader of the SgMotion stand-in
// (stubs/SgMotion/SkinnedModel.cs, assembly SgMotionStub).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;

namespace SgMotionPipeline
{
    public class SkinnedBoneContent
    {
        public string Name;
        public int Parent;
        public Matrix BindPose;
        public Matrix InverseBindPose;
    }

    public class SkinnedChannelContent
    {
        public int Bone;
        public List<TimeSpan> Times = new List<TimeSpan>();
        public List<Matrix> Transforms = new List<Matrix>();
    }

    public class SkinnedClipContent
    {
        public string Name;
        public TimeSpan Duration;
        public List<SkinnedChannelContent> Channels = new List<SkinnedChannelContent>();
    }

    public class SkinnedModelContent
    {
        public ModelContent Model;
        public List<SkinnedBoneContent> Bones = new List<SkinnedBoneContent>();
        public List<SkinnedClipContent> Clips = new List<SkinnedClipContent>();
    }

    [ContentProcessor(DisplayName = "Skinned Model - SgMotion stand-in")]
    public class SkinnedModelProcessor : ContentProcessor<NodeContent, SkinnedModelContent>
    {
        /// <summary>
        /// The effect given to the model's materials (SkinnedEffect for a skinned source).
        /// </summary>
        [DefaultValue(MaterialProcessorDefaultEffect.BasicEffect)]
        public MaterialProcessorDefaultEffect DefaultEffect { get; set; } = MaterialProcessorDefaultEffect.BasicEffect;

        /// <summary>
        /// Names of clips to add when the source lacks them, separated by commas.
        /// </summary>
        [DefaultValue("")]
        public string Clips { get; set; } = "";

        /// <summary>
        /// The added clips' durations in seconds, in the order of Clips, separated by commas (a
        /// clip without one lasts one second).
        /// </summary>
        [DefaultValue("")]
        public string ClipDurations { get; set; } = "";

        public override SkinnedModelContent Process(NodeContent input, ContentProcessorContext context)
        {
            SkinnedModelContent result = new SkinnedModelContent();

            BoneContent skeleton = MeshHelper.FindSkeleton(input);
            if (skeleton != null)
            {
                IList<BoneContent> bones = MeshHelper.FlattenSkeleton(skeleton);
                foreach (BoneContent bone in bones)
                {
                    result.Bones.Add(new SkinnedBoneContent
                    {
                        Name = bone.Name,
                        Parent = bones.IndexOf(bone.Parent as BoneContent),
                        BindPose = bone.Transform,
                        InverseBindPose = Matrix.Invert(bone.AbsoluteTransform)
                    });
                }
                foreach (KeyValuePair<string, AnimationContent> animation in skeleton.Animations)
                {
                    SkinnedClipContent clip = new SkinnedClipContent { Name = animation.Key, Duration = animation.Value.Duration };
                    foreach (KeyValuePair<string, AnimationChannel> channel in animation.Value.Channels)
                    {
                        int boneIndex = result.Bones.FindIndex(b => b.Name == channel.Key);
                        if (boneIndex < 0)
                            continue;
                        SkinnedChannelContent keys = new SkinnedChannelContent { Bone = boneIndex };
                        foreach (AnimationKeyframe keyframe in channel.Value)
                        {
                            keys.Times.Add(keyframe.Time);
                            keys.Transforms.Add(keyframe.Transform);
                        }
                        clip.Channels.Add(keys);
                    }
                    result.Clips.Add(clip);
                }
            }

            string[] names = (Clips ?? "").Split(',');
            string[] durations = (ClipDurations ?? "").Split(',');
            for (int i = 0; i < names.Length; i++)
            {
                string name = names[i].Trim();
                if (name.Length == 0 || result.Clips.Exists(c => c.Name == name))
                    continue;
                double seconds = i < durations.Length && durations[i].Trim().Length > 0 ? double.Parse(durations[i].Trim(), CultureInfo.InvariantCulture) : 1.0;
                result.Clips.Add(new SkinnedClipContent { Name = name, Duration = TimeSpan.FromSeconds(seconds) });
            }

            UseDefaultMaterial(input);
            result.Model = new ModelProcessor { DefaultEffect = DefaultEffect }.Process(input, context);
            return result;
        }

        /// <summary>
        /// Gives geometry without an effect material (a source with no material, such as the
        /// placeholder box, imports as a bare MaterialContent that no runtime reader knows) the
        /// DefaultEffect's material.
        /// </summary>
        void UseDefaultMaterial(NodeContent node)
        {
            MeshContent mesh = node as MeshContent;
            if (mesh != null)
            {
                foreach (GeometryContent geometry in mesh.Geometry)
                {
                    if (geometry.Material == null || geometry.Material.GetType() == typeof(MaterialContent))
                    {
                        MaterialContent material = MaterialProcessor.CreateDefaultMaterial(DefaultEffect);
                        if (geometry.Material != null)
                            material.Name = geometry.Material.Name;
                        geometry.Material = material;
                    }
                }
            }
            foreach (NodeContent child in node.Children)
                UseDefaultMaterial(child);
        }
    }

    [ContentTypeWriter]
    public class SkinnedModelWriter : ContentTypeWriter<SkinnedModelContent>
    {
        protected override void Write(ContentWriter output, SkinnedModelContent value)
        {
            output.WriteObject(value.Model);

            output.Write(value.Bones.Count);
            foreach (SkinnedBoneContent bone in value.Bones)
            {
                output.Write(bone.Name ?? "");
                output.Write(bone.Parent);
                output.Write(bone.BindPose);
                output.Write(bone.InverseBindPose);
            }

            output.Write(value.Clips.Count);
            foreach (SkinnedClipContent clip in value.Clips)
            {
                output.Write(clip.Name);
                output.Write(clip.Duration.Ticks);
                output.Write(clip.Channels.Count);
                foreach (SkinnedChannelContent channel in clip.Channels)
                {
                    output.Write(channel.Bone);
                    output.Write(channel.Times.Count);
                    for (int k = 0; k < channel.Times.Count; k++)
                    {
                        output.Write(channel.Times[k].Ticks);
                        output.Write(channel.Transforms[k]);
                    }
                }
            }
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "SgMotion.SkinnedModelReader, SgMotionStub";
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            return "SgMotion.SkinnedModel, SgMotionStub";
        }
    }
}
