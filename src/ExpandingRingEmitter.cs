/*
 * Spawns particles as three rings around a center point, one ring in each axis plane, and moves
 * them outward in straight lines until a time limit passes. It draws them as additively blended
 * textured sprites in one color. spawn stores the settings and builds the rings, Update and Render
 * then run each frame, and Reset replays the same particles from their start points.
 */
using System;
using System.Collections.Generic;
using Tao.OpenGl;
using Color = System.Drawing.Color;

namespace Arkanoid
{
    public class ExpandingRingEmitter : ParticleSystem
    {
        private Color mColor = Color.White;
        Random rand = new Random();
        private float TimeToLive;
        private float life;
        private float ParticleSize;
        private int NumParticles;
        private int Texture;

        public Color Color
        {
            get { return mColor; }
            set { mColor = value; }
        }

        private void initialize()
        {
            // Each of the three loops makes NumParticles / 3 particles using integer division, so
            // asking for 100 gives 33 per ring and 99 in all. Here two components fall between -50
            // and 49 and Y stays zero, which keeps this ring in the XZ plane.
            for (int i = 0; i < NumParticles / 3; i++)
            {
                RingParticle p = new RingParticle();

                // initialize position and velocity
                p.InitialOffset = new Vector3(-50 + rand.Next(0, 100), 0, -50 + rand.Next(0, 100));
                p.InitialOffset = Vector3.Normalize(p.InitialOffset); // normalize for uniformity

                // After normalizing, the offset is a unit direction, so each particle starts one
                // unit from the center and moves outward at 16 units per second.
                p.Velocity = p.InitialOffset * 16;
                p.Position = SystemPosition + p.InitialOffset;
                mParticleList.Add(p);
            }

            // The second ring lies in the XY plane and the third in the YZ plane.
            for (int i = 0; i < NumParticles / 3; i++)
            {
                RingParticle p = new RingParticle();
                p.InitialOffset = new Vector3(-50 + rand.Next(0, 100), -50 + rand.Next(0, 100), 0);
                p.InitialOffset = Vector3.Normalize(p.InitialOffset); // normalize for uniformity

                p.Velocity = p.InitialOffset * 16;
                p.Position = SystemPosition + p.InitialOffset;
                mParticleList.Add(p);
            }

            for (int i = 0; i < NumParticles / 3; i++)
            {
                RingParticle p = new RingParticle();
                p.InitialOffset = new Vector3(0, -50 + rand.Next(0, 100), -50 + rand.Next(0, 100));
                p.InitialOffset = Vector3.Normalize(p.InitialOffset); // normalize for uniformity

                p.Velocity = p.InitialOffset * 16;
                p.Position = SystemPosition + p.InitialOffset;
                mParticleList.Add(p);
            }
        }

        public void spawn(Vector3 pos, float TTL, float pSize, int numParticles, int texture)
        {
            SystemPosition = pos;
            TimeToLive = TTL;
            ParticleSize = pSize;
            NumParticles = numParticles;
            Texture = texture;
            // A fresh list replaces any particles from an earlier spawn, so the same emitter can
            // be spawned again.
            mParticleList = new List<Particle>(NumParticles);
            life = 0;
            initialize();
        }

        /// <summary>
        /// Particles return to their stored start points without new random directions, and their
        /// velocities are kept, so a replay follows the same paths.
        /// </summary>
        public override void Reset()
        {
            mDead = false;
            life = 0;
            for (int i = 0; i < mParticleList.Count; i++)
            {
                mParticleList[i].Position = SystemPosition + ((RingParticle)mParticleList[i]).InitialOffset;
            }
        }

        public override void Update(double elapsedSeconds)
        {
            life += (float)elapsedSeconds;
            // Once the accumulated time passes TimeToLive, the system is flagged dead and the
            // particles stop moving.
            if (life > TimeToLive)
            {
                mDead = true;
                return;
            }

            for (int i = 0; i < mParticleList.Count; i++)
            {
                // Each particle moves by its velocity times the seconds elapsed in this frame.
                mParticleList[i].Position = (mParticleList[i].Position + mParticleList[i].Velocity * elapsedSeconds);
            }
        }

        public override void Render()
        {
            // Additive blending (source alpha, one) makes overlapping sprites brighter. The
            // attributes are pushed after blending is enabled, so the pop leaves blending on, and
            // the lines after it turn depth testing on and blending off.
            Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE);
            Gl.glEnable(Gl.GL_BLEND);
            Gl.glPushAttrib(Gl.GL_ALL_ATTRIB_BITS);
            Gl.glDisable(Gl.GL_DEPTH_TEST);
            Gl.glBindTexture(Gl.GL_TEXTURE_2D, Texture);

            // One color is set before the loop and applies to every particle.
            Gl.glColor3ub(Color.R, Color.G, Color.B);
            for (int i = 0; i < mParticleList.Count; i++)
            {
                mParticleList[i].Render(ParticleSize);
            }
            Gl.glPopAttrib();
            Gl.glEnable(Gl.GL_DEPTH_TEST);
            Gl.glDisable(Gl.GL_BLEND);
        }
    }
}
