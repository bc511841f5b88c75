// Stand-in writer for a video: writes only the frame size and duration, which the stand-in
// Video's reader (stubs/Video/VideoReader.cs, compiled into the game assembly) reads back.
using System;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;

namespace ContentPipelineStubs
{
    public class VideoPlaceholder
    {
        public int Width;
        public int Height;
        public TimeSpan Duration;
    }

    [ContentTypeWriter]
    public class VideoPlaceholderWriter : ContentTypeWriter<VideoPlaceholder>
    {
        protected override void Write(ContentWriter output, VideoPlaceholder value)
        {
            output.Write(value.Width);
            output.Write(value.Height);
            output.Write(value.Duration.Ticks);
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            return "Microsoft.Xna.Framework.Media.Video, CityCondemend";
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "Microsoft.Xna.Framework.Media.VideoReader, CityCondemend";
        }
    }
}
