/*
 * Base particle with position, color, opacity and a velocity field. It is drawn as one point
 * sprite in its color, with its opacity as alpha.
 */
using Tao.OpenGl;

namespace Arkanoid
{
    public class Particle
    {
        public Vector3 Position
        {
            get { return mPosition; }
            set { mPosition = value; }
        }

        public Vector3 Color
        {
            get { return mColor; }
            set { mColor = value; }
        }

        public float CurrentOpacity
        {
            get { return mCurrentOpacity; }
            set { mCurrentOpacity = value; }
        }

        public Vector3 Velocity
        {
            get { return mVelocity; }
            set { mVelocity = value; }
        }

        /// <summary>
        /// The size is doubled first, so Render(3) draws a 6-pixel point, and COORD_REPLACE
        /// stretches the bound texture over the whole point.
        /// </summary>
        public void Render(float size)
        {
            size *= 2.0f;
            Gl.glPointSize(size);

            Gl.glPointParameterfARB(Gl.GL_POINT_FADE_THRESHOLD_SIZE_ARB, size);
            Gl.glTexEnvf(Gl.GL_POINT_SPRITE_ARB, Gl.GL_COORD_REPLACE_ARB, Gl.GL_TRUE);
            Gl.glEnable(Gl.GL_POINT_SPRITE_ARB);

            Gl.glBegin(Gl.GL_POINTS);
            Gl.glColor4f(mColor.x, mColor.y, mColor.z, mCurrentOpacity);
            Gl.glVertex3f(Position.x, Position.y, Position.z);
            Gl.glEnd();

            Gl.glDisable(Gl.GL_POINT_SPRITE_ARB);
        }

        protected Vector3 mPosition = new Vector3();

        protected Vector3 mColor = new Vector3(1.0f, 1.0f, 1.0f);
        protected float mCurrentOpacity = 1.0f;

        /// <summary>
        /// Stored only here; AdvancedParticle moves with its own separate velocity field.
        /// </summary>
        private Vector3 mVelocity = new Vector3();
    }
}
