using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ValdaLor.Utilities;

namespace ValdaLor
{
	/// <summary>
	/// The terrain objects contain all of the needed data to generate a terrain based on textures and heightmaps.
	/// </summary>
	public class Terrain:Component
	{
		//-------------------------------------------------------
		// Terrain Properties
		//-------------------------------------------------------
		#region Declarations
		// Terrain data and textures
		private float[,] heightData;
		private Texture2D texture;
		private Texture2D heightMap;

		// General use
		private VertexDeclaration myVertexDeclaration;

		// Buffers storage data
		private DynamicVertexBuffer terrainVertexBuffer;
		private DynamicIndexBuffer terrainIndexBuffer;

		// Container for indices (for debug viewing purposes)
		private int[] indices;
		private VertexPositionNormalTexture[] terrainVertices;
		private int[] terrainIndices;

		// Basic effect
		private BasicEffect basicEffect;

		//Custom effect
		private Effect myEffect;

		// Colour data read from the heightmap
		private Microsoft.Xna.Framework.Color[] heightMapColors;
		#endregion

		#region Properties
		/// <summary>
		/// A vertex declaration that contains the vertex information
		/// </summary>
		public VertexDeclaration MyVertexDeclaration { get { return myVertexDeclaration; } set { myVertexDeclaration = value; } }

		/// <summary>
		/// The effect being applied to the terrain
		/// </summary>
		public Effect MyEffect { get { return myEffect; } set { myEffect = value; } }

		/// <summary>
		/// Gets or sets the basic position of a terrain tile.
		/// </summary>
		public Vector3 Position
		{
			set { position = value; UpdateVerticesPositions(); }
			get { return position; }
		}
		
		/// <summary>
		/// Gets or sets the somewhat basic rotation of a terrain tile, as a euler rotation vector.
		/// </summary>
		public Vector3 EulerRotation
		{
			set { Rotation = MathUtil.Vector3ToMatrix(value); }
			get { return MathUtil.MatrixToVector3(Rotation); }
		}

		/// <summary>
		/// Gets or sets the basic rotation of a terrain tile.
		/// </summary>
		public Matrix Rotation
		{
			set { rotation = value; }
			get { return rotation; }
		}

		/// <summary>
		/// Gets of sets the general size of a terrain tile.
		/// </summary>
		public Vector3 Scale
		{
			set { scale = value; }
			get { return scale; }
		}

		/// <summary>
		/// Gets the boundaries, or bounding box, of the current terrain.
		/// </summary>
		public BoundingBox BoundingBox { get { return boundingBox; } }

		/// <summary>
		/// Gets or sets the secondary texture of the terrain. Setting this variable will change the look of the terrain.
		/// </summary>
		public Texture2D Texture
		{
			get { return texture; }
			set { texture = value; Setup(this.heightMap, texture, heightScale); }
		}

		/// <summary>
		/// Gets or sets the heightmap. This variable will create a terrain based on the shown heightmap texture. 
		/// Setting this variable will also change the look of the terrain.
		/// </summary>
		public Texture2D HeightMap
		{
			get { return heightMap; }
			set { heightMap = value; Setup(this.heightMap, texture, heightScale); }
		}

		/// <summary>
		/// Gets a list of the indices, or the triangle order that each position will be drawn.
		/// </summary>
		public IndexBuffer IndexBuffer { get { return terrainIndexBuffer; } }

		/// <summary>
		/// Gets a list of the vertices, which forms the surface of the terrain.
		/// </summary>
		public VertexBuffer VertexBuffer { get { return terrainVertexBuffer; } }
		#endregion

		//Variable declaration for position, size and rotation.
		private Vector3 position = Vector3.Zero;
		private Matrix rotation = Matrix.Identity;
		private Vector3 scale = new Vector3(1, 1, -1);

		// Vector for the bounding box.
		private BoundingBox boundingBox = new BoundingBox(new Vector3(-1, -1, -1), new Vector3(1, 1, 1));

		// The scale of the height of the terrain generated.
		private int heightScale = 100;

		//-------------------------------------------------------
		// Terrain Constructors
		//-------------------------------------------------------
		#region Constructors
		/// <summary>
		/// Creates a simple terrain object, with the secondary texture defining the look of the generated terrain
		/// (it serves as the heightmap as well).
		/// </summary>
		public Terrain(Texture2D Texture)
		{
			Setup(Texture, Texture, heightScale);
		}

		/// <summary>
		/// Creates a terrain object, with the heightmap texture and secondary texture defining the look of the generated terrain.
		/// </summary>
		public Terrain(Texture2D HeightMap, Texture2D Texture)
		{
			Setup(HeightMap, Texture, heightScale);
		}

		/// <summary>
		/// Creates a terrain object, with the heightmap texture and secondary texture defining the look of the generated terrain.
		/// Also adds the terrain to a GameScreen's list of GameObjects (via. the component classes constructor).
		/// </summary>
		public Terrain(Texture2D HeightMap, Texture2D Texture, GameScreen Parent) : base(Parent)
		{
			Setup(HeightMap, Texture, heightScale);
		}

		/// <summary>
		/// Creates a terrain object, with the heightmap texture and secondary texture defining the look of the generated terrain.
		/// The height scale also defines how high the terrain will be. By default, it is 100.
		/// </summary>
		public Terrain(Texture2D HeightMap, Texture2D Texture, int HeightScale)
		{
			Setup(HeightMap, Texture, HeightScale);
		}

		/// <summary>
		/// Creates a terrain object, with the heightmap texture and secondary texture defining the look of the generated terrain.
		/// The height scale also defines how high the terrain will be. By default, it is 100.
		/// Also adds the terrain to a GameScreen's list of GameObjects (via. the component classes constructor).
		/// </summary>
		public Terrain(Texture2D HeightMap, Texture2D Texture, int HeightScale, GameScreen Parent) : base(Parent)
		{
			Setup(HeightMap, Texture, HeightScale);
			heightScale = HeightScale;
		}
		#endregion

		//-------------------------------------------------------
		// Terrain Methods
		//-------------------------------------------------------
		#region Class Methods
		/// <summary>
		/// Sets up a terrain for drawing
		/// </summary>
		/// <param name="Heightmap">The texture being used to create a terrain.</param>
		/// <param name="Texture">The texture being used to colour the terrain.</param>
		/// <param name="HeightScale">The scale of the height of the terrain.</param>
		private void Setup(Texture2D Heightmap, Texture2D Texture, int HeightScale)
		{
			heightScale = HeightScale; // Sets the height scale.
			CreateTerrain(Heightmap, Texture); // Create a terrain.
			
			// Create the needed buffers for the terrain drawing. Done in the CreateBuffers method.
			if (myVertexDeclaration != null) myVertexDeclaration.Dispose();
			myVertexDeclaration = new VertexDeclaration(VertexPositionNormalTexture.VertexDeclaration.GetVertexElements());
			terrainVertices = CreateVertices();
			terrainIndices = CreateIndices();
			terrainVertices = GenerateNormalsForTriangleStrip(terrainVertices, terrainIndices);
			CreateBuffers(terrainVertices, terrainIndices);
			
			// Set the effect, enable textures and enable lighting.
			if (basicEffect != null) basicEffect.Dispose();
			basicEffect = new BasicEffect(Engine.GraphicsDevice);
			SetupEffect();

			// Setup the height for height detection in the terrain.
			TerrainInfo.SetUpHeights(this);
		}
		#endregion

		#region Create Terrain
		/// <summary>
		/// Creates a bounding box for the terrain, then sets up the terrains heigtmap and texture.
		/// Also creates a 2D array for the terrains height based on the Heightmap.
		/// </summary>
		/// <param name="heightMap">The texture being used to determine the heights of the terrain.</param>
		/// <param name="texture">The texture being used to colour the terrain.</param>
		/// <returns>Returns a 2D array that contains the heightdata of the terrain.</returns>
		private float[,] CreateTerrain(Texture2D heightMap, Texture2D texture)
		{
			// Defines the min and max height of the terrain.
			float minHeight = 0;
			float maxHeight = 255;

			int width = heightMap.Width; // Gets the width of the heightmap.
			int height = heightMap.Height; // Gets the height of the heightmap.

			// Creates the terrains bounding box around its vertices (heights are scaled from 0 to the height scale).
			boundingBox = new BoundingBox(new Vector3(0, 0, 1 - height),
				new Vector3(width - 1, heightScale, 0));

			// Assigns the texture.
			this.texture = texture;

			// Assigns the heightmap.
			this.heightMap = heightMap;

			// Defines the size of the heightmap colour data.
			heightMapColors = new Microsoft.Xna.Framework.Color[width * height];

			// Assigns the colours to the heightmap.
			heightMap.GetData(heightMapColors);

			// Converts the heightmap into raw terrain.
			heightData = new float[width, height];
			for (int x = 0; x < width; x++)
			{
				for (int y = 0; y < height; y++)
				{
					heightData[x, y] = heightMapColors[x + y * width].R;
					if (heightData[x, y] < minHeight) minHeight = heightData[x, y];
					if (heightData[x, y] > maxHeight) maxHeight = heightData[x, y];
				}
			}

			// Normalise the terrain (neighbours are read from the raw heights).
			float[,] rawData = (float[,])heightData.Clone();
			for (int x = 0; x < width; x++)
			{
				for (int y = 0; y < height; y++)
				{
					if (x - 1 >= 0) heightData[x, y] += rawData[x - 1, y];
					if (y - 1 >= 0) heightData[x, y] += rawData[x, y - 1];
					if (x - 1 >= 0 && y - 1 >= 0) heightData[x, y] += rawData[x - 1, y - 1];
					if (x + 1 < width) heightData[x, y] += rawData[x + 1, y];
					if (y + 1 < height) heightData[x, y] += rawData[x, y + 1];
					if (x + 1 < width && y + 1 < height) heightData[x, y] += rawData[x + 1, y + 1];
					heightData[x, y] /= 8f;
					heightData[x, y] = ((heightData[x, y] - minHeight) / (maxHeight - minHeight) * heightScale);
				}
			}

			return heightData; // Return the heightdata.
		}
		#endregion

		#region Create Buffers
		/// <summary>
		/// Creates all the vertices from the previously obtained height data.
		/// The texture repeats every 30 tiles.
		/// </summary>
		private VertexPositionNormalTexture[] CreateVertices()
		{
			int width = heightData.GetLength(0); // Gets the heightmap width.
			int height = heightData.GetLength(1); // Gets the heightmap height.
			VertexPositionNormalTexture[] verts = new VertexPositionNormalTexture[width * height]; // New set of vertices using Vertex Position Normal Texture. Creates a terrain width * height of surface points.

			// Fills the vertices from the height data.
			int i = 0;
			for (int z = 0; z < height; z++)
			{
				for (int x = 0; x < width; x++)
				{
					Vector3 position = new Vector3(x, heightData[x, z], -z);
					Vector3 normal = new Vector3(0, 0, 1);
					Vector2 texturecoordinates = new Vector2(x / 30.0f, z / 30.0f);
					verts[i++] = new VertexPositionNormalTexture(position, normal, texturecoordinates);
				}
			}
			return verts;
		}

		/// <summary>
		/// Updates the vertices based on the objects position.
		/// Needed to get the terrain to move in any capacity.
		/// </summary>
		private void UpdateVerticesPositions()
		{
			int width = heightData.GetLength(0); // Gets the heightmap width.
			int height = heightData.GetLength(1); // Gets the heightmap height.
			VertexPositionNormalTexture[] verts = new VertexPositionNormalTexture[width * height]; // New set of vertices using Vertex Position Normal Texture. Creates a terrain width * height of surface points.

			// Fills the vertices from the height data.
			int i = 0;
			for (int z = 0; z < height; z++)
			{
				for (int x = 0; x < width; x++)
				{
					Vector3 position = new Vector3(x + Position.X, heightData[x, z], -z + Position.Z);
					Vector3 normal = new Vector3(0, 0, 1);
					Vector2 texturecoordinates = new Vector2(x / 30.0f, z / 30.0f);
					verts[i++] = new VertexPositionNormalTexture(position, normal, texturecoordinates);
				}
			}

			terrainIndices = CreateIndices();
			verts = GenerateNormalsForTriangleStrip(verts, terrainIndices);
			CreateBuffers(verts, terrainIndices);
		}

		/// <summary>
		/// Creates the indices of the terrain. Draws the vertices onto the terrain.
		/// </summary>
		private int[] CreateIndices()
		{
			int width = heightData.GetLength(0); // Gets the heightmap width.
			int height = heightData.GetLength(1); // Gets the heightmap height.
			int[] index = new int[width * 2 * (height - 1)]; // This generates the way that the vertices are drawn or how the mesh is created.

			int i = 0;
			for (int z = 0; z < height - 1; z++)
			{
				for (int x = 0; x < width; x++)
				{
					index[i++] = x + z * width;
					index[i++] = x + (z + 1) * width;
				}
				z++;
				if (z < height - 1)
					for (int x = width - 1; x >= 0; x--)
					{
						index[i++] = x + (z + 1) * width;
						index[i++] = x + z * width;
					}
			}
			return indices = index;
		}
		#endregion

		#region Normal Generation
		/// <summary>
		/// Generates vertex normals that are compatible with D3DPT_TRIANGLESTRIP.
		/// </summary>
		/// <param name="vertices">Array of vertices to generate normals for. Array is modified in-place.</param>
		/// <param name="indices">Array of indices used by the triangle strip.</param>
		private static VertexPositionNormalTexture[] GenerateNormalsForTriangleStrip(VertexPositionNormalTexture[] vertices, int[] indices)
		{
			// Clear normals to start off
			for (int i = 0, length = vertices.Length; i < length; i++)
				vertices[i].Normal = new Vector3(0, 0, 0);

			// Examine triangles formed by the array of vertices (not on a per-index basis, but on a per-vertex one)
			// Vertices are shared amongst different triangles
			bool even = false;
			for (int i = 2, length = indices.Length; i < length; i++)
			{
				Vector3 delta1 = vertices[indices[i - 1]].Position - vertices[indices[i]].Position;
				Vector3 delta2 = vertices[indices[i - 2]].Position - vertices[indices[i]].Position;
				Vector3 normal = Vector3.Cross(delta1, delta2);
				normal.Normalize();
				if (even)
					normal *= -1;
				if (!float.IsNaN(normal.X))
				{
					vertices[indices[i]].Normal += normal;
					vertices[indices[i - 1]].Normal += normal;
					vertices[indices[i - 2]].Normal += normal;
				}
				even = !even;
			}

			// Average everything out
			for (int i = 0, length = vertices.Length; i < length; i++)
				vertices[i].Normal.Normalize();

			return vertices;
		}

		/// <summary>
		/// Creates the vertex and index buffer and then sets the data inside of them for this terrain.
		/// </summary>
		/// <param name="vertices">An array of vertices.</param>
		/// <param name="indices">An array of indices (for debug use).</param>
		private void CreateBuffers(VertexPositionNormalTexture[] vertices, int[] indices)
		{
			if (terrainVertexBuffer != null) terrainVertexBuffer.Dispose();
			if (terrainIndexBuffer != null) terrainIndexBuffer.Dispose();
			terrainVertexBuffer = new DynamicVertexBuffer(Engine.GraphicsDevice, typeof(VertexPositionNormalTexture), vertices.Length, BufferUsage.WriteOnly);
			terrainVertexBuffer.SetData(vertices);
			terrainIndexBuffer = new DynamicIndexBuffer(Engine.GraphicsDevice, typeof(int), indices.Length, BufferUsage.WriteOnly);
			terrainIndexBuffer.SetData(indices);
		}
		#endregion

		#region Effects
		private void SetupEffect()
		{
			basicEffect.Texture = texture; // Sets the secondary texture on the basic effect.
			basicEffect.TextureEnabled = true; // Enables textures in the basic effect.

			// Sets up basic lighting for the scene.
			basicEffect.EnableDefaultLighting(); 
			basicEffect.DirectionalLight0.Direction = new Vector3(1, -1, 1);
			basicEffect.DirectionalLight0.Enabled = true;
			basicEffect.AmbientLightColor = new Vector3(0.1f, 0.1f, 0.1f);
			basicEffect.DirectionalLight1.Enabled = false;
			basicEffect.DirectionalLight2.Enabled = false;
			basicEffect.SpecularColor = new Vector3(0, 0, 0);
		}

		/// <summary>
		/// Changes the custom effect that is applied to the terrain.
		/// </summary>
		public void ChangeEffectTo(Effect newEffect)
		{
			myEffect = newEffect;
			this.myEffect.Parameters["Texture"].SetValue(texture);
		}

		/// <summary>
		/// Changes what texture the terrain uses.
		/// </summary>
		public void ChangeTextureTo(Texture2D texture)
		{
			ChangeTextureTo(texture, myEffect);
		}

		/// <summary>
		/// Changes what texture the terrain uses, as well as changing the current effect.
		/// </summary>
		public void ChangeTextureTo(Texture2D texture, Effect newEffect)
		{
			// If the effect is null, then the custom effect isn't set, therefore, the default texture is needed to be changed.
			myEffect = newEffect;
			if (myEffect == null)
				basicEffect.Texture = texture;
			else
			{
				this.myEffect.Parameters["Texture"].SetValue(texture);
			}
			Setup(heightMap, texture, heightScale);
		}
		#endregion

		//-------------------------------------------------------
		// Terrain General Use
		//-------------------------------------------------------
		#region Update, Draw
		/// <summary>
		/// Basic drawing method for terrain.
		/// </summary>
		public override void Draw()
		{
			// Gets the camera.
			Camera camera = Engine.Services.GetService<Camera>();
			if (camera == null)
				throw new Exception(@"The engine services does not contain a camera service. The terrain requires a camera to draw.");
			int width = heightData.GetLength(0); // Gets the heightmap width.
			int height = heightData.GetLength(1); // Gets the heightmap height.
			EffectPassCollection passes = null; // Creates an empty set of effect passes.

			// If the effect is null, runs basic effect.
			if (myEffect == null)
			{
				// Sets the effects parameters for basic effect.
				basicEffect.View = camera.ViewMatrix;
				basicEffect.Projection = camera.ProjectionMatrix;
				passes = this.basicEffect.CurrentTechnique.Passes;
			}
			else // Else it will run a custom effect.
			{
				// Sets the effects parameters for custom effect.
				myEffect.Parameters["View"].SetValue(camera.ViewMatrix);
				myEffect.Parameters["Projection"].SetValue(camera.ProjectionMatrix);
				passes = myEffect.CurrentTechnique.Passes;
			}
			// Loop to go through all effect passes and draws them.
			int count = passes.Count;
			for (int i = 0; i < count; i++)
			{
				passes[i].Apply();
				Engine.GraphicsDevice.SetVertexBuffer(terrainVertexBuffer);
				Engine.GraphicsDevice.Indices = terrainIndexBuffer;
				Engine.GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleStrip, 
					0, 
					0,
			      	width * height,
					0,
					(width * 2) * (height - 1) - 2);
			}
		}
		#endregion

		#region Accessors
		/// <summary>
		/// Gets the indices that were last created for the terrain.
		/// </summary>
		public int[] Indices()
		{
			return indices;
		}

		/// <summary>
		/// Gets the height data of the terrain.
		/// </summary>
		public float[,] HeightData()
		{
			return heightData;
		}

		/// <summary>
		/// Gets the vertices of the terrain.
		/// </summary>
		public VertexPositionNormalTexture[] Vertices()
		{
			return terrainVertices;
		}
		#endregion
		
		#region IDisposable Methods
		// The code to implement required by the IDisposable interface.
		/// <summary>
		/// Disposes of resources when they are no longer being used.
		/// Here to stop a memory leak.
		/// </summary>
		public override void Dispose()
		{
			Dispose(true);
			
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Makes sure that this class has been appropriately disposed of.
		/// </summary>
		/// <param name="disposing">Whether unused resources are being disposed or not.</param>
		protected override void Dispose(bool disposing)
		{
			lock (this)
			{
				if (disposing)
				{
					terrainVertices = null;
					indices = null;
					heightData = null;
					terrainIndices = null;
					heightMapColors = null;
					texture = null;
					heightMap = null;
					terrainIndexBuffer.Dispose();
					terrainVertexBuffer.Dispose();
					myVertexDeclaration.Dispose();
					basicEffect.Dispose();
					if (myEffect != null)
					{
						myEffect.Dispose();
					}
				}
			}
		}
		#endregion
	}
}
