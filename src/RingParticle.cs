/*
 * Particle that stores its horizontal offset from the ring center, set by RingEmitter's
 * initialize.
 */
namespace Arkanoid
{
    public class RingParticle : Particle
    {
        private Vector3 mInitialOffset = new Vector3();

        public Vector3 InitialOffset
        {
            get { return mInitialOffset; }
            set { mInitialOffset = value; }
        }
    }
}
