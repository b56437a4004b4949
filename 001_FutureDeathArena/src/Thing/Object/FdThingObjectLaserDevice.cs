/*
 * Runs a laser device that slides along one axis to stay level with the player while its beam
 * points along the other axis. Each Do_Action measures the beam length with two tile rays in
 * SizeHelper. It then resizes and places the extra body that carries the enemy-shot collision
 * type, and stores that body's center in mPosition. Do_Draw tiles beam sprites across the body.
 * The two beam animations are static, so all devices share them, and the first device to act in a
 * level frame syncs them to its own animation. Do_JustReset must run before drawing, because it
 * creates those animations and reads the direction setting.
 */
using AlreNo.Collision;
using static FutureDeathArena.Thing.FdThing;
using AlreNo.Thing;
using AlreNo.LevelData;
using AlreNo.Globals;
using AlreNo.Collections;
using FutureDeathArena.Thing.Sys;
using AlreNo.ThingKit;
using System.Linq.Expressions;
using AlreNo.Utils;
using FutureDeathArena.Thing.Enemy;
using Microsoft.Xna.Framework.Graphics;

namespace FutureDeathArena.Thing.Object
{
	class FdThingObjectLaserDevice : FdThing
	{
		public const int STEP_TRACKING = 0;
		public const int STEP_WARM_UP = 1;
		public const int STEP_SHOOT = 2;
		public const int STEP_WARM_DOWN = 3;

		/// <summary>
		/// Collision bits passed to the tile ray, one array per beam direction, each pairing solid
		/// tiles with one building bit.
		/// </summary>
		public static int[] COLLISION_HELPER_DOWN = new int[] { COLLISION_BIT_SOLID, COLLISION_BIT_BUILDING_TOP };
		public static int[] COLLISION_HELPER_UP = new int[] { COLLISION_BIT_SOLID, COLLISION_BIT_BUILDING_BOTTOM };
		public static int[] COLLISION_HELPER_LEFT = new int[] { COLLISION_BIT_SOLID, COLLISION_BIT_BUILDING_LEFT };
		public static int[] COLLISION_HELPER_RIGHT = new int[] { COLLISION_BIT_SOLID, COLLISION_BIT_BUILDING_RIGHT };

		private const string SETTINGS_INT_DIRECTION = "INT_DIRECTION";

		/// <summary>
		/// Level frame on which the shared beam animations were last synced; the starting value of
		/// -1 makes the first Do_Action sync them.
		/// </summary>
		private static int FRAME_COUNT_CHECK = -1;

		public int mStep;
		public int mSize;
		public float mMovement;
		public bool mIsShooting;
		/// <summary>
		/// Beam direction read from the INT_DIRECTION setting; the signs of its x and y choose the
		/// ray, the hitbox axis and the drawing loop.
		/// </summary>
		public OePoint mDirection;
		/// <summary>
		/// Center of the beam hitbox, recomputed every Do_Action and read by Do_Draw to find the
		/// beam's top-left corner.
		/// </summary>
		public OeVector2 mPosition;

		/// <summary>
		/// Shared by every instance and created on the first Do_JustReset; body pieces fill the
		/// beam and the end piece caps its tip.
		/// </summary>
		private static OeAnimation _mAnimationBody;
		private static OeAnimation _mAnimationEnd;

		public FdThingObjectLaserDevice() : base()
		{
			mPosition = new OeVector2();

			// Extra body 0 is the beam hitbox; it starts at 1x1 and is resized every Do_Action to
			// the measured beam length.
			OeBody oeBody = Do_ExtraBodyAdd(1, 1);
			oeBody.mType = COLLISION_BIT_ENEMY_SHOOT;
			oeBody.mCannotBePushed = true;
			oeBody.mIgnoreBakedCollision = true;
			oeBody.mIgnoreBullets = true;

			mDirection = new OePoint();

			// Direction 0 is used when the level data supplies none.
			Do_InitSetting(SETTINGS_INT_DIRECTION, "0");
		}

		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{
			base.Do_Draw(spriteBatch, delta);

			// Do line drawing herein.
			OeRectangle rect = Get_ExtraBody(0).GetRect();
			// The extra body's size is the beam itself: one side is mSize and the other is half a
			// tile.
			float width = rect.width;
			float height = rect.height;
			// mPosition is the center, so subtracting half the size gives the top-left corner.
			float startX = mPosition.x - width / 2;
			float startY = mPosition.y - height / 2;

			int tab = OeConfigFile.ENGINE_TILE_SIZE;
			// A quarter-tile shift centers a one-tile-wide sprite on the half-tile-thick beam.
			int tabby = tab / 4;

			float newX = 0f;
			float newY = 0f;
			float rotation = 0f;
			// mSize is a whole number of tiles, so these counts are whole; a beam five tiles long
			// draws pieces 0 to 4, and piece 4 gets the end sprite. A zero-length beam draws
			// nothing.
			float amountX = width / tab;
			float amountY = height / tab;

			if (mDirection.IsRight())
			{
				rotation = 270f;
				newY = startY - tabby;
				for (int i = 0; i < amountX; i++)
				{
					newX = startX + i * tab;
					DrawPiece(spriteBatch, newX, newY, rotation, i == amountX - 1f);
				}
			}

			if (mDirection.IsLeft())
			{
				rotation = 90f;
				newY = startY - tabby;
				for (int i = 0; i < amountX; i++)
				{
					// Left beams start at the rectangle's far edge, which sits next to the device,
					// and step away from it, so the last piece (the end cap) lands at the tip.
					newX = startX + width - i * tab - tab;
					DrawPiece(spriteBatch, newX, newY, rotation, i == amountX - 1f);
				}
			}

			if (mDirection.IsDown())
			{
				rotation = 0f;
				newX = startX - tabby;
				for (int i = 0; i < amountY; i++)
				{
					newY = startY + i * tab;
					DrawPiece(spriteBatch, newX, newY, rotation, i == amountY - 1f);
				}
			}

			if (mDirection.IsUp())
			{
				rotation = 180f;
				newX = startX - tabby;
				for (int i = 0; i < amountY; i++)
				{
					// Same reversal as for the left beam: piece 0 sits at the bottom edge next to
					// the device.
					newY = startY + height - i * tab - tab;
					DrawPiece(spriteBatch, newX, newY, rotation, i == amountY - 1f);
				}
			}
		}

		/// <summary>
		/// Draws one tile of beam from the current frame of a shared animation, using the end cap
		/// when isEnd is set, and switches that draw to additive blending.
		/// </summary>
		public void DrawPiece(OeSpriteBatch spriteBatch, float x, float y, float rotation, bool isEnd)
        {
			OeSheet sheet = null;
			if (isEnd)
			{
				sheet = _mAnimationEnd.GetCurrentSheet();
			}
			else
			{
				sheet = _mAnimationBody.GetCurrentSheet();
			}

			sheet.Draw(spriteBatch, OeColor.WHITE, 0.85f, false, false, null,
				x, y, 1f, 1f, rotation).mBlendState = BlendState.Additive;
		}

		public override void Do_JustReset()
		{
			base.Do_JustReset();

			// The animations are static, so only the first reset across all devices creates them.
			if (_mAnimationBody == null)
			{
				_mAnimationBody = new OeAnimation("baseLaserBody_0", 3);
				_mAnimationEnd = new OeAnimation("baseLaserTerminates_0", 3);
			}

			mStep = 0;
			mSize = 0;
			mMovement = 0f;
			mIsShooting = false;

			int directionAsInt = Get_SettingToInt(SETTINGS_INT_DIRECTION);
			// SetDirectionFromFourWayInt turns the stored integer into the x and y signs used
			// everywhere else.
			mDirection.SetDirectionFromFourWayInt(directionAsInt);

			// Turns the device sprite toward its beam.
			if (mDirection.IsRight())
            {
				Rotation = 90f;
			}
			if (mDirection.IsLeft())
			{
				Rotation = 270f;
			}
			if (mDirection.IsDown())
			{
				Rotation = 180f;
			}
			if (mDirection.IsUp())
			{
				Rotation = 0f;
			}

			mPosition.Reset();
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			// The device's own body collides with nothing; only the beam extra body carries a
			// collision type.
			Get_Body().mIgnoreBodies = true;
			Get_Body().mIgnoreBakedCollision = true;
			Do_SetIgnoringTransitionsJustDraw(true);
		}

		/// <summary>
		/// Measures the beam in pixels by casting two parallel tile rays, a quarter tile to each
		/// side of the beam's center line, and returns the shorter one, so the beam stops at the
		/// first obstacle either edge meets. offsetX and offsetY move the ray start one tile ahead
		/// of the device.
		/// </summary>
		public int SizeHelper(int offsetX, int offsetY, int direction, int[] collision)
		{
			int tab = OeConfigFile.ENGINE_TILE_SIZE;
			int tabby = tab / 4;

			// Which direction does the amount of tiles this thing occupies go towards?
			int valX = 0;
			int valY = 0;
			// The rays are spread across the beam: sideways in x for vertical beams and in y for
			// horizontal ones.
			if (direction == DIRECTION_UP || direction == DIRECTION_DOWN)
			{
				valX = tabby;
			}
			else
			{
				valY = tabby;
			}

			int leftMostX = 0;
			int rightMostX = 0;

			// Determine how many tiles this thing should occupy.
			for (int i = 0; i < 2; i++)
			{
				int offset = 1;
				if (i == 0)
				{
					offset = -1;
				}

				float x = valX * offset + Get_X() + offsetX;
				float y = valY * offset + Get_Y() + offsetY;

				int amount = Get_AmountOfTilesInDirection(x, y, direction, 0, collision);

				// A negative count falls back to a fixed length: 30 tiles when mDirection is
				// horizontal, 17 otherwise. The choice uses the field, not the direction argument.
				if (amount < 0)
				{
					if (mDirection.x != 0)
                    {
						amount = 30;
					}
					else
                    {
						amount = 17;
					}
				}

				int numberOfPixels = tab * amount;

				if (i == 0)
				{
					leftMostX = numberOfPixels;
				}
				else
				{
					rightMostX = numberOfPixels;
				}
			}

			// Example: rays that meet walls after 4 and 6 tiles give 4·tab and 6·tab pixels, and
			// 4·tab is returned.
			if (leftMostX < rightMostX)
			{
				return leftMostX;
			}
			else
			{
				return rightMostX;
			}
		}

		public override void Do_Action()
		{
			base.Do_Action();

			// This if-statement exists to make sure this thing's animation states match otherwise
			// we can get a flicker of the beam animation when shooting.
			if (FRAME_COUNT_CHECK != Get_LevelFrameCount())
			{
				// Only the first device to act on a level frame copies its frame and time into the
				// shared animations and advances them, so they step once per frame however many
				// devices exist.
				OeAnimation anim = Get_Animation(0, 0);
				int frame = anim.GetCurrentFrame();
				int time = anim.GetCurrentTime();
				_mAnimationBody.SetCurrentFrame(frame);
				_mAnimationBody.SetCurrentTime(time);
				_mAnimationBody.Update();
				_mAnimationEnd.SetCurrentFrame(frame);
				_mAnimationEnd.SetCurrentTime(time);
				_mAnimationEnd.Update();

				FRAME_COUNT_CHECK = Get_LevelFrameCount();
			}

			// Follow the player to the direction they can go, but stop at the road ends.
			float accel = Get_TuningAsFloat("ACCEL");
			int directionX = Get_DirectionToPlayerX();
			int directionY = Get_DirectionToPlayerY();

			OeList<OePoint> nodes = Get_Nodes();
			bool hasNodes = false;
			if (nodes != null && nodes.Count >= 2)
			{
				hasNodes = true;
			}

			bool doMove = true;
			// During the escape sequence the device drifts left half a unit per frame, does no
			// tracking, and finishes once it is 16 units past the camera's left edge.
			if (Get_FdExtension().IsEscapeSequence())
			{
				Do_Move(-0.5f, 0f);
				if (Get_X() < Get_Camera().GetLeft() - 16)
				{
					Do_SetComplete();
				}
			}
			else if (mDirection.x != 0)
			{
				// A horizontal beam tracks the player vertically; the branch below mirrors this on
				// x for vertical beams.
				mMovement += directionY * accel;

				// Within 2 units of the player's row the move is skipped, but mMovement keeps its
				// accumulated speed.
				if (Get_DistanceToPlayerY() < 2)
				{
					doMove = false;
				}

				if (hasNodes)
				{
					// The first two nodes bound the track, with nodes[0] holding the lower
					// coordinate. A step that would leave that range is cancelled and the speed
					// zeroed, so the device restarts from rest.
					if (Get_Y() + mMovement < nodes[0].y || Get_Y() + mMovement > nodes[1].y)
					{
						doMove = false;
						mMovement = 0;
					}
				}

				if (doMove == true)
				{
					Do_Move(0f, mMovement);
				}
			}
			else
			{
				mMovement += directionX * accel;

				if (Get_DistanceToPlayerX() < 2)
				{
					doMove = false;
				}

				if (hasNodes)
				{
					if (Get_X() + mMovement < nodes[0].x || Get_X() + mMovement > nodes[1].x)
					{
						doMove = false;
						mMovement = 0;
					}
				}

				if (doMove == true)
				{
					Do_Move(mMovement, 0f);
				}
			}


			float accelLimit = Get_TuningAsFloat("ACCEL_LIMIT");
			// The clamp comes after the move, so this frame's move can use a speed one ACCEL step
			// beyond the limit; the limit applies from the next frame.
			mMovement = OeMath.MinMax(mMovement, accelLimit);

			int tab = OeConfigFile.ENGINE_TILE_SIZE;

			// Each ray starts one tile out from the device along the beam.
			if (mDirection.y == 1)
			{
				mSize = SizeHelper(0, tab, DIRECTION_DOWN, COLLISION_HELPER_DOWN);
			}
			else if (mDirection.y == -1)
			{
				mSize = SizeHelper(0, -tab, DIRECTION_UP, COLLISION_HELPER_UP);
			}

			if (mDirection.x == 1)
			{
				mSize = SizeHelper(tab, 0, DIRECTION_RIGHT, COLLISION_HELPER_RIGHT);
			}

			if (mDirection.x == -1)
			{
				mSize = SizeHelper(-tab, 0, DIRECTION_LEFT, COLLISION_HELPER_LEFT);
			}

			int height = mSize;

			// The beam is half a tile thick.
			int thickness = tab / 2;

			float velX = Get_Body().GetVelocityX();
			float velY = Get_Body().GetVelocityY();


			// The hitbox center sits height/2 + thickness from the device center, so with mSize =
			// 5·tab it is 3·tab away. The body's current velocity is added so the hitbox moves
			// with this frame's motion.
			if (mDirection.y != 0)
			{
				Get_ExtraBody(0).SetWidth((int)(thickness));
				Get_ExtraBody(0).SetHeight((int)(height));
				mPosition.x = Get_X() + velX;
				mPosition.y = Get_Y() + mDirection.y * ((int)((height / 2) + thickness)) + velY;
				Get_ExtraBody(0).ForcePosition(mPosition.x, mPosition.y);
            }
			else
            {
				Get_ExtraBody(0).SetWidth((int)(height));
				Get_ExtraBody(0).SetHeight((int)(thickness));
				mPosition.x = Get_X() + mDirection.x * ((int)((height / 2) + thickness)) + velX;
				mPosition.y = Get_Y() + velY;
				Get_ExtraBody(0).ForcePosition(mPosition.x, mPosition.y);
			}

			Do_ExtraBodiesUpdate();

		}
	}
}
