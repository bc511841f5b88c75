// Stand-in for a cube map's art: makes a TextureCube whose six faces are the imported image.
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;

namespace ContentPipelineStubs
{
    [ContentProcessor(DisplayName = "Cube From Image (stand-in)")]
    public class CubeFromImageProcessor : ContentProcessor<TextureContent, TextureCubeContent>
    {
        public override TextureCubeContent Process(TextureContent input, ContentProcessorContext context)
        {
            BitmapContent face = input.Faces[0][0];
            TextureCubeContent cube = new TextureCubeContent();
            for (int i = 0; i < 6; i++)
            {
                PixelBitmapContent<Microsoft.Xna.Framework.Color> copy =
                    new PixelBitmapContent<Microsoft.Xna.Framework.Color>(face.Width, face.Height);
                BitmapContent.Copy(face, copy);
                cube.Faces[i] = new MipmapChain(copy);
            }
            return cube;
        }
    }
}
