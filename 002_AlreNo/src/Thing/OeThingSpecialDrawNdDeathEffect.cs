/*
 * Shatters one sprite from a sheet into a 7 by 7 grid of 49 fragments that fly apart from where it
 * stood. Create summons the effect from a master thing, and Setup stores the sheet, start position
 * and lifetime. Do_JustStarted zeros each fragment's distance and randomizes its direction and
 * jitter. Do_Action grows every distance by a random step until the frame timer completes, and
 * Do_Draw places each fragment from those arrays.
 */
using AlreNo;
using AlreNo.Utils;
using AlreNo.Globals;
using OrangeService;

namespace AlreNo.Thing {
	class OeThingSpecialDrawNdDeathEffect : OeThing {
		public const string SPECIAL_NAME = "SPECIAL777_DRAW_ND_DEATH_EFFECT";
		private int[] _mParticleDistance;
		private int[] _mParticleDirectionX, _mParticleDirectionY;
		private int[] _mParticleJitter;

		/// <summary>
		/// FRAGMENTS must equal LINE squared, because Do_Draw walks the fragments row by row across
		/// a grid LINE cells wide.
		/// </summary>
		private const int FRAGMENTS = 49;
		private const int LINE = 7;

		private float _mInitialPositionX;
		private float _mInitialPositionY;
		private float _mSectionWidth;
		private float _mSectionHeight;

		private OeSheet _mSheetReference;
		private OeFrameTimer _mTimer;

		public OeThingSpecialDrawNdDeathEffect() {
			_mParticleDistance = new int[FRAGMENTS];
			_mParticleDirectionX = new int[FRAGMENTS];
			_mParticleDirectionY = new int[FRAGMENTS];
			_mParticleJitter = new int[FRAGMENTS];
			_mTimer = new OeFrameTimer();
		}

		private void Setup(int timerLimit, OeSheet sheetRef, float posX, float posY) {
			_mTimer.mFrameLimit = timerLimit;
			_mSheetReference = sheetRef;
			_mInitialPositionX = posX;
			_mInitialPositionY = posY;
			_mSectionWidth = _mSheetReference.GetRectangle().width;
			_mSectionHeight = _mSheetReference.GetRectangle().height;
		}

		/// <summary>
		/// The Y pass reads the X array, so X must be filled first. Y is forced to -1 or 1 whenever
		/// X is 0, so no fragment keeps both directions at 0 and every fragment moves away from the
		/// start point.
		/// </summary>
		private void FillArrayWithDirections(int[] array, bool isSecond) {
			for (int i = 0; i < array.Length; i++) {
				switch (OeGlobals.SHARED_RANDOM.NextInt(3)) {
					case 0:
						array[i] = 1; break;
					case 1:
						if (isSecond == true) {
							if (_mParticleDirectionX[i] == 0) {
								array[i] = (OeGlobals.SHARED_RANDOM.NextBoolean()) ? -1 : 1; break;
							} else {
								array[i] = 0; break;
							}
						}
						else {
							array[i] = 0; break;
						}
					case 2: array[i] = -1; break;
				}
			}
		}

		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta) {
			int sx = 0;
			int sy = 0;

			for (int i = 0; i < FRAGMENTS; i++) {
				// Cell size uses integer division: a 50-pixel-wide sprite gives 7-pixel cells, so
				// the last pixel column is never drawn. The same jitter is added to x and y, so it
				// shifts a fragment diagonally.
				_mSheetReference.DrawSourceRect(spriteBatch, OeColor.WHITE, 1, false, null,
					_mInitialPositionX + _mParticleDirectionX[i] * _mParticleDistance[i] + _mParticleJitter[i],
					_mInitialPositionY + _mParticleDirectionY[i] * _mParticleDistance[i] + _mParticleJitter[i],
					_mSheetReference.GetRectangle().x + ((int)_mSectionWidth / LINE * sx),
					_mSheetReference.GetRectangle().y + ((int)_mSectionHeight / LINE * sy),
					(int)_mSectionWidth / LINE, (int)_mSectionHeight / LINE, 1, 0, false, false
				);

				sx++;
				if (sx == LINE) {
					sx = 0;
					sy++;
				}
			}
		}

		public override void Do_Action() {
			// The distance update still runs in the frame where the timer completes.
			if (_mTimer.Update()) {
				Do_SetComplete();
			}

			for (int i = 0; i < _mParticleDistance.Length; i++) {
				_mParticleDistance[i] += OeGlobals.SHARED_RANDOM.NextInt(4);
			}
		}

		public override void Do_JustStarted() {
			_mTimer.Reset();

			for (int i = 0; i < _mParticleDistance.Length; i++) {
				_mParticleDistance[i] = 0;
			}

			for (int i = 0; i < _mParticleJitter.Length; i++) {
				int direction = (OeGlobals.SHARED_RANDOM.NextInt(2) == 1) ? 1 : -1;
				_mParticleJitter[i] = (OeGlobals.SHARED_RANDOM.NextInt(16)) * direction;
			}

			FillArrayWithDirections(_mParticleDirectionX, false);
			FillArrayWithDirections(_mParticleDirectionY, true);
		}

		/// <summary>
		/// Setup runs before the summon is added, because Do_Draw needs the sheet reference that
		/// Setup stores.
		/// </summary>
		public static void Create(OeThing master, int timerLimit, OeSheet sheetRef, float posX, float posY) {
			OeThingSpecialDrawNdDeathEffect thing = (OeThingSpecialDrawNdDeathEffect)master.Do_BuildSummon(posX, posY, true, null, SPECIAL_NAME);
			thing.Setup(timerLimit, sheetRef, posX, posY);
			master.Do_AddSummon(thing);
		}
	}
}
