/*
 * Tests Level's grid geometry, corner checks, finish rule and XML round trip, and Crypter's file
 * readers and writers. Make builds the levels used here and in GameTests and WebServiceTests. The
 * expected numbers imply cells 36 units wide and 18 high. The grid runs from x 12 to 588 and from
 * y 564 down to 276, so a higher row index lies lower.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace Arkanoid.Tests
{
	public class LevelTests
	{
		/// <summary>
		/// A cleared level with blocks given as (column, row, block type) triples.
		/// </summary>
		internal static Level Make(params int[] cells)
		{
			Level level = new Level();
			level.Clear();
			// Cells come as triples. A length that is not a multiple of three throws
			// IndexOutOfRangeException, and no arguments give an empty level.
			for (int k = 0; k < cells.Length; k += 3)
			{
				Block block = new Block();
				block.BlockType = cells[k + 2];
				level[cells[k], cells[k + 1]] = block;
			}
			return level;
		}

		[Fact]
		public void PositionsAndIndicesMeetAtTheGridEdges()
		{
			Level level = Make();
			Assert.Equal(12, level.BlockIndexToPosition(new[] { 0, 0 }, Side.Left));
			// 12 + 16 × 36 = 588, and for the bottom test below, 564 − 16 × 18 = 276.
			Assert.Equal(588, level.BlockIndexToPosition(new[] { 15, 0 }, Side.Right));
			Assert.Equal(564, level.BlockIndexToPosition(new[] { 0, 0 }, Side.Top));
			Assert.Equal(276, level.BlockIndexToPosition(new[] { 0, 15 }, Side.Bottom));
			// Bottom-right of (1, 0) is x 12 + 2 × 36 = 84 and y 564 − 18 = 546. Top-left of (1,
			// 14) is x 12 + 36 = 48 and y 564 − 14 × 18 = 312.
			Assert.Equal(new[] { 84, 546 }, level.BlockIndexToPosition(new[] { 1, 0 }, Corner.BottomRight));
			Assert.Equal(new[] { 48, 312 }, level.BlockIndexToPosition(new[] { 1, 14 }, Corner.TopLeft));

			int i, j;
			level.PointToBlockIndex(12, 564, out i, out j);
			Assert.Equal(new[] { 0, 0 }, new[] { i, j });
			level.PointToBlockIndex(587.9f, 276.1f, out i, out j);
			Assert.Equal(new[] { 15, 15 }, new[] { i, j });
			// Just outside the grid on the left and above, and far below on the right.
			level.PointToBlockIndex(11.9f, 564.1f, out i, out j);
			// Indices are not clamped to the grid.
			Assert.Equal(new[] { -1, -1 }, new[] { i, j });
			level.PointToBlockIndex(590, 20, out i, out j);
			// (590 − 12) / 36 = 16.06 gives column 16, and (564 − 20) / 18 = 30.2 gives row 30.
			Assert.Equal(new[] { 16, 30 }, new[] { i, j });
		}

		[Fact]
		public void ACornerIsFreeOnlyWhenItsThreeNeighboursHoldNoBlock()
		{
			// A soft block with a stone on its left and a soft block up to the right.
			Level level = Make(5, 5, 1, 4, 5, 4, 6, 4, 1, 9, 9, 1);
			int[] block = { 5, 5 };
			Assert.False(level.BlockCornerIsFree(Corner.BottomLeft, block));
			Assert.False(level.BlockCornerIsFree(Corner.TopLeft, block));
			Assert.False(level.BlockCornerIsFree(Corner.TopRight, block));
			Assert.True(level.BlockCornerIsFree(Corner.BottomRight, block));
			// A broken block no longer covers a corner, nor do cells outside the grid.
			level[6, 4].CurrentHealth = 0;
			Assert.True(level.BlockCornerIsFree(Corner.TopRight, block));
			// Corners on the grid edge look at cells outside it, which are expected to count as
			// empty.
			Assert.True(level.BlockCornerIsFree(Corner.TopLeft, new[] { 0, 0 }));
			Assert.True(level.BlockCornerIsFree(Corner.BottomRight, new[] { 15, 15 }));
		}

		[Fact]
		public void ALevelIsFinishedWhenOnlyUndestroyableBlocksAreLeft()
		{
			Level level = Make(0, 0, 4, 1, 0, 1, 2, 0, 2);
			level.InitForRendering();
			Assert.False(level.LevelFinished());
			// The two destroyable blocks are broken one by one. The type 4 block at (0, 0) is
			// left, and its health of −1 is shown in the load test below.
			level.DecreaseLivingBlockCount(1, 0);
			Assert.False(level.LevelFinished());
			level.DecreaseLivingBlockCount(2, 0);
			Assert.True(level.LevelFinished());
			level.Dispose();
		}

		[Fact]
		public void ASavedLevelLoadsBackAndAMissingOneIsCreatedEmpty()
		{
			string path = Path.Combine(Path.GetTempPath(), "levelTests.xml");
			Level level = Make(3, 7, 2, 15, 15, 4);
			level[3, 7].SpecialPowerUp = 5;
			// This health is not kept: the load below gives back the block type's full health of
			// 2.
			level[3, 7].CurrentHealth = 1;
			level.Skinname = "night";
			level.Musicname = "Level Theme";
			level.LevelFinishBonusPoints = 250;
			level.SaveToFile(path);

			Level loaded = Level.LoadFromFile(path);
			Assert.Equal(path, loaded.filename);
			Assert.Equal("night", loaded.Skinname);
			Assert.Equal("Level Theme", loaded.Musicname);
			Assert.Equal(250, loaded.LevelFinishBonusPoints);
			Assert.Equal(2, loaded[3, 7].BlockType);
			Assert.Equal(5, loaded[3, 7].SpecialPowerUp);
			// Health comes back full, from the block type.
			Assert.Equal(2, loaded[3, 7].CurrentHealth);
			Assert.Equal(-1, loaded[15, 15].CurrentHealth);
			Assert.Equal(0, loaded[0, 0].BlockType);

			File.Delete(path);
			// Unlike Crypter below, loading a missing level is expected to create the file rather
			// than throw.
			Level created = Level.LoadFromFile(path);
			Assert.True(File.Exists(path));
			Assert.Equal(0, created[3, 7].BlockType);
			File.Delete(path);
		}

		[Fact]
		public void CrypterEncryptsOnRequestAndHashesTheStoredBytes()
		{
			string path = Path.Combine(Path.GetTempPath(), "crypterTests.xml");
			string text = "<BlockTypes>Soft</BlockTypes>";
			TextWriter writer = Crypter.GetEncryptingTextWriter(path, true);
			writer.Write(text);
			writer.Close();
			Assert.NotEqual(Encoding.UTF8.GetBytes(text), File.ReadAllBytes(path));
			TextReader reader = Crypter.GetDecryptingTextReader(path, true);
			Assert.Equal(text, reader.ReadToEnd());
			reader.Close();

			writer = Crypter.GetEncryptingTextWriter(path, false);
			writer.Write(text);
			writer.Close();
			// File.ReadAllText drops a UTF-8 byte order mark, so this holds with or without one.
			Assert.Equal(text, File.ReadAllText(path));
			byte[] md5;
			reader = Crypter.GetDecryptingTextReader(path, false, out md5);
			Assert.Equal(text, reader.ReadToEnd());
			reader.Close();
			// The hash must match the bytes on disk, not the decoded text.
			Assert.Equal(MD5.Create().ComputeHash(File.ReadAllBytes(path)), md5);

			File.Delete(path);
			Assert.Throws<FileNotFoundException>(() => Crypter.GetDecryptingTextReader(path, false));
		}
	}
}
