/*
 * Holds one block's state: its type, remaining health, the power-up id it drops and an index array
 * that XML serialization skips. Setting BlockType through the property also refills CurrentHealth
 * from the Globals.BlockTypes entry for the new type.
 */
using System.Xml.Serialization;

namespace Arkanoid
{
	public class Block
	{
		public const int Size_X = 36;
		public const int Size_Y = 18;
		public const int Size_Z = 18;

		private int mBlockType;
		private int mCurrentHealth;
		private int mSpecialPowerUp;
		private uint[] mIndexes;
        #region Properties

		public int CurrentHealth
		{
			get{
				return mCurrentHealth;
			}
			set
			{
				mCurrentHealth = value;
			}
		}
		
		/// <summary>
		/// Set which special powerup it drops on hit. leave it out (=PowerUps.None) for no powerup
		/// </summary>
		public int SpecialPowerUp
		{
			get
			{
				return mSpecialPowerUp;
			}
            set
            {
                mSpecialPowerUp = value;
            }
		}

		public int BlockType
		{
			get
			{
				return mBlockType;
			}
			set
			{
				mBlockType = value;
				mCurrentHealth = Globals.BlockTypes[BlockType].Health;
			}
		}

        #endregion

		public Block()
		{}

		public Block(int BlockType, int PowerUp)
		{
			// The field is assigned directly, bypassing the BlockType setter, so CurrentHealth is
			// not read from Globals.BlockTypes and stays 0 until BlockType is set through the
			// property.
			mBlockType = BlockType;
			this.mSpecialPowerUp = PowerUp;
		}

		[XmlIgnore]
		public uint[] Indexes
		{
			get
			{
				return mIndexes;
			}
			set
			{
				mIndexes = value;
			}
		}
	}
}
