/*
 * Holds the per-particle physics and look used by AdvancedEmitter: energy, size, a mass with
 * cached inverse, and a force that is summed, turned into acceleration and velocity once per
 * Update, then cleared. Render draws it as one textured point sprite sized by its width.
 */
using Tao.OpenGl;

namespace Arkanoid
{
    public class AdvancedParticle : Particle
    {
        /// <summary>
        /// New particles start with zero energy, so the emitter treats them as dead until it
        /// revives them.
        /// </summary>
        public AdvancedParticle()
        {
            mPosition = new Vector3(0.0f, 0.0f, 0.0f);
            mWidth = 1.0f;
            mHeight = 1.0f;
            mCurrentOpacity = 1.0f;
            mCurrentEnergy = 0.0f;
        }

        public void Init()
        {
            mVel = new Vector3(0.0f, 0.0f, 0.0f);
            mAccel = new Vector3(0.0f, 0.0f, 0.0f);
        }

        /// <summary>
        /// A mass of 0 is stored but leaves InvMass unchanged, which for a particle never given a
        /// mass is 0 and so gives no acceleration.
        /// </summary>
        public float Mass
        {
            set
            {
                mMass = value;
                if (value != 0.0f) mInvMass = 1.0f / value;
            }
        }

        public float InvMass
        {
            get { return mInvMass; }
        }

        public Vector3 ForceDir
        {
            get { return mForceDir; }
            set { mForceDir = value; }
        }

        public float CurrentEnergy
        {
            get { return mCurrentEnergy; }
            set { mCurrentEnergy = value; }
        }

        public float Width
        {
            get { return mWidth; }
            set { mWidth = value; }
        }

        public float Height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }


        /// <summary>
        /// Forces add up until the next Update, which applies the sum.
        /// </summary>
        public void addForce(Vector3 force)
        {
            mForceDir += force;
        }

        /// <summary>
        /// Velocity is updated before position, so the new velocity moves the particle in the same
        /// step: from rest with acceleration 10 and dt 0.1, velocity becomes 1 and position moves
        /// 0.1.
        /// </summary>
        public void Update(float deltaTime)
        {
            mAccel = mForceDir * mInvMass;
            mVel += mAccel * deltaTime;
            mPosition += mVel * deltaTime;

            // the applied force only accounts for the previous frame
            mForceDir.x = mForceDir.y = mForceDir.z = 0.0f;
        }


        public void Render()
        {
            // Only Width sets the point size; Height does not affect drawing.
            Gl.glPointSize(mWidth);

            Gl.glPointParameterfARB(Gl.GL_POINT_FADE_THRESHOLD_SIZE_ARB, mWidth);
            Gl.glTexEnvf(Gl.GL_POINT_SPRITE_ARB, Gl.GL_COORD_REPLACE_ARB, Gl.GL_TRUE);
            Gl.glEnable(Gl.GL_POINT_SPRITE_ARB);

            Gl.glBegin(Gl.GL_POINTS);
            Gl.glColor4f(mColor.x, mColor.y, mColor.z, mCurrentOpacity);
            Gl.glVertex3f(Position.x, Position.y, Position.z);
            Gl.glEnd();

            Gl.glDisable(Gl.GL_POINT_SPRITE_ARB);
        }

        private Vector3 mVel;
        private Vector3 mAccel;
        private Vector3 mForceDir;
        private float mMass;
        private float mInvMass;
        private float mCurrentEnergy;
        private float mWidth;
        private float mHeight;
    }
}
