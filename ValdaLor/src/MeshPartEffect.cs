#region File Description
//-----------------------------------------------------------------------------
// MeshPartEffect.cs
//
// Adds extra effects/logic to our base SimpleEffect class. The effect set on this class
// are assumed to be used with a ModelMeshPart object (or Vertex3D objects)
//-----------------------------------------------------------------------------
#endregion
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace ValdaLor
{
    public class MeshPartEffect : TexturedEffect
    {
        ModelMeshPart meshPart;

        /// <summary>
        /// Gets or sets the mesh part drawn with this effect
        /// </summary>
        public ModelMeshPart MeshPart
        {
            get { return meshPart; }
            // The new part is given the current Effect straight away, so it draws with this
            // object's effect.
            set { meshPart = value;value.Effect = Effect; }
        }

        /// <summary>
        /// Gets or sets the effect to use for this mesh part. You need to also set the Texture
        /// property to assign a different texture for the effect
        /// </summary>
        public override Effect Effect
        {
            get { return base.Effect; }
            set
            {
                //Hold on to texture if we have one have already
                TexturedEffect.SetTextureToEffect(value,
                                                  TexturedEffect.GetTextureFromEffect(base.Effect));
                base.Effect = value;

                //Make sure to assign the effect to the mesh part so it draws correctly
                MeshPart.Effect = value;

               
            }
        }

      
        /// <summary>
        /// Creates an instance of SimpleEffect from the properties of the MeshPart passed in
        /// </summary>
        /// <param name="MeshPart">An instance of ModelMeshPart to extract properties from</param>
        /// <returns>The instance of the created SimpleEffect object</returns>
        public override SimpleEffect CreateFromMeshPart(ModelMeshPart MeshPart)
        {
            base.CreateFromMeshPart(MeshPart);

            // The field is set directly rather than through MeshPart, so the part's effect is not
            // replaced here; returning this lets the call be chained.
            meshPart = MeshPart;
            return this;
        }

        /// <summary>
        /// Disposes of the SimpleEffect object
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes of the SimpleEffect object
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Nothing is released inside the lock.
            lock (this)
            {
                if (disposing)
                {
                   
                }
            }
        }
    }   
}
