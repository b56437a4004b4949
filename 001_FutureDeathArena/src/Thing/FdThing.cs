/*
 * Extends the engine's thing with shared enemy and boss helpers: bullet spawning, gem drops, core
 * summoning, credits broadcasts, turning sprites and movement routines. Every bullet helper ends
 * in Do_ShootBulletAbsolute, which builds the summon, sets its direction, speed and acceleration,
 * marks it as an enemy shot and copies this thing's bullet-collision-engine flag onto its body. An
 * optional FdThingKitBasicEnemy, created by Do_InitKit, is reset on start, updated after physics,
 * drawn after the base draw and hit by broadcast 24. Do_JustReset clears the bullet engine flag,
 * and Do_JustStarted clears the credits flag and sets the idle circle angle to 90, so per-thing
 * setup belongs after those calls.
 */
using System;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Thing;
using AlreNo.Utils;
using FutureDeathArena.Thing.Object;
using FutureDeathArena.Thing.Sys;
using AlreNo.Resources;

// Basically AlreNo's OeThing but with a few more things baked in

namespace FutureDeathArena.Thing {
	class FdThing : OeThing {
		/// <summary>
		/// Thing name used by every shooting overload that takes no thing name.
		/// </summary>
		public const String STR_DEFAULT_ENEMY_BULLET = "OBJECT_BULLET_MG_ENEMY";

		// Collision bits: tile values of FdCollisionEngine and body types (70 hurts the player).
		// The building faces are its one-way tiles: TOP stops travel down, BOTTOM up, LEFT
		// leftward and RIGHT rightward.
		public const int COLLISION_BIT_EMPTY = 0;
		public const int COLLISION_BIT_SOLID = 1;
		public const int COLLISION_BIT_BUILDING_TOP = 2;
		public const int COLLISION_BIT_BUILDING_LEFT = 3;
		public const int COLLISION_BIT_BUILDING_BOTTOM = 4;
		public const int COLLISION_BIT_BUILDING_RIGHT = 5;
		// No tile of FdCollisionEngine is a conveyor; 6 is the first unused tile value.
		public const int COLLISION_BIT_CONVEYOR = 6;
		public const int COLLISION_BIT_ENEMY_SHOOT = 70;

		public const int DIRECTION_UP = THING_DIRECTION_UP;
		public const int DIRECTION_RIGHT = THING_DIRECTION_RIGHT;
		public const int DIRECTION_DOWN = THING_DIRECTION_DOWN;
		public const int DIRECTION_LEFT = THING_DIRECTION_LEFT;

		public const int IMAGE_NEUTRAL = STATE_DEFAULT;
		public const int ANIMATION_STILL = PHASE_DEFAULT;
		public const int ANIMATION_SUBSTITUTE_ONE = PHASE_STEP1;
		public const int ANIMATION_SUBSTITUTE_TWO = PHASE_STEP2;

		public const int TILE_WIDTH = 16;
		public const int TILE_HEIGHT = 16;

		// Gem values, one per score thing image.
		public const int STR_VALUE_SCORE_1 = 1;
		public const int STR_VALUE_SCORE_5 = 5;
		public const int STR_VALUE_SCORE_10 = 10;
		public const int STR_VALUE_SCORE_20 = 20;
		public const int STR_VALUE_SCORE_50 = 50;
		public const int STR_VALUE_SCORE_100 = 100;

		// Thing, sound and particle names.
		public const String STR_ENEMY_WALKER_EXPLODER = "ENEMY_WALKER_EXPLODER";
		public const String STR_GEN_ENEMY_SHOT_WEAK = "genEnemyShotWeak";
		public const String STR_GEN_EXPLOSION_MINOR = "genExplosionMinor";
		public const String STR_OBJECT_SPIKE_EXPLODER_ALARM = "objectSpikeExploderAlarm";
		public const String STR_PARTICLE_GENERAL_ENEMY_MGUN_FLASH = "GENENEMYMGUNFLASH";
		public const String STR_PARTICLE_SPACE_LANDMINE_FLUID = "SPACELANDMINEFLUID";
		public const String SOUND_ENEMY_BEETLE_AGGRO = "enemyBeetleAggro";
		public const String SOUND_GEN_BEAMED = "genBeamed";
		public const String SOUND_GEN_ENEMY_SHOT_WEAK = "genEnemyShotWeak";
		public const String PARTICLE_ALERT_SWEAT_16 = "ALERTSWEAT16";
		public const String PARTICLE_HUMAN_BEAMED_UP = "HUMANBEAMEDUP";
		public const String PARTICLE_GEN_ENEMY_MACHINE_GUN_FLASH = "GENENEMYMGUNFLASH";

		// So that when enemies shoot bullets, they automatically
		// use the bullet collision engine
		private bool _mUsesBulletCollisionEngine;
		// Check whether or not the credits broadcast has been sent
		private bool _mHasSentCreditsBroadcast;
		// Handle idle circling
		private int _mIdleDegree;

		// Change behaviors without changing stuff
		private FdThingKitBasicEnemy _mKit;

		public FdThing() {

		}

		// Call this function to mark any bullets fired by this as bullet collision engine things
		public void Do_SetAsUsingBulletCollisionEngine() {
			_mUsesBulletCollisionEngine = true;
		}

		/// <summary>
		/// Runs the base reset and then clears the flag, so a thing that should fire bullet-engine
		/// shots must call Do_SetAsUsingBulletCollisionEngine again after each reset.
		/// </summary>
		public override void Do_JustReset() {
			base.Do_JustReset();

			// Don't use the bullet collision just yet
			_mUsesBulletCollisionEngine = false;
		}

		/// <summary>
		/// Clears per-start state: the credits flag so one broadcast can be sent again, the idle
		/// circle angle back to 90 degrees, and the kit if one exists. The facing setting is only
		/// read when both settings and a drawable are present; otherwise the flip is left as it
		/// was.
		/// </summary>
		public override void Do_JustStarted() {
			base.Do_JustStarted();

			_mHasSentCreditsBroadcast = false;
			_mIdleDegree = 90;
			String name = Get_Name();
			if(_mKit != null) {
				_mKit.Reset();
			}
			if(Is_SettingsPresent() && Is_DrawPresent()) {
				bool isFacingLeft = Get_SettingToBooleanByChar("BLN_IS_FACING_LEFT");
				Do_SetFlipX(isFacingLeft);
			}
		}

		/// <summary>
		/// Virtual so subclasses can report another rectangle; by default it is the body's own
		/// rectangle.
		/// </summary>
		public virtual OeRectangle Get_TrackableRectangle() {
			return Get_Body().GetRect();
		}

		public void Do_DestroyGems() {
			Do_DestroyThingsByName("OBJECT_SCORE", "GENMEDEXPLOSIONSMOKE");
		}

		/// <summary>
		/// Both music helpers do nothing while the credits sequence runs.
		/// </summary>
		public void Do_PlayMiniBossMusic() {
			if(!Is_CreditsSequence()) {
				Do_PlayMusic("miscThemeMiniBoss", true, false, false, 0, true, 45);
			}
		}

		public void Do_PlayBossMusic(String name) {
			if(!Is_CreditsSequence()) {
				Do_PlayMusic(name, true, false, false, 0, true, 45);
			}
		}
		
		public bool Is_CreditsSequence() {
			return Get_FdExtension().IsCreditsSequence();
		}

		/// <summary>
		/// Sends broadcast 34 carrying the given value at most once per start, and only during the
		/// credits sequence, while this thing is on screen and when the value is not -1. The flag
		/// that blocks a repeat is cleared again in Do_JustStarted.
		/// </summary>
		public void Do_SendCreditsBroadcast(int broadcast) {
			if(!Is_CreditsSequence()) {
				return;
			}
			if(!_mHasSentCreditsBroadcast && broadcast != -1 && Is_OnScreen()) {
				Do_SendBroadcast(34, broadcast);
				_mHasSentCreditsBroadcast = true;
			}
		}

		public override void Do_PostPhysicsUpdate() {
			base.Do_PostPhysicsUpdate();
			if(Get_Kit() != null) {
				Get_Kit().PostPhysicsUpdate();
			}
		}

		/// <summary>
		/// Shorthand that also spawns the core when one is due.
		/// </summary>
		public bool Do_SummonCore() {
			return Do_SummonCore(true);
		}

		/// <summary>
		/// Decides from the game mode, level file name, this thing's name and the difficulty
		/// whether this boss yields a core, and returns that answer. When it does and summonThing
		/// is set, it spawns OBJECT_CORE at the room centre with that core id. Passing false lets a
		/// caller ask the question without spawning anything.
		/// </summary>
		public bool Do_SummonCore(bool summonThing) {
			int coreId = 0;
			bool summon = false;
			if(FdGameStatus.IsArcadeMode() || FdGameStatus.IsSinglePlanetMode()) {
				// Level file names "0" to "5" pair with one boss each; for example level "1" with
				// BOSS_BEETLE gives core id 1.
				String level = Get_Map().GetLevelData().GetFileName();
				if(level.Equals("0") && Get_Name().Equals("BOSS_CRAB")) {
					coreId = 0;
					summon = true;
				}
				if(level.Equals("1") && Get_Name().Equals("BOSS_BEETLE")) {
					coreId = 1;
					summon = true;
				}
				if(level.Equals("2") && Get_Name().Equals("BOSS_SKULL")) {
					coreId = 2;
					summon = true;
				}
				if(level.Equals("3") && Get_Name().Equals("BOSS_CHAMPION")) {
					coreId = 3;
					summon = true;
				}
				// Level 4 accepts one of three bosses, all giving core 4: BOSS_MEMORY only at
				// difficulty 0 or below, BOSS_DEFENSE at 1 or below, BOSS_HEART at any difficulty.
				// At difficulty 0 both BOSS_MEMORY and BOSS_DEFENSE qualify.
				if(level.Equals("4")) {
					if(Get_Name().Equals("BOSS_MEMORY") && OeTuningManager.DIFFICULTY <= 0) {
						coreId = 4;
						summon = true;
					} else if(Get_Name().Equals("BOSS_DEFENSE") && OeTuningManager.DIFFICULTY <= 1) {
						coreId = 4;
						summon = true;
					} else if(Get_Name().Equals("BOSS_HEART")) {
						coreId = 4;
						summon = true;
					}
				} else if(level.Equals("5") && Get_Name().Equals("BOSS_LEADER")) {
					coreId = 5;
					summon = true;
				}
				if(summon) {
					if(summonThing) {
						// Get_RoomRectangle returns null when there is no room data, so spawning a
						// core relies on a room having been recorded.
						FdThingObjectCore core = (FdThingObjectCore) Do_BuildSummon(Get_RoomRectangle().GetCenterX(),
							Get_RoomRectangle().GetCenterY(), true, null, "OBJECT_CORE");
						core.mWhichCore = coreId;
						core.WhichCore();
						Do_AddSummon(core);
					}
					return true;
				} else {
					return false;
				}
			} else if(FdGameStatus.IsAnyBossRushMode()) {
				// Boss rush modes 2, 3 and 4 each name the boss that yields cores 6, 7 and 8. Mode
				// 3 picks that boss by difficulty, so at difficulty 2 or 3 only BOSS_HEART
				// qualifies and a difficulty above 3 yields no core.
				switch(FdGameStatus.CURRENT_GAME_MODE) {
					case 2:
						if(Get_Name().Equals("MINI_DEMON")) {
							coreId = 6;
							summon = true;
						}
						break;
					case 3:
						if(OeTuningManager.DIFFICULTY == 0) {
							if(Get_Name().Equals("BOSS_MEMORY")) {
								coreId = 7;
								summon = true;
							}
						} else if(OeTuningManager.DIFFICULTY == 1) {
							if(Get_Name().Equals("BOSS_DEFENSE")) {
								coreId = 7;
								summon = true;
							}
						} else if(OeTuningManager.DIFFICULTY == 2 || OeTuningManager.DIFFICULTY == 3) {
							if(Get_Name().Equals("BOSS_HEART")) {
								coreId = 7;
								summon = true;
							}
						}
						break;
					case 4:
						if(Get_Name().Equals("BOSS_LEADER")) {
							coreId = 8;
							summon = true;
						}
						break;
				}
				if(summon) {
					if(summonThing) {
						OeThing core = Do_BuildSummon(Get_RoomRectangle().GetCenterX(), Get_RoomRectangle().GetCenterY(), true, null, "OBJECT_CORE");
						((FdThingObjectCore) core).mWhichCore = coreId;
						((FdThingObjectCore) core).WhichCore();
						Do_AddSummon(core);
					}
					return true;
				} else {
					// In boss rush a boss that yields no core sends broadcast 30 instead, but only
					// when spawning was requested.
					if(summonThing) {
						Do_SendBroadcast(30);
					}
					return false;
				}
			} else {
				return false;
			}
		}

		public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3) {
			base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);
			// Broadcast 24 hits the kit with 9999999 damage; things without a kit get only the
			// base handling.
			if(type == 24) {
				if(Get_Kit() != null) {
					Get_Kit().TakeDamage(9999999, -125, false);
				}
			}
		}

		/// <summary>
		/// Spawns one gem per unit of each count, all at the same offset from this thing; for
		/// example ones 3 and tens 2 give five gems worth 3 + 20 = 23. A count of zero or below
		/// spawns nothing for that value.
		/// </summary>
		public void SpawnScore(bool usesBulletCollision, int touchDelay, float offsetX, float offsetY, int ones, int fives, int tens, int twenties, int fifties, int hundreds) {
			for(int i = 0; i < ones; i++) {
				ScoreHelper(usesBulletCollision, touchDelay, offsetX, offsetY, 1);
			}
			for(int i = 0; i < fives; i++) {
				ScoreHelper(usesBulletCollision, touchDelay, offsetX, offsetY, 5);
			}
			for(int i = 0; i < tens; i++) {
				ScoreHelper(usesBulletCollision, touchDelay, offsetX, offsetY, 10);
			}
			for(int i = 0; i < twenties; i++) {
				ScoreHelper(usesBulletCollision, touchDelay, offsetX, offsetY, 20);
			}
			for(int i = 0; i < fifties; i++) {
				ScoreHelper(usesBulletCollision, touchDelay, offsetX, offsetY, 50);
			}
			for(int i = 0; i < hundreds; i++) {
				ScoreHelper(usesBulletCollision, touchDelay, offsetX, offsetY, 100);
			}
		}

		/// <summary>
		/// Each gem is set up with this thing's seeded random and cannot be magnetized for
		/// touchDelay. The bullet engine flag is only ever set to true here, never cleared.
		/// </summary>
		private void ScoreHelper(bool usesBulletCollision, int touchDelay, float offsetX, float offsetY, int score) {
			FdThingObjectScore diamond = (FdThingObjectScore) Do_BuildSummon(Get_X() + offsetX, Get_Y() + offsetY, true, null, "OBJECT_SCORE");
			diamond.Setup(Get_SeededRandom(), score);
			diamond.mDoNotMagnetizeDelay = touchDelay;
			if(usesBulletCollision) {
				diamond.Get_Body().mUsesBulletCollisionEngine = true;
			}
			Do_AddSummon(diamond);
		}

		/// <summary>
		/// Seeds the shared random from the level's permanent frame count, so the same frame count
		/// gives the same random sequence. At frame 0 it falls back to the map manager's unique
		/// seed.
		/// </summary>
		public void Do_SetBossSeed() {
			int frames = Get_Map().GetLevelFrameCountPermanent();
			int seed = -1;
			if(frames == 0) {
				seed = Get_MapManager().GetUniqueSeed();
			} else {
				seed = frames;
			}
			Get_SeededRandom().SetSeed(seed);
		}

		/// <summary>
		/// Static counter shared by every FdThing and never reset here. Each call returns the
		/// current value and then advances it, so ids start at 0 and stay unique until the int
		/// wraps.
		/// </summary>
		private static int _mShotId = 0;
		public int Get_AttackId() {
			int ret = _mShotId;
			_mShotId += 1;
			return ret;
		}

		public void Do_Shoot360(String thingName, int bullets, float speed, float angleOffset) {
			Do_Shoot360(thingName, bullets, speed, angleOffset, 0.0f, 0.0f);
		}

		public void Do_Shoot360(int bullets, float speed, float angleOffset = 0) {
			Do_Shoot360(bullets, speed, angleOffset, 0.0f, 0.0f);
		}

		public void Do_Shoot360(String thingName, int bullets, float speed, float angleOffset, float offsetX, float offsetY) {
			Do_Shoot360(thingName, bullets, speed, angleOffset, offsetX, offsetY, false);
		}

		public void Do_Shoot360(String thingName, int bullets, float speed, float angleOffset, float offsetX, float offsetY, bool ignoreBakedCollision) {
			Do_Shoot360(thingName, bullets, speed, angleOffset, offsetX, offsetY, ignoreBakedCollision, false);
		}

		/// <summary>
		/// Spreads bullets evenly over a full circle starting straight up. The step is 360 /
		/// bullets degrees and is converted to radians per bullet; with 4 bullets and angleOffset 0
		/// the angles are -90, 0, 90 and 180 degrees. The angle is absolute, not aimed at the
		/// player.
		/// </summary>
		public void Do_Shoot360(String thingName, int bullets, float speed, float angleOffset, float offsetX, float offsetY, bool ignoreBakedCollision, bool usesBulletCollisionEngine) {
			float radianOffset = 360.0f / bullets;
			for(int i = 0; i < bullets; i++) {
				float facingRadian = OeMath.ToRadians(-90.0f + i * radianOffset + angleOffset);
				// Y's negative is up
				OeThing bullet = Do_ShootBullet(thingName, false, facingRadian, speed, offsetX, offsetY);
				// These body flags are set after Do_ShootBullet has already copied this thing's
				// own bullet-engine flag, so usesBulletCollisionEngine can only turn it on.
				if(ignoreBakedCollision) {
					bullet.Get_Body().mIgnoreBakedCollision = true;
				}
				if(usesBulletCollisionEngine) {
					bullet.Get_Body().mUsesBulletCollisionEngine = true;
				}
			}
		}

		public void Do_Shoot360(int bullets, float speed, float angleOffset, float offsetX, float offsetY) {
			Do_Shoot360(STR_DEFAULT_ENEMY_BULLET, bullets, speed, angleOffset, offsetX, offsetY);
		}

		/// <summary>
		/// Returns the active bounds of the last room the extension recorded, or null before any
		/// room data exists.
		/// </summary>
		public OeRectangle Get_RoomRectangle() {
			if(Get_FdExtension().GetLastRoomData() == null) {
				return null;
			}
			return Get_FdExtension().GetLastRoomData().GetActiveBoundsPointRectangle().GetRectangle();
		}

		/// <summary>
		/// Fires a bullet along (directionX, directionY) that starts one engine tile away in that
		/// direction and takes its speed, delay, acceleration and limit from tuning. With direction
		/// (0, 1) and a tile size of 16 it spawns 16 units below this thing.
		/// </summary>
		public FdThingObjectBullet Do_ShootAccel(String name, float directionX, float directionY, bool explodes) {
			int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
			FdThingObjectBullet bullet = (FdThingObjectBullet) Do_ShootBullet(name, directionX, directionY, Get_TuningAsFloat("ACCEL_BULLET_SPEED"),
				directionX * tileSize, directionY * tileSize, Get_TuningAsInt("ACCEL_BULLET_DELAY"),
				Get_TuningAsFloat("ACCEL_BULLET_ACCEL"), Get_TuningAsFloat("ACCEL_BULLET_LIMIT"));
			// An exploding bullet runs its own CallbackExplosion when it dies.
			if(explodes) {
				bullet.mCallbackOnDeath = new OeGlobals.Callback(bullet.CallbackExplosion);
			}
			return bullet;
		}

		/// <summary>
		/// Plays the explosion sound, shakes the camera only while on screen and spawns
		/// OBJECT_EXPLOSION at this thing's position, returning it so callers can adjust it.
		/// </summary>
		public OeThing Do_ExploderExplode() {
			Do_PlaySound("genExplosionGreater");
			Do_AddCameraShakeWhileOnScreen(10, 1, 1, 1, 1, 1.0f);
			OeThing explosion = Do_BuildSummon(Get_X(), Get_Y(), true, null, "OBJECT_EXPLOSION");
			Do_AddSummon(explosion);
			return explosion;
		}

		/// <summary>
		/// Draw, DrawHud and PostPhysicsUpdate all forward to the kit after the base call and skip
		/// it when Do_InitKit was never called.
		/// </summary>
		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta) {
			base.Do_Draw(spriteBatch, delta);
			if(_mKit != null) {
				_mKit.Draw(spriteBatch, delta);
			}
		}

		public override void Do_DrawHud(OeSpriteBatch spriteBatch) {
			base.Do_DrawHud(spriteBatch);
			if(_mKit != null) {
				_mKit.DrawHud(spriteBatch);
			}
		}

		public void Do_InitKit() {
			_mKit = new FdThingKitBasicEnemy(this);
		}

		public FdThingKitBasicEnemy Get_Kit() {
			return _mKit;
		}

		/// <summary>
		/// Unlike the draw hooks this does not check for a kit, so Do_InitKit must run first.
		/// </summary>
		public void Do_UpdateKit() {
			_mKit.UpdateBasicEnemyKit();
		}

		/// <summary>
		/// Moves along a circle using the stored angle, then advances the angle by
		/// idleDegreeIncrease. With the default of 2 and the start value of 90, the angle runs 90,
		/// 92, 94 over successive calls.
		/// </summary>
		public void Do_IdleCircle(float radius, bool useX = false, bool useY = true, int idleDegreeIncrease = 2) {
			Do_MoveCircle(this, _mIdleDegree, 0.0f, radius, useX, useY);
			_mIdleDegree += idleDegreeIncrease;
		}

		/// <summary>
		/// Reverses a movement component when the kit reports contact on that axis, keeping its
		/// size and flipping its sign.
		/// </summary>
		public void Do_BasicRebound(FdThingKitBasicEnemy kit, OeVector2 move) {
			if(kit.HasTouchedCollisionX()) {
				move.x = -move.x;
			}
			if(kit.HasTouchedCollisionY()) {
				move.y = -move.y;
			}
		}

		/// <summary>
		/// Adds 90 and offset to an angle given in radians and wraps the result into 0 to 360. The
		/// result then falls into one of eight 45-degree sectors centred on 0, 45 and so on up to
		/// 315. In eight-way mode the sector picks image 0 to 7; otherwise images 0 and 1 alternate
		/// and are rotated by 0, 90, 180 or 270. For example 0 radians with no offset gives 90,
		/// which lies between 67 and 112, so image 2, or image 0 rotated 90.
		/// </summary>
		public void Do_MissileRotate(double currentAngle, float offset, bool eightWay) {
			float angle1 = (OeMath.ToDegrees((float) currentAngle) + 90 + offset) % 360;
			// In C#, % keeps the sign of the left operand, so a negative result such as -30 must
			// be lifted to 330 here.
			if(angle1 < 0) {
				angle1 += 360;
			}
			int angle = (int) angle1;
			int spot = 45;
			int initialSpot = 22;
			// Sector 0 wraps around zero and takes anything above 337 or below 22.
			if(angle > initialSpot + spot * 7 || angle < initialSpot) {
				if(!eightWay) {
					Do_SetImage(0,0);
					Rotation = 0;
				} else {
					Do_SetImage(0,0);
				}
			} else if(angle > initialSpot && angle < initialSpot + spot) {
				if(!eightWay) {
					Do_SetImage(0,1);
					Rotation = 0;
				} else {
					Do_SetImage(0,1);
				}
			} else if(angle > initialSpot + spot && angle < initialSpot + spot * 2) {
				if(!eightWay) {
					Do_SetImage(0,0);
					Rotation = 90;
				} else {
					Do_SetImage(0,2);
				}
			} else if(angle > initialSpot + spot * 2 && angle < initialSpot + spot * 3) {
				if(!eightWay) {
					Do_SetImage(0,1);
					Rotation = 90;
				} else {
					Do_SetImage(0,3);
				}
			} else if(angle > initialSpot + spot * 3 && angle < initialSpot + spot * 4) {
				if(!eightWay) {
					Do_SetImage(0,0);
					Rotation = 180;
				} else {
					Do_SetImage(0,4);
				}
			} else if(angle > initialSpot + spot * 4 && angle < initialSpot + spot * 5) {
				if(!eightWay) {
					Do_SetImage(0,1);
					Rotation = 180;
				} else {
					Do_SetImage(0,5);
				}
			} else if(angle > initialSpot + spot * 5 && angle < initialSpot + spot * 6) {
				if(!eightWay) {
					Do_SetImage(0,0);
					Rotation = 270;
				} else {
					Do_SetImage(0,6);
				}
			} else if(angle > initialSpot + spot * 6 && angle < initialSpot + spot * 7) {
				if(!eightWay) {
					Do_SetImage(0,1);
					Rotation = 270;
				} else {
					Do_SetImage(0,7);
				}
			}
		}

		/// <summary>
		/// Tile sets for Get_NearestTileDirection: full solids only, or solids plus the four
		/// one-way building faces.
		/// </summary>
		public static int[] SOLID_TYPES = {1};
		public static int[] SOLID_TYPES_WITH_PLATFORM = {1, 2, 3, 4, 5};

		/// <summary>
		/// Orients a launcher from the direction of its nearest solid or platform tile and writes
		/// the firing direction into direction. Result 0 fires down and flips vertically, 2 fires
		/// up, 1 fires left rotated 270 and 3 fires right rotated 90, and the body is flipped in
		/// the two sideways cases. Any other result leaves direction untouched, and the tile result
		/// is returned.
		/// </summary>
		public int Do_LauncherSetup(OePoint direction) {
			int test = Get_NearestTileDirection(Get_X(), Get_Y(), SOLID_TYPES_WITH_PLATFORM);
			if(test == 0) {
				direction.y = 1;
				Do_SetFlipY(true);
			} else if(test == 2) {
				direction.y = -1;
			} else if(test == 1) {
				direction.x = -1;
				Rotation = 270;
				Get_Body().FlipBody();
			} else if(test == 3) {
				direction.x = 1;
				Rotation = 90;
				Get_Body().FlipBody();
			}
			return test;
		}

		public void Do_ShotgunShot(float angleOffset, float speed) {
			Do_ShotgunShot(angleOffset, speed, 0.0f, 0.0f);
		}

		public void Do_ShotgunShot(float angleOffset, float speed, float offsetX, float offsetY) {
			Do_ShotgunShot(STR_DEFAULT_ENEMY_BULLET, angleOffset, speed, offsetX, offsetY);
		}

		public void Do_ShotgunShot(String thingName, float angleOffset, float speed, float offsetX, float offsetY) {
			Do_ShotgunShot(thingName, angleOffset, speed, offsetX, offsetY, false);
		}

		/// <summary>
		/// Fires three bullets aimed at the player: one straight and one each at plus and minus
		/// angleOffset degrees. With angleOffset 15 the spread is -15, 0 and 15 degrees around the
		/// line to the player.
		/// </summary>
		public void Do_ShotgunShot(String thingName, float angleOffset, float speed, float offsetX, float offsetY, bool ignoreBakedCollision) {
			OeThing bulletOne = Do_ShootBullet(thingName, true, 0, speed, offsetX, offsetY);
			OeThing bulletTwo = Do_ShootBullet(thingName, true, OeMath.ToRadians(angleOffset), speed, offsetX, offsetY);
			OeThing bulletThree = Do_ShootBullet(thingName, true, OeMath.ToRadians(-angleOffset), speed, offsetX, offsetY);
			if(ignoreBakedCollision) {
				bulletOne.Get_Body().mIgnoreBakedCollision = true;
				bulletTwo.Get_Body().mIgnoreBakedCollision = true;
				bulletThree.Get_Body().mIgnoreBakedCollision = true;
			}
		}

		/// <summary>
		/// Marks this thing complete and leaves a smoke particle at its position; unlike
		/// Do_ExploderExplode it spawns no explosion thing.
		/// </summary>
		public void Do_Explode() {
			Do_SetComplete();
			Do_AddParticle("GENMEDEXPLOSIONSMOKE", Get_X(), Get_Y());
		}

		/// <summary>
		/// The diagonal shot sets only the four corner flags and the cross shot only the four axis
		/// flags, so together they make Do_EightWayShot.
		/// </summary>
		public void Do_DiagShot(float speed) {
			Do_ShootDirection(false, true, false, true, false, true, false, true, speed);
		}

		public void Do_CrossShot(float speed) {
			Do_ShootDirection(true, false, true, false, true, false, true, false, speed);
		}

		public void Do_EightWayShot(float speed) {
			Do_DiagShot(speed);
			Do_CrossShot(speed);
		}

		/// <summary>
		/// Fires one bullet for each true flag, starting at up and going clockwise. 0.7071 is about
		/// 1/sqrt(2), so diagonal directions have length 1 like the axis ones and every bullet
		/// moves at the same speed; negative Y is up.
		/// </summary>
		public void Do_ShootDirection(bool up, bool upRight, bool right, bool downRight, bool down, bool downLeft, bool left, bool upLeft, float speed) {
			float trig = 0.7071f;
			if(up) {
				Do_ShootBullet(0, -1, speed);
			}
			if(upRight) {
				Do_ShootBullet(trig, -trig, speed);
			}
			if(right) {
				Do_ShootBullet(1, 0, speed);
			}
			if(downRight) {
				Do_ShootBullet(trig, trig, speed);
			}
			if(down) {
				Do_ShootBullet(0, 1, speed);
			}
			if(downLeft) {
				Do_ShootBullet(-trig, trig, speed);
			}
			if(left) {
				Do_ShootBullet(-1, 0, speed);
			}
			if(upLeft) {
				Do_ShootBullet(-trig, -trig, speed);
			}
		}

		/// <summary>
		/// Idle step of an AI state routine. It returns nextStep once the enemy has been hurt, or
		/// when it sees the player while on screen and the player is not blocking line of sight;
		/// otherwise it stays on step.
		/// </summary>
		public int Do_DefaultIdleRoutine(int step, int nextStep, FdThingKitBasicEnemy kit) {
			if(kit.WasHurt()) {
				return nextStep;
			}
			OeThing player = Get_Player();
			if(Is_InLineOfSightWithPlayer() && Is_OnScreen() && !player.Is_BlockingLineOfSight()) {
				return nextStep;
			}
			return step;
		}

		/// <summary>
		/// Tag 0 marks an enemy and tag 5 marks trackability, where 1 sets and -1 clears. Making a
		/// thing an enemy also makes it trackable, but Do_SetAsNotEnemy leaves trackability as it
		/// was.
		/// </summary>
		public void Do_SetAsEnemy() {
			Do_SetTagByIndex(0, 1);
			Do_SetAsTrackable();
		}

		public void Do_SetAsTrackable() {
			Do_SetTagByIndex(5, 1);
		}

		public void Do_SetAsNotTrackable() {
			Do_SetTagByIndex(5, -1);
		}

		public void Do_SetAsNotEnemy() {
			Do_SetTagByIndex(0, -1);
		}

		public FdThingPlayer Get_FdPlayer() {
			return (FdThingPlayer) Get_Player();
		}

		public FdMapExtension Get_FdExtension() {
			return (FdMapExtension) Get_Extension();
		}

		/// <summary>
		/// Steers toward a random point within about 150 units of the player, chosen fresh on each
		/// call, by adding a tenth of that direction vector to the inertia vector. The step doubles
		/// on an axis whose sign differs from the current motion, and each axis is clamped to plus
		/// or minus limitInertia. For example, with movement.x at 2 and moveX at -1, the step -0.1
		/// doubles to -0.2 and movement.x becomes 1.8.
		/// </summary>
		public void Do_EnemyWalkerAi(FdThingKitBasicEnemy kit, OeVector2 movement, float limitInertia) {
			kit.UpdateBasicEnemyKit();
			int divMove = 300;
			int divBy2 = divMove / 2;
			double angleToMove = Get_AngleToSomewhere(Get_PlayerX() + Get_SeededRandom().NextInt(divMove) - divBy2,
				Get_PlayerY() + Get_SeededRandom().NextInt(divMove) - divBy2);
			float moveX = (float) Get_VectorFromRadianAngleX(angleToMove);
			float moveY = (float) Get_VectorFromRadianAngleY(angleToMove);
			float divBy = 10;
			float divX = moveX / divBy;
			float divY = moveY / divBy;
			if(OeMath.Signum(divX) != OeMath.Signum(movement.x)) {
				divX *= 2;
			}
			if(OeMath.Signum(divY) != OeMath.Signum(movement.y)) {
				divY *= 2;
			}
			movement.x += divX;
			movement.y += divY;

			movement.x = OeMath.Min(movement.x, limitInertia);
			movement.x = OeMath.Max(movement.x, -limitInertia);
			movement.y = OeMath.Min(movement.y, limitInertia);
			movement.y = OeMath.Max(movement.y, -limitInertia);

			Do_Move(movement.x, movement.y);
			Do_FacePlayer(true);
		}

		public OeThing Do_ShootBullet(bool atPlayer, double angle, float speed) {
			return Do_ShootBullet(atPlayer, angle, speed, 0.0f, 0.0f);
		}

		public OeThing Do_ShootBullet(bool atPlayer, double angle, float speed, float offsetX, float offsetY) {
			return Do_ShootBullet(STR_DEFAULT_ENEMY_BULLET, atPlayer, angle, speed, offsetX, offsetY);
		}

		public OeThing Do_ShootBullet(String thingName, bool atPlayer, double angle, float speed, float offsetX = 0, float offsetY = 0) {
			return Do_ShootBullet(thingName, atPlayer, angle, speed, offsetX, offsetY, 0, 0, 0);
		}

		public OeThing Do_ShootBullet(String thingName, bool atPlayer, double angle, float speed, float offsetX, float offsetY, int delay, float accel, float accelLimit) {
			return Do_ShootBulletAbsolute(Get_X() + offsetX, Get_Y() + offsetY, thingName, atPlayer, angle, speed, delay, accel, accelLimit);
		}

		/// <summary>
		/// When atPlayer is set, the given angle becomes an offset from the line to the player.
		/// That line is measured from the spawn point, not from this thing's centre.
		/// </summary>
		public OeThing Do_ShootBulletAbsolute(float x, float y, String thingName, bool atPlayer, double angle, float speed, int delay, float accel, float accelLimit) {
			if(atPlayer) {
				angle = Get_Angle(x, y, Get_PlayerX(), Get_PlayerY()) + angle;
			}
			float moveX = (float) Get_VectorFromRadianAngleX(angle);
			float moveY = (float) Get_VectorFromRadianAngleY(angle);
			return Do_ShootBulletAbsolute(x, y, thingName, moveX, moveY, speed, delay, accel, accelLimit);
		}

		public OeThing Do_ShootBullet(float moveX, float moveY, float speed) {
			return Do_ShootBullet(moveX, moveY, speed, 0.0f, 0.0f);
		}

		public OeThing Do_ShootBullet(float moveX, float moveY, float speed, float offsetX, float offsetY) {
			return Do_ShootBullet(STR_DEFAULT_ENEMY_BULLET, moveX, moveY, speed, offsetX, offsetY);
		}

		public OeThing Do_ShootBullet(String thingName, float moveX, float moveY, float speed, float offsetX, float offsetY) {
			return Do_ShootBullet(thingName, moveX, moveY, speed, offsetX, offsetY, 0, 0, 0);
		}

		public OeThing Do_ShootBullet(String thingName, float moveX, float moveY, float speed, float offsetX, float offsetY, int delay, float accel, float accelLimit) {
			return Do_ShootBulletAbsolute(Get_X() + offsetX, Get_Y() + offsetY, thingName, moveX, moveY, speed, delay, accel, accelLimit);
		}

		/// <summary>
		/// Final step of every bullet helper; the cast throws if the summon is not an
		/// FdThingObjectBullet. Type 70 marks the bullet as an enemy shot. The bullet collision
		/// engine flag is copied from this thing, so Do_SetAsUsingBulletCollisionEngine must be
		/// called before firing.
		/// </summary>
		public OeThing Do_ShootBulletAbsolute(float x, float y, String thingName, float moveX, float moveY, float speed, int delay, float accel, float accelLimit) {
			OeThing toSpawn = Do_BuildSummon(x, y, true, null, thingName);
			FdThingObjectBullet real = (FdThingObjectBullet) toSpawn;
			real.mDirectionX = moveX;
			real.mDirectionY = moveY;
			real.mDelay = delay;
			real.mAccel = accel;
			real.mAccelLimit = accelLimit;
			real.mSpeed = speed;
			real.SetType(70);
			real.Get_Body().mUsesBulletCollisionEngine = _mUsesBulletCollisionEngine;
			Do_AddSummon(toSpawn);
			return toSpawn;
		}

		/// <summary>
		/// Picks a random valid spot near the player and writes it into spot. It retries while any
		/// other started, non-bullet body lies within 32 units of that spot. Once the retry count
		/// reaches 100, the incoming spot is restored, a message is logged and the method returns.
		/// </summary>
		public void Do_SetSniperSpot(OeVector2 spot) {
			float oldX = spot.x;
			float oldY = spot.y;
			int maxTries = 100;
			int tries = 0;
			bool valid = true;
			do {
				valid = true;
				Get_RandomValidSpot(spot, false, false, true, Get_PlayerX(), Get_PlayerY(), (float) 80, -1, 80, -1, 0, Get_PlayerX(), Get_PlayerY());
				OeList<OeThing> things = Get_Map().GetThings();
				for(int i = 0; i < things.Count; i++) {
					OeThing thing = things[i];
					// This thing is skipped so its own position does not count against a spot, and
					// bullets are ignored so passing shots do not reject one.
					if(thing != this && thing.Is_Started() && thing.Is_BodyPresent() && !thing.Get_Body().mIsBullet &&
						thing.Get_DistanceToSomewhere(spot.x, spot.y) < 32) {
						valid = false;
					}
				}
				if(tries >= maxTries) {
					spot.x = oldX;
					spot.y = oldY;
					OeConsole.LogMessage("Unable to find sniper spot due to overlap in " + maxTries + " tries");
					return;
				} else {
					tries++;
					continue;
				}
			} while(!valid);
		}
	}
}
