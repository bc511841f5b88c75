/*
 * A model placed in the world: position, euler rotation and scale, the bounding volumes the
 * collision helpers read, and a box that keeps the position inside it. It draws nothing itself:
 * callers render its Model their own way (the game hands it to its renderer), and the movement
 * behaviours, cameras, agents and picking read and write it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ValdaLor
{
    public class GameObject : Component
    {
        Model model;
        Vector3 position;
        Vector3 requestedPosition;
        Vector3 eulerRotation;
        Vector3 scale = Vector3.One;
        Vector3 minPosition = new Vector3(float.MinValue);
        Vector3 maxPosition = new Vector3(float.MaxValue);
        BoundaryTypes boundryType = BoundaryTypes.None;
        BoundingBoxTypes type;
        ComponentType componentType = ComponentType.Type3D;
        bool alive = true;
        bool moveOnTerrain;
        float speed;
        Vector3 boundingBoxSize;
        bool hasBoundingBoxSize;

        // The model's bounds in its own space: one sphere for the whole model and one per mesh
        // (each already moved by its bone).
        BoundingSphere modelSphere;
        BoundingSphere[] meshSpheres = new BoundingSphere[0];

        public GameObject(ref Model model, Vector3 position, BoundingBoxTypes type)
        {
            this.type = type;
            Model = model;
            Position = position;
        }

        public Model Model
        {
            get { return model; }
            set { model = value; ReadModelBounds(); }
        }

        /// <summary>
        /// The position, kept inside the box given to SetBoundaryPoints: a value outside it is
        /// stopped at its side, and BoundryType tells which side did it (None when inside).
        /// </summary>
        public Vector3 Position
        {
            get { return position; }
            set { requestedPosition = value; KeepInsideBoundary(); }
        }

        public Vector3 EulerRotation
        {
            get { return eulerRotation; }
            set { eulerRotation = value; }
        }

        public Vector3 Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        /// <summary>
        /// Which side of the boundary box last stopped the position; X is Left/Right, Y is
        /// Bottom/Top and Z is Forward (-Z) / Back (+Z).
        /// </summary>
        public BoundaryTypes BoundryType
        {
            get { return boundryType; }
        }

        public Vector3 MinPosition
        {
            get { return minPosition; }
        }

        public Vector3 MaxPosition
        {
            get { return maxPosition; }
        }

        /// <summary>
        /// Which bounding volume the collision tests use for this object.
        /// </summary>
        public BoundingBoxTypes Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Whether the object moves as a 2D (XY plane) or a 3D object; 3D unless set.
        /// </summary>
        public ComponentType ComponentType
        {
            get { return componentType; }
            set { componentType = value; }
        }

        /// <summary>
        /// Collision tests skip objects that are not alive.
        /// </summary>
        public bool Alive
        {
            get { return alive; }
            set { alive = value; }
        }

        /// <summary>
        /// Movement behaviours set the height from the terrain when this is on.
        /// </summary>
        public bool MoveOnTerrain
        {
            get { return moveOnTerrain; }
            set { moveOnTerrain = value; }
        }

        public float Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        /// <summary>
        /// The size of BoundingBox. Until it is set, it is the size of the model's box at the
        /// current scale and rotation.
        /// </summary>
        public Vector3 BoundingBoxSize
        {
            get
            {
                if (hasBoundingBoxSize)
                {
                    return boundingBoxSize;
                }
                BoundingBox box = GetStaticSimpleBoundingBox();
                return box.Max - box.Min;
            }
            set
            {
                boundingBoxSize = value;
                hasBoundingBoxSize = true;
            }
        }

        /// <summary>
        /// The axis-aligned box that moves with the object: centered on Position with
        /// BoundingBoxSize once that is set, else the model's box in the world.
        /// </summary>
        public BoundingBox BoundingBox
        {
            get
            {
                if (hasBoundingBoxSize)
                {
                    return new BoundingBox(position - boundingBoxSize * 0.5f, position + boundingBoxSize * 0.5f);
                }
                return GetStaticSimpleBoundingBox();
            }
        }

        /// <summary>
        /// The model's bounding sphere in the world (a point at Position when there is no model).
        /// </summary>
        public BoundingSphere BoundingSphere
        {
            get { return modelSphere.Transform(World); }
        }

        /// <summary>
        /// Scale, then rotation (MathUtil.Vector3ToMatrix of EulerRotation), then Position.
        /// </summary>
        Matrix World
        {
            get { return Matrix.CreateScale(scale) * MathUtil.Vector3ToMatrix(eulerRotation) * Matrix.CreateTranslation(position); }
        }

        /// <summary>
        /// Sets the box the position is kept in, and puts the last position asked for back
        /// inside it.
        /// </summary>
        public void SetBoundaryPoints(Vector3 min, Vector3 max)
        {
            minPosition = min;
            maxPosition = max;
            KeepInsideBoundary();
        }

        /// <summary>
        /// One axis-aligned box around the whole model in the world.
        /// </summary>
        public BoundingBox GetStaticSimpleBoundingBox()
        {
            return BoxInWorld(modelSphere);
        }

        /// <summary>
        /// One axis-aligned box per mesh of the model in the world.
        /// </summary>
        public BoundingBox[] GetStaticComplexBoundingBoxes()
        {
            BoundingBox[] boxes = new BoundingBox[meshSpheres.Length];
            for (int i = 0; i < meshSpheres.Length; i++)
            {
                boxes[i] = BoxInWorld(meshSpheres[i]);
            }
            return boxes;
        }

        BoundingBox BoxInWorld(BoundingSphere localSphere)
        {
            Vector3[] corners = BoundingBox.CreateFromSphere(localSphere).GetCorners();
            Matrix world = World;
            for (int i = 0; i < corners.Length; i++)
            {
                corners[i] = Vector3.Transform(corners[i], world);
            }
            return BoundingBox.CreateFromPoints(corners);
        }

        void KeepInsideBoundary()
        {
            Vector3 p = requestedPosition;
            boundryType = BoundaryTypes.None;
            if (p.Z > maxPosition.Z) { p.Z = maxPosition.Z; boundryType = BoundaryTypes.Back; }
            if (p.Z < minPosition.Z) { p.Z = minPosition.Z; boundryType = BoundaryTypes.Forward; }
            if (p.Y > maxPosition.Y) { p.Y = maxPosition.Y; boundryType = BoundaryTypes.Top; }
            if (p.Y < minPosition.Y) { p.Y = minPosition.Y; boundryType = BoundaryTypes.Bottom; }
            if (p.X > maxPosition.X) { p.X = maxPosition.X; boundryType = BoundaryTypes.Right; }
            if (p.X < minPosition.X) { p.X = minPosition.X; boundryType = BoundaryTypes.Left; }
            position = p;
        }

        void ReadModelBounds()
        {
            modelSphere = new BoundingSphere(Vector3.Zero, 0f);
            meshSpheres = new BoundingSphere[0];
            if (model == null)
            {
                return;
            }
            Matrix[] bones = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(bones);
            meshSpheres = new BoundingSphere[model.Meshes.Count];
            for (int i = 0; i < model.Meshes.Count; i++)
            {
                ModelMesh mesh = model.Meshes[i];
                Matrix bone = mesh.ParentBone != null ? bones[mesh.ParentBone.Index] : Matrix.Identity;
                meshSpheres[i] = mesh.BoundingSphere.Transform(bone);
                modelSphere = i == 0 ? meshSpheres[i] : BoundingSphere.CreateMerged(modelSphere, meshSpheres[i]);
            }
        }
    }
}
