using System;
using System.Collections;
using System.Drawing;
using Tao.OpenGl;
namespace Arkanoid
{
	/// <summary>
	/// Objekt, das den Ball im Spiel repräsentiert.
	/// </summary>
	public class Ball {
		/// <summary>
		/// Shared by all balls; used only while windAllowed is set.
		/// </summary>
		public static Vector3 gravity = new Vector3(0,0,0);
		public const int PointsForNotUsing = 50;
		public bool IsDestroyerBall;
		public bool windAllowed;
		private Vector3 mPosition = new Vector3(BALL_START_X, BALL_START_Y, BALL_START_Z);
		private Vector3 mWayToMove = new Vector3(0,0,0);
		private Vector3 mDirection = new Vector3(1,1,0);
		private float mSpeed = 500;
		private float radius = 8;
		private System.Drawing.Color color = System.Drawing.Color.RoyalBlue;
		// One quadric serves every ball, so none is left behind when a ball is dropped.
		private static Tao.OpenGl.Glu.GLUquadric mQuadric = Tao.OpenGl.Glu.gluNewQuadric();

		// Some constants
		private const int BALL_START_X = 100;
		private const int BALL_START_Y = 18;
		private const int BALL_START_Z = 50;
		private const int SOUND_BALL_PAN = 1000;
		private const int SOUND_PAN_STRENGTH = 1000;
		private const float GAME_FIELD_WIDTH = 600f;
		private const float GAME_FIELD_DEPTH = 108f;
		private const int BLOCKS_X = 16;
		private const int BLOCKS_Y = 16;
		private const int BLOCK_WIDTH_FB = 36;
		private const int BLOCK_HEIGHT = 18;
		/// <summary>
		/// 15 degrees.
		/// </summary>
		private const float maxDrehwinkelShuttleSpeed = (float)(Math.PI / 12);	// in Rad
		private const float maxDrehwinkelShuttleHitx = (float)(Math.PI / 12);	// in Rad
		/// <summary>
		/// 20 degrees in radians, about 0.349.
		/// </summary>
		private const float minApprallwinkel = (float)(20 * (2 * (Math.PI / 360)));	// in Rad
		private const float maxApprallwinkel = (float)(160 * (2 * (Math.PI / 360)));		// in Rad
	
		/// <summary>
		/// Constructor that creates the ball with a default direction and position.
		/// </summary>
		public Ball() {
			// The default (1,1,0) becomes about (0.707, 0.707, 0), 45 degrees up and right.
			mDirection = Vector3.Normalize(mDirection);
		}

		/// <summary>
		/// Constructor that allows defining direction and position (mSpeed will be default value).
		/// </summary>
		public Ball(Vector3 dir, Vector3 pos) {
			mDirection = Vector3.Normalize(dir);
			mPosition = pos;
		}

		/// <summary>
		/// Draws the ball on the actual position.
		/// </summary>
		public void render() {
			Gl.glPushMatrix();
			// Attributes are pushed so the ball's material and color do not carry over to later
			// drawing.
			Gl.glPushAttrib(Gl.GL_ALL_ATTRIB_BITS);
			Gl.glMaterialfv(Gl.GL_FRONT, Gl.GL_AMBIENT_AND_DIFFUSE, new float[]{.5f, .5f, .5f, 1});
			Gl.glMaterialfv(Gl.GL_FRONT, Gl.GL_SPECULAR, new float[]{1, 1, 1, 1});
			Gl.glMaterialfv(Gl.GL_FRONT, Gl.GL_SHININESS, new float[]{100});
			Gl.glMaterialfv(Gl.GL_FRONT, Gl.GL_EMISSION, new float[]{0.2f, 0.2f, 0.2f, 0});
			Gl.glTranslatef(mPosition.x,mPosition.y,mPosition.z);
			if(IsDestroyerBall) {
				Gl.glColor3ub(System.Drawing.Color.Gold.R,System.Drawing.Color.Gold.G,System.Drawing.Color.Gold.B);
			} else {
				Gl.glColor3ub(color.R,color.G,color.B);
			}
			Glu.gluSphere( mQuadric, radius, 20, 20 );
			Gl.glPopAttrib();
			Gl.glPopMatrix();
		}


		/// <summary>
		/// Position
		/// </summary>
		public Vector3 Position {
			get { return mPosition; }
		}

		/// <summary>
		/// Direction
		/// </summary>
		public Vector3 Direction {
			get { return mDirection; }
		}

		/// <summary>
		/// Updates the balls position. Only works in States BallInAir and BallOnShuttle.
		/// </summary>
		/// <param name="elapsedSeconds">Länge des Intervalls</param>
		/// <param name="shuttle">Schläger</param>
		/// <param name="level">Level</param>
		/// <returns>
		///  BallInAir, wenn der Ball fliegt, BallOnShutle, wenn er grad am Schläger haftet,
		///  oder BallHitGround, wenn er schon ganz unten ist.
		/// </returns>
		public GameInstance.GameState update(double elapsedSeconds, Shuttle shuttle, Level level, GameInstance.GameState gameState, ref int points) {
			// While held, the ball sits centered on the shuttle with its bottom on the shuttle
			// top. The direction is reset every frame to 45 degrees up and right, so a launch
			// starts at that angle.
			if(gameState == GameInstance.GameState.BallOnShuttle) {
				mPosition.x = shuttle.CurrentPos + shuttle.mShuttleSize[0] / 2;
				mPosition.y = shuttle.mShuttleSize[1] + radius;
				mDirection = Vector3.Normalize(new Vector3(1f, 1f, 0.0f));
				return GameInstance.GameState.BallOnShuttle;
			} else if(gameState == GameInstance.GameState.BallInAir) {
				
				// Distance for this frame, e.g. 500 * 0.02 s = 10 units.
				double s = mSpeed * elapsedSeconds;
				
				if(windAllowed) {
					// Normalizing again means gravity only turns the ball; its speed stays mSpeed.
					mDirection = Vector3.Normalize(mDirection + gravity * elapsedSeconds);
				}
				mWayToMove = mDirection * s;
				
				int cnt = 0;
				Vector3 dir = new Vector3(-mDirection.x,-mDirection.y,-mDirection.z);
				Vector3 pos = new Vector3(mPosition.x,mPosition.y,mPosition.z);
				
				bool changed;
				// Each collider uses up part of mWayToMove and returns true when it changed the
				// path, so the remaining move is tested again until nothing is hit.
				do {
					changed = false;
					changed |= CollideWithBlocks(level, ref points);
					Side hitSide = CollideWithGameCube();
					if(hitSide == Side.Bottom) {
						return GameInstance.GameState.BallHitGround;
					}
					changed |= (hitSide != Side.None);
					changed |= CollideWithShuttle(shuttle);
					cnt++;
					// After more than ten passes the ball goes back to where it started this frame
					// and heads back the way it came, with the length left at that point. Damage
					// and points from those passes stay.
					if(cnt > 10) {
						mPosition = pos;
						mDirection = dir;
						mWayToMove = mDirection * mWayToMove.Length;
						changed = false;
					}
				} while(changed);

				mPosition += mWayToMove;
			}
			return GameInstance.GameState.BallInAir;
		}


		/// <summary>
		/// Demo-Version des Ball-Updates. Ignoriert, wenn der Ball den Boden berührt.
		/// </summary>
		/// <param name="elapsedSeconds">Länge des Intervalls</param>
		/// <param name="shuttle">Schläger</param>
		/// <param name="level">Level</param>
		public void demoUpdate(double elapsedSeconds, Shuttle shuttle, Level level, ref int points) {
			
			double s = mSpeed * elapsedSeconds;
			
			if(windAllowed) {
				mDirection = Vector3.Normalize(mDirection + gravity * elapsedSeconds);
			}
			mWayToMove = mDirection * s;
			
			int cnt = 0;
			Vector3 dir = new Vector3(-mDirection.x,-mDirection.y,-mDirection.z);
			Vector3 pos = new Vector3(mPosition.x,mPosition.y,mPosition.z);
			
			bool changed;
			do {
				changed = false;
				changed |= CollideWithBlocks(level, ref points);
				Side hitSide = CollideWithGameCube();
				// In demo mode the bottom restores the start position and reverses the direction,
				// so the ball retraces its path instead of being lost.
				if(hitSide == Side.Bottom) {
					mPosition = pos;
					mDirection = dir;
					mWayToMove = mDirection * mWayToMove.Length;
					changed = false; // und raus
				} else {
					changed |= (hitSide != Side.None);
				}
				changed |= CollideWithShuttle(shuttle);
				cnt++;
				if(cnt > 10) {
					mPosition = pos;
					mDirection = dir;
					mWayToMove = mDirection * mWayToMove.Length;
					changed = false;
				}
			} while(changed);
			
			mPosition += mWayToMove;
		}
		
		
		/// <summary>
		/// Handles collisions with the walls of the game field.
		/// </summary>
		private Side CollideWithGameCube() {
			Vector3 newPos = mPosition + mWayToMove;
			if(newPos.x + radius > Globals.GameFieldSize[0]) {
				// Ball haette den rechten Rand ueberschritten
				mDirection.x = -Math.Abs(mDirection.x);
				// p is the share of mWayToMove before the ball edge touches the wall. Example: x =
				// 580, radius 8, width 600, way.x = 20 gives p = 0.6. The ball is placed at 592
				// and the remaining 40 percent goes left. One wall per call; a corner needs a
				// second pass.
				float p = (Globals.GameFieldSize[0] - (mPosition.x + radius)) / mWayToMove.x;
				mPosition.x = Globals.GameFieldSize[0] - radius;
				mPosition.y = mPosition.y + p * mWayToMove.y;
				mWayToMove = mWayToMove * (1-p);
				mWayToMove.x = -Math.Abs(mWayToMove.x);
				Globals.Sounds.Play(Sounds.Event.Bounce_Wall,+SOUND_BALL_PAN);
				return Side.Right;
			} else if(newPos.x - radius < 0) {
				// Ball haette den linken Rand ueberschritten
				mDirection.x = Math.Abs(mDirection.x);
				float p = (0 - (mPosition.x - radius)) / mWayToMove.x;
				mPosition.x = radius;
				mPosition.y = mPosition.y + p * mWayToMove.y;
				mWayToMove = mWayToMove * (1-p);
				mWayToMove.x = Math.Abs(mWayToMove.x);
				Globals.Sounds.Play(Sounds.Event.Bounce_Wall,-SOUND_BALL_PAN);
				return Side.Left;
			} else if(newPos.y + radius > Globals.GameFieldSize[1]) {
				// Ball haette den oberen Rand ueberschritten
				mDirection.y = -Math.Abs(mDirection.y);
				float p = (Globals.GameFieldSize[1] - (mPosition.y + radius)) / mWayToMove.y;
				mPosition.y = Globals.GameFieldSize[1] - radius;
				mPosition.x = mPosition.x + p * mWayToMove.x;
				mWayToMove = mWayToMove * (1-p);
				mWayToMove.y = -Math.Abs(mWayToMove.y);
				// Maps x from 0..600 to a pan of -1000..1000, e.g. x = 150 gives -500. The width
				// is GAME_FIELD_WIDTH, not Globals.GameFieldSize.
				Globals.Sounds.Play(Sounds.Event.Bounce_Wall, (int)((mPosition.x *2.0f*SOUND_PAN_STRENGTH/GAME_FIELD_WIDTH)-SOUND_PAN_STRENGTH));
				return Side.Top;
			} else if(newPos.y - radius < 0) {
				// Ball ist am unteren Rand
				mDirection.y = Math.Abs(mDirection.y);
				// No sound here; the callers decide what reaching the bottom means.
				float p = (0 - (mPosition.y - radius)) / mWayToMove.y;
				mPosition.y = radius;
				mPosition.x = mPosition.x + p * mWayToMove.x;
				mWayToMove = mWayToMove * (1-p);
				mWayToMove.y = Math.Abs(mWayToMove.y);
				return Side.Bottom;
			}
			return Side.None;
		}


		/// <summary>
		/// Handles the collision with the shuttle.
		/// </summary>
		private bool CollideWithShuttle(Shuttle shuttle) {
			// Only a ball moving down can hit the shuttle, so a ball that just bounced up off it
			// is not caught again.
			if(mDirection.y < 0) {
				// Ball bewegt sich nach unten, es könnte zur Kollision kommen
				Vector3 newPos = mPosition + mWayToMove;
				if(newPos.y - radius < shuttle.mShuttleSize[1]) {
					// Ball ist unter den Schläger gefallen
					float p = (shuttle.mShuttleSize[1] - (mPosition.y - radius)) / mWayToMove.y;	// Abstand von mPosition.y zu shuttle.mShuttleSize[1], im Verhältnis zu mWayToMove gesehen, so dass die Kollision gerade stattfindet
					float xPos = mPosition.x + p * mWayToMove.x;
					// Uses the ball's x at the moment it reaches the shuttle top, widened by the
					// radius on both sides.
					if(xPos + radius > shuttle.CurrentPos && xPos - radius < shuttle.CurrentPos + shuttle.mShuttleSize[0]) {
						// auch in x-Richtung ist Kollision, der Ball ist also voll am Schlaeger aufgekommen
						mDirection.y = -mDirection.y;
						// Angle from the negative x axis, 0..π: 90 degrees is straight up, larger
						// values lean right.
						float Apprallwinkel = (float)Math.Acos(-mDirection.x);
						// At full shuttle speed this adds 15 degrees.
						float drehSpeed = maxDrehwinkelShuttleSpeed * shuttle.CurrentSpeed / shuttle.MaxSpeed;
						// Hit position scaled to -1 at the left end and +1 at the right end.
						// Example: shuttle at 100, width 80, hit at 160 gives 0.5, adding 7.5
						// degrees.
						float drehx = ((xPos-shuttle.CurrentPos) / shuttle.mShuttleSize[0]) * 2 - 1; 	// jetzt ist sie zwischen -1 und 1
						float drehHitx = maxDrehwinkelShuttleHitx * drehx;
						Apprallwinkel += drehSpeed + drehHitx;
						// Clamped to 20..160 degrees, so the ball never leaves flatter than 20
						// degrees to the horizontal.
						if(Math.Abs(Apprallwinkel) < minApprallwinkel) {
							// Ball darf nicht zu flach abprallen
							Apprallwinkel = Math.Sign(Apprallwinkel)*minApprallwinkel;
						}
						if(Math.Abs(Apprallwinkel) > maxApprallwinkel) {
							// maximaler Ablenkungswinkel darf nicht ueberschritten werden
							Apprallwinkel = Math.Sign(Apprallwinkel)*maxApprallwinkel;
						}
						mDirection.x = -(float)Math.Cos(Apprallwinkel);
						// Sin of the absolute angle keeps the ball moving up even if the sum went
						// negative. Built from cos and sin, the direction stays unit length.
						mDirection.y = (float)Math.Sin(Math.Abs(Apprallwinkel));
						mPosition.y = shuttle.mShuttleSize[1] + radius;
						mPosition.x = xPos;
						mWayToMove = mDirection * (mWayToMove.Length * (1-p));
						Globals.Sounds.Play(Sounds.Event.Bounce_Shuttle, (int)((mPosition.x *2.0f*SOUND_PAN_STRENGTH/GAME_FIELD_WIDTH)-SOUND_PAN_STRENGTH));
						return true;
					}
				}
			}
			return false;
		}


		/// <summary>
		/// Kollision mit den Bloecken updaten
		/// </summary>
		private bool CollideWithBlocks(Level level, ref int points) {
			ArrayList affectedBlocks = GetAffectedBlocks(level);

			// Some important variables
			Side nearestHitSide = Side.None;
			Corner nearestHitCorner = Corner.None;
			double minWhereOnMoveVector = double.MaxValue;
			int[] nearestHitBlock = new int[] {-1,-1};
			double whereOnMoveVector;
			foreach(int[] blockIndex in affectedBlocks) {
				int blockLeftXPos = level.BlockIndexToPosition(blockIndex,Side.Left);
				int blockRightXPos = level.BlockIndexToPosition(blockIndex,Side.Right);
				int blockBottomYPos = level.BlockIndexToPosition(blockIndex,Side.Bottom);
				int blockTopYPos = level.BlockIndexToPosition(blockIndex,Side.Top);
				
				// up
				if(mDirection.y >= 0) {
					// Share of mWayToMove until the ball's leading edge reaches the face. A zero
					// component gives an infinite or NaN value, which fails the checks below, so
					// no face hit is recorded on that axis.
					whereOnMoveVector = (blockBottomYPos - (mPosition.y + radius)) / mWayToMove.y;
					if(whereOnMoveVector  >= 0) {
						double xAtBlock = mPosition.x + whereOnMoveVector * mWayToMove.x;
						if(xAtBlock >= blockLeftXPos && xAtBlock <= blockRightXPos && whereOnMoveVector < minWhereOnMoveVector) {
							minWhereOnMoveVector = whereOnMoveVector;
							nearestHitSide = Side.Top;
							nearestHitBlock = blockIndex;
						}
					}
				} else {
					whereOnMoveVector = (blockTopYPos - (mPosition.y - radius)) / mWayToMove.y;
					if(whereOnMoveVector  >= 0) {
						double xAtBlock = mPosition.x + whereOnMoveVector * mWayToMove.x;
						if(xAtBlock >= blockLeftXPos && xAtBlock <= blockRightXPos && whereOnMoveVector < minWhereOnMoveVector) {
							minWhereOnMoveVector = whereOnMoveVector;
							nearestHitSide = Side.Bottom;
							nearestHitBlock = blockIndex;
						}
					}
				}
				// right
				if(mDirection.x >= 0) {
					whereOnMoveVector = (blockLeftXPos - (mPosition.x + radius)) / mWayToMove.x;
					if(whereOnMoveVector >= 0) {
						double yAtBlock = mPosition.y + whereOnMoveVector * mWayToMove.y;
						if(yAtBlock >= blockBottomYPos && yAtBlock <= blockTopYPos && whereOnMoveVector < minWhereOnMoveVector) {
							minWhereOnMoveVector = whereOnMoveVector;
							nearestHitSide = Side.Right;
							nearestHitBlock = blockIndex;
						}
					} 
				} else {
					whereOnMoveVector = (blockRightXPos - (mPosition.x - radius)) / mWayToMove.x;
					if(whereOnMoveVector >= 0) {
						double yAtBlock = mPosition.y + whereOnMoveVector * mWayToMove.y;
						if(yAtBlock >= blockBottomYPos && yAtBlock <= blockTopYPos && whereOnMoveVector < minWhereOnMoveVector) {
							minWhereOnMoveVector = whereOnMoveVector;
							nearestHitSide = Side.Left;
							nearestHitBlock = blockIndex;
						}
					} 
				}
				// corners
				Vector2 center = new Vector2(mPosition.x,mPosition.y);
				Vector2 direction = new Vector2(mWayToMove.x,mWayToMove.y);
				if(MovingCircleHitsPoint(radius, center, direction, new Vector2(blockLeftXPos, blockBottomYPos), out whereOnMoveVector) && whereOnMoveVector < minWhereOnMoveVector && level.BlockCornerIsFree(Corner.BottomLeft, blockIndex)) {
					minWhereOnMoveVector = whereOnMoveVector;
					nearestHitSide = Side.None;
					nearestHitCorner = Corner.BottomLeft;
					nearestHitBlock = blockIndex;
				}
				if(MovingCircleHitsPoint(radius, center, direction, new Vector2(blockLeftXPos, blockTopYPos), out whereOnMoveVector) && whereOnMoveVector < minWhereOnMoveVector && level.BlockCornerIsFree(Corner.TopLeft, blockIndex)) {
					minWhereOnMoveVector = whereOnMoveVector;
					nearestHitSide = Side.None;
					nearestHitCorner = Corner.TopLeft;
					nearestHitBlock = blockIndex;
				}
				if(MovingCircleHitsPoint(radius, center, direction, new Vector2(blockRightXPos, blockTopYPos), out whereOnMoveVector) && whereOnMoveVector < minWhereOnMoveVector && level.BlockCornerIsFree(Corner.TopRight, blockIndex)) {
					minWhereOnMoveVector = whereOnMoveVector;
					nearestHitSide = Side.None;
					nearestHitCorner = Corner.TopRight;
					nearestHitBlock = blockIndex;
				}
				if(MovingCircleHitsPoint(radius, center, direction, new Vector2(blockRightXPos, blockBottomYPos), out whereOnMoveVector) && whereOnMoveVector < minWhereOnMoveVector && level.BlockCornerIsFree(Corner.BottomRight, blockIndex)) {
					minWhereOnMoveVector = whereOnMoveVector;
					nearestHitSide = Side.None;
					nearestHitCorner = Corner.BottomRight;
					nearestHitBlock = blockIndex;
				}
			}

			// minWhereOnMoveVector is the share of mWayToMove travelled before the earliest
			// contact; above 1 the contact lies beyond this frame's move. The ball moves to the
			// contact and keeps only the remaining share, so the caller's loop tests the rest
			// again.
			if(nearestHitBlock[0] != -1 && minWhereOnMoveVector <= 1) {
				// Ball hat Block erreicht, evtl. Bewegung updaten
				mPosition += mWayToMove * minWhereOnMoveVector;
				mWayToMove = mWayToMove * (1 - minWhereOnMoveVector);
				// The destroyer ball is not deflected. Its block's health becomes 0, so the block
				// drops out of GetAffectedBlocks and the next pass goes on through it.
				if(!IsDestroyerBall) {
					switch(nearestHitSide) {
						case Side.Top:
						case Side.Bottom:
							mDirection.y = -mDirection.y;
							mWayToMove.y = -mWayToMove.y;
							break;
						case Side.Left:
						case Side.Right:
							mDirection.x = -mDirection.x;
							mWayToMove.x = -mWayToMove.x;
							break;
						case Side.None:
							int[] pos = level.BlockIndexToPosition(nearestHitBlock,nearestHitCorner);
							// The vector from the corner to the ball center, turned by 90 degrees,
							// is the tangent at the contact. The new direction is this unit
							// tangent minus the old direction, normalized again.
							Vector2 tangent = new Vector2(pos[1] - mPosition.y, mPosition.x - pos[0]);
							tangent = Vector2.Normalize(tangent);
							mDirection.x = tangent.x - mDirection.x;
							mDirection.y = tangent.y - mDirection.y;
							mDirection = Vector3.Normalize(mDirection);
							mWayToMove = mDirection*mWayToMove.Length;
							break;
					}			
				}
				// A negative health marks an undestroyable block. A normal ball only lowers it
				// further, so it never reaches 0 and the ball just bounces. Only the destroyer
				// ball, which sets 0, destroys such a block.
				bool undestroyable = level[nearestHitBlock[0],nearestHitBlock[1]].CurrentHealth < 0;
				if(IsDestroyerBall) {
					level[nearestHitBlock[0],nearestHitBlock[1]].CurrentHealth = 0;
				} else {
					level[nearestHitBlock[0],nearestHitBlock[1]].CurrentHealth -= 1;
				}
				if(level[nearestHitBlock[0],nearestHitBlock[1]].CurrentHealth != 0) {
					Globals.Sounds.Play(Globals.BlockTypes[level[nearestHitBlock[0],nearestHitBlock[1]].BlockType].BounceSound,(int)((mPosition.x *2.0f*SOUND_PAN_STRENGTH/GAME_FIELD_WIDTH)-SOUND_PAN_STRENGTH));
				} else {
					// Block ist zerstoert worden
					Globals.Sounds.Play(Globals.BlockTypes[level[nearestHitBlock[0],nearestHitBlock[1]].BlockType].DestroySound,(int)((mPosition.x *2.0f*SOUND_PAN_STRENGTH/GAME_FIELD_WIDTH)-SOUND_PAN_STRENGTH));
					// Points come from the block type, also for undestroyable blocks broken by the
					// destroyer ball.
					points += Globals.BlockTypes[level[nearestHitBlock[0],nearestHitBlock[1]].BlockType].Points;
					if(undestroyable) {
						level.DecreaseUndestroyableBlockCount(nearestHitBlock[0],nearestHitBlock[1]);
					} else {
						level.DecreaseLivingBlockCount(nearestHitBlock[0],nearestHitBlock[1]);
					}
					// Both the block type's power-up and the block's own special power-up appear
					// at the block's bottom-left corner.
					level.SpawnPowerup(level.BlockIndexToPosition(nearestHitBlock, Side.Left), level.BlockIndexToPosition(nearestHitBlock, Side.Bottom), Globals.BlockTypes[level[nearestHitBlock[0],nearestHitBlock[1]].BlockType].PowerUp);
					level.SpawnPowerup(level.BlockIndexToPosition(nearestHitBlock, Side.Left), level.BlockIndexToPosition(nearestHitBlock, Side.Bottom), level[nearestHitBlock[0],nearestHitBlock[1]].SpecialPowerUp);
					ExplosionEmitter emitter = new ExplosionEmitter();
					// Block center: 18 right of the left edge, 9 below the top, and half the field
					// depth (54) in z.
					Vector3 pos = new Vector3(level.BlockIndexToPosition(nearestHitBlock, Side.Left) + BLOCK_WIDTH_FB/2,level.BlockIndexToPosition(nearestHitBlock, Side.Top) - BLOCK_HEIGHT/2,GAME_FIELD_DEPTH/2);
					emitter.spawn(pos,0.5f,1.5f,5.0f,30,ParticleSystemManager.Instance.GetOpenGLIndexForParticleTexture("explosionParticle"));
					ParticleSystemManager.Instance.AddOneTimeParticleSystem(emitter);
				}
				
				return true;
			}
			return false;
		}


		/// <summary>
		/// Determines the blocks the ball may touch during the current move.
		/// </summary>
		private ArrayList GetAffectedBlocks(Level level) {
			Vector3 newPos = mPosition + mWayToMove;
			ArrayList retList = new ArrayList();
			
			// Block-Positionen
			int[] upperLeftCorner = new int[]{0,0};
			int[] lowerRightCorner = new int[]{BLOCKS_X,BLOCKS_Y};
			
			level.PointToBlockIndex(mPosition.x, mPosition.y,
				out upperLeftCorner[0], out upperLeftCorner[1]);
			// The range ends at the ball's leading edge after the move. Math.Sign of 0 adds no
			// radius on that axis.
			level.PointToBlockIndex(newPos.x + (Math.Sign(mDirection.x) * radius), newPos.y + Math.Sign(mDirection.y) * radius ,
				out lowerRightCorner[0], out lowerRightCorner[1]);
			
			// Sind die Werte noch in richtiger Reihenfolge?
			if(upperLeftCorner[0] > lowerRightCorner[0]) {
				int tmp = upperLeftCorner[0];
				upperLeftCorner[0] = lowerRightCorner[0];
				lowerRightCorner[0] = tmp;
			}
			if(upperLeftCorner[1] > lowerRightCorner[1]) {
				int tmp = upperLeftCorner[1];
				upperLeftCorner[1] = lowerRightCorner[1];
				lowerRightCorner[1] = tmp;
			}
			
			// Jetzt das Teil fuellen mit den moeglichen Bloecken
			for(int i = upperLeftCorner[0]; i <= lowerRightCorner[0]; i++) {
				for(int j = upperLeftCorner[1]; j <= lowerRightCorner[1]; j++) {
					// Indices outside the 16 x 16 grid are skipped. Blocks with health 0 are
					// already gone.
					if(i >= 0 && i < BLOCKS_X && j >= 0 && j < BLOCKS_Y) {
						if(level[i,j].CurrentHealth != 0) {
							retList.Add(new int[]{i,j});
						}
					}
				}
			}
			return retList;
		}

		/// <summary>
		/// Checks if a circle, that is moving collides with a dot. (Kollisionberechnug von bewegter Kugel mit Punkt)
		/// </summary>
		/// <param name="radius">Radius of the moving circle.</param>
		/// <param name="center">Orignal center of the circle.</param>
		/// <param name="direction">Way to move (starting at current position).</param>
		/// <param name="point">Stationary dot.</param>
		/// <param name="WhereOnMoveVector">Percental value of the Collsionpoint (range from 0 to 1).</param>
		/// <returns>True, if there is a collision.</returns>
		private bool MovingCircleHitsPoint(float radius, Vector2 center, Vector2 direction, Vector2 point, out double WhereOnMoveVector) {
			// MaxValue stands for no hit.
			WhereOnMoveVector = double.MaxValue;
			direction.x = -direction.x;
			direction.y = -direction.y;
			// With the direction negated and both divided by its squared length a, p and q are the
			// coefficients of t² + p·t + q = 0, where t is the share of the move.
			double a = direction.x*direction.x + direction.y*direction.y;
			double p = 2 * (direction.x*(point.x - center.x) + direction.y*(point.y - center.y)) / a;
			double q = ((point.x - center.x)*(point.x - center.x) + (point.y - center.y)*(point.y - center.y) - radius*radius) / a;
			double discriminant = p*p-4*q;
			if(discriminant >= 0) {
				double t1 = (-p - Math.Sqrt(discriminant)) / 2;
				// t1 is the smaller root. When the circle already covers the point at the start (q
				// < 0), t1 is negative and t2 is used.
				if(t1 >= 0 && t1 <= 1) {
					WhereOnMoveVector = t1;
					return true;
				} else {
					double t2 = (-p + Math.Sqrt(discriminant)) / 2;
					if(t2 >= 0 && t2 <= 1) {
						WhereOnMoveVector = t2;
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Checks if a circle, that is moving collides with a line. (Kollisionberechnung von bewegter Kugulm mit Linie)
		/// </summary>
		/// <param name="radius">Radius of the moving circle.</param>
		/// <param name="OldCenter">Original center of the circle.</param>
		/// <param name="NewCenter">New center of the circle</param>
		/// <param name="LineNormal">Line normal.</param>
		/// <param name="LineDistance">The value the has to be added to the normals direction to get on the line.</param>
		/// <param name="CollisionCenter">The center of the circle at collision.</param>
		/// <param name="WhereOnMoveVector">Percental value of the Collsionpoint (range from 0 to 1).</param>
		/// <returns>True, if there is a collision.</returns>
		private bool MovingCircleHitsLine(float radius, Vector2 OldCenter, Vector2 NewCenter, Vector2 LineNormal, float LineDistance, out Vector2 CollisionCenter, out float WhereOnMoveVector) {
			CollisionCenter = new Vector2(0f,0f);
			WhereOnMoveVector = 0f;
			// Signed distances of both centers along LineNormal. Only an approach from the
			// positive side counts. Example: old 20, new 4, radius 8 gives (20 - 8) / (20 - 4) =
			// 0.75.
			float distanceOldCenter = Vector2.Dot(LineNormal, OldCenter) + LineDistance;
			float distanceNewCenter = Vector2.Dot(LineNormal, NewCenter) + LineDistance;
			if(Math.Abs(distanceOldCenter) <= radius) {
				// Ball beruehrt die Linie schon an der Ausgangsposition
				CollisionCenter.x = OldCenter.x;
				CollisionCenter.y = OldCenter.y;
				WhereOnMoveVector = 0;                        
				return true;
			} else if(distanceOldCenter > radius && distanceNewCenter < radius) {
				// Der Punkt soll auf die Linie klammern damit auch effektiv die Stelle des Aufpralls getroffen wird...
				WhereOnMoveVector = (distanceOldCenter - radius) / (distanceOldCenter - distanceNewCenter);
				CollisionCenter = OldCenter * (1 - WhereOnMoveVector) + NewCenter * (WhereOnMoveVector);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks if two doubles are "equal" in respect to an allowed deviation. Values, where the difference between d1 and d2 is smaller then epsilon will return true.
		/// </summary>
		private bool DoubleEquals(double d1, double d2, double epsilon) {
			if(Math.Abs(d1 - d2) < epsilon) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Speed of the ball
		/// </summary>
		public float Speed {
			get {return mSpeed;}
			set {mSpeed = value;}
		}
	}
}
