using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics.PackedVector;
namespace ValdaLor
{
    struct ParticleVertex
    {
        // Vector to save the corner positions
        public Short2 Corner;

        // Vector to save the Position of particle
        public Vector3 Position;

        // Vector to save the velocity of particle
        public Vector3 Velocity;

        // Color to hold some random values
        public Color Random;

        // Float to save the time component of each particle
        public float Time;

        // Size in bytes of all the variables used in the structure
        public const int SizeInBytes = 36;

        // Vertex declarations are used to represent the objects in the vertex buffer
        public static readonly VertexDeclaration VertexDeclaration = new VertexDeclaration
            (
                new VertexElement(0, VertexElementFormat.Short2, VertexElementUsage.Position, 0),
                new VertexElement(4, VertexElementFormat.Vector3, VertexElementUsage.Position, 1),
                new VertexElement(16, VertexElementFormat.Vector3, VertexElementUsage.Normal, 0),
                new VertexElement(28, VertexElementFormat.Color, VertexElementUsage.Color, 0),
                new VertexElement(32, VertexElementFormat.Single, VertexElementUsage.TextureCoordinate, 0)
            );
    }
}
