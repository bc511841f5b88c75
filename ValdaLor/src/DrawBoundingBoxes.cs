/*
 * Draws debug wireframes of axis-aligned boxes, oriented boxes and spheres with BasicEffect,
 * taking view and projection from the registered Camera service on each call. Box drawing copies
 * eight corners into one shared vertex array and joins them with a fixed edge list. Sphere drawing
 * draws one unit circle three times with different world transforms. Effects and GPU buffers are
 * created on first use and kept in static fields, so Engine.GraphicsDevice must exist before the
 * first draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ValdaLor
{
    public static class DrawBoundingBoxes
    {
        /// <summary>
        /// Shared by both box overloads and overwritten on each call; one entry per corner.
        /// </summary>
        static VertexPositionColor[] vertices = new VertexPositionColor[BoundingBox.CornerCount];
        /// <summary>
        /// Twelve pairs of corner indices, one per edge: 0-3 loop around one face, 4-7 around the
        /// opposite face, and the middle pairs join matching corners. XNA's GetCorners lists the
        /// near face first, then the far face.
        /// </summary>
        static int[] indices = new int[] { 0, 1, 1, 2, 2, 3, 3, 0, 0, 4, 1, 5, 
                                        2, 6, 3, 7, 4, 5, 5, 6, 6, 7, 7, 4 };
        static BasicEffect boxEffect;
        static IndexBuffer indexBuffer;
        static VertexBuffer vertexBuffer;
        private const int CIRCLE_NUM_POINTS = 32;

        public static void DrawBoundingBox(BoundingBox box, Color color)
        {
            // Created on the first call and shared with the oriented-box overload; World is left
            // at identity, so the corners are drawn as given.
            if (boxEffect == null)
            {
                boxEffect = new BasicEffect(Engine.GraphicsDevice);
                boxEffect.VertexColorEnabled = true;
                boxEffect.LightingEnabled = false;
            }

            Vector3[] corners = box.GetCorners();

            for (int i = 0; i < BoundingBox.CornerCount; ++i)
            {
                vertices[i].Position = corners[i];
                vertices[i].Color = color;
            }

            boxEffect.View = Engine.Services.GetService<Camera>().ViewMatrix;
            boxEffect.Projection = Engine.Services.GetService<Camera>().ProjectionMatrix;

            int passCount = boxEffect.CurrentTechnique.Passes.Count;

            for (int pass = 0; pass < passCount; pass++)
            {
                boxEffect.CurrentTechnique.Passes[pass].Apply();
                // LineList with indices.Length / 2 = 12 primitives, one per edge pair.
                Engine.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionColor>(PrimitiveType.LineList,
                    vertices, 0, BoundingBox.CornerCount, indices, 0, indices.Length / 2);
            }
        }

        public static void DrawBoundingBox(BoundingOrientedBox box, Color color)
        {
            if (boxEffect == null)
            {
                boxEffect = new BasicEffect(Engine.GraphicsDevice);
                boxEffect.VertexColorEnabled = true;
                boxEffect.LightingEnabled = false;
            }

            // Copies CornerCount corners, so this relies on the oriented box returning at least
            // that many.
            Vector3[] corners = box.GetCorners();

            for (int i = 0; i < BoundingBox.CornerCount; ++i)
            {
                vertices[i].Position = corners[i];
                vertices[i].Color = color;
            }

            boxEffect.View = Engine.Services.GetService<Camera>().ViewMatrix;
            boxEffect.Projection = Engine.Services.GetService<Camera>().ProjectionMatrix;

            int passCount = boxEffect.CurrentTechnique.Passes.Count;

            for (int pass = 0; pass < passCount; pass++)
            {
                boxEffect.CurrentTechnique.Passes[pass].Apply();
                Engine.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionColor>(PrimitiveType.LineList,
                    vertices, 0, BoundingBox.CornerCount, indices, 0, indices.Length / 2);
            }
        }

        static VertexPositionColor[] sphereVertices;
        static short[] sphereIndices;
        static BasicEffect sphereEffect;
        public static void DrawBoundingSphere(BoundingSphere sphere)
        {
            // Angle step between the CIRCLE_NUM_POINTS points on the circle.
            double radiansBetweenPoints = Util.TWOPI / CIRCLE_NUM_POINTS;

            sphereVertices = new VertexPositionColor[CIRCLE_NUM_POINTS + 1];

            // Vertex 0 is the origin; the index list starts at 1, so it is never drawn.
            sphereVertices[0] = new VertexPositionColor(Vector3.Zero, Color.Red);

            for (int i = 1; i <= CIRCLE_NUM_POINTS; ++i)
            {
                // Point i sits at the sine and cosine of i steps on a unit circle in the XY plane,
                // rounded to four decimals; the world matrix scales it to the radius.
                float x = (float)Math.Round(Math.Sin(radiansBetweenPoints * i), 4);
                float y = (float)Math.Round(Math.Cos(radiansBetweenPoints * i), 4);
                Vector3 circlePoint = new Vector3(x, y, 0.0f);
                sphereVertices[i] = new VertexPositionColor(circlePoint, Color.Red);
            }

            // Filled only on the first call; later calls rebuild identical arrays, so the stored
            // data still matches.
            if (vertexBuffer == null)
            {
                vertexBuffer = new VertexBuffer(Engine.GraphicsDevice, typeof(VertexPositionColor),
                                                 sphereVertices.Length, BufferUsage.None);
                vertexBuffer.SetData<VertexPositionColor>(sphereVertices);
            }

            sphereIndices = new short[CIRCLE_NUM_POINTS + 1];
            for (int i = 0; i < CIRCLE_NUM_POINTS; ++i)
            {
                sphereIndices[i] = (short)(i + 1);
            }
            // The closing index 1 returns the strip to its first point: 33 indices give 32 line
            // segments.
            sphereIndices[CIRCLE_NUM_POINTS] = 1;

            if (indexBuffer == null)
            {
                indexBuffer = new IndexBuffer(Engine.GraphicsDevice, IndexElementSize.SixteenBits,
                                              sphereIndices.Length, BufferUsage.None);
                indexBuffer.SetData<short>(sphereIndices);
            }

            Matrix worldScale;
            Matrix worldTranslate;
            Matrix worldXRot;
            Matrix worldYRot;

            bool usingLighting = false;


            // In XNA's row-vector order the left matrix applies first, so each circle is rotated,
            // then scaled by the radius, then moved to the center.
            worldScale = Matrix.CreateScale(sphere.Radius);
            worldTranslate = Matrix.CreateTranslation(sphere.Center);
            worldYRot = Matrix.CreateRotationY(MathHelper.ToRadians(90.0f));
            worldXRot = Matrix.CreateRotationX(MathHelper.ToRadians(90.0f));

            if (sphereEffect == null)
            {
                sphereEffect = new BasicEffect(Engine.GraphicsDevice);
                sphereEffect.VertexColorEnabled = true;
                sphereEffect.LightingEnabled = usingLighting;
            }


            sphereEffect.View = Engine.Services.GetService<Camera>().ViewMatrix;
            sphereEffect.Projection = Engine.Services.GetService<Camera>().ProjectionMatrix;

            int passCount = sphereEffect.CurrentTechnique.Passes.Count;

            for (int i = 0; i < passCount; ++i)
            {
                sphereEffect.CurrentTechnique.Passes[i].Apply();
                
                Engine.GraphicsDevice.SetVertexBuffer(vertexBuffer);
                Engine.GraphicsDevice.Indices = indexBuffer;

                // Apply is called again after each World change so the new matrix reaches the
                // device before drawing; this first ring is the unrotated XY circle.
                sphereEffect.World = worldScale * worldTranslate;
                sphereEffect.CurrentTechnique.Passes[i].Apply();
                Engine.GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.LineStrip, 0, 0,
                                                            sphereVertices.Length, 0, CIRCLE_NUM_POINTS);

                // A 90-degree turn about Y puts the ring in the YZ plane, and the next draw turns
                // it about X into the XZ plane, giving three orthogonal rings.
                sphereEffect.World = worldYRot * worldScale * worldTranslate;
                sphereEffect.CurrentTechnique.Passes[i].Apply();
                Engine.GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.LineStrip, 0, 0,
                                                            sphereVertices.Length, 0, CIRCLE_NUM_POINTS);

                sphereEffect.World = worldXRot * worldScale * worldTranslate;
                sphereEffect.CurrentTechnique.Passes[i].Apply();
                Engine.GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.LineStrip, 0, 0,
                                                            sphereVertices.Length, 0, CIRCLE_NUM_POINTS);
            }
        }
    }
}
