// SKELETON (game classes): replaced by the real files, then deleted.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
namespace Arkanoid
{
	public class Shuttle
	{
		public enum Size { Normal, Big }
		public int[] mShuttleSize = new int[] { 80, 10, 40 };
		public float CurrentPos;
		public float CurrentSpeed;
		public float MaxSpeed = 1000;
		public void SetDesiredPos(int x) { throw new NotImplementedException(); }
		public void update(double elapsedSeconds) { throw new NotImplementedException(); }
		public void demoUpdate(float x) { throw new NotImplementedException(); }
		public void SetShuttleSize(Size size) { throw new NotImplementedException(); }
		public void render() { throw new NotImplementedException(); }
	}
	public class Level : IDisposable
	{
		public string filename;
		public string Skinname;
		public string Musicname = "";
		public int LevelFinishBonusPoints { get; set; } = 100;
		public float RunningTime;
		public Block this[int i, int j] { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public static Level LoadFromFile() { throw new NotImplementedException(); }
		public static Level LoadFromFile(string path) { throw new NotImplementedException(); }
		public void SaveToFile() { throw new NotImplementedException(); }
		public void SaveToFile(string path) { throw new NotImplementedException(); }
		public void Clear() { throw new NotImplementedException(); }
		public void PointToBlockIndex(float x, float y, out int i, out int j) { throw new NotImplementedException(); }
		public int BlockIndexToPosition(int[] index, Side side) { throw new NotImplementedException(); }
		public int[] BlockIndexToPosition(int[] index, Corner corner) { throw new NotImplementedException(); }
		public bool BlockCornerIsFree(Corner corner, int[] index) { throw new NotImplementedException(); }
		public void InitForRendering() { throw new NotImplementedException(); }
		public void DecreaseLivingBlockCount(int i, int j) { throw new NotImplementedException(); }
		public void DecreaseUndestroyableBlockCount(int i, int j) { throw new NotImplementedException(); }
		public bool LevelFinished() { throw new NotImplementedException(); }
		public void SpawnPowerup(int x, int y, int type) { throw new NotImplementedException(); }
		public void UpdatePowerUps(double elapsedSeconds, ArrayList balls, Shuttle shuttle, PowerupManager manager) { throw new NotImplementedException(); }
		public void render() { throw new NotImplementedException(); }
		public void Dispose() { throw new NotImplementedException(); }
	}
	public class Powerups
	{
		public static string[] PowerupNames = { "None", "ExpandShuttle", "DestroyerBall", "Wind", "ExtraBall", "MultiBall", "Money" };
	}
	public class PowerupManager
	{
		public double WindRestoreRate = 1;
		public void ActivatePowerup(int type, double seconds, ArrayList balls) { throw new NotImplementedException(); }
		public void Update(double elapsedSeconds, ArrayList balls) { throw new NotImplementedException(); }
		public void StopPowerup(int type, ArrayList balls) { throw new NotImplementedException(); }
		public void StopAll(ArrayList balls) { throw new NotImplementedException(); }
		public void Render() { throw new NotImplementedException(); }
	}
	public class ParticleSystemManager
	{
		public static ParticleSystemManager Instance = new ParticleSystemManager();
		public void LoadAllParticleTexturesIntoOpenGL() { throw new NotImplementedException(); }
		public int GetOpenGLIndexForParticleTexture(string name) { throw new NotImplementedException(); }
		public void AddOneTimeParticleSystem(ParticleSystem ps) { throw new NotImplementedException(); }
		public void Update(double elapsedSeconds) { throw new NotImplementedException(); }
		public void Render() { throw new NotImplementedException(); }
	}
	public class TextureManager
	{
		public Dictionary<string, Image> Images = new Dictionary<string, Image>();
		public Image this[string name] { get { throw new NotImplementedException(); } }
		public void LoadAllTexturesIntoOpenGL() { throw new NotImplementedException(); }
		public int GetTextureID(string name) { throw new NotImplementedException(); }
	}
	public class Model3DS
	{
		public void Load(string path) { throw new NotImplementedException(); }
		public void CreateDisplayList() { throw new NotImplementedException(); }
		public void Render() { throw new NotImplementedException(); }
	}
	public class Crypter
	{
		public static System.IO.TextWriter GetEncryptingTextWriter(string path, bool encrypt) { throw new NotImplementedException(); }
		public static System.IO.TextReader GetDecryptingTextReader(string path, bool encrypted) { throw new NotImplementedException(); }
		public static System.IO.TextReader GetDecryptingTextReader(string path, bool encrypted, out byte[] md5) { throw new NotImplementedException(); }
	}
}
