using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Tao.OpenGl;

namespace Arkanoid
{
	/// <summary>
	/// A level: 16 × 16 blocks, its skin, music and finish bonus, and the power-ups falling in it.
	/// Block [i, j] is column i from the left and row j from the top.
	/// </summary>
	public class Level : IDisposable
	{
		private const int BLOCKS_X = 16;
		private const int BLOCKS_Y = 16;
		/// <summary>
		/// Left edge of column 0 and top edge of row 0 in field units.
		/// </summary>
		private const int GRID_LEFT = 12;
		private const int GRID_TOP = 564;

		[XmlIgnore]
		public string filename = defaultfilename;
		public string Skinname = "default";
		public string Musicname = "";
		private int mLevelFinishBonusPoints = 100;
		public int LevelFinishBonusPoints
		{
			get { return mLevelFinishBonusPoints; }
			set { mLevelFinishBonusPoints = value; }
		}
		[XmlIgnore]
		public float RunningTime;

		/// <summary>
		/// Blocks[i][j]; XmlSerializer can't write a two-dimensional array.
		/// </summary>
		public Block[][] Blocks;

		private int mLivingBlocks;
		private int mUndestroyableBlocks;
		private float[] mVertexBuffer;
		private GCHandle mVertexBufferHandle;
		private ArrayList mPowerups = new ArrayList();

		public static string defaultfilename = Globals.LevelsBasePath + "newLevel.xml";
		private static XmlSerializer mSerializer = CreateSerializer();

		public Block this[int i, int j]
		{
			get { return Blocks[i][j]; }
			set { Blocks[i][j] = value; }
		}

		#region Loading and saving
		public static Level LoadFromFile()
		{
			return LoadFromFile(defaultfilename);
		}

		/// <summary>
		/// A missing file gives a cleared level, which is saved to that path.
		/// </summary>
		public static Level LoadFromFile(string levelFilename)
		{
			try
			{
				TextReader textReader = Crypter.GetDecryptingTextReader(levelFilename, false);
				Level level = (Level)mSerializer.Deserialize(textReader);
				textReader.Close();
				level.filename = levelFilename;
				return level;
			}
			catch (FileNotFoundException)
			{
				Level level = new Level();
				level.Clear();
				level.SaveToFile(levelFilename);
				return level;
			}
		}

		public void SaveToFile()
		{
			SaveToFile(filename);
		}

		public void SaveToFile(string levelFilename)
		{
			filename = levelFilename;
			TextWriter textWriter = Crypter.GetEncryptingTextWriter(levelFilename, false);
			mSerializer.Serialize(textWriter, this);
			textWriter.Close();
		}

		/// <summary>
		/// Writes each block as attributes, leaving out zeros and the health, which the BlockType
		/// setter takes from the block type on loading; so a level file stays small.
		/// </summary>
		private static XmlSerializer CreateSerializer()
		{
			XmlAttributeOverrides overrides = new XmlAttributeOverrides();
			XmlAttributes ignore = new XmlAttributes();
			ignore.XmlIgnore = true;
			overrides.Add(typeof(Block), "CurrentHealth", ignore);
			foreach (string name in new string[] { "BlockType", "SpecialPowerUp" })
			{
				XmlAttributes attributes = new XmlAttributes();
				attributes.XmlAttribute = new XmlAttributeAttribute();
				attributes.XmlDefaultValue = 0;
				overrides.Add(typeof(Block), name, attributes);
			}
			return new XmlSerializer(typeof(Level), overrides);
		}
		#endregion

		/// <summary>
		/// Fills the level with empty blocks (type 0).
		/// </summary>
		public void Clear()
		{
			Blocks = new Block[BLOCKS_X][];
			for (int i = 0; i < BLOCKS_X; i++)
			{
				Blocks[i] = new Block[BLOCKS_Y];
				for (int j = 0; j < BLOCKS_Y; j++)
					Blocks[i][j] = new Block(0, 0);
			}
		}

		#region Block positions
		/// <summary>
		/// Gives the block cell holding the point; outside the grid the indices lie outside 0…15.
		/// </summary>
		public void PointToBlockIndex(float x, float y, out int i, out int j)
		{
			i = (int)Math.Floor((x - GRID_LEFT) / Block.Size_X);
			j = (int)Math.Floor((GRID_TOP - y) / Block.Size_Y);
		}

		public int BlockIndexToPosition(int[] index, Side side)
		{
			switch (side)
			{
				case Side.Left:
					return GRID_LEFT + Block.Size_X * index[0];
				case Side.Right:
					return GRID_LEFT + Block.Size_X * (index[0] + 1);
				case Side.Top:
					return GRID_TOP - Block.Size_Y * index[1];
				case Side.Bottom:
					return GRID_TOP - Block.Size_Y * (index[1] + 1);
			}
			throw new ArgumentException("No side given", "side");
		}

		/// <summary>
		/// Gives the corner as {x, y}.
		/// </summary>
		public int[] BlockIndexToPosition(int[] index, Corner corner)
		{
			bool left = corner == Corner.BottomLeft || corner == Corner.TopLeft;
			bool bottom = corner == Corner.BottomLeft || corner == Corner.BottomRight;
			return new int[] { BlockIndexToPosition(index, left ? Side.Left : Side.Right),
				BlockIndexToPosition(index, bottom ? Side.Bottom : Side.Top) };
		}

		/// <summary>
		/// A corner is free when none of the other three cells meeting there holds a block.
		/// </summary>
		public bool BlockCornerIsFree(Corner corner, int[] index)
		{
			int di = (corner == Corner.BottomLeft || corner == Corner.TopLeft) ? -1 : 1;
			// Rows count downwards, so the cell below has the next row index.
			int dj = (corner == Corner.BottomLeft || corner == Corner.BottomRight) ? 1 : -1;
			return !HoldsBlock(index[0] + di, index[1]) && !HoldsBlock(index[0] + di, index[1] + dj)
				&& !HoldsBlock(index[0], index[1] + dj);
		}

		private bool HoldsBlock(int i, int j)
		{
			return i >= 0 && i < BLOCKS_X && j >= 0 && j < BLOCKS_Y && Blocks[i][j].CurrentHealth != 0;
		}
		#endregion

		#region Game
		/// <summary>
		/// Counts the blocks and builds one vertex buffer of all block cuboids (GL_T2F_N3F_V3F);
		/// each block's Indexes name its 24 vertices.
		/// </summary>
		public void InitForRendering()
		{
			mLivingBlocks = 0;
			mUndestroyableBlocks = 0;
			mVertexBuffer = new float[BLOCKS_X * BLOCKS_Y * 192];
			int z = (Globals.GameFieldSize[2] - Block.Size_Z) / 2;
			for (int i = 0; i < BLOCKS_X; i++)
				for (int j = 0; j < BLOCKS_Y; j++)
				{
					int[] index = new int[] { i, j };
					if (Blocks[i][j].CurrentHealth > 0)
						mLivingBlocks++;
					else if (Blocks[i][j].CurrentHealth < 0)
						mUndestroyableBlocks++;

					int n = i * BLOCKS_Y + j;
					float[] cuboid = OpenGLHelper.Geometry.GetCuboidVertexBuffer(
						new int[] { BlockIndexToPosition(index, Side.Left), BlockIndexToPosition(index, Side.Bottom), z },
						new int[] { Block.Size_X, Block.Size_Y, Block.Size_Z }, new int[0], Color.White);
					cuboid.CopyTo(mVertexBuffer, n * 192);
					uint[] indexes = new uint[24];
					for (int k = 0; k < 24; k++)
						indexes[k] = (uint)(n * 24 + k);
					Blocks[i][j].Indexes = indexes;
				}
			// GL keeps the pointer given to glInterleavedArrays, so the buffer must not move.
			mVertexBufferHandle = GCHandle.Alloc(mVertexBuffer, GCHandleType.Pinned);
		}

		public void DecreaseLivingBlockCount(int i, int j)
		{
			mLivingBlocks--;
		}

		public void DecreaseUndestroyableBlockCount(int i, int j)
		{
			mUndestroyableBlocks--;
		}

		/// <summary>
		/// True when no destroyable block is left; undestroyable ones may remain.
		/// </summary>
		public bool LevelFinished()
		{
			return mLivingBlocks == 0;
		}

		/// <summary>
		/// Type 0 (None) drops nothing.
		/// </summary>
		public void SpawnPowerup(int x, int y, int type)
		{
			if (type == 0)
				return;
			mPowerups.Add(new PowerupExpandShuttle(new Vector3(x, y, Globals.GameFieldSize[2] / 2), type));
		}

		/// <summary>
		/// Moves the falling power-ups and drops those caught or fallen out.
		/// </summary>
		public void UpdatePowerUps(double elapsedSeconds, ArrayList balls, Shuttle shuttle, PowerupManager manager)
		{
			for (int k = mPowerups.Count - 1; k >= 0; k--)
				if (!((PowerupBase)mPowerups[k]).Update(elapsedSeconds, shuttle, balls, manager))
					mPowerups.RemoveAt(k);
		}

		public void render()
		{
			Gl.glPushClientAttrib(Gl.GL_CLIENT_VERTEX_ARRAY_BIT);
			Gl.glInterleavedArrays(Gl.GL_T2F_N3F_V3F, 0, mVertexBufferHandle.AddrOfPinnedObject());
			Gl.glColor3f(1, 1, 1);
			for (int i = 0; i < BLOCKS_X; i++)
				for (int j = 0; j < BLOCKS_Y; j++)
					if (Blocks[i][j].CurrentHealth != 0)
					{
						Gl.glBindTexture(Gl.GL_TEXTURE_2D, Globals.Textures.GetTextureID(Globals.BlockTypes[Blocks[i][j].BlockType].Texture));
						Gl.glDrawElements(Gl.GL_QUADS, 24, Gl.GL_UNSIGNED_INT, Blocks[i][j].Indexes);
					}
			Gl.glPopClientAttrib();

			foreach (PowerupBase powerup in mPowerups)
				powerup.Render();
		}
		#endregion

		public void Dispose()
		{
			if (mVertexBufferHandle.IsAllocated)
				mVertexBufferHandle.Free();
		}
	}
}
