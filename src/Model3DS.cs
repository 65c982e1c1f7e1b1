using System.Collections.Generic;
using System.IO;
using Tao.OpenGl;

namespace Arkanoid
{
	/// <summary>
	/// The triangle meshes of a .3ds file, drawn through a display list.
	/// </summary>
	public class Model3DS
	{
		private List<Vector3> mVertices = new List<Vector3>();
		private List<int[]> mFaces = new List<int[]>();
		/// <summary>
		/// Index of the current object's first vertex, since faces count from it.
		/// </summary>
		private int mVertexBase;
		private int mDisplayList;

		public void Load(string path)
		{
			using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
				ReadChunks(reader, reader.BaseStream.Length);
		}

		/// <summary>
		/// Each chunk is a 2-byte id and a 4-byte length that counts the header too. Chunks not
		/// needed for the mesh are skipped by their length.
		/// </summary>
		private void ReadChunks(BinaryReader reader, long end)
		{
			while (reader.BaseStream.Position < end)
			{
				long start = reader.BaseStream.Position;
				ushort id = reader.ReadUInt16();
				long chunkEnd = start + reader.ReadUInt32();
				switch (id)
				{
					case 0x4D4D:	// main
					case 0x3D3D:	// editor
					case 0x4100:	// triangle mesh
						ReadChunks(reader, chunkEnd);
						break;
					case 0x4000:	// object, after its zero-terminated name
						while (reader.ReadByte() != 0) { }
						ReadChunks(reader, chunkEnd);
						break;
					case 0x4110:	// vertices
						mVertexBase = mVertices.Count;
						for (int n = reader.ReadUInt16(); n > 0; n--)
							mVertices.Add(new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()));
						break;
					case 0x4120:	// faces: three indices and a flags word
						for (int n = reader.ReadUInt16(); n > 0; n--)
						{
							mFaces.Add(new int[] { mVertexBase + reader.ReadUInt16(), mVertexBase + reader.ReadUInt16(), mVertexBase + reader.ReadUInt16() });
							reader.ReadUInt16();
						}
						break;
				}
				reader.BaseStream.Position = chunkEnd;
			}
		}

		public void CreateDisplayList()
		{
			mDisplayList = Gl.glGenLists(1);
			Gl.glNewList(mDisplayList, Gl.GL_COMPILE);
			Gl.glBegin(Gl.GL_TRIANGLES);
			foreach (int[] face in mFaces)
			{
				Vector3 a = mVertices[face[0]], b = mVertices[face[1]], c = mVertices[face[2]];
				Vector3 normal = Vector3.Normalize(Vector3.Cross(b - a, c - a));
				Gl.glNormal3f(normal.x, normal.y, normal.z);
				Gl.glVertex3f(a.x, a.y, a.z);
				Gl.glVertex3f(b.x, b.y, b.z);
				Gl.glVertex3f(c.x, c.y, c.z);
			}
			Gl.glEnd();
			Gl.glEndList();
		}

		public void Render()
		{
			Gl.glCallList(mDisplayList);
		}
	}
}
