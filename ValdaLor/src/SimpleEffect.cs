/*
 * Holds an Effect taken from a model mesh part and fills its World, View and Projection parameters
 * before drawing, reading the view and projection matrices from the Camera service.
 * CreateFromMeshPart must run, or Effect must be set, before Prepare3DDraw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ValdaLor 
{
    public class SimpleEffect : Component
    {
        private Effect effect;
        public virtual Effect Effect
        {
            get
            {
                return effect;
            }
            set
            {
                effect = value;
            }
        }        

        /// <summary>
        /// Returns this so creation can be chained. The stored effect is the same object the mesh
        /// part refers to, so parameter changes affect that mesh part too.
        /// </summary>
        public virtual SimpleEffect CreateFromMeshPart(ModelMeshPart MeshPart)
        {
            effect = MeshPart.Effect;
            return this;
        }

        /// <summary>
        /// Provides shared functionality required to prepare an Effect for use to render
        /// a particular mesh part. 
        /// </summary>
        /// <remarks>
        /// Derived classes that override the default behaviour of the effect should
        /// call the inherited version of this method to ensure the following values are
        /// properly provided;
        /// * World
        /// * View
        /// * Projection        
        /// </remarks>
        /// <param name="World">World transformation matrix for this mesh</param>
        public virtual void Prepare3DDraw(Matrix World)
        {
            {
                // Parameters are looked up by name, so the effect must declare parameters named
                // World, View and Projection. The Camera service is fetched separately for each
                // matrix.
                effect.Parameters["World"].SetValue(World);                
                effect.Parameters["View"].SetValue(Engine.Services.GetService<Camera>().ViewMatrix);
                effect.Parameters["Projection"].SetValue(Engine.Services.GetService<Camera>().ProjectionMatrix);
            }
        }     

        #region IDisposable
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            lock(this)
            {
                if(disposing)
                {
                }
            }
        }
        #endregion
    }
}
