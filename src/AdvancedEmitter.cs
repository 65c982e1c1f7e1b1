/*
 * Runs a fixed pool of textured point-sprite particles that are shot from a chosen emitter shape
 * and fade as their energy decays. The constructor stores the shape and look settings, Init fills
 * the pool with inactive particles, and then Update and Render are called each frame. Update turns
 * elapsed time into a number of shots and revives dead pool particles for them. For live particles
 * it derives opacity, color and size from energy before moving them. Render draws live particles
 * with additive blending, cycling through the texture list, and the nested structs and enums carry
 * the presets and emitter geometry.
 */
using System;
using System.Collections.Generic;
using Tao.OpenGl;

namespace Arkanoid
{
    public class AdvancedEmitter : ParticleSystem
    {
        /// <summary>
        /// mDead starts true and the pool starts empty, so nothing is emitted until Init has added
        /// particles.
        /// </summary>
        public AdvancedEmitter(ParticleSystemInitInfo PSInitInfo, ParticleSystemProperties PSProperties)
        {
            mPSInitInfo = PSInitInfo;
            mPSProperties = PSProperties;
            mParticles = new List<AdvancedParticle>();
            mCurrentLifeTime = 0.0f;
            mDead = true;
        }

        /// <summary>
        /// Adds numParticles new particles and sets the shot budget to the same count. Each new
        /// particle has zero energy, so Update treats it as dead and free for reuse.
        /// </summary>
        public void Init()
        {
            mNumRestInitParticles = mPSInitInfo.numParticles;
            for (uint i = 0; i < mPSInitInfo.numParticles; ++i)
            {
                AdvancedParticle newParticle = new AdvancedParticle();
                mParticles.Add(newParticle);
            }
        }

        /// <summary>
        /// Revives a dead pool particle with a new color, spawn point, launch force and size, then
        /// sets full energy and mass; Init clears the velocity and acceleration left from its
        /// previous life.
        /// </summary>
        private void reactivateParticle(AdvancedParticle particle)
        {
            generateParticleColor(particle);
            generateParticlePosAndDir(particle);
            generateParticleWidthAndHeight(particle);

            particle.CurrentEnergy = mPSProperties.initialEnergy;
            particle.Mass = mPSProperties.particleMass;
            particle.Init();
        }

        /// <summary>
        /// Blends the two preset colors: t weights startColor and 1 - t weights endColor, so t = 1
        /// gives startColor and t = 0.25 gives one quarter start plus three quarters end. Update
        /// calls this every frame, so with emitRandomColor a new random t is drawn each frame;
        /// otherwise t follows energy and the color drifts toward endColor as the particle fades.
        /// </summary>
        private void generateParticleColor(AdvancedParticle particle)
        {
            float interpolator = 0.0f;
            if (mPSProperties.emitRandomColor)
            {
                interpolator = RandomHelper.randZero2One();
            }
            else
            {
                interpolator = particle.CurrentEnergy;
            }

            Vector3 color = mPSProperties.startColor * interpolator +
            mPSProperties.endColor * (1.0f - interpolator);

            particle.Color = color;
        }

        /// <summary>
        /// Picks a spawn point around mSystemPosition in the plane spanned by emitterSide and
        /// emitterUp, and a launch force derived from emitterDir turned by random angles. Every
        /// shape adds a jitter of up to ±emitterVariance along each axis it uses.
        /// </summary>
        private void generateParticlePosAndDir(AdvancedParticle particle)
        {
            Vector3 finalPos = new Vector3();
            Vector3 dir = new Vector3();

            float rotationUpAngle = 0.0f;
            float rotationSideAngle = 0.0f;
            float interpolatorForceDir = 0.0f;

            switch (mPSInitInfo.emitterShape)
            {
                // Point: a random angle θ in [-π, π] plus separate random factors in [0, 1] per
                // axis scale radius·cos θ and radius·sin θ, so points land inside the disc rather
                // than on its rim.
                case PSEmitterShape.PS_ES_POINT:
                    rotationUpAngle = RandomHelper.randMinusOne2One() * mPSInitInfo.emitterAngle;
                    rotationSideAngle = (float)(RandomHelper.randZero2Pi() * 2.0f * C_180_OVER_PI * mPSInitInfo.emitterAngle);

                    interpolatorForceDir = (float)(RandomHelper.randMinusOne2One() * System.Math.PI);
                    finalPos = mSystemPosition +
                    mPSInitInfo.emitterSide * (System.Math.Cos(interpolatorForceDir) * mPSInitInfo.emitterRadius * RandomHelper.randZero2One() +
                    RandomHelper.randMinusOne2One() * mPSInitInfo.emitterVariance) +
                    mPSInitInfo.emitterUp * (System.Math.Sin(interpolatorForceDir) * mPSInitInfo.emitterRadius * RandomHelper.randZero2One() +
                    RandomHelper.randMinusOne2One() * mPSInitInfo.emitterVariance);
                    break;
                // Circle: the same angle but with no random factor, so before jitter the point
                // lies on the ring of radius emitterRadius; θ = π/2 gives an offset of
                // emitterRadius along emitterUp.
                case PSEmitterShape.PS_ES_CIRCLE:
                    rotationUpAngle = RandomHelper.randMinusOne2One() * mPSInitInfo.emitterAngle;
                    rotationSideAngle = (float)(RandomHelper.randZero2Pi() * 2.0f * C_180_OVER_PI * mPSInitInfo.emitterAngle);

                    interpolatorForceDir = (float)(RandomHelper.randMinusOne2One() * System.Math.PI);
                    finalPos = mSystemPosition +
                    mPSInitInfo.emitterSide * (System.Math.Cos(interpolatorForceDir) * mPSInitInfo.emitterRadius +
                    RandomHelper.randMinusOne2One() * mPSInitInfo.emitterVariance) +
                    mPSInitInfo.emitterUp * (System.Math.Sin(interpolatorForceDir) * mPSInitInfo.emitterRadius +
                    RandomHelper.randMinusOne2One() * mPSInitInfo.emitterVariance);
                    break;
                // Square: independent offsets of ±emitterRadius along both axes, filling a square
                // of side 2·emitterRadius.
                case PSEmitterShape.PS_ES_SQUARE:
                    rotationUpAngle = RandomHelper.randMinusOne2One() * mPSInitInfo.emitterAngle;
                    rotationSideAngle = (float)(RandomHelper.randZero2Pi() * 2.0f * C_180_OVER_PI * mPSInitInfo.emitterAngle);

                    finalPos = mSystemPosition +
                    mPSInitInfo.emitterSide * (RandomHelper.randMinusOne2One() * mPSInitInfo.emitterRadius +
                    RandomHelper.randMinusOne2One() * mPSInitInfo.emitterVariance) +
                    mPSInitInfo.emitterUp * (RandomHelper.randMinusOne2One() * mPSInitInfo.emitterRadius +
                    RandomHelper.randMinusOne2One() * mPSInitInfo.emitterVariance);
                    break;
                // Line: a spread of ±emitterRadius along emitterSide only, with jitter along
                // emitterUp. Both rotation angles stay 0, so the force direction is not randomly
                // turned.
                case PSEmitterShape.PS_ES_LINE:
                    finalPos = mSystemPosition +
                    mPSInitInfo.emitterSide * (RandomHelper.randMinusOne2One() * mPSInitInfo.emitterRadius +
                    RandomHelper.randMinusOne2One() * mPSInitInfo.emitterVariance) +
                    mPSInitInfo.emitterUp * (RandomHelper.randMinusOne2One() * mPSInitInfo.emitterVariance);
                    break;
                // the other values are not supported in this ps implementation
            }


            // dir is derived from emitterDir by a rotation about emitterUp, and that result is
            // then rotated about emitterDir by the side angle.
            quat upRotQuat = new quat(mPSInitInfo.emitterUp, rotationUpAngle);
            dir = Vector3.rotate(dir, upRotQuat, mPSInitInfo.emitterDir);

            quat sideRotQuat = new quat(mPSInitInfo.emitterDir, rotationSideAngle);
            dir = Vector3.rotate(dir, sideRotQuat, dir);

            // Scales the direction by forceMagnitude varied by up to ±17.5%; with forceMagnitude 2
            // the factor falls between 1.65 and 2.35.
            dir *= mPSInitInfo.forceMagnitude + mPSInitInfo.forceMagnitude * RandomHelper.randMinusOne2One() * 0.175f;

            particle.Position = finalPos;
            particle.ForceDir = dir;
        }

        private void generateParticleWidthAndHeight(AdvancedParticle particle)
        {
            // One random factor in [-0.35, 0.35] scales both sides, so the preset aspect ratio is
            // kept; a width of 0.1 becomes 0.065 to 0.135.
            float fact = RandomHelper.randMinusOne2One() * 0.35f;
            float delX = fact * mPSProperties.particleWidth;
            float delY = fact * mPSProperties.particleHeight;

            particle.Width = delX + mPSProperties.particleWidth;
            particle.Height = delY + mPSProperties.particleHeight;
        }

        public override void Render()
        {
            // Draws nothing once the emitter has run longer than a positive maxLifeTime; with
            // maxLifeTime 0 or below it keeps drawing.
            if (mCurrentLifeTime > mPSInitInfo.maxLifeTime && mPSInitInfo.maxLifeTime > 0.0f)
                return;

            // Blending GL_SRC_ALPHA with GL_ONE adds each sprite's color weighted by its opacity.
            // With depth testing off, overlapping sprites brighten one another instead of hiding
            // each other.
            Gl.glEnable(Gl.GL_BLEND);
            Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE);
            Gl.glDisable(Gl.GL_DEPTH_TEST);
            // The pop below restores state as it is here, after blending was switched on, so the
            // calls after the pop are what turn depth testing back on and blending off.
            Gl.glPushAttrib(Gl.GL_ALL_ATTRIB_BITS);

            // Textures go round robin over live particles only: with three IDs, live particles use
            // indices 0, 1, 2, then 0 again. A bind is issued only when the index changes, so a
            // single texture is bound just once. TextureIDs needs at least one entry as soon as
            // any particle is alive.
            int textureIndex = 0;
            int lastTextureIndex = -1;
            foreach (AdvancedParticle particle in mParticles)
            {
                if (particle.CurrentEnergy > MIN_PARTICLE_ENERGY)
                {
                    if (lastTextureIndex != textureIndex)
                    {
                        Gl.glBindTexture(Gl.GL_TEXTURE_2D, mPSProperties.TextureIDs[textureIndex]);
                    }
                    lastTextureIndex = textureIndex;

                    particle.Render();

                    textureIndex++;
                    if (textureIndex == mPSProperties.TextureIDs.Length)
                        textureIndex = 0;
                }
            }

            Gl.glPopAttrib();
            Gl.glEnable(Gl.GL_DEPTH_TEST);
            Gl.glDisable(Gl.GL_BLEND);
        }

        /// <summary>
        /// Restarts the lifetime clock and clears each particle's velocity and acceleration.
        /// Energies, the remaining shot budget and the leftover time keep their values, so live
        /// particles go on fading.
        /// </summary>
        public override void Reset()
        {
            mCurrentLifeTime = 0.0f;
            foreach (AdvancedParticle particle in mParticles)
            {
                particle.Init();
            }
        }

        public override void Update(double deltaTime)
        {
            bool allDead = true;
            // The clock keeps growing after the lifetime ends, so once past a positive maxLifeTime
            // every later call returns here and live particles stop moving.
            mCurrentLifeTime += (float)deltaTime;

            if (mCurrentLifeTime > mPSInitInfo.maxLifeTime && mPSInitInfo.maxLifeTime > 0.0f)
                return;

            int particlesToShoot = 0;
            // Time builds up until at least one particle is due. At 30 per second with 0.016 s
            // frames: 0.48 gives 0, then 0.96 gives 0, then 1.44 gives 1. Only the time of the
            // shots is used up, so the 0.44 carries over to the next frames.
            int newParticles = (int)(mPSInitInfo.shootingFrequency * (deltaTime + TimeLeftOverFromLastFrame));
            TimeLeftOverFromLastFrame += deltaTime;
            if (newParticles > 0)
            {
                // With a shootingFrequency of 0, newParticles stays 0, so this division is never
                // reached with a zero divisor.
                TimeLeftOverFromLastFrame -= (double)newParticles / mPSInitInfo.shootingFrequency;
                particlesToShoot = newParticles;
            }

            // Shots not used in this loop are dropped, so a pool with too few dead particles emits
            // fewer than shootingFrequency asks for.
            foreach (AdvancedParticle particle in mParticles)
            {
                if (particle.CurrentEnergy >= MIN_PARTICLE_ENERGY)
                {
                    allDead = false;

                    // Adds a term opposite to ForceDir, so ForceDir becomes ForceDir·(1 -
                    // forceMagnitude·InvMass·dt); with forceMagnitude 2, mass 1 and dt 0.016 that
                    // is 0.968·ForceDir. A negative mass, as in the smoke preset, makes InvMass
                    // negative, which grows ForceDir here and turns the acceleration against it in
                    // AdvancedParticle.Update.
                    particle.addForce(particle.ForceDir * -mPSInitInfo.forceMagnitude * particle.InvMass * deltaTime);

                    float energy = particle.CurrentEnergy;
                    // Opacity is 0 at energy 1 and at energy 0 and rises in between: at energy 0.5
                    // it is 1.75·0.707·0.293 ≈ 0.36, so new particles fade in and dying ones fade
                    // out.
                    particle.CurrentOpacity = (float)(1.75 * System.Math.Sin(energy * C_PI_OVER_2) * (1.0 - System.Math.Cos((1.0f - energy) * C_PI_OVER_2)));
                    // Energy decays geometrically: smoke's rate of 0.2 with dt 0.016 multiplies it
                    // by 0.9968 per frame, and Max clamps it to 0 if rate·dt exceeds 1.
                    particle.CurrentEnergy = System.Math.Max(0.0f, energy * (float)(1.0 - mPSProperties.energyLossRate * deltaTime));

                    generateParticleColor(particle);

                    // Sizes grow geometrically at diffusionRate per second; the grass preset's
                    // rate of 0 keeps them fixed.
                    particle.Width *= (float)(1.0 + mPSProperties.diffusionRate * deltaTime);
                    particle.Height *= (float)(1.0 + mPSProperties.diffusionRate * deltaTime);

                    particle.Update((float)deltaTime);
                }
                else if (mNumRestInitParticles > 0 || mPSInitInfo.maxLifeTime < 0.0f)
                {
                    if (particlesToShoot > 0)
                    {
                        reactivateParticle(particle);
                        allDead = false;
                        particlesToShoot--;
                        // The guard keeps the unsigned budget from wrapping below 0 when emission
                        // continues through the negative-maxLifeTime condition.
                        if (mNumRestInitParticles > 0)
                            mNumRestInitParticles--;
                    }
                }
            }

            // Dead is set once a pass finds no live particle and revives none.
            if (allDead)
                mDead = true;
        }


        /// <summary>
        /// Energy threshold below which Update treats a particle as dead and reusable.
        /// </summary>
        private const float MIN_PARTICLE_ENERGY = 0.01f;
        private const double C_180_OVER_PI = 57.29577951308232;
        private const double C_PI_OVER_2 = 1.5707963267948966;

        /// <summary>
        /// The reusable pool; particles are never removed from it, only revived.
        /// </summary>
        IList<AdvancedParticle> mParticles;
        private float mCurrentLifeTime;
        /// <summary>
        /// Shots still allowed when maxLifeTime is not negative; Init sets it to numParticles.
        /// </summary>
        private uint mNumRestInitParticles;
        ParticleSystemInitInfo mPSInitInfo;
        ParticleSystemProperties mPSProperties;

        // if one frame needs more time than one particle would need to be
        // shot, the particle would never be shot anymore. with this variable
        // this side effect is cleared up.
        double TimeLeftOverFromLastFrame;

        #region Public stuff

        /// <summary>
        /// Presets for ParticleSystemProperties. The values are powers of two, but the constructor
        /// matches single values only, so a combined value throws NotImplementedException.
        /// </summary>
        public enum PSType
        {
            PS_T_SMOKE = 1,
            PS_T_FIRE = 2,
            PS_T_EXPLOSION = 4,
            PS_T_WATER = 8,
            PS_T_BLOOD = 16,
            PS_T_GRASS = 32
        };

        public enum PSEmitterShape
        {
            PS_ES_POINT = 1,			// emission from a point in direction defined
            PS_ES_LINE = 2,			// emission from a line segment given by x-axis   in direction defined
            PS_ES_SQUARE = 4,			// emission from a rectangle given by x-axis and y-axis in direction defined
            PS_ES_CIRCLE = 8,			// emission from a circle given by c-axis and y-axis in direction defined
        };

        public struct ParticleSystemProperties
        {
            /// <summary>
            /// Fills every field from the chosen preset and keeps the texture ID array as given;
            /// Render cycles through that array.
            /// </summary>
            public ParticleSystemProperties(PSType props, int[] texIDs)
            {
                TextureIDs = texIDs;

                switch (props)
                {
                    case PSType.PS_T_SMOKE:
                        startColor = new Vector3(1.0f, 1.0f, 1.0f);
                        endColor = new Vector3(0.5f, 0.5f, 0.5f);
                        emitRandomColor = true;

                        initialEnergy = 1.0f;
                        textureRotation = 0.0f;
                        diffusionRate = 0.1f;
                        energyLossRate = 0.2f;
                        particleMass = -0.5f;
                        particleWidth = 0.1f;
                        particleHeight = 0.1f;
                        break;
                    case PSType.PS_T_FIRE:
                        startColor = new Vector3(0.0f, 0.5f, 1.0f);
                        endColor = new Vector3(1.0f, 1.0f, 1.0f);
                        emitRandomColor = false;

                        initialEnergy = 1.0f;
                        textureRotation = 0.0f;
                        diffusionRate = 0.05f;
                        energyLossRate = 0.1f;
                        particleMass = 3.0f;
                        particleWidth = 0.1f;
                        particleHeight = 0.1f;
                        break;
                    case PSType.PS_T_EXPLOSION:
                        startColor = new Vector3(1.0f, 0.1f, 0.0f);
                        endColor = new Vector3(1.0f, 1.0f, 1.0f);
                        emitRandomColor = true;

                        initialEnergy = 1.0f;
                        textureRotation = 0.0f;
                        diffusionRate = 0.1f;
                        energyLossRate = 0.1f;
                        particleMass = 0.3f;
                        particleWidth = 0.1f;
                        particleHeight = 0.1f;
                        break;
                    case PSType.PS_T_WATER:
                        startColor = new Vector3(0.5f, 0.5f, 1.0f);
                        endColor = new Vector3(1.0f, 1.0f, 1.0f);
                        emitRandomColor = false;

                        initialEnergy = 1.0f;
                        textureRotation = 0.0f;
                        diffusionRate = 0.01f;
                        energyLossRate = 0.4f;
                        particleMass = 1.0f;
                        particleWidth = 0.1f;
                        particleHeight = 0.1f;
                        break;
                    case PSType.PS_T_BLOOD:
                        startColor = new Vector3(1.0f, 0.5f, 0.5f);
                        endColor = new Vector3(1.0f, 1.0f, 1.0f);
                        emitRandomColor = true;

                        initialEnergy = 1.0f;
                        textureRotation = 0.0f;
                        diffusionRate = 0.01f;
                        energyLossRate = 0.5f;
                        particleMass = 10.0f;
                        particleWidth = 0.3f;
                        particleHeight = 0.3f;
                        break;
                    case PSType.PS_T_GRASS:
                        startColor = new Vector3(0.0f, 1.0f, 0.0f);
                        endColor = new Vector3(0.8f, 1.0f, 0.2f);
                        emitRandomColor = true;

                        initialEnergy = 1.0f;
                        textureRotation = 0.0f;
                        diffusionRate = 0.0f;
                        energyLossRate = 0.07f;
                        particleMass = 0.07f;
                        particleWidth = 0.5f;
                        particleHeight = 0.5f;
                        break;
                    default:
                        throw new System.NotImplementedException("This particle system type is not implemented.");
                }
            }

            public Vector3 startColor;
            public Vector3 endColor;
            public bool emitRandomColor;

            public float initialEnergy;
            public float textureRotation;
            public float diffusionRate;
            public float energyLossRate;
            public float particleMass;

            public float particleWidth;
            public float particleHeight;

            public int[] TextureIDs;
        };

        public struct ParticleSystemInitInfo
        {
            /// <summary>
            /// Pool size and, unless maxLifeTime is negative, the total number of shots.
            /// </summary>
            public uint numParticles;

            public Vector3 emitterDir;
            public Vector3 emitterUp;
            public Vector3 emitterSide;
            /// <summary>
            /// Bound on the random angles that turn the launch direction; the line shape does not
            /// use it.
            /// </summary>
            public uint emitterAngle;
            public float emitterRadius;
            public float emitterVariance;

            public int shootingFrequency; // = number of particles per second
            public float maxLifeTime; // how long the particle system will continue to emit particles
            public float maxDistance; // maximum distance between sim particle and smoke particle
            public PSEmitterShape emitterShape;
            public float forceMagnitude;
            public uint particleInitialRotation;
        };
        #endregion

    }
}
