/*
 * Abstract base that gives each particle system a world position, a Dead flag that only subclasses
 * set, and the per-frame Render, Update and Reset calls.
 */
using System.Collections.Generic;

namespace Arkanoid
{
    public abstract class ParticleSystem
    {
        /// <summary>
        /// AdvancedEmitter uses this as the centre of every spawn point, so moving it affects only
        /// particles shot afterwards.
        /// </summary>
        public Vector3 SystemPosition
        {
            get { return mSystemPosition; }
            set { mSystemPosition = value; }
        }

        public bool Dead
        {
            get { return mDead; }
        }

        public abstract void Render();
        public abstract void Update(double elapsedSeconds);
        public abstract void Reset();

        protected Vector3 mSystemPosition = new Vector3();
        protected bool mDead;

        protected IList<Particle> mParticleList;

        protected ParticleSystem()
        {}
    }
}
