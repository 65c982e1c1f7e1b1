/*
 * Spawns particles that all start at one point and fly off in random directions at random sizes.
 * They move in straight lines until a time limit passes, and each is drawn with additive blending
 * at its own size. spawn must run first, because it sets the values and builds the list that
 * Reset, Update and Render use.
 */
using System;
using System.Collections.Generic;
using Tao.OpenGl;

namespace Arkanoid
{
    public class ExplosionEmitter : ParticleSystem
    {
        private const int RAND_MAX = 32767;
        Random rand = new Random();
        private float TimeToLive;
        private float life;
        private int Texture;
        private float ParticleSizeScale;
        private float ParticleSpeedScale;
        private int NumParticles;

        public void spawn(Vector3 pos, float TTL, float pSizeScale, float pSpeedScale, int numParticles, int texture)
        {
            SystemPosition = pos;
            TimeToLive = TTL;
            ParticleSizeScale = pSizeScale;
            ParticleSpeedScale = pSpeedScale;
            NumParticles = numParticles;
            Texture = texture;
            life = 0;
            mParticleList = new List<Particle>(NumParticles);
            initialize();
        }

        private void initialize()
        {
            for (int i = 0; i < NumParticles; i++)
            {
                ExplosionParticle p = new ExplosionParticle();
                // rand.Next(0, 5) yields 0 to 4, so sizes run from 1 to 5 times ParticleSizeScale.
                p.Size = (1 + rand.Next(0, 5)) * ParticleSizeScale;
                p.Position = SystemPosition;
                // Each component turns rand.Next(0, RAND_MAX), which yields 0 to 32766, into a
                // fraction just under one, then into a value from -5 to nearly 5, and then scales
                // it. For example, a draw of 16384 gives 0.5, and 10 * 0.5 - 5 = 0.
                p.Velocity = new Vector3(
                                (((10 * (rand.Next(0, RAND_MAX) / 32768.0f))) - 5) * ParticleSpeedScale,
                                (((10 * (rand.Next(0, RAND_MAX) / 32768.0f))) - 5) * ParticleSpeedScale,
                                (((10 * (rand.Next(0, RAND_MAX) / 32768.0f))) - 5) * ParticleSpeedScale);
                mParticleList.Add(p);
            }
        }

        public override void Reset()
        {
            mDead = false;
            life = 0;
            for (int i = 0; i < mParticleList.Count; i++)
            {
                // Every particle goes back to the center but keeps its velocity and size, so a
                // replay repeats the same burst.
                mParticleList[i].Position = SystemPosition;
            }
        }

        public override void Update(double elapsedSeconds)
        {
            life += (float)elapsedSeconds;
            if (life > TimeToLive)
            {
                mDead = true;
                return;
            }

            for (int i = 0; i < mParticleList.Count; i++)
            {
                mParticleList[i].Position = (mParticleList[i].Position + mParticleList[i].Velocity * elapsedSeconds);
            }
        }

        public override void Render()
        {
            Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE);
            Gl.glEnable(Gl.GL_BLEND);
            Gl.glPushAttrib(Gl.GL_ALL_ATTRIB_BITS);
            Gl.glDisable(Gl.GL_DEPTH_TEST);
            Gl.glBindTexture(Gl.GL_TEXTURE_2D, Texture);

            for (int i = 0; i < mParticleList.Count; i++)
            {
                // Each particle is drawn at the size it got in initialize, not at one shared size.
                mParticleList[i].Render(((ExplosionParticle)mParticleList[i]).Size);
            }
            Gl.glPopAttrib();
            Gl.glEnable(Gl.GL_DEPTH_TEST);
            Gl.glDisable(Gl.GL_BLEND);
        }
    }
}
