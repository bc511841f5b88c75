// Stand-in for the effect compiler (mgfxc), which needs Wine here: builds a MonoGame effect for
// OpenGL (MGFX, read back by MonoGame's EffectReader) from a small XML description holding the
// effect's parameters and plain GLSL shaders, so no HLSL is compiled.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;

namespace ContentPipelineStubs
{
    /// <summary>One effect parameter: Kind is Float, Vector3, Matrix, Texture2D or TextureCube.</summary>
    public class PlaceholderEffectParameter
    {
        public string Name;
        public string Kind;
    }

    /// <summary>The XML asset: parameters and GLSL code (an empty shader is left out of the pass).</summary>
    public class PlaceholderEffect
    {
        public List<PlaceholderEffectParameter> Parameters = new List<PlaceholderEffectParameter>();
        [ContentSerializer(Optional = true)]
        public string VertexShader = "";
        [ContentSerializer(Optional = true)]
        public string PixelShader = "";
    }

    [ContentProcessor(DisplayName = "Placeholder Effect (stand-in)")]
    public class PlaceholderEffectProcessor : ContentProcessor<PlaceholderEffect, CompiledEffectContent>
    {
        const int Signature = 0x5846474D; // "MGFX"
        const byte MgfxVersion = 11;
        const byte OpenGLProfile = 0;

        public override CompiledEffectContent Process(PlaceholderEffect input, ContentProcessorContext context)
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter w = new BinaryWriter(body);

            // No constant buffers: the shaders read no parameter.
            w.Write(0);

            List<string> shaders = new List<string>();
            int vertexIndex = -1, pixelIndex = -1;
            if (!string.IsNullOrWhiteSpace(input.VertexShader))
            {
                vertexIndex = shaders.Count;
                shaders.Add(input.VertexShader);
            }
            if (!string.IsNullOrWhiteSpace(input.PixelShader))
            {
                pixelIndex = shaders.Count;
                shaders.Add(input.PixelShader);
            }
            w.Write(shaders.Count);
            for (int i = 0; i < shaders.Count; i++)
            {
                w.Write(i == vertexIndex);
                w.Write("placeholder");
                w.Write("main");
                byte[] code = System.Text.Encoding.ASCII.GetBytes(shaders[i]);
                w.Write(code.Length);
                w.Write(code);
                w.Write((byte)0); // samplers (a sampler2D uniform left unset reads texture unit 0)
                w.Write((byte)0); // constant buffers
                w.Write((byte)0); // attributes
            }

            w.Write(input.Parameters.Count);
            foreach (PlaceholderEffectParameter p in input.Parameters)
            {
                byte parameterClass, parameterType, rows, columns;
                switch (p.Kind)
                {
                    case "Float": parameterClass = 0; parameterType = 3; rows = 1; columns = 1; break;
                    case "Vector3": parameterClass = 1; parameterType = 3; rows = 1; columns = 3; break;
                    case "Matrix": parameterClass = 2; parameterType = 3; rows = 4; columns = 4; break;
                    case "Texture2D": parameterClass = 3; parameterType = 7; rows = 0; columns = 0; break;
                    case "TextureCube": parameterClass = 3; parameterType = 9; rows = 0; columns = 0; break;
                    default: throw new InvalidContentException("Unknown parameter kind '" + p.Kind + "' for " + p.Name);
                }
                w.Write(parameterClass);
                w.Write(parameterType);
                w.Write(p.Name);
                w.Write(""); // semantic
                w.Write(0); // annotations
                w.Write(rows);
                w.Write(columns);
                w.Write(0); // struct members
                w.Write(0); // array elements
                if (parameterType == 3)
                    for (int i = 0; i < rows * columns; i++)
                        w.Write(0f);
            }

            // One technique with one pass, no render states.
            w.Write(1);
            w.Write("Placeholder");
            w.Write(0);
            w.Write(1);
            w.Write("P0");
            w.Write(0);
            w.Write(vertexIndex);
            w.Write(pixelIndex);
            w.Write(false);
            w.Write(false);
            w.Write(false);

            w.Write(Signature);
            w.Flush();

            byte[] bodyBytes = body.ToArray();
            MemoryStream file = new MemoryStream();
            BinaryWriter f = new BinaryWriter(file);
            f.Write(Signature);
            f.Write(MgfxVersion);
            f.Write(OpenGLProfile);
            f.Write(EffectKey(bodyBytes)); // the device caches effects by this key
            f.Write(bodyBytes);
            f.Flush();
            return new CompiledEffectContent(file.ToArray());
        }

        static int EffectKey(byte[] data)
        {
            // FNV-1a
            unchecked
            {
                int hash = (int)2166136261;
                foreach (byte b in data)
                    hash = (hash ^ b) * 16777619;
                return hash;
            }
        }
    }
}
