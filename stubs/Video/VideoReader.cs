// Stand-in content reader for the stand-in Video (Video.cs, a video decoder's asset): reads the
// frame size and duration that the stand-in pipeline's VideoPlaceholderWriter wrote. Compiled
// into the game assembly with Video.cs, so the .xnb names it "...VideoReader, CityCondemend".
using System;
using Microsoft.Xna.Framework.Content;

namespace Microsoft.Xna.Framework.Media
{
    internal class VideoReader : ContentTypeReader<Video>
    {
        protected override Video Read(ContentReader input, Video existingInstance)
        {
            int width = input.ReadInt32();
            int height = input.ReadInt32();
            TimeSpan duration = TimeSpan.FromTicks(input.ReadInt64());
            return new Video(input.GetGraphicsDevice(), width, height, duration);
        }
    }
}
