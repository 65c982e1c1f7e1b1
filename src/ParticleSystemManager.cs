using System.Collections.Generic;
using static Arkanoid.OpenGLHelper;

namespace Arkanoid
{
	/// <summary>
	/// Holds the particle textures and the running one-time particle systems. Update runs on its
	/// own thread during GameUpdate while the game thread adds systems, so the list is locked.
	/// </summary>
	public class ParticleSystemManager
	{
		public static ParticleSystemManager Instance = new ParticleSystemManager();

		private static readonly string[] TextureNames = { "explosionParticle", "ringParticle" };

		private Dictionary<string, int> mTextures = new Dictionary<string, int>();
		private List<ParticleSystem> mSystems = new List<ParticleSystem>();

		public void LoadAllParticleTexturesIntoOpenGL()
		{
			foreach (string name in TextureNames)
				mTextures[name] = Textures.LoadTexture(Globals.ParticleTexBasePath + name + ".png", Textures.TextureType.Billboard);
		}

		public int GetOpenGLIndexForParticleTexture(string name)
		{
			return mTextures[name];
		}

		public void AddOneTimeParticleSystem(ParticleSystem ps)
		{
			lock (mSystems)
				mSystems.Add(ps);
		}

		/// <summary>
		/// Updates every system and drops the dead ones, then sets GameInstance.autoEvent, which
		/// GameUpdate waits on.
		/// </summary>
		public void Update(double elapsedSeconds)
		{
			lock (mSystems)
			{
				foreach (ParticleSystem ps in mSystems)
					ps.Update(elapsedSeconds);
				mSystems.RemoveAll(delegate(ParticleSystem ps) { return ps.Dead; });
			}
			GameInstance.autoEvent.Set();
		}

		public void Render()
		{
			lock (mSystems)
				foreach (ParticleSystem ps in mSystems)
					ps.Render();
		}
	}
}
