/*
 * Implements a falling, spinning power-up. Each Update moves it down by mDropSpeed times the
 * elapsed seconds and turns it about the y axis. It returns false when it reaches the field bottom
 * or hits the shuttle, and true otherwise. On a shuttle hit it activates its type through the
 * manager, plays a sound and spawns a ring particle effect. Render draws the model at the current
 * position and angle with its own material.
 */
using Tao.OpenGl;

namespace Arkanoid
{
	public class PowerupExpandShuttle : PowerupBase
	{
		private const float yRotPerSec = 360;
		private float yRotation;

		public PowerupExpandShuttle(Vector3 position, int type) : base(position, type)
		{

		}

		public override bool Update(double elapsedSeconds, Shuttle shuttle, System.Collections.ArrayList balls, PowerupManager manager)
		{
			mPosition.y -= (float)(mDropSpeed * elapsedSeconds);
			yRotation += (float)(yRotPerSec * elapsedSeconds);
			// Keeps the angle within one turn; for example, 350 plus 20 gives 370, which becomes
			// 10.
			if (yRotation > yRotPerSec)
			{
				yRotation -= yRotPerSec;
			}
			// The bottom test runs before the shuttle test, so a power-up that meets both in one
			// frame is not activated.
			if (CollideWithGameFieldBottom())
			{
				//NOP
				return false;
			}
			if (CollideWithShuttle(shuttle))
			{
				manager.ActivatePowerup(mType, mDuration, balls);
				// The second argument maps x from 0..600 onto -1000..1000; for example, x = 300
				// gives 0 and x = 600 gives 1000.
				Globals.Sounds.Play(Arkanoid.Sounds.Event.Collect_Powerup, 
					(int)(mPosition.x * 2000 / 600f - 1000));
				ExpandingRingEmitter emitter = new ExpandingRingEmitter();
				emitter.spawn(new Vector3(mPosition.x, shuttle.mShuttleSize[1], mPosition.z), 1.4f, 3.0f, 150,
						ParticleSystemManager.Instance.GetOpenGLIndexForParticleTexture("ringParticle"));

				ParticleSystemManager.Instance.AddOneTimeParticleSystem(emitter);

				return false;
			}
			return true;
		}

		public override void Render()
		{
			Gl.glPushMatrix();
			// Every attribute bit is pushed, so the pop below undoes the material changes made here.
			Gl.glPushAttrib(Gl.GL_ALL_ATTRIB_BITS);

			Gl.glTranslatef(mPosition.x, mPosition.y, mPosition.z);
			Gl.glRotatef(yRotation, 0, 1, 0);

			Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_AMBIENT_AND_DIFFUSE, new float[] { 0.5f, 0.5f, 0.5f, 1.0f });
			Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_SPECULAR, new float[] { 1.0f, 1.0f, 1.0f, 1.0f });
			Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_SHININESS, new float[] { 100f });
			Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_EMISSION, new float[] { 0.1f, 0.5f, 0.5f, 0.0f });

			Globals.Models.Render(Models.Model.PU_DestroyerBall);

			Gl.glPopAttrib();
			Gl.glPopMatrix();
		}
	}
}
