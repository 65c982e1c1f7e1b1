using System.Collections.Generic;
using System.Drawing;
using System.IO;
using static Arkanoid.OpenGLHelper;

namespace Arkanoid
{
	/// <summary>
	/// The block textures in the textures folder, named by file name without extension: the
	/// images for the editor, loaded at construction, and the OpenGL textures for the game.
	/// </summary>
	public class TextureManager
	{
		public Dictionary<string, Image> Images = new Dictionary<string, Image>();

		private Dictionary<string, int> mTextureIDs = new Dictionary<string, int>();

		public TextureManager()
		{
			foreach (string path in Directory.GetFiles(Globals.TexBasePath))
				Images[Path.GetFileNameWithoutExtension(path)] = Image.FromFile(path);
		}

		public Image this[string name]
		{
			get { return Images[name]; }
		}

		public void LoadAllTexturesIntoOpenGL()
		{
			foreach (string path in Directory.GetFiles(Globals.TexBasePath))
				mTextureIDs[Path.GetFileNameWithoutExtension(path)] = Textures.LoadTexture(path);
		}

		/// <summary>
		/// -1, which the drawing methods take as no texture, for a name without a file ("None").
		/// </summary>
		public int GetTextureID(string name)
		{
			int id;
			return mTextureIDs.TryGetValue(name, out id) ? id : -1;
		}
	}
}
