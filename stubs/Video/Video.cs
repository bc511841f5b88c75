// Stand-in for Microsoft.Xna.Framework.Media.Video and VideoPlayer (a video decoder), whose
// MonoGame DesktopGL versions throw NotImplementedException. Compiled into the game's own
// assembly (the game's csproj links this file), so these names win over MonoGame's.
// Plain: Play makes State Playing until Stop; GetTexture() gives a blank frame.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    public sealed class Video
    {
        /// <summary>
        /// The content reader (stubs/Video/VideoReader.cs) makes a Video with this constructor:
        /// the GraphicsDevice from the ContentManager's IGraphicsDeviceService, and the frame
        /// size and duration read from the asset.
        /// </summary>
        public Video(GraphicsDevice graphicsDevice, int width, int height, TimeSpan duration)
        {
            GraphicsDevice = graphicsDevice;
            Width = width;
            Height = height;
            Duration = duration;
        }

        public GraphicsDevice GraphicsDevice { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public TimeSpan Duration { get; private set; }
    }

    public sealed class VideoPlayer
    {
        Video video;
        Texture2D frame;

        public VideoPlayer()
        {
            State = MediaState.Stopped;
        }

        public MediaState State { get; private set; }

        public bool IsLooped { get; set; }

        public void Play(Video video)
        {
            this.video = video;
            State = MediaState.Playing;
        }

        public void Stop()
        {
            State = MediaState.Stopped;
        }

        /// <summary>
        /// The current frame: a blank (black) texture of the video's size, made on first use.
        /// </summary>
        public Texture2D GetTexture()
        {
            if (video == null)
                throw new InvalidOperationException("No video has been played.");
            if (frame == null || frame.Width != video.Width || frame.Height != video.Height)
            {
                if (frame != null)
                    frame.Dispose();
                frame = new Texture2D(video.GraphicsDevice, video.Width, video.Height);
                Color[] pixels = new Color[video.Width * video.Height];
                for (int i = 0; i < pixels.Length; i++)
                    pixels[i] = Color.Black;
                frame.SetData(pixels);
            }
            return frame;
        }
    }
}
