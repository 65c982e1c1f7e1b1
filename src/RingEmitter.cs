/*
 * Keeps a ring of particles around a center point that rise to a set height and then wrap back to
 * the base. spawn stores the settings and rebuilds the list through initialize, Update moves or
 * wraps each particle, and Render draws all of them with one texture.
 */
using System;
using System.Collections.Generic;
using Tao.OpenGl;

namespace Arkanoid
{
    public class RingEmitter : ParticleSystem
    {
        Random rand = new Random();
        private float Radius;
        private float Height;
        private float particleSize;
        private int NumParticles; 
        private int Texture;

        public void spawn(Vector3 pos, float radius, float height, float psize, int numParticles, int texture)
        {
            SystemPosition = pos;
            Radius = radius;
            Height = height;
            particleSize = psize;
            NumParticles = numParticles;
            // Replaces any earlier list, so each spawn call starts a new ring.
            mParticleList = new List<Particle>(NumParticles);
            Texture = texture;
            initialize();
        }

        private void initialize()
        {
            for (int a = 0; a < NumParticles; a++)
            {
                RingParticle p = new RingParticle();

                // x and z each range over -50..49; normalizing and scaling to Radius puts each
                // particle on the circle.
                p.InitialOffset = new Vector3( -50 + rand.Next(0,100), 0, -50+rand.Next(0,100) );
                p.InitialOffset = Vector3.Normalize(p.InitialOffset);
                p.InitialOffset = p.InitialOffset* Radius;

                p.Position = new Vector3(SystemPosition.x+p.InitialOffset.x,
                                         SystemPosition.y,
                                         SystemPosition.z + p.InitialOffset.z);

                // Next(0, 5) returns 0..4, so the upward speed is 1 to 5.
                p.Velocity = new Vector3(0, 1+rand.Next(0, 5), 0);

                mParticleList.Add(p);
            }
        }

        public override void Reset()
        {
            for (int a = 0; a < mParticleList.Count; a++)
            {
                mParticleList[a].Position.y = SystemPosition.y;
            }
        }

        public override void Update(double elapsedSeconds)
        {
            for (int a = 0; a < mParticleList.Count; a++)
            {
                // The top is checked before moving, so a particle can overshoot it; with Height 2,
                // speed 5 and 0.1 s steps it reaches 2.5 before wrapping.
                if (mParticleList[a].Position.y > SystemPosition.y + Height)
                {
                    mParticleList[a].Position.y = SystemPosition.y;
                }
                else
                {
                    mParticleList[a].Position += mParticleList[a].Velocity * elapsedSeconds;
                }
            }
        }

        public override void Render()
        {
            // Using GL_ONE for the destination makes blending additive, so overlapping particles
            // brighten each other.
            Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE);
            Gl.glEnable(Gl.GL_BLEND);

            Gl.glPushAttrib(Gl.GL_ALL_ATTRIB_BITS);
            Gl.glDisable(Gl.GL_DEPTH_TEST);
            Gl.glBindTexture(Gl.GL_TEXTURE_2D, Texture);

            for (int a = 0; a < mParticleList.Count; a++)
            {
                mParticleList[a].Render(particleSize);
            }

            Gl.glPopAttrib();
            Gl.glEnable(Gl.GL_DEPTH_TEST);
            Gl.glDisable(Gl.GL_BLEND);
        }
    }
}
