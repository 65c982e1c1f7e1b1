/*
 * Runs a single game session on an OpenGL context: a playable mode with a shuttle, balls, levels
 * from a campaign, a side panel and powerups, plus a separate self-playing demo mode. GameInit or
 * DemoInit must run first, because they set the GL state and projection and create the shuttle,
 * ball list, level, panels and powerup manager that every later call uses. In play, GameUpdate
 * advances a state machine held in mGameState: ball on shuttle, ball in air, points countdown,
 * then the next level or game over. GameRender draws the result through a free camera. Input
 * handlers only record keys in mKeys or change the state, and GameUpdate reads them; particle
 * updates run on a worker thread that GameUpdate waits on before it returns.
 */
using Arkanoid;
using Tao.OpenGl;
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using static Arkanoid.OpenGLHelper;


namespace Arkanoid
{
	public class GameInstance
	{
		/// <summary>
		/// Static, so one event is shared by every instance; GameUpdate resets it before starting
		/// the particle thread and blocks on it at the end of the same call.
		/// </summary>
		public static AutoResetEvent autoEvent = new AutoResetEvent(false);
		/// <summary>
		/// Set by GameOver while the score dialog is open; the CurrentCampaign setter accepts a new
		/// campaign only while this is true or the state is GameOver.
		/// </summary>
		public bool Pause = false;
		public bool DemoMode = false;

		/// <summary>
		/// BallHitGround is only returned by Ball.update and never stored here; Demo is set only by
		/// DemoInit.
		/// </summary>
		public enum GameState {BallOnShuttle, BallInAir, BallHitGround, GameOver, LevelFinished, PointsCountdown, Demo};

		private GameState mGameState;
		private int mPoints;
		/// <summary>
		/// Seconds accumulated toward the next frames-per-second sample; the remainder past 1.0 is
		/// carried over.
		/// </summary>
		private double mSecondTimer;
		/// <summary>
		/// Frame count shown on the side panel, published once per second from mFramesThisSecond.
		/// </summary>
		private int mFramesLastSecond;
		private int mFramesThisSecond;
		/// <summary>
		/// Camera yaw and pitch in degrees, changed 0.5 per update by the numpad keys.
		/// </summary>
		private float mHeading;
		private float mLookupdown;

		/// <summary>
		/// Keys to booleans; the (bool) casts in the update methods need every key they read to be
		/// present, which the constructor guarantees.
		/// </summary>
		private Hashtable mKeys = new Hashtable();

		private GameField mGameField;
		private Shuttle mShuttle;
		private SidePanel mSidePanel;
		/// <summary>
		/// List position matters: ball i gets its light position from GL_LIGHT0 + i in the render
		/// methods.
		/// </summary>
		private ArrayList mBalls;

		/// <summary>
		/// Remaining lives; reaching zero ends the game after the points countdown.
		/// </summary>
		private int mBallsTillDeath = 3;

		private Level mCurrentLevel;
		private int mCurrentLevelNumber;
		private Campaign mCurrentCampaign;

		private PowerupManager mPowerupManager;

		/// <summary>
		/// Seconds left before the countdown starts subtracting points.
		/// </summary>
		private double mWaitTime;

		/// <summary>
		/// Makes the finish bonus and one-second wait happen once per countdown; PointsCountdown
		/// and Restart clear it.
		/// </summary>
		private bool mLevelFinishBonusHasBeenGiven;
		/// <summary>
		/// Splits GameOver into two calls: the first adds the points for unused lives, the next
		/// shows the score dialog.
		/// </summary>
		private bool mBallsLeftPointsHaveBeenGiven;

		/// <summary>
		/// Camera position in world units; Restart and InitVariables put it back to (400, 300,
		/// 400).
		/// </summary>
		public float mXpos = 400;
		public float mYpos = 300;
		public float mZpos = 400;

		/// <summary>
		/// Seeds every key read by the update methods with false, because unboxing a missing
		/// Hashtable entry with (bool) throws NullReferenceException.
		/// </summary>
		public GameInstance()
		{
			mKeys[Keys.A] = false;
			mKeys[Keys.S] = false;
			mKeys[Keys.D] = false;
			mKeys[Keys.W] = false;

			mKeys[Keys.Q] = false;
			mKeys[Keys.E] = false;

			mKeys[Keys.NumPad4] = false;
			mKeys[Keys.NumPad6] = false;
			mKeys[Keys.NumPad8] = false;
			mKeys[Keys.NumPad2] = false;

			mKeys[Keys.F12] = false;

			mKeys[Keys.Up] = false;
			mKeys[Keys.Down] = false;
			mKeys[Keys.Left] = false;
			mKeys[Keys.Right] = false;

			mKeys[Keys.F2] = false;

		}

		/// <summary>
		/// Sets up a new play session in the given device context; width and height size both the
		/// viewport and the projection.
		/// </summary>
		public void GameInit(IntPtr DC, int width, int height, Campaign campaign)
		{
			DemoMode = false;

			// Must come before the campaign lookup below, since it sets mCurrentLevelNumber to 0
			// so play begins at the first level.
			InitVariables();

			Font3D.Init(DC, "", "Verdana", 0.4f, 0f, true, 0, 0, false, false, false, false);

			Globals.Textures.LoadAllTexturesIntoOpenGL();
			ParticleSystemManager.Instance.LoadAllParticleTexturesIntoOpenGL();
			Globals.Models.LoadIntoOpenGL();

			switch(Globals.Config.LightingModel)
			{
				case LightingModel.Off:
					Gl.glDisable(Gl.GL_LIGHTING);
					break;

				// Configures four lights with the same settings, so up to four balls can each
				// carry a light.
				case LightingModel.PerVertex:
				{
					Gl.glEnable(Gl.GL_LIGHTING); 
					Gl.glEnable(Gl.GL_LIGHT0);
						
					Gl.glLightModeli(Gl.GL_LIGHT_MODEL_LOCAL_VIEWER, 1);
					Gl.glLightModeli(Gl.GL_LIGHT_MODEL_COLOR_CONTROL, Gl.GL_SEPARATE_SPECULAR_COLOR);

					Gl.glLightModelfv(Gl.GL_LIGHT_MODEL_AMBIENT, new float[] { 0.15f, 0.15f, 0.15f });

					Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_AMBIENT, new float[] { 0f,0f,0f,1f });
					Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_DIFFUSE, new float[] { 0.5f, 0.5f, 0.5f, 1 });
					Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_SPECULAR, new float[] { 1, 1,1,1 });
					Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_SPECULAR, new float[] {0,0,0,0 });

					// Attenuation is 1 / (0.5 + 0.001 d + 0.00001 d²); at d = 100 the divisor is
					// 0.5 + 0.1 + 0.1 = 0.7, brightening the light by about 1.43.
					Gl.glLightf(Gl.GL_LIGHT0, Gl.GL_CONSTANT_ATTENUATION,  0.5f);
					Gl.glLightf(Gl.GL_LIGHT0, Gl.GL_LINEAR_ATTENUATION,  0.001f);
					Gl.glLightf(Gl.GL_LIGHT0, Gl.GL_QUADRATIC_ATTENUATION,  0.00001f);

					Gl.glLightfv(Gl.GL_LIGHT1, Gl.GL_AMBIENT, new float[] { 0f,0f,0f,1f });
					Gl.glLightfv(Gl.GL_LIGHT1, Gl.GL_DIFFUSE, new float[] { 0.5f, 0.5f, 0.5f, 1 });
					Gl.glLightfv(Gl.GL_LIGHT1, Gl.GL_SPECULAR, new float[] { 1, 1,1,1 });
					Gl.glLightfv(Gl.GL_LIGHT1, Gl.GL_SPECULAR, new float[] {0,0,0,0 });
					
					Gl.glLightf(Gl.GL_LIGHT1, Gl.GL_CONSTANT_ATTENUATION,  0.5f);
					Gl.glLightf(Gl.GL_LIGHT1, Gl.GL_LINEAR_ATTENUATION,  0.001f);
					Gl.glLightf(Gl.GL_LIGHT1, Gl.GL_QUADRATIC_ATTENUATION,  0.00001f);

					Gl.glLightfv(Gl.GL_LIGHT2, Gl.GL_AMBIENT, new float[] { 0f,0f,0f,1f });
					Gl.glLightfv(Gl.GL_LIGHT2, Gl.GL_DIFFUSE, new float[] { 0.5f, 0.5f, 0.5f, 1 });
					Gl.glLightfv(Gl.GL_LIGHT2, Gl.GL_SPECULAR, new float[] { 1, 1,1,1 });
					Gl.glLightfv(Gl.GL_LIGHT2, Gl.GL_SPECULAR, new float[] {0,0,0,0 });
					
					Gl.glLightf(Gl.GL_LIGHT2, Gl.GL_CONSTANT_ATTENUATION,  0.5f);
					Gl.glLightf(Gl.GL_LIGHT2, Gl.GL_LINEAR_ATTENUATION,  0.001f);
					Gl.glLightf(Gl.GL_LIGHT2, Gl.GL_QUADRATIC_ATTENUATION,  0.00001f);

					Gl.glLightfv(Gl.GL_LIGHT3, Gl.GL_AMBIENT, new float[] { 0f,0f,0f,1f });
					Gl.glLightfv(Gl.GL_LIGHT3, Gl.GL_DIFFUSE, new float[] { 0.5f, 0.5f, 0.5f, 1 });
					Gl.glLightfv(Gl.GL_LIGHT3, Gl.GL_SPECULAR, new float[] { 1, 1,1,1 });
					Gl.glLightfv(Gl.GL_LIGHT3, Gl.GL_SPECULAR, new float[] {0,0,0,0 });
					
					Gl.glLightf(Gl.GL_LIGHT3, Gl.GL_CONSTANT_ATTENUATION,  0.5f);
					Gl.glLightf(Gl.GL_LIGHT3, Gl.GL_LINEAR_ATTENUATION,  0.001f);
					Gl.glLightf(Gl.GL_LIGHT3, Gl.GL_QUADRATIC_ATTENUATION,  0.00001f);

					break;
				}

				// Fixed-function lighting stays disabled in this mode; LIGHT0 parameters are still
				// set before the shaders are loaded through Shaders.Load.
				case LightingModel.PerPixel:
				{
					Gl.glDisable(Gl.GL_LIGHTING);
					Gl.glDisable(Gl.GL_LIGHT0);

					Gl.glLightModeli(Gl.GL_LIGHT_MODEL_LOCAL_VIEWER, 1);

					Gl.glLightModelfv(Gl.GL_LIGHT_MODEL_AMBIENT, new float[] { 0.15f, 0.15f, 0.15f });

					Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_AMBIENT, new float[] { 0f,0f,0f,1f });
					Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_DIFFUSE, new float[] { 0.5f, 0.5f, 0.5f, 1 });
					Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_SPECULAR, new float[] {0,0,0,0 });

					Gl.glLightf(Gl.GL_LIGHT0, Gl.GL_CONSTANT_ATTENUATION,  0.5f);
					Gl.glLightf(Gl.GL_LIGHT0, Gl.GL_LINEAR_ATTENUATION,  0.001f);
					Gl.glLightf(Gl.GL_LIGHT0, Gl.GL_QUADRATIC_ATTENUATION,  0.00001f);

					Shaders.Load();
					break;
				}
			}
			Gl.glEnable(Gl.GL_DEPTH_TEST);
			Gl.glEnable(Gl.GL_TEXTURE_2D);
			Gl.glEnable(Gl.GL_COLOR_MATERIAL);
			// LEQUAL lets a surface drawn again at the same depth pass the depth test.
			Gl.glDepthFunc(Gl.GL_LEQUAL);
			Gl.glHint(Gl.GL_PERSPECTIVE_CORRECTION_HINT, Gl.GL_NICEST);
			Gl.glCullFace(Gl.GL_BACK);
			Gl.glEnable(Gl.GL_CULL_FACE);
			Gl.glClearColor(0, 0, 0, 0);
			Gl.glClearDepth(1.0f);
			Gl.glShadeModel(Gl.GL_SMOOTH);
			Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);

			Gl.glViewport(0, 0, width, height);

			Globals.OGLPanelWidth = width;
			Globals.OGLPanelHeight = height;

			Gl.glMatrixMode(Gl.GL_PROJECTION);
			Gl.glLoadIdentity();
			// A 90 degree vertical field of view; an 800 by 600 panel gives an aspect of 800 / 600
			// ≈ 1.33, clipping between 0.3 and 8000 units.
			Glu.gluPerspective(90.0f, (double)width / height,0.3f, 8000.0f);

			Gl.glMatrixMode(Gl.GL_MODELVIEW);
			Gl.glLoadIdentity();

			// The session starts with a single ball, which maps to GL_LIGHT0.
			mShuttle = new Shuttle();
			mBalls = new ArrayList();
			mBalls.Add(new Ball());

			mCurrentCampaign = campaign;

			mCurrentLevel = mCurrentCampaign[mCurrentLevelNumber];
			mCurrentLevel.InitForRendering();
			mCurrentLevel.RunningTime = 0;

			// Both panels take their skin from the level's Skinname, and level changes re-skin
			// them through ChangeSkin.
			mSidePanel = new SidePanel(Globals.Skins[mCurrentLevel.Skinname]);
			mGameField = new GameField(Globals.Skins[mCurrentLevel.Skinname]);

			mPowerupManager = new PowerupManager();

			Globals.Music.Stop();
			Globals.Sounds.Play(Sounds.Event.Level_Start);

			double dt = Globals.Timer.GetElapsedSeconds;
		}

		/// <summary>
		/// Advances one frame of play by elapsedSeconds; the state checks run in a fixed order, so
		/// a countdown that ends with LevelFinished is acted on later in the same call, while a
		/// switch to GameOver is handled on the next call.
		/// </summary>
		public void GameUpdate(double elapsedSeconds)
		{
			// use counter
			mSecondTimer += elapsedSeconds;
			// Example: with mSecondTimer at 1.02 the sample is published and 0.02 is carried into
			// the next second.
			if (mSecondTimer > 1.0)
			{
				mSecondTimer = mSecondTimer - 1.0;
				mFramesLastSecond = mFramesThisSecond;
				mFramesThisSecond = 0;
			}

			// particle systems

			// can delay the main thread as it's not all calculations in time
			// if update took too long!
			autoEvent.Reset();
			// A new thread is created on every update; the wait at the end of this method keeps
			// its particle work from overlapping the next frame.
			Thread psystem_update_thread = new Thread(delegate() 
			{
				ParticleSystemManager.Instance.Update(elapsedSeconds);
			});

			psystem_update_thread.Start();
			
			// count time the level was running till the ball hits the ground
			if (mGameState == GameState.BallInAir)
				mCurrentLevel.RunningTime += (float)elapsedSeconds;
			
			// wait for game end!
			if (mGameState == GameState.GameOver)
			{
				// Called on every update while the state is GameOver; the first call only adds
				// points, the second opens the score dialog.
				GameOver();
			}

			// give out bonus points for rest balls and blocks
			if (mGameState == GameState.PointsCountdown)
			{
				PointsCountdown(elapsedSeconds);
			}

			 // check if last level was finished
			if(mGameState == GameState.LevelFinished)
			{
				// Extra balls are handed to the powerup manager here, before the level changes.
				if (mBalls.Count > 1)
				{
					mPowerupManager.StopPowerup(5, mBalls);
				}

				// Advancing the index past the last level makes the branch below switch to
				// GameOver.
				mCurrentLevelNumber++;
					
				// load next level
				if(mCurrentLevelNumber < mCurrentCampaign.LevelCount)
				{
					// The old level is kept and disposed only after the new level and both skins
					// are in place.
					Level oldLevel = mCurrentLevel;
					mCurrentLevel = mCurrentCampaign[mCurrentLevelNumber];
					mCurrentLevel.InitForRendering();
					mGameField.ChangeSkin(Globals.Skins[mCurrentLevel.Skinname]);
					mSidePanel.ChangeSkin(Globals.Skins[mCurrentLevel.Skinname]);
					mCurrentLevel.RunningTime = 0;
					Globals.Sounds.Play(Sounds.Event.Level_Start);

					mGameState = GameState.BallOnShuttle;

					// dispose old level!
					oldLevel.Dispose();
				}
				else
				{
					mGameState = GameState.GameOver;
				}
			}

			// wait for game end!
			if (mCurrentLevel.LevelFinished() && mGameState != GameState.LevelFinished && 
				mGameState != GameState.PointsCountdown && mGameState != GameState.GameOver)
			{
				// The finished level is noticed only outside the countdown, level-change and
				// game-over states, so the countdown is entered once and not restarted.
				mGameState = GameState.PointsCountdown;
			}

			// Lost balls are collected and removed after the loop, since removing from an
			// ArrayList during foreach throws InvalidOperationException.
			ArrayList balls_to_remove = new ArrayList();
			foreach (Ball ball in mBalls)
			{
				if (ball.update(elapsedSeconds, mShuttle, mCurrentLevel, mGameState, ref mPoints) == GameState.BallHitGround)
				{
					// only let ball fall down if it is the last one!
					if (mBalls.Count == 1)
					{
						// A lost ball costs a life only when it is the last one in play; extra
						// balls are simply removed.
						mBallsTillDeath--;
					
						if (mBallsTillDeath == 0)
						{
							Globals.Sounds.Play(Sounds.Event.Game_Over);
							// With no lives left the countdown still runs; PointsCountdown then
							// sees zero lives and moves to GameOver.
							mGameState = GameState.PointsCountdown;
						}
						else
						{
							Globals.Sounds.Play(Sounds.Event.Ball_Lost);
							mGameState = GameState.BallOnShuttle;
						}
					}
					else
					{
						// Only extra balls are collected here; the last ball stays in the list and
						// goes back to the shuttle.
						balls_to_remove.Add(ball);
					}
				}
			}
			
			foreach (Ball ball in balls_to_remove)
			{
				// Disables the highest light in use before each removal; with three balls,
				// removing one turns off GL_LIGHT2, and render reassigns lights 0 and 1 by list
				// position.
				Gl.glDisable(Gl.GL_LIGHT0 + mBalls.Count - 1);
				mBalls.Remove(ball);
			}

			// The shuttle does not move during the countdown, the level change or game over.
			if (mGameState == GameState.BallOnShuttle || mGameState == GameState.BallInAir)
			{
				mShuttle.update(elapsedSeconds);
			}

			// powerup/traps
			mCurrentLevel.UpdatePowerUps(elapsedSeconds, mBalls, mShuttle, mPowerupManager);
			// Powerups and traps are updated in every state, including the countdown.
			mPowerupManager.Update(elapsedSeconds, mBalls);

			if ((bool) mKeys[Keys.Q])
			{
				mYpos+= 1f;
			}

			if ((bool) mKeys[Keys.E])
			{
				mYpos-=1f;
			}

			if ((bool) mKeys[Keys.W])
			{
				// Moves one unit along the heading in the XZ plane; at heading 90, W lowers mXpos
				// by 1 and leaves mZpos unchanged.
				mXpos -= (float)Math.Sin(mHeading * (Math.PI/180.0f)) * 1f;
				mZpos -= (float)Math.Cos(mHeading * (Math.PI/180.0f)) * 1f;
			}

			if ((bool) mKeys[Keys.S])
			{
				mXpos += (float)Math.Sin(mHeading * (Math.PI/180.0f)) * 1f;
				mZpos += (float)Math.Cos(mHeading * (Math.PI/180.0f)) * 1f;
			}

			// NumPad4 and NumPad6 turn the camera; NumPad8 and NumPad2 tilt it.
			if ((bool) mKeys[Keys.NumPad4])
			{
				mHeading += (0.5f);
			}

			if ((bool) mKeys[Keys.NumPad6])
			{
				mHeading -= (0.5f);
			}

			if ((bool) mKeys[Keys.NumPad8])
			{
				mLookupdown-=(0.5f);
			}

			if ((bool) mKeys[Keys.NumPad2])
			{
				mLookupdown+=(0.5f);
			}

			if ((bool) mKeys[Keys.Down])
			{
				// The arrow keys set the static Ball.gravity for each axis; Down wins over Up,
				// Right wins over Left, and with neither key held the axis is zero.
				Ball.gravity.y = -0.5f;
			}
			else if ((bool) mKeys[Keys.Up])
			{
				Ball.gravity.y = 0.5f;
			}
			else
			{
				Ball.gravity.y = 0.0f;
			}

			if ((bool) mKeys[Keys.Right])
			{
				Ball.gravity.x = +0.5f;
			}
			else if ((bool) mKeys[Keys.Left])
			{
				Ball.gravity.x = -0.5f;
			}
			else
			{
				Ball.gravity.x = 0.0f;
			}

			if((bool) mKeys[Keys.F2])
			{
				// Runs on each update while F2 is held, so holding the key restarts again every
				// frame.
				Restart();
			}

			// Blocks until the shared event is signalled.
			autoEvent.WaitOne(); // wait for particle calculations to finish!
		}

		/// <summary>
		/// Draws one play frame; the camera is applied before the lights are placed, so the light
		/// positions are in world coordinates.
		/// </summary>
		public void GameRender()
		{
			Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | 
				Gl.GL_DEPTH_BUFFER_BIT);

			Gl.glLoadIdentity();

			// The inverse of the camera pose: pitch, then yaw as 360 minus heading, then a
			// translation by the negated position.
			Gl.glRotatef(mLookupdown,1.0f, 0, 0);
			Gl.glRotatef(360-mHeading, 0, 1.0f, 0);
			Gl.glTranslatef(-mXpos,-mYpos,-mZpos);

			int lightNumber = 0;
			foreach (Ball ball in mBalls)
			{
				// A positional light (w = 1) sits 40 units in front of each ball along z.
				Gl.glLightfv(Gl.GL_LIGHT0 + lightNumber, Gl.GL_POSITION, new float[] { ball.Position.x, ball.Position.y, ball.Position.z + 40, 1f });
				lightNumber++;
			}

			// The side panel shows FPS, lives, points, running time as a TimeSpan and the level's
			// file name without extension.
			mSidePanel.render(mFramesLastSecond, mBallsTillDeath, mPoints, TimeSpan.FromSeconds(mCurrentLevel.RunningTime), Path.GetFileNameWithoutExtension(mCurrentLevel.filename), Globals.Skins[mCurrentLevel.Skinname]);
			mGameField.render();
			mCurrentLevel.render();
			mShuttle.render();

			ParticleSystemManager.Instance.Render();

			foreach (Ball ball in mBalls)
			{
				ball.render();
			}
			mPowerupManager.Render();

			// Counted here, so the FPS figure counts rendered frames.
			mFramesThisSecond++;
		}

		/// <summary>
		/// Only the x coordinate matters; it becomes the shuttle's target position.
		/// </summary>
		public void OnMouseMove(int x, int y)
		{
			mShuttle.SetDesiredPos(x);
		}

		public void OnKeyPress(Keys key)
		{
			mKeys[key] = true;
		}

		public void OnKeyRelease(Keys key)
		{
			mKeys[key] = false;
		}

		public void OnMousePress(MouseButtons button)
		{}

		/// <summary>
		/// Releasing the left button launches the ball, but only while it rests on the shuttle.
		/// </summary>
		public void OnMouseRelease(MouseButtons button)
		{
			if (button == MouseButtons.Left && mGameState == GameState.BallOnShuttle)
				mGameState = GameState.BallInAir;
		}

		public Campaign CurrentCampaign
		{
			get { return mCurrentCampaign; }
			set 
			{ 
				// Outside game over and pause an assignment is ignored without error.
				if(mGameState == GameState.GameOver || this.Pause == true)
					this.mCurrentCampaign = value; 
			}
		}

		/// <summary>
		/// Returns to the first level of the current campaign with fresh points, three lives and
		/// the default camera.
		/// </summary>
		public void Restart()
		{
			mPoints = 0;
			mBallsTillDeath = 3;
			mGameState = GameState.BallOnShuttle;
			// A countdown cut short by the restart must not keep the next level from its bonus.
			mLevelFinishBonusHasBeenGiven = false;
			// Stops every powerup first, so none carries over into the restarted session.
			mPowerupManager.StopAll(mBalls);

			mCurrentLevelNumber = 0;
			mCurrentLevel = mCurrentCampaign[mCurrentLevelNumber];
			mCurrentLevel.InitForRendering();
			mGameField.ChangeSkin(Globals.Skins[mCurrentLevel.Skinname]);
			mSidePanel.ChangeSkin(Globals.Skins[mCurrentLevel.Skinname]);
			mCurrentLevel.RunningTime = 0;
			Globals.Sounds.Play(Sounds.Event.Level_Start);

			double dt = Globals.Timer.GetElapsedSeconds;

			mHeading = 0;
			mLookupdown = 0;

			mXpos = 400;
			mYpos = 300;
			mZpos = 400;
		}

		/// <summary>
		/// Runs once per update in the countdown state: the first call adds the finish bonus if the
		/// level is complete and starts a one-second wait, then each later call takes one unit off
		/// RunningTime and one point off the score until RunningTime reaches zero.
		/// </summary>
		private void PointsCountdown(double elapsedSeconds)
		{
			// add points if player finished the current level!
			if (!mLevelFinishBonusHasBeenGiven)
			{
				if(mCurrentLevel.LevelFinished())
				{
					// Only a cleared level earns the bonus; a countdown entered after the last
					// life is lost adds nothing.
					mPoints += mCurrentLevel.LevelFinishBonusPoints;
				}
				mLevelFinishBonusHasBeenGiven = true;
				mWaitTime = 1;
			}

			// wait before the countdowns start!
			if (mWaitTime > 0)
			{
				mWaitTime -= elapsedSeconds;
			}
			else    // countdowns
			{
				// One unit per update, not per second; a RunningTime of 3.5 takes four updates
				// (2.5, 1.5, 0.5, -0.5) and costs 4 points.
				if (mCurrentLevel.RunningTime > 0)
				{
					mCurrentLevel.RunningTime --;
					mPoints --;
				}
				else // finished!
				{
					// Cleared so the next countdown grants its bonus and wait again.
					mLevelFinishBonusHasBeenGiven = false;

					// Zero lives here means the countdown came from losing the last ball, so the
					// game ends.
					if (mBallsTillDeath == 0)
					{
						mGameState = GameState.GameOver;
					}
					else
					{
						mGameState = GameState.LevelFinished;
					}
				}
			}
		}

		/// <summary>
		/// Two-step end of game, driven by repeated calls from GameUpdate.
		/// </summary>
		private void GameOver()
		{
			if (!mBallsLeftPointsHaveBeenGiven)
			{
				// Each unused life is worth 50 points; two lives left add 100.
				mPoints += mBallsTillDeath * 50;
				mBallsTillDeath = 0;
				mBallsLeftPointsHaveBeenGiven = true;

				return;
			}
			else
			{
				// Pause is set and the cursor released before the modal dialog, because ShowDialog
				// blocks this update until the dialog closes.
				Pause = true;

				// free cursor when dialog should be displayed!
				if (Globals.MainWindowInstance.OGLPanel.CursorCaptured)
				{
					Globals.MainWindowInstance.OGLPanel.FreeCursorFromPanel();
				}

				SubmitScore sc = new SubmitScore(mPoints, mCurrentCampaign);

				sc.ShowDialog(Globals.MainWindowInstance);

				// Restart runs before the flag is cleared, so the next game over again starts with
				// the points for unused lives.
				Restart();

				Globals.MainWindowInstance.OGLPanel.ClipCursorToPanel();

				mBallsLeftPointsHaveBeenGiven = false;
				Pause = false;
			}
		}

		public void AddPoints(int points)
		{
			mPoints += points;
		}

		public void SetShuttleSize(Shuttle.Size size)
		{
			mShuttle.SetShuttleSize(size);
		}

		/// <summary>
		/// Adds lives, not balls in play.
		/// </summary>
		public void AddBall(int balls)
		{
			mBallsTillDeath += balls;
		}

		/// <summary>
		/// Resets session counters and the camera; it does not touch the ball list, level objects
		/// or powerups.
		/// </summary>
		private void InitVariables()
		{
			this.Pause = false;
			mGameState = GameState.BallOnShuttle;
			mBallsTillDeath = 3;
			mPoints = 0;
			mSecondTimer = 0;
			mFramesLastSecond = 0;
			mFramesThisSecond = 0;

			mHeading = 0;
			mLookupdown = 0;

			mXpos = 400;
			mYpos = 300;
			mZpos = 400;
			mCurrentLevelNumber = 0; 
		}

		public GameState Gamestate
		{
			get { return mGameState; }
		}

		/// <summary>
		/// Sets up the demo: like GameInit, but every lighting model other than Off enables
		/// fixed-function lighting, the ball starts with speed 300, and the state is Demo.
		/// </summary>
		public void DemoInit(IntPtr DC, int width, int height, Campaign campaign)
		{
			DemoMode = true;
			InitVariables();

			Font3D.Init(DC, "", "Verdana", 0.4f, 0f, true, 0, 0, false, false, false, false);

			Globals.Textures.LoadAllTexturesIntoOpenGL();
			ParticleSystemManager.Instance.LoadAllParticleTexturesIntoOpenGL();
			Globals.Models.LoadIntoOpenGL();

			// No shaders are loaded on this path, even for per-pixel lighting.
			if (Globals.Config.LightingModel != LightingModel.Off)
			{
				Gl.glEnable(Gl.GL_LIGHTING); 
				Gl.glEnable(Gl.GL_LIGHT0);

				Gl.glLightModeli(Gl.GL_LIGHT_MODEL_LOCAL_VIEWER, 1);
				Gl.glLightModeli(Gl.GL_LIGHT_MODEL_COLOR_CONTROL, Gl.GL_SEPARATE_SPECULAR_COLOR);

				Gl.glLightModelfv(Gl.GL_LIGHT_MODEL_AMBIENT, new float[] { 0.15f, 0.15f, 0.15f });

				Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_AMBIENT, new float[] { 0f,0f,0f,1f });
				Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_DIFFUSE, new float[] { 0.5f, 0.5f, 0.5f, 1 });
				Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_SPECULAR, new float[] { 1, 1,1,1 });
				Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_SPECULAR, new float[] {0,0,0,0 });

				Gl.glLightf(Gl.GL_LIGHT0, Gl.GL_CONSTANT_ATTENUATION,  0.5f);
				Gl.glLightf(Gl.GL_LIGHT0, Gl.GL_LINEAR_ATTENUATION,  0.001f);
				Gl.glLightf(Gl.GL_LIGHT0, Gl.GL_QUADRATIC_ATTENUATION,  0.00001f);

				Gl.glLightfv(Gl.GL_LIGHT1, Gl.GL_AMBIENT, new float[] { 0f,0f,0f,1f });
				Gl.glLightfv(Gl.GL_LIGHT1, Gl.GL_DIFFUSE, new float[] { 0.5f, 0.5f, 0.5f, 1 });
				Gl.glLightfv(Gl.GL_LIGHT1, Gl.GL_SPECULAR, new float[] { 1, 1,1,1 });
				Gl.glLightfv(Gl.GL_LIGHT1, Gl.GL_SPECULAR, new float[] {0,0,0,0 });
				
				Gl.glLightf(Gl.GL_LIGHT1, Gl.GL_CONSTANT_ATTENUATION,  0.5f);
				Gl.glLightf(Gl.GL_LIGHT1, Gl.GL_LINEAR_ATTENUATION,  0.001f);
				Gl.glLightf(Gl.GL_LIGHT1, Gl.GL_QUADRATIC_ATTENUATION,  0.00001f);

				Gl.glLightfv(Gl.GL_LIGHT2, Gl.GL_AMBIENT, new float[] { 0f,0f,0f,1f });
				Gl.glLightfv(Gl.GL_LIGHT2, Gl.GL_DIFFUSE, new float[] { 0.5f, 0.5f, 0.5f, 1 });
				Gl.glLightfv(Gl.GL_LIGHT2, Gl.GL_SPECULAR, new float[] { 1, 1,1,1 });
				Gl.glLightfv(Gl.GL_LIGHT2, Gl.GL_SPECULAR, new float[] {0,0,0,0 });
				
				Gl.glLightf(Gl.GL_LIGHT2, Gl.GL_CONSTANT_ATTENUATION,  0.5f);
				Gl.glLightf(Gl.GL_LIGHT2, Gl.GL_LINEAR_ATTENUATION,  0.001f);
				Gl.glLightf(Gl.GL_LIGHT2, Gl.GL_QUADRATIC_ATTENUATION,  0.00001f);

				Gl.glLightfv(Gl.GL_LIGHT3, Gl.GL_AMBIENT, new float[] { 0f,0f,0f,1f });
				Gl.glLightfv(Gl.GL_LIGHT3, Gl.GL_DIFFUSE, new float[] { 0.5f, 0.5f, 0.5f, 1 });
				Gl.glLightfv(Gl.GL_LIGHT3, Gl.GL_SPECULAR, new float[] { 1, 1,1,1 });
				Gl.glLightfv(Gl.GL_LIGHT3, Gl.GL_SPECULAR, new float[] {0,0,0,0 });
				
				Gl.glLightf(Gl.GL_LIGHT3, Gl.GL_CONSTANT_ATTENUATION,  0.5f);
				Gl.glLightf(Gl.GL_LIGHT3, Gl.GL_LINEAR_ATTENUATION,  0.001f);
				Gl.glLightf(Gl.GL_LIGHT3, Gl.GL_QUADRATIC_ATTENUATION,  0.00001f);
			}

			Gl.glEnable(Gl.GL_DEPTH_TEST);
			Gl.glEnable(Gl.GL_TEXTURE_2D);
			Gl.glEnable(Gl.GL_COLOR_MATERIAL);
			Gl.glDepthFunc(Gl.GL_LEQUAL);
			Gl.glHint(Gl.GL_PERSPECTIVE_CORRECTION_HINT, Gl.GL_NICEST);
			Gl.glCullFace(Gl.GL_BACK);
			Gl.glEnable(Gl.GL_CULL_FACE);
			Gl.glClearColor(0, 0, 0, 0);
			Gl.glClearDepth(1.0f);
			Gl.glShadeModel(Gl.GL_SMOOTH);
			Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);

			Gl.glViewport(0, 0, width, height);

			Globals.OGLPanelWidth = width;
			Globals.OGLPanelHeight = height;

			Gl.glMatrixMode(Gl.GL_PROJECTION);
			Gl.glLoadIdentity();
			Glu.gluPerspective(90.0f, (double)width / height,0.3f, 8000.0f);

			Gl.glMatrixMode(Gl.GL_MODELVIEW);
			Gl.glLoadIdentity();

			mShuttle = new Shuttle();
			mBalls = new ArrayList();
			Ball ball = new Ball();
			ball.Speed = 300;
			mBalls.Add(ball);

			mCurrentCampaign = campaign;

			mCurrentLevel = mCurrentCampaign[mCurrentLevelNumber];
			mCurrentLevel.InitForRendering();
			mCurrentLevel.RunningTime = 0;

			mSidePanel = new SidePanel(Globals.Skins[mCurrentLevel.Skinname]);
			mGameField = new GameField(Globals.Skins[mCurrentLevel.Skinname]);

			mPowerupManager = new PowerupManager();

			// lessen windeffect a bit
			mPowerupManager.WindRestoreRate = 10;

			// Set after all setup; DemoUpdate does not read the state.
			mGameState = GameState.Demo;
			Globals.Sounds.Play(Sounds.Event.Level_Start);

			double dt = Globals.Timer.GetElapsedSeconds;
		}

		/// <summary>
		/// Runs the demo frame on this thread: no state machine, lives or ball removal, the shuttle
		/// follows the first ball and the camera tracks it.
		/// </summary>
		public void DemoUpdate(double elapsedSeconds)
		{
			// use counter
			mSecondTimer += elapsedSeconds;
			if (mSecondTimer > 1.0)
			{
				mSecondTimer = mSecondTimer - 1.0;
				mFramesLastSecond = mFramesThisSecond;
				mFramesThisSecond = 0;
			}

			// Unlike play, running time counts in every demo frame.
			mCurrentLevel.RunningTime += (float)elapsedSeconds;

			if ((bool) mKeys[Keys.Down])
			{
				Ball.gravity.y = -0.5f;
			}
			else if ((bool) mKeys[Keys.Up])
			{
				Ball.gravity.y = 0.5f;
			}
			else
			{
				Ball.gravity.y = 0.0f;
			}

			if ((bool) mKeys[Keys.Right])
			{
				Ball.gravity.x = +0.5f;
			}
			else if ((bool) mKeys[Keys.Left])
			{
				Ball.gravity.x = -0.5f;
			}
			else
			{
				Ball.gravity.x = 0.0f;
			}
			
			foreach (Ball ball in mBalls)
			{
				// Ball.demoUpdate takes no game state and its result is not used, so balls are
				// never removed here and mBalls[0] below stays valid.
				ball.demoUpdate(elapsedSeconds, mShuttle, mCurrentLevel, ref mPoints);
			}
			
			// Aims the shuttle's position at the ball's x minus its size divided by 1.8; a size of
			// 90 gives an offset of 50.
			mShuttle.demoUpdate( ((Ball) mBalls[0]).Position.x -(mShuttle.mShuttleSize[0] / 1.8f ));

			mCurrentLevel.UpdatePowerUps(elapsedSeconds, mBalls, mShuttle, mPowerupManager);
			mPowerupManager.Update(elapsedSeconds, mBalls); 

			// Updated directly, without the worker thread used in play.
			ParticleSystemManager.Instance.Update(elapsedSeconds);
			
			// look at block
			mLookupdown = -20;
			
			// The camera sits 75 units right of the first ball, at half its height and 400 units
			// in front of it.
			mXpos = ((Ball) mBalls[0]).Position.x + 75.0f;
			mYpos = ((Ball) mBalls[0]).Position.y / 2;
			mZpos = ((Ball) mBalls[0]).Position.z + 400;

		}

		/// <summary>
		/// Draws one demo frame; no identity is loaded before the scene is drawn, so the lights and
		/// scene use the modelview left by the end of the previous call, which is the camera
		/// transform set below.
		/// </summary>
		public void DemoRender()
		{
			Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | 
				Gl.GL_DEPTH_BUFFER_BIT);

			// Same light-per-ball placement as in GameRender.
			int lightNumber = 0;
			foreach (Ball ball in mBalls)
			{
				Gl.glLightfv(Gl.GL_LIGHT0 + lightNumber, Gl.GL_POSITION, new float[] { ball.Position.x, ball.Position.y, ball.Position.z + 40, 1f });
				lightNumber++;
			}

			mSidePanel.render(mFramesLastSecond, mBallsTillDeath, mPoints, TimeSpan.FromSeconds(mCurrentLevel.RunningTime),Path.GetFileNameWithoutExtension(mCurrentLevel.filename), Globals.Skins[mCurrentLevel.Skinname]);
			mGameField.render();
			mCurrentLevel.render();
			mShuttle.render();

			foreach (Ball ball in mBalls)
			{
				ball.render();
			}
			mPowerupManager.Render();

			ParticleSystemManager.Instance.Render();

			// The camera transform is applied just before the text, so the text is placed in world
			// coordinates.
			Gl.glLoadIdentity();

			Gl.glRotatef(mLookupdown,1.0f, 0, 0);
			Gl.glRotatef(360-mHeading, 0, 1.0f, 0);
			Gl.glTranslatef(-mXpos,-mYpos,-mZpos);
			// Draws three fixed yellow text lines at world positions; the last parameter differs
			// for each line.
			Font3D.DrawString(250, 730, 100, Color.Yellow, "EvraRel Software Department 2006", 40);
			Font3D.DrawString(420, 670, 100, Color.Yellow, "Beat The Global HighScore!", 80);
			Font3D.DrawString(320, -20, 100, Color.Yellow, "Press Arrow-Keys to train your wind using skills", 20);

		// Counts demo frames for the same FPS figure as play.
		mFramesThisSecond++;
		}
	}
}
