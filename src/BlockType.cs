/*
 * Holds the settings of a block type and loads a skin's six OpenGL textures from one folder.
 * BlockType is a plain set of properties: its asset fields start as "None" and its numbers start
 * at zero. Skin fills an array, indexed by its SkinSide enum, in the constructor. Callers read a
 * texture ID by side, and the IDs are released through IDisposable.
 */
using System;

namespace Arkanoid
{
    public class BlockType
    {
        private int mHealth;
        private string mName = "new BlockType";
        private int mPowerUp;
        private int mPoints;
        /// <summary>
        /// The asset fields default to the text "None", not null, so an unset asset still holds a
        /// string.
        /// </summary>
        private string mTexture = "None";
        private string mDestroySound = "None";
        private string mBounceSound = "None";

        public int Health
        {
            get { return mHealth; }
            set { mHealth = value; }
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public int PowerUp
        {
            get { return mPowerUp; }
            set { mPowerUp = value; }
        }

        public int Points
        {
            get { return mPoints; }
            set { mPoints = value; }
        }

        public string Texture
        {
            get { return mTexture; }
            set { mTexture = value; }
        }

        public string DestroySound
        {
            get { return mDestroySound; }
            set { mDestroySound = value; }
        }

        public string BounceSound
        {
            get { return mBounceSound; }
            set { mBounceSound = value; }
        }
    }

    public class Skin : IDisposable
    {
        /// <summary>
        /// Holds one texture ID per SkinSide member, reached by casting the enum to int; its length
        /// of 6 matches the enum's six members.
        /// </summary>
        int[] sidesTexIDs;

        /// <summary>
        /// Member order sets array slots 0 to 5, so adding or reordering members must keep the
        /// array size and the loads in step.
        /// </summary>
        public enum SkinSide { GameFieldBottom, GameFieldTop, GameFieldLeft, GameFieldRight, GameFieldBack, SidePanel };

        public Skin(string basepath)
        {
            sidesTexIDs = new int[6];

            sidesTexIDs[(int)SkinSide.GameFieldBottom] = OpenGLHelper.Textures.LoadTexture(basepath + "/GameFieldBottom.jpg", OpenGLHelper.Textures.TextureType.Sky);
            sidesTexIDs[(int)SkinSide.GameFieldTop] = OpenGLHelper.Textures.LoadTexture(basepath + "/GameFieldTop.jpg", OpenGLHelper.Textures.TextureType.Sky);
            // A load result of -1 is taken as failure, and the top then reuses the bottom's ID; a
            // folder without GameFieldTop.jpg shows the bottom image overhead.
            if (sidesTexIDs[(int)SkinSide.GameFieldTop] == -1)
            {
                sidesTexIDs[(int)SkinSide.GameFieldTop] = sidesTexIDs[(int)SkinSide.GameFieldBottom];
            }
            sidesTexIDs[(int)SkinSide.GameFieldLeft] = OpenGLHelper.Textures.LoadTexture(basepath + "/GameFieldLeft.jpg", OpenGLHelper.Textures.TextureType.Sky);
            sidesTexIDs[(int)SkinSide.GameFieldRight] = OpenGLHelper.Textures.LoadTexture(basepath + "/GameFieldRight.jpg", OpenGLHelper.Textures.TextureType.Sky);
            // Same fallback: a missing right wall reuses the left wall's texture ID.
            if (sidesTexIDs[(int)SkinSide.GameFieldRight] == -1)
            {
                sidesTexIDs[(int)SkinSide.GameFieldRight] = sidesTexIDs[(int)SkinSide.GameFieldLeft];
            }
            // Back and side panel have no fallback, so they keep -1 if their load returns it.
            sidesTexIDs[(int)SkinSide.GameFieldBack] = OpenGLHelper.Textures.LoadTexture(basepath + "/GameFieldBack.jpg", OpenGLHelper.Textures.TextureType.Sky);
            sidesTexIDs[(int)SkinSide.SidePanel] = OpenGLHelper.Textures.LoadTexture(basepath + "/SidePanel.jpg", OpenGLHelper.Textures.TextureType.Sky);
        }

        public int this[SkinSide side]
        {
            get
            {
                // Returns what the constructor stored, including a reused ID or -1.
                return sidesTexIDs[(int)side];
            }
        }

        void IDisposable.Dispose()
        {
            // Passes all six array entries to glDeleteTextures. Because Dispose is implemented
            // explicitly, callers must call it through an IDisposable reference or a using
            // statement.
            Tao.OpenGl.Gl.glDeleteTextures(6, sidesTexIDs);
        }
    }
}
