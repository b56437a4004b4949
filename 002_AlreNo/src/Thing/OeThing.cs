/*
 * Provides the base class for objects placed on a map. Each instance keeps its id, master id,
 * spawn point, nodes, settings, tag channels, flags, body and drawer, and subclasses use its many
 * helpers inside their virtual Do_ hooks. A new instance gets a storage reset; Base_SetupForPlay
 * then binds it to a map extension and spawn data, Base_ResetForPlay reseeds its random source and
 * calls Do_JustReset, and Base_StartThing fires Do_JustStarted once. Each frame the map calls the
 * update, draw and HUD entry points, which check the flags before calling the hooks. Map, camera
 * and collision access all go through _mExtension, so those helpers need setup first.
 */
using System;
using AlreNo.Utils;
using AlreNo.Collections;
using AlreNo.Core;
using AlreNo.Globals;
using AlreNo.Resources;
using AlreNo.LevelData;
using AlreNo.Input;
using System.Reflection;
using AlreNo.Collision;
using AlreNo.Gui;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
namespace AlreNo.Thing {
public class OeThing {
	/// <summary>
	/// PHASE_ values name animation phases that are passed to the drawer together with a state, as
	/// in Do_SetImage. PHASE_NOTHING uses int.MinValue so it cannot clash with any listed phase.
	/// </summary>
	public const int PHASE_NOTHING = int.MinValue;
	public const int PHASE_DEFAULT = 0;
	public const int PHASE_STEP1 = 1;
	public const int PHASE_STEP2 = 2;
	public const int PHASE_STEP3 = 3;
	public const int PHASE_STEP4 = 4;
	public const int PHASE_STEP5 = 5;
	public const int PHASE_STEP6 = 6;
	public const int PHASE_STEP7 = 7;
	public const int PHASE_STEP8 = 8;
	public const int PHASE_STEP9 = 9;
	public const int PHASE_WALK = 10;
	public const int PHASE_BOOST = 11;
	public const int PHASE_MELEE_GROUND = 12;
	public const int PHASE_MELEE_AIR = 13;
	public const int PHASE_JUMP = 14;
	public const int PHASE_ATTACK_GROUND = 15;
	public const int PHASE_ATTACK_AIR = 16;
	public const int PHASE_DOUBLE_JUMP = 17;
	public const int PHASE_SLIDE = 18;
	public const int PHASE_FALLING = 19;
	public const int PHASE_FALLING_SHOOT = 20;
	public const int PHASE_STUNNED = 21;
	public const int PHASE_GROUND_SHOOT = 22;
	public const int PHASE_JUMP_SHOOT = 23;
	public const int PHASE_NUDGE = 24;
	public const int PHASE_NUDGE_SHOOT = 25;
	public const int PHASE_WALK_SHOOT = 26;
	public const int PHASE_DEATH = 27;
	public const int PHASE_SLIDE_SHOOT = 28;
	public const int PHASE_IDLE2 = 29;
	public const int PHASE_HANG = 30;
	public const int PHASE_HANG_SHOOT = 31;
	public const int PHASE_HANG_V = 32;
	public const int PHASE_HANG_V_SHOOT = 33;
	public const int PHASE_HANG_V_UP = 34;
	public const int PHASE_HANG_V_UP_SHOOT = 35;
	public const int PHASE_HANG_V_DOWN = 36;
	public const int PHASE_HANG_V_DOWN_SHOOT = 37;
	public const int PHASE_STAND = 38;
	public const int PHASE_ATTACK = 39;
	public const int PHASE_RUNNING = 40;
	public const int PHASE_CLIMBING = 41;
	public const int PHASE_HANGING = 42;
	public const int PHASE_JUMPING = 43;
	public const int PHASE_HITCH = 44;
	public const int PHASE_AIR_ATTACK = 45;
	public const int PHASE_HANGING_IDLE = 46;
	public const int PHASE_RESPAWN = 47;
	public const int PHASE_WIND_RUN = 48;
	public const int PHASE_LEFT = 49;
	public const int PHASE_RIGHT = 50;
	public const int PHASE_NEUTRAL = 51;
	public const int PHASE_CROUCH = 52;
	public const int PHASE_ATTACK_STANDING = 53;
	public const int PHASE_ATTACK_CROUCHING = 54;
	public const int PHASE_ATTACK_AIR_DOWNRIGHT = 55;
	public const int PHASE_ATTACK_AIR_RIGHT = 56;
	public const int PHASE_ATTACK_PRE_DASH = 57;
	public const int PHASE_ATTACK_DASH = 58;
	public const int PHASE_ATTACK_BACKSTEP = 59;
	public const int PHASE_ATTACK_PRE_CROSS_SLASH = 60;
	public const int PHASE_ATTACK_CROSS_SLASH = 61;
	public const int PHASE_ATTACK_LEAP = 62;
	public const int PHASE_ATTACK_HOMING_BONE = 63;
	public const int PHASE_ATTACK_BOUNCING_BONE = 64;
	public const int PHASE_ATTACK_ACID = 65;
	public const int PHASE_ATTACK_BIG_BUBBLE = 66;
	public const int PHASE_ATTACK_BIG_HOP = 67;
	public const int PHASE_ATTACK_ROLL = 68;
	public const int PHASE_ATTACK_SHORT_HOP = 69;
	public const int PHASE_ATTACK_SLAM = 70;
	public const int PHASE_ATTACK_WALL = 71;
	public const int PHASE_ATTACK_WARP = 72;
	public const int PHASE_ATTACK_HORIZONTAL = 73;
	public const int PHASE_ATTACK_VERTICAL = 74;
	public const int PHASE_ATTACK_AIR_UPRIGHT = 75;
	public const int PHASE_ATTACK_AIR_UP = 76;
	public const int PHASE_ATTACK_AIR_DOWN = 77;
	public const int PHASE_ATTACK_STANDING_UP = 78;
	public const int PHASE_ATTACK_STANDING_UPRIGHT = 79;
	public const int PHASE_FALLING_ALT = 80;
	public const int PHASE_ATTACK_STANDING_SUBWEAPON = 81;
	public const int PHASE_ATTACK_STUN_STATE = 82;
	public const int PHASE_STEP10 = 83;
	public const int PHASE_STEP11 = 84;
	public const int PHASE_STEP12 = 85;
	public const int PHASE_STEP13 = 86;
	public const int PHASE_STEP14 = 87;
	public const int PHASE_STEP15 = 88;
	public const int PHASE_STEP16 = 89;
	public const int PHASE_STEP17 = 90;
	public const int PHASE_STEP18 = 91;
	public const int PHASE_STEP19 = 92;
	public const int PHASE_ROPE_CLIMB = 93;
	public const int PHASE_ROPE_ATTACK = 94;
	public const int PHASE_TAUNT = 95;
	public const int PHASE_DODGING = 96;
	public const int PHASE_MOVE_ATTACK_L_A = 97; // loop
	public const int PHASE_MOVE_ATTACK_L_B = 98; // start
	public const int PHASE_MOVE_ATTACK_L_C = 99; // end
	public const int PHASE_MOVE_ATTACK_H_A = 100; // loop
	public const int PHASE_MOVE_ATTACK_H_B = 101; // start
	public const int PHASE_MOVE_ATTACK_H_C = 102; // end
	public const int PHASE_MOVE_ATTACK_AIR_L_A = 103; // loop
	public const int PHASE_MOVE_ATTACK_AIR_L_B = 104; // start
	public const int PHASE_MOVE_ATTACK_AIR_L_C = 105; // end
	public const int PHASE_MOVE_ATTACK_AIR_H_A = 106; // loop
	public const int PHASE_MOVE_ATTACK_AIR_H_B = 107; // start
	public const int PHASE_MOVE_ATTACK_AIR_H_C = 108; // end
	public const int PHASE_MOVE_ATTACK_S1_A = 109; // loop
	public const int PHASE_MOVE_ATTACK_S1_B = 110; // start
	public const int PHASE_MOVE_ATTACK_S1_C = 111; // end
	public const int PHASE_MOVE_ATTACK_S2_A = 112; // loop
	public const int PHASE_MOVE_ATTACK_S2_B = 113; // start
	public const int PHASE_MOVE_ATTACK_S2_C = 114; // end
	public const int PHASE_MOVE_ATTACK_AIR_S1_A = 115; // loop
	public const int PHASE_MOVE_ATTACK_AIR_S1_B = 116; // start
	public const int PHASE_MOVE_ATTACK_AIR_S1_C = 117; // end
	public const int PHASE_MOVE_ATTACK_AIR_S2_A = 118; // loop
	public const int PHASE_MOVE_ATTACK_AIR_S2_B = 119; // start
	public const int PHASE_MOVE_ATTACK_AIR_S2_C = 120; // end
	/// <summary>
	/// These values are not in declaration order: SIDE is 121, DOWN is 122 and UP is 123. The value
	/// 127 is left unassigned between the air group and PHASE_DODGING_AIR.
	/// </summary>
	public const int PHASE_MOVE_ATTACK_UP = 123;
	public const int PHASE_MOVE_ATTACK_SIDE = 121;
	public const int PHASE_MOVE_ATTACK_DOWN = 122;
	public const int PHASE_MOVE_ATTACK_AIR_UP = 124;
	public const int PHASE_MOVE_ATTACK_AIR_SIDE = 125;
	public const int PHASE_MOVE_ATTACK_AIR_DOWN = 126;
	public const int PHASE_DODGING_AIR = 128;
	public const int PHASE_MOVE_ATTACK_SPECIAL_UP = 129;
	public const int PHASE_MOVE_ATTACK_SPECIAL_SIDE = 130;
	public const int PHASE_MOVE_ATTACK_SPECIAL_DOWN = 131;
	public const int PHASE_MOVE_ATTACK_SPECIAL_NEUTRAL = 132;
	public const int PHASE_MOVE_ATTACK_SPECIAL_AIR_UP = 133;
	public const int PHASE_MOVE_ATTACK_SPECIAL_AIR_SIDE = 134;
	public const int PHASE_MOVE_ATTACK_SPECIAL_AIR_DOWN = 135;
	public const int PHASE_MOVE_ATTACK_SPECIAL_AIR_NEUTRAL = 136;
	public const int PHASE_MORE_LEFT = 137;
	public const int PHASE_MORE_RIGHT = 138;
	public const int PHASE_INTRO = 139;
	public const int PHASE_INTRO_FREEZE = 140;
	public const int PHASE_DESPAWN = 141;
	public const int PHASE_DESPAWN_SUPER = 142;

	/// <summary>
	/// STATE_ values pick which drawer state a call such as Do_SetImage, Do_SetShader(int, ...) or
	/// Do_Shake acts on. Get_CurrentImagePhase(state) shows that each state keeps its own current
	/// phase.
	/// </summary>
	public const int STATE_DEFAULT = 0;
	public const int STATE_HEAD = 1;
	public const int STATE_SHOOT = 2;
	public const int STATE_NEW = 3;
	public const int STATE_TAGS = 4;
	public const int STATE_WHEELS = 5;
	public const int STATE_WHEELFX = 6;
	public const int STATE_MUZZLE = 7;
	public const int STATE_STEP1 = 8;
	public const int STATE_STEP2 = 9;
	public const int STATE_STEP3 = 10;
	public const int STATE_STEP4 = 11;
	public const int STATE_STEP5 = 12;
	public const int STATE_STEP6 = 13;
	public const int STATE_STEP7 = 14;
	public const int STATE_STEP8 = 15;
	public const int STATE_STEP9 = 16;


	/// <summary>
	/// The four-way values 0–3 are the ones Get_NearestTileDirection and
	/// Get_AmountOfTilesInDirection use. Get_PointDirectionFromEightWayIntegerDirection counts its
	/// eight directions another way, so its numbers do not match these.
	/// </summary>
	public const int THING_DIRECTION_UP = 0;
	public const int THING_DIRECTION_RIGHT = 1;
	public const int THING_DIRECTION_DOWN = 2;
	public const int THING_DIRECTION_LEFT = 3;
	public const int THING_DIRECTION_UPRIGHT = 4;
	public const int THING_DIRECTION_DOWNRIGHT = 5;
	public const int THING_DIRECTION_DOWNLEFT = 6;
	public const int THING_DIRECTION_UPLEFT = 7;
	/// <summary>
	/// Wakes the mirror barrier at packet1's initial X. Numbered apart from the game's broadcasts.
	/// </summary>
	public const int BROADCAST_SPAWN_MIRROR = 9001;

	/// <summary>
	/// Shared unit vectors in a frame where y grows downward, so up is (0,-1). They are public and
	/// mutable. Get_NearestTileDirectionAsPoint copies them into the caller's point instead of
	/// handing them out.
	/// </summary>
	public static OePoint THING_POINT_UP = new OePoint(0, -1);
	public static OePoint THING_POINT_RIGHT = new OePoint(1, 0);
	public static OePoint THING_POINT_DOWN = new OePoint(0, 1);
	public static OePoint THING_POINT_LEFT = new OePoint(-1, 0);


	/// <summary>
	/// Static caches of built tuning key strings, one table for ints and one for floats. They are
	/// keyed by instance name and then by data name, and every instance shares them (see
	/// Get_TuningName).
	/// </summary>
	private static OeDictionaryStringObject<OeDictionaryStringObject<string>> _mMapTunings = new OeDictionaryStringObject<OeDictionaryStringObject<string>>();
	private static OeDictionaryStringObject<OeDictionaryStringObject<string>> _mMapTuningsFloat = new OeDictionaryStringObject<OeDictionaryStringObject<string>>();
	/// <summary>
	/// Initial settings for each type, keyed by the runtime type name and shared by all instances
	/// of that type. Do_InitSetting fills them and Get_InitialSettings reads them.
	/// </summary>
	private static OeDictionaryStringObject<OeList<OeStringPair>> _mMapInitialSettings = new OeDictionaryStringObject<OeList<OeStringPair>>();

	// Scrap
	public float Rotation {
		set {
			Get_Drawer().SetRotation(value);
		}
		get {
			return Get_Drawer().GetRotation();
		}
	}
	/// <summary>
	/// Setting the value writes both axes, but reading returns only the X scale. After separate
	/// ScaleX and ScaleY writes, this getter reports the X value alone.
	/// </summary>
	public float Scale {
		set {
			Get_Drawer().SetScaleX(value);
			Get_Drawer().SetScaleY(value);
		}
		get {
			return Get_Drawer().GetScaleX();
		}
	}
	public float ScaleX {
		set {
			Get_Drawer().SetScaleX(value);
		}
		get {
			return Get_Drawer().GetScaleX();
		}
	}
	public float ScaleY {
		set {
			Get_Drawer().SetScaleY(value);
		}
		get {
			return Get_Drawer().GetScaleY();
		}
	}

	/// <summary>
	/// This is static, so every thing's viewer shares one size. Do_DrawVariableViewerWindow raises
	/// it to its minimums and then sets it from the number of columns it drew.
	/// </summary>
	private static OePoint _mVariableViewerWindowSize = new OePoint();
	/// <summary>
	/// The constructor increments this, so each instance created in the process gets a distinct
	/// thing id. Resets never touch that id.
	/// </summary>
	private static int THING_ID_COUNTER = 0;
	private int _mThingId = 0;
	/// <summary>
	/// Comes from map setup and is -1 in storage. Do_DestroyIfDuplicate matches it together with
	/// the instance name.
	/// </summary>
	private int _mInstanceId = 0;
	private int _mPlayerNumber = 0;
	/// <summary>
	/// Base_DeprecatedUpdate and Base_UpdateOnlyAction decrease this once per call. While it is
	/// above zero they run the stunned hook instead of Do_Action.
	/// </summary>
	private int _mStunFrames = 0;
	/// <summary>
	/// Thing id of the thing that summoned this one, or -1. The summon queries and
	/// Do_DestroySummons compare it with Get_ThingId.
	/// </summary>
	private int _mMasterThingId = 0;

	// Bools
	private bool _mIsStarted = false;
	/// <summary>
	/// Once _mIsComplete is set, the split update entry points stop running. Base_SharedReset
	/// clears both completion flags, the permanent one included.
	/// </summary>
	private bool _mIsComplete = false;
	private bool _mIsCompletePermanently = false;
	private bool _mIsDisabled = false; // used for no updating and no drawing, for debugging
	private bool _mIsResetDisabled = false; // used when a thing needs to stay in the same position, like a master thing and its summons
	private bool _mIsActionDisabled = false;
	private bool _mIsDrawUpdateDisabled = false;
	/// <summary>
	/// _mIsDrawForced and _mIsDrawHudForced bypass the disabled and off-screen checks in Base_Draw
	/// and Base_DrawHud. _mIsDrawAiForced only lets Do_Draw run while drawing is otherwise skipped;
	/// the drawer still does not draw.
	/// </summary>
	private bool _mIsDrawForced = false;
	private bool _mIsDrawAiForced = false;
	private bool _mIsDrawHudForced = false;
	private bool _mIsDrawDisabled = false;
	private bool _mIsDrawHudDisabled = false;
	private bool _mIsUpdateDisabled = false;
	private bool _mIsMenuObject = false;
	private bool _mIsIgnoringTransitions = false;
	private bool _mIsIgnoringTransitionsJustDraw = false;

	/// <summary>
	/// Ten tag channels. A value of -1 marks an empty channel for Is_TagPresent and for the index
	/// mode of Get_ClosestThingWithTag.
	/// </summary>
	private int[] _mTag;
	private string _mInstanceName;

	/// <summary>
	/// Both may be null: the body exists only after Do_InitBody and the drawer only after
	/// Do_SetDrawer. Is_BodyPresent and Is_DrawPresent guard the paths that allow their absence,
	/// while most drawer and body helpers assume they exist.
	/// </summary>
	private OeBody _mBody;
	private OeThingHelperDraw _mDrawer;

	/// <summary>
	/// Extra bodies are not reset along with the main body. They reach the collision engine only
	/// through Do_ExtraBodiesUpdate.
	/// </summary>
	private OeList<OeBody> _mExtraBodies;
	/// <summary>
	/// Base_ResetForPlay seeds this from the spawn point, so the random choices made through it
	/// repeat for a thing placed at the same spot.
	/// </summary>
	private OeRandom _mSeededRandom;

	// Where the thing is when it is spawned
	private OeVector2 _mInitialPosition;

	// The engine caches X and Y for when a thing is destroyed, so its X and Y aren't lost if a body stops existing
	private OeVector2 _mFakePosition;

	// Settings for extension things
	private OeList<OePoint> _mListNodes;
	/// <summary>
	/// These hold copies of the lists given at setup. The caller's list objects are not kept, only
	/// their elements.
	/// </summary>
	private OeList<OeStringPair> _mListSettings;
	/// <summary>
	/// The link to the map. It is null in storage and set by Base_SetupForPlay.
	/// </summary>
	private OeMapExtension _mExtension;

	/// <summary>
	/// Builds the lists once and then runs the storage reset, so a fresh thing starts with ids of
	/// -1, empty nodes and settings, and no extension. The seed of 0 given to the random source
	/// here is replaced on each Base_ResetForPlay.
	/// </summary>
	public OeThing() {
		_mThingId = THING_ID_COUNTER;
		THING_ID_COUNTER++;
		_mSeededRandom = new OeRandom(0UL);

		_mExtraBodies = new OeList<OeBody>();
		_mInitialPosition = new OeVector2();
		_mFakePosition = new OeVector2();
		_mListSettings = new OeList<OeStringPair>();
		_mListNodes = new OeList<OePoint>();
		_mTag = new int[10];

		Base_ResetForStorage();

	}

	/// <summary>
	/// Any value other than -1 makes Is_Player return true.
	/// </summary>
	public void Base_SetPlayerNumber(int number) {
		_mPlayerNumber = number;
	}


	/// <summary>
	/// Binds the thing to a map and to its spawn data. The spawn point also becomes the fake
	/// position, so Get_X and Get_Y report it before any body exists. Call this before
	/// Base_ResetForPlay, because the seed and the body placement read the initial position.
	/// </summary>
	public void Base_SetupForPlay(OeMapExtension extension, int instanceId, float x, float y, OeList<OePoint> nodes, OeList<OeStringPair> settings, int masterId) {
		_mExtension = extension;
		_mInstanceId = instanceId;
		_mInitialPosition.x = x;
		_mInitialPosition.y = y;
		Do_SetFakePosition(x, y);
		Do_ChangeNodes(nodes);
		Do_ChangeSettings(settings);
		_mMasterThingId = masterId;
	}

	// After the thing is clicked
	// These helper functions are still called when it is being placed in the map editor, or when it is in the game
	public void Base_ResetForStorage() {
		// The shared reset runs first, while the old initial position is still set. An existing
		// body is therefore moved back to that point before the position itself is reset.
		Base_SharedReset();
		_mInstanceId = -1;
		_mPlayerNumber = -1;
		_mMasterThingId = -1;
		_mInitialPosition.Reset();
		_mFakePosition.Reset();
		_mListNodes.Clear();
		_mListSettings.Clear();
		_mExtension = null;
	}
	// When levels get loaded and started
	public void Base_ResetForPlay() {
		// Example: a thing spawned at (32, 48) gets seed 1536 on every play, so its seeded choices
		// repeat. The int cast truncates the float product toward zero, and a spawn at 0 on either
		// axis gives seed 0.
		Base_SharedReset();
		float seed = Get_InitialX() * Get_InitialY();
		_mSeededRandom.SetSeed((int)seed);
		Do_JustReset();
	}
	// This code is needed in both storage and play time. Nothing else should go in this function.
	private void Base_SharedReset() {
		// Also resets the drawer and puts any main body back at the initial position. Extra
		// bodies, nodes, settings, ids and the random source are left as they are.
		_mStunFrames = 0;
		_mIsStarted = false;
		_mIsComplete = false;
		_mIsCompletePermanently = false;
		_mIsDisabled = false;
		_mIsResetDisabled = false;
		_mIsActionDisabled = false;
		_mIsDrawUpdateDisabled = false;
		_mIsDrawForced = false;
		_mIsDrawAiForced = false;
		_mIsDrawHudForced = false;
		_mIsDrawDisabled = false;
		_mIsDrawHudDisabled = false;
		_mIsUpdateDisabled = false;
		_mIsMenuObject = false;
		_mIsIgnoringTransitions = false;
		_mIsIgnoringTransitionsJustDraw = false;
		OeUtils.ResetIntArrayToNegativeOne(_mTag);
		Do_ResetDraw();
		Do_ResetBody();

	}

	/// <summary>
	/// Runs action, body and drawer in a single call. Unlike the split entry points it does not
	/// check _mIsComplete. While stunned it still updates the body but skips the drawer update, so
	/// the animation holds still.
	/// </summary>
	public void Base_DeprecatedUpdate() {
		if (_mIsDisabled || _mIsUpdateDisabled) {
			return;
		}
		if (_mStunFrames > 0) {
			_mStunFrames--;
			Base_ActionWhenStunned();
			Do_UpdateBody();
			return;
		}
		Base_UpdateAction();
		Do_UpdateBody();
		if (Is_DrawPresent() && !_mIsDrawUpdateDisabled) {
			Get_Drawer().Update();
		}
	}


	/// <summary>
	/// The split entry points let the map run action, body and draw in separate passes. Only this
	/// pass decreases the stun counter. Base_UpdateOnlyDraw merely checks the counter, so the
	/// animation stays frozen until this pass brings it to zero.
	/// </summary>
	public void Base_UpdateOnlyAction() {
		if (_mIsComplete || _mIsDisabled || _mIsUpdateDisabled) {
			return;
		}
		if (_mStunFrames > 0) {
			_mStunFrames--;
			Base_ActionWhenStunned();
			return;
		}
		Base_UpdateAction();
	}

	/// <summary>
	/// Unlike the action pass, this ignores stun frames, so a stunned thing's body is still handed
	/// to collision.
	/// </summary>
	public void Base_UpdateOnlyBody() {
		if (_mIsComplete || _mIsDisabled || _mIsUpdateDisabled) {
			return;
		}
		Do_UpdateBody();
	}

	public void Base_UpdateOnlyDraw() {
		if (_mIsComplete || _mIsDisabled || _mIsUpdateDisabled) {
			return;
		}
		if (_mStunFrames > 0) {
			return;
		}
		if (Is_DrawPresent() && !_mIsDrawUpdateDisabled) {
			Get_Drawer().Update();
		}
	}

	/// <summary>
	/// _mIsActionDisabled also blocks the stunned hook, not only Do_Action.
	/// </summary>
	public void Base_ActionWhenStunned() {
		if (_mIsActionDisabled) {
			return;
		}
		Do_ActionWhenStunned();
	}

	/// <summary>
	/// Stores the current positions of the main and extra bodies as their last render positions.
	/// Get_InterpolatedX/Y and Get_LastRenderPositionX/Y read these values; subclasses add their
	/// own through Do_UpdateLastRenderPosition.
	/// </summary>
	public void Base_UpdateLastRenderPosition() {
		if (Is_BodyPresent()) {
			_mBody.UpdateLastRenderPosition();
		}
		int i;
		for (i = 0; i < _mExtraBodies.Count; i++) {
			_mExtraBodies[i].UpdateLastRenderPosition();
		}
		Do_UpdateLastRenderPosition();
	}


	/// <summary>
	/// Unless _mIsDrawForced is set, drawing is skipped when the thing is disabled, draw-disabled
	/// or outside the extended camera area. In that skipped case, _mIsDrawAiForced still runs the
	/// subclass's Do_Draw but not the drawer. When drawing happens, Do_Draw runs before the drawer.
	/// </summary>
	public void Base_Draw(OeSpriteBatch spriteBatch, double delta) {
		if (!_mIsDrawForced && (_mIsDisabled || _mIsDrawDisabled || !Is_OnScreenExtended())) {
			if (_mIsDrawAiForced) {
				Do_Draw(spriteBatch, delta);
			}
			return;
		}

		Do_Draw(spriteBatch, delta);
		if (Is_DrawPresent()) {
			Get_Drawer().Draw(spriteBatch, delta);
		}
	}

	/// <summary>
	/// Uses the same gate as Base_Draw, with _mIsDrawHudForced as the override. There is no partial
	/// path here: a skipped HUD runs neither hook nor drawer.
	/// </summary>
	public void Base_DrawHud(OeSpriteBatch spriteBatch) {
		if (!_mIsDrawHudForced && (_mIsDisabled || _mIsDrawHudDisabled || !Is_OnScreenExtended())) {
			return;
		}
		Do_DrawHud(spriteBatch);
		if (Is_DrawPresent()) {
			Get_Drawer().DrawHud(spriteBatch);
		}
	}

	/// <summary>
	/// Packets that a sender left out arrive as -1, because the shorter Do_SendBroadcast overloads
	/// fill them in that way.
	/// </summary>
	public void Base_ReceiveBroadcast(int type, int packet1, int packet2, int packet3) {
		Do_ReceiveBroadcast(type, packet1, packet2, packet3);
	}

	/// <summary>
	/// The guard makes Do_JustStarted run once per reset cycle. Base_SharedReset clears
	/// _mIsStarted, which allows it to run again.
	/// </summary>
	public void Base_StartThing() {
		if (!_mIsStarted) {
			_mIsStarted = true;
			Do_JustStarted();
		}
	}

	/// <summary>
	/// When a drawer exists, its textures are set up by instance name through the settings manager
	/// before the subclass hook runs.
	/// </summary>
	public void Base_InitTextures() {
		if (Is_DrawPresent()) {
			OeThingSettingsManager.Instance().InitThingsTextures(_mInstanceName);
		}
		Do_InitTextures();
	}

	// Control
	public virtual void Base_UpdateAction() {
		// The method is virtual, so a subclass can replace this gate. The base version only
		// honours _mIsActionDisabled.
		if (_mIsActionDisabled) {
			return;
		}
		Do_Action();
	}

	public virtual bool Is_BlockingLineOfSight() {
		return false;
	}

	// Leave blank
	public virtual void Do_InitTextures() {

	}

	public virtual void Do_UpdateLastRenderPosition() {
	}

	public virtual void Do_ActionWhenStunned() {
	}

	public virtual void Do_Draw(OeSpriteBatch spriteBatch, double delta) {

	}

	/// <summary>
	/// Debug-only hover pick. A box centred on X/Y, the body size plus 2 or one tile when there is
	/// no body, is tested against the camera-adjusted mouse. Example: a 16×24 body at (100, 50)
	/// gives an 18×26 box starting at (91, 37). An override that does not call the base loses this
	/// pick.
	/// </summary>
	public virtual void Do_DrawHud(OeSpriteBatch spriteBatch) {
		if (!OeGlobals.IS_DEBUG) {
			return;
		}
		float mouseX = OeInput.Instance().GetCameraAdjustedMouseForRetroScreenX(
				Get_Camera());
		float mouseY = OeInput.Instance().GetCameraAdjustedMouseForRetroScreenY(
				Get_Camera());
		int width, height;
		width = height = OeConfigFile.ENGINE_TILE_SIZE;
		if (Is_BodyPresent()) {
			width = Get_Width() + 2;
			height = Get_Height() + 2;
		}
		if (OeRectangle.Contains(
			(int)(Get_X() - (width / 2)), 
			(int)(Get_Y() - (height / 2)), 
			(int)width, 
			(int)height, 
			(int)mouseX,
			(int)mouseY
		)) {
			OeMapManager.SetThingToDraw(this);
		}
	}

	public virtual void Do_Action() {
	}

	public virtual void Do_PostPhysicsUpdate() {
	}

	public virtual void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3) {
	}

	public virtual void Do_JustReset() {
	}

	public virtual void Do_JustStarted() {
	}

	public virtual void Do_JustCompleted() {
	}

	// Support
	public void Do_DrawBodyRectangle(OeSpriteBatch spriteBatch, double delta, float depth, OeColor color) {
		Get_Body().DrawBody(spriteBatch, delta, depth, color);
	}

	// Depth manipulation
	public void Do_SetDepthOverride(float value) {
		Get_Drawer().SetDepthOverride(value);
	}

	public void Do_ResetDepthOverride() {
		// Passes -1 as the value that clears the override.
		Get_Drawer().SetDepthOverride(-1);
	}

	public void Do_SetDepthOverride(int state, float value) {
		Get_Drawer().SetDepthOverride(state, value);
	}

	public void Do_ResetDepthOverride(int state) {
		Get_Drawer().SetDepthOverride(state, -1);
	}

	// Draw
	public void Do_SetDrawerUpdateDisabled(bool value) {
		Get_Drawer().SetUpdateDisabled(value);
	}

	public void Do_SetDrawExtraPasses(int extra) {
		Get_Drawer().SetExtraPasses(extra);
	}

	public void Do_SetBlendStateAdditive() {
		Get_Drawer().SetIsBlendStateAdditive(true);
	}

	public void Do_SetBlendStateNormal() {
		Get_Drawer().SetIsBlendStateAdditive(false);
	}

	public void Do_DrawScreenFlash(OeSpriteBatch spriteBatch, OeColor color) {
		OeDrawTool.DrawRectangle(spriteBatch, color, 1.0f, 0, 0, OeConfigFile.ENGINE_INTERNAL_WIDTH, OeConfigFile.ENGINE_INTERNAL_HEIGHT, 0.0f, false);
	}

	public void Do_SetAnimationTimeLimit(int state, int phase, int time) {
		Get_Animation(state, phase).SetTimeLimit(time);
	}

	// Shaders
	public void Do_SetShaderAsWhiteFlash() {
		Do_SetShader(OeShaderManager.Instance().GetShaderWhiteHitFlash());
	}

	public void Do_SetupShaderSingleColorReplace(OeShaderProgram program, float targetR, float targetG, float targetB, float replaceR, float replaceG, float replaceB) {
		Do_SetupShaderSingleColorReplace(program, targetR, targetG, targetB, replaceR, replaceG, replaceB, 1.0f);
	}

	/// <summary>
	/// ColorTarget takes RGB only, while ColorReplace carries alpha as its fourth component. The
	/// shorter overload passes an alpha of 1.
	/// </summary>
	public void Do_SetupShaderSingleColorReplace(OeShaderProgram program, float targetR, float targetG, float targetB, float replaceR, float replaceG, float replaceB, float alpha) {
		program.mEffect.Parameters["ColorTarget"].SetValue(
			new Vector3(
				targetR,
				targetG,
				targetB
			)
		);
		program.mEffect.Parameters["ColorReplace"].SetValue(
			new Vector4(
				replaceR,
				replaceG,
				replaceB,
				alpha
			)
		);
	}

	public static void Do_SetupShaderMultiColorLength(OeShaderProgram program, int length) {
		program.mEffect.Parameters["ColorLength"].SetValue(length);

	}

	public OeShaderProgram Do_CreateShader(string name) {
		return OeShaderManager.Instance().CreateShader(name);
	}

	public static void Do_SetupShaderMultiColor(OeShaderProgram program, int i, float targetR, float targetG, float targetB, float replaceR, float replaceG, float replaceB) {
		Do_SetupShaderMultiColor(program, i, targetR, targetG, targetB, replaceR, replaceG, replaceB, 1.0f);
	}

	/// <summary>
	/// Only slots 0–3 map to parameter names, so i must be in that range. Replacement colours are
	/// sent as RGB. The single ColorReplaceAlpha parameter is written only for slot 0, so the alpha
	/// given for slots 1–3 goes unused.
	/// </summary>
	public static void Do_SetupShaderMultiColor(OeShaderProgram program, int i, float targetR, float targetG, float targetB, float replaceR, float replaceG, float replaceB, float alpha) {
		string target = null;
		string replace = null;
		switch (i) {
		case 0:
			target = "ColorTarget0";
			replace = "ColorReplace0";
			break;
		case 1:
			target = "ColorTarget1";
			replace = "ColorReplace1";
			break;
		case 2:
			target = "ColorTarget2";
			replace = "ColorReplace2";
			break;
		case 3:
			target = "ColorTarget3";
			replace = "ColorReplace3";
			break;
		}
		program.mEffect.Parameters[target].SetValue(
			new Vector3(
				targetR,
				targetG,
				targetB
			)
		);
		program.mEffect.Parameters[replace].SetValue(
			new Vector3(
				replaceR,
				replaceG,
				replaceB
			)
		);
		if (i == 0) {
			program.mEffect.Parameters["ColorReplaceAlpha"].SetValue(alpha);
		}
	}

	public void Do_SetShader(OeShaderProgram program) {
		Get_Drawer().SetShaderProgram(program);
	}

	public void Do_SetShader(int state, OeShaderProgram program) {
		Get_Drawer().SetShaderProgram(state, program);
	}

	// Body
	public void Do_UpdateBody() {
		// Feeds the main body to the bullet collision engine or to the regular one, according to
		// the body's flag. Extra bodies go only to the regular engine, through
		// Do_ExtraBodiesUpdate.
		if (Is_BodyPresent()) {
			if (_mBody.mUsesBulletCollisionEngine) {
				Get_Map().GetCollisionBullet().AddBody(_mBody);
			} else {
				Get_CollisionEngine().AddBody(_mBody);
			}
		}
	}

	/// <summary>
	/// Replaces any earlier body and places it at the initial position. Call it after
	/// Base_SetupForPlay if the body should start at the spawn point.
	/// </summary>
	public void Do_InitBody(int width, int height) {
		_mBody = new OeBody(this, width, height);
		Do_ResetBody();
	}

	public void Do_ResetBody() {
		if (Is_BodyPresent()) {
			_mBody.Reset();
			_mBody.ForcePosition(Get_InitialX(), Get_InitialY());
		}
	}

	public void Do_ResetDraw() {
		if (Is_DrawPresent()) {
			Get_Drawer().Reset();
		}
	}

	// Variable viewer
	public void Do_DrawVariableViewerWindow() {
		// Lists the thing's name, its type and its public fields found by reflection, then its
		// settings. Type.GetFields also returns public static fields, so the constants and static
		// points appear too. Rows are 24 px apart, and a new 300 px column starts once a row would
		// reach 75% of the client height. Example: a client height of 800 gives h = 600, so 25
		// rows per column.
		int win_width = 300;
		int offset = 24;
		int h = (int)(OeGame.WindowClientBoundsHeight * 0.75f);
		if (_mVariableViewerWindowSize.x < win_width) {
			_mVariableViewerWindowSize.x = win_width;
		}
		if (_mVariableViewerWindowSize.y < h) {
			_mVariableViewerWindowSize.y = h;
		}
		// When StartWindow returns true, the method returns at once, without drawing labels or
		// calling EndWindow.
		if (OeGui.StartWindow("Thing Variable Viewer", _mVariableViewerWindowSize.x, _mVariableViewerWindowSize.y, true)) {
			return;
		}
		FieldInfo[] arr = this.GetType().GetFields();
		int column = 0;
		int row = 0;
		OeGui.Label(Get_Name(), 0, offset * row);
		row++;
		OeGui.Label(Get_TypeName(), 0, offset * row);
		row++;
		OeGui.Label("-----MEMBERS-----", 0, offset * row);
		row++;
		
		foreach (FieldInfo f in arr) {
			if ((row * offset) >= h) {
				row = 0;
				column++;
			}
			OeGui.Label(f.Name + ": " + f.GetValue(this), (column * win_width), (row * offset));
			row++;
		}
		OeGui.Label("-----SETTINGS-----", 0, offset * row);
		row++;
		
		OeList<OeStringPair> list = Get_Settings();
		for (int i = 0; i < list.Count; i++) {
			if ((row * offset) >= h) {
				row = 0;
				column++;
			}
			OeStringPair p = list[i];
			OeGui.Label(p.mKey + ": " + p.mValue, (column * win_width), (row * offset));
			row++;
		}
		// The size is recomputed from the columns used, so the next call opens the window wide
		// enough for them.
		_mVariableViewerWindowSize.x = (column + 1) * win_width;
		_mVariableViewerWindowSize.y = (h) + (offset);
		OeGui.EndWindow();
	}

	// Setters
	public void Do_SetActionDisabled(bool value) {
		_mIsActionDisabled = value;
	}

	public void Do_SetDrawUpdateDisabled(bool value) {
		_mIsDrawUpdateDisabled = value;
	}

	public void Do_SetDrawDisabled(bool value) {
		_mIsDrawDisabled = value;
	}
	public void Do_SetDrawAiForced(bool value) {
		_mIsDrawAiForced = value;
	}

	public void Do_SetDrawHudDisabled(bool value) {
		_mIsDrawHudDisabled = value;
	}

	public void Do_SetDrawForced(bool value) {
		_mIsDrawForced = value;
	}

	public void Do_SetDrawHudForced(bool value) {
		_mIsDrawHudForced = value;
	}

	public void Do_SetDrawer(OeThingHelperDraw value) {
		_mDrawer = value;
	}

	public void Do_SetUpdateDisabled(bool value) {
		_mIsUpdateDisabled = value;
	}

	public void Do_SetStunFrames(int value) {
		_mStunFrames = value;
	}

	public void Do_SetDisabled(bool value) {
		_mIsDisabled = value;
	}
	public void Do_SetStateRotation(int state, float rotation) {
		Get_Drawer().SetStateRotation(state, rotation);
	}

	/// <summary>
	/// Sets the permanent flag before completing, so a second call does nothing.
	/// </summary>
	public void Do_SetCompletePermanently() {
		if (!_mIsCompletePermanently) {
			_mIsCompletePermanently = true;
			Do_SetComplete();
		}
	}

	public void Do_SetIgnoringTransitions(bool value) {
		_mIsIgnoringTransitions = value;
	}

	public void Do_SetIgnoringTransitionsJustDraw(bool value) {
		_mIsIgnoringTransitionsJustDraw = value;
	}

	public void Do_SetIsMenuObject(bool value) {
		_mIsMenuObject = value;
	}

	/// <summary>
	/// A null list only clears the current nodes.
	/// </summary>
	public void Do_ChangeNodes(OeList<OePoint> nodes) {
		_mListNodes.Clear();
		if (nodes != null) {
			for (int i = 0; i < nodes.Count; i++) {
				_mListNodes.Add(nodes[i]);
			}
		}
	}

	public void Do_ChangeSettings(OeList<OeStringPair> settings) {
		_mListSettings.Clear();
		if (settings != null) {
			for (int i = 0; i < settings.Count; i++) {
				OeStringPair p = settings[i];
				_mListSettings.Add(p);
			}
		}
	}

	/// <summary>
	/// Completion happens once. Do_JustCompleted fires only if the thing had started, so a thing
	/// completed before Base_StartThing never runs it.
	/// </summary>
	public void Do_SetComplete() {
		if (!_mIsComplete) {
			_mIsComplete = true;
			if (Is_Started()) {
				Do_JustCompleted();
			}
		}
	}

	public void Do_SetFakePosition(float x, float y) {
		_mFakePosition.x = x;
		_mFakePosition.y = y;
	}

	/// <summary>
	/// A null thing is ignored; any other thing is handed to the map as a summon.
	/// </summary>
	public void Do_AddSummon(OeThing thing) {
		if (thing == null) {
			return;
		}
		Get_Map().AddSummonedThing(thing);
	}

	public void Do_SetTag(int value) {
		Do_SetTagByIndex(0, value);
	}

	// Sometimes a thing needs interchangeable channels of tags
	public void Do_SetTagByIndex(int i, int value) {
		// i must be 0–9, because the constructor sizes the array to ten channels.
		_mTag[i] = value;
	}

	public void Do_SetName(string name) {
		_mInstanceName = name;
	}

	public void Do_SetResetDisabled(bool value) {
		_mIsResetDisabled = value;
	}

	// Since some settings are only intended for setup, they are only saved as settings in the thing instance. This offers an alternative.
	public void Do_InitSetting(string name, string value) {
		// The list belongs to the type, so the first value for a key wins across all instances of
		// that type. Later calls with the same key change nothing.
		OeList<OeStringPair> list = Get_InitialSettingsFromMap();
		if (!OeListTools.IsKeyPresentInStringPairs(name, list)) {
			list.Add(new OeStringPair(name, value));
		}
	}

	// Extra bodies
	public OeBody Do_ExtraBodyAdd(int width, int height) {
		// Extra bodies are flagged with mIsExtraBody and have this thing as their owner. They are
		// not positioned here.
		OeBody body = new OeBody(this, width, height);
		body.mIsExtraBody = true;
		_mExtraBodies.Add(body);
		return body;
	}

	// Forces the extra bodies to move with this one. X and Y are where OFFSET is, not forcing to top left
	public void Do_ExtraBodiesForceToMyPosition(int offsetX, int offsetY, bool withVelocity) {
		// With withVelocity set, the main body's velocity is added to the position. Example: X of
		// 100, velocity X of 3 and offsetX of -8 place every extra body at X 95.
		float velX = 0, velY = 0;
		if (withVelocity) {
			velX = Get_Body().GetVelocityX();
			velY = Get_Body().GetVelocityY();
		}
		for (int i = 0; i < _mExtraBodies.Count; i++) {
			_mExtraBodies[i].ForcePosition(Get_X() + velX + offsetX, Get_Y() + velY + offsetY);
		}
	}

	// Re-adds the extra bodies into the collision engine, since I don't catch them when they are added
	public void Do_ExtraBodiesUpdate() {
		for (int i = 0; i < _mExtraBodies.Count; i++) {
			Get_CollisionEngine().AddBody(_mExtraBodies[i]);
		}
	}

	// Moves extra bodies in the same way they do in the main body
	public void Do_ExtraBodiesMoveWithVelocity() {
		OeBody b = Get_Body();
		for (int i = 0; i < _mExtraBodies.Count; i++) {
			_mExtraBodies[i].Move(b.GetVelocityX(), b.GetVelocityY());
		}
	}

	public void Do_ExtraBodiesMove(float x, float y) {
		for (int i = 0; i < _mExtraBodies.Count; i++) {
			_mExtraBodies[i].Move(x, y);
		}
	}


	public void Do_SetDrawOffset(int x, int y) {
		Get_Drawer().SetOffset(x, y);
	}

	/// <summary>
	/// Draws only while collision display is on. With limit set, it also draws only when the
	/// closest player lies within limitAngle of horizontal and is visible (see
	/// Is_InLineOfSightWithPlayer). The line runs from the offset position to the first player.
	/// </summary>
	public void Do_DrawLineOfSight(OeSpriteBatch spriteBatch, float offsetX = 0, float offsetY = 0, bool limit = false, int limitAngle = 0) {
		if (!OeGlobals.INGAME_SHOW_COLLISION) {
			return;
		}
		if (limit && !Is_InLineOfSightWithPlayer(offsetX, offsetY, limitAngle)) {
			return;
		}
		Get_CollisionEngine().HasLineOfSight(true, spriteBatch, (Get_X() + offsetX), (Get_Y() + offsetY), Get_PlayerX(), Get_PlayerY(), true);
	}

	public void Do_MoveCircle(OeThing thing, float degree, float degreeOffset, float radius) {
		Do_MoveCircle(thing, degree, degreeOffset, radius, true, true);
	}

	public void Do_MoveCircle(OeThing thing, float degree, float degreeOffset, float radius, bool useX, bool useY) {
		Do_MoveCircle(thing, degree, degreeOffset, radius, useX, useY, 1, 1, 1.0f, 1.0f);
	}
	/// <summary>
	/// Moves the body by a point on the circle rather than placing it there, so repeated calls with
	/// a changing degree give a series of displacements. Example: degree 90, offset 0 and radius 2
	/// give a move of about (0, 2) before directionX/Y and mulX/Y scale each axis. An axis whose
	/// useX or useY is false gets 0.
	/// </summary>
	public void Do_MoveCircle(OeThing thing, float degree, float degreeOffset, float radius, bool useX, bool useY, int directionX, int directionY, float mulX, float mulY) {
		float x = (float)(GetCurrentCircleX(degree, degreeOffset, radius));
		float y = (float)(GetCurrentCircleY(degree, degreeOffset, radius));

		thing.Get_Body().Move(
			(useX ? (x * directionX) * mulX : 0.0f),
			(useY ? (y * directionY) * mulY : 0.0f)
		);
	}

	public static double GetCurrentCircleX(float degree, float degreeOffset, float radius) {
		return OeMath.Cos(OeMath.ToRadians(degree + degreeOffset)) * radius;
	}

	public static double GetCurrentCircleY(float degree, float degreeOffset, float radius) {
		return OeMath.Sin(OeMath.ToRadians(degree + degreeOffset)) * radius;
	}

	/// <summary>
	/// Neither debug coordinate may be -1. When both are set, the body and the camera jump there
	/// and the camera hinges in both directions on both axes.
	/// </summary>
	public void Do_DefaultQuickDebugCamera() {
		float x = OeGlobals.DEBUG_QUICK_PLAYER_POSITION_X;
		float y = OeGlobals.DEBUG_QUICK_PLAYER_POSITION_Y;
		if (x != -1.0f && y != -1.0f) {
			Get_Body().ForcePosition(x, y);
			Get_Camera().SetPosition(x, y);
			Get_Camera().SetHingeDualDirectionX(true);
			Get_Camera().SetHingeDualDirectionY(true);
		}
	}

	// sounds
	public void Do_LoopSound(string sound, int number) {
		Get_AudioManager().LoopSound(sound, number);
	}

	// Synchronize animations
	public void Do_SynchronizeAnimation(int state, int phase) {
		OeAnimation anim = Get_Animation(state, phase);
		Do_SynchronizeAnimation(anim);
	}

	/// <summary>
	/// Aligns an animation with the level frame counter, so separate things play it in step.
	/// Example: a time limit of 5 and 4 frames give a 20-frame cycle; at level frame 47, 47 % 20 =
	/// 7, which gives frame 1 at time 2. A time limit or frame count of zero makes the modulo
	/// divide by zero.
	/// </summary>
	public void Do_SynchronizeAnimation(OeAnimation anim) {
		int time_limit = anim.GetTimeLimit();
		int frame_limit = anim.GetFrameLimit();
		int total_time = frame_limit * time_limit;
		int time = Get_LevelFrameCount() % total_time;
		int target_frame = time / time_limit;
		int target_time = time % time_limit;
		anim.SetCurrentFrame(target_frame);
		anim.SetCurrentTime(target_time);


	}

	// broadcasting - allows things to communicate with each other
	public void Do_SendBroadcast(int type) {
		Do_SendBroadcast(type, -1);
	}

	public void Do_SendBroadcast(int type, int packet1) {
		Do_SendBroadcast(type, packet1, -1);
	}

	public void Do_SendBroadcast(int type, int packet1, int packet2) {
		Do_SendBroadcast(type, packet1, packet2, -1);
	}

	/// <summary>
	/// Every overload ends here, and missing packets are filled with -1.
	/// </summary>
	public void Do_SendBroadcast(int type, int packet1, int packet2, int packet3) {
		Get_Map().SendBroadcast(type, packet1, packet2, packet3);
	}

	/// <summary>
	/// The map builds the thing with this thing as its master, which is how the summon queries find
	/// it.
	/// </summary>
	public OeThing Do_BuildSummon(float x, float y, bool startThing, OeThingInstance instanceData, string name) {
		return Get_Map().BuildThing(x, y, startThing, instanceData, name, this);
	}

	public void Do_Vibrate(int player, int priority, int frames, float leftMotor, float rightMotor) {
		OeInput.Instance().GetPlayer(player).Vibrate(priority, frames, leftMotor, rightMotor);
	}

	public void Do_Vibrate(int priority, int frames, float leftMotor, float rightMotor) {
		Do_Vibrate(Get_PlayerNumber(), priority, frames, leftMotor, rightMotor);
	}

	// Shake
	public void Do_RandomShake(int state, int amount) {
		// Each axis gets its own random sign from the seeded source, so the nudge is (±amount,
		// ±amount).
		Get_Drawer().SetNudge(state, Get_RandomBinaryDirection() * amount, Get_RandomBinaryDirection() * amount);
	}

	public void Do_RandomShake(int amount) {
		Get_Drawer().SetNudge(Get_RandomBinaryDirection() * amount, Get_RandomBinaryDirection() * amount);
	}

	public void Do_Shake(int state, int amountX, int amountY) {
		Get_Drawer().SetNudge(state, amountX, amountY);
	}

	public void Do_ClearShake() {
		Get_Drawer().SetNudge(0.0f, 0.0f);
	}

	public void Do_ClearShake(int state) {
		Get_Drawer().SetNudge(state, 0.0f, 0.0f);
	}

	// Particles
	public OeParticleInstance Do_AddParticle(string name) {
		return Do_AddParticle(name, Get_X(), Get_Y());
	}

	/// <summary>
	/// Returns null and adds nothing when the particle manager has no instance for the name.
	/// </summary>
	public OeParticleInstance Do_AddParticle(string name, float x, float y) {
		OeParticleInstance particle = OeParticleManager.Instance().GetParticleInstance(name, x, y);
		if (particle == null) {
			return null;
		}
		Get_Map().AddParticle(particle);
		return particle;
	}

	public void Do_AddParticles(string name, int amount) {
		Do_AddParticles(name, amount, Get_X(), Get_Y());
	}

	public void Do_AddParticles(string name, int amount, float x, float y) {
		for (int i = 0; i < amount; i++) {
			Do_AddParticle(name, x, y);
		}
	}

	/// <summary>
	/// The particle is added to the map only when it is not null, but the result is returned in
	/// either case.
	/// </summary>
	public OePhysicsParticle Do_AddPhysicsParticle(string name, float x, float y) {
		OePhysicsParticle particle = OeGame.GameHelper.GetPhysicsParticle(Get_Map(), name, x, y);
		if (particle != null) {
			Get_Map().AddPhysicsParticle(particle);
		}
		return particle;
	}

	public void Do_AddPhysicsParticles(string name, float x, float y, int amount) {
		for (int i = 0; i < amount; i++) {
			Do_AddPhysicsParticle(name, x, y);
		}
	}

	/// <summary>
	/// Marks complete every particle whose data file name exactly equals the name. It scans the
	/// map's list and removes nothing itself.
	/// </summary>
	public void Do_DestroyParticlesByName(string name) {
		OeList<OeParticleInstance> list = Get_Map().GetParticleArray();
		for (int i = 0; i < list.Count; i++) {
			OeParticleInstance part = list[i];
			if (part.GetParticleData().GetFileName().Equals(name)) {
				part.SetComplete(true);
			}
		}
	}

	// Collision
	public void Do_ImprintTile(int type) {
		// These positions come from the initial point, not the current one, so they stamp the
		// spawn spot even after the thing has moved.
		Get_CollisionEngine().Imprint(Get_InitialX(), Get_InitialY(), 1, 1, type);
	}

	public void Do_ImprintTile(int type, int offsetX, int offsetY) {
		Get_CollisionEngine().Imprint(Get_InitialX() + offsetX, Get_InitialY() + offsetY, 1, 1, type);
	}

	/// <summary>
	/// This overload multiplies the offsets by tileSize, while the other overloads add offsetX and
	/// offsetY to the initial point unscaled.
	/// </summary>
	public void Do_ImprintTile(float posX, float posY, int type, int tileSize, int offsetX, int offsetY) {
		Get_CollisionEngine().Imprint(posX + (tileSize * offsetX), posY + (tileSize * offsetY), 1, 1, type);
	}

	public void Do_ImprintTiles(int type, int width, int height) {
		Do_ImprintTiles(type, width, height, 0, 0);
	}
	public void Do_ImprintTiles(int type, int width, int height, int offsetX, int offsetY) {
		Get_CollisionEngine().Imprint(Get_InitialX() + offsetX, Get_InitialY() + offsetY, width, height, type);
	}

	// Special drawer
	public void Do_FlipX() {
		Do_SetFlipX(!Is_FlipX());
	}
	public void Do_FlipY() {
		Do_SetFlipY(!Is_FlipY());
	}
	public void Do_SetFlipX(bool value) {
		Get_Drawer().SetFlipX(value);
	}
	public void Do_SetFlipY(bool value) {
		Get_Drawer().SetFlipY(value);
	}
	/// <summary>
	/// Negative values flip, while zero and positive values clear the flip, so the sign of a
	/// velocity or direction can be passed straight in.
	/// </summary>
	public void Do_SetFlipX(int value) {
		Do_SetFlipX(value < 0);
	}
	public void Do_SetFlipY(int value) {
		Do_SetFlipY(value < 0);
	}
	public void Do_SetFlipX(float value) {
		Do_SetFlipX(value < 0);
	}
	public void Do_SetFlipY(float value) {
		Do_SetFlipY(value < 0);
	}
	public void Do_SetFlipX(double value) {
		Do_SetFlipX(value < 0);
	}
	public void Do_SetFlipY(double value) {
		Do_SetFlipY(value < 0);
	}

	// Camera shake
	public void Do_AddCameraShake(int timerLimit, int minX, int maxX, int minY, int maxY) {
		// Creates a separate timed shake thing. Do_ShakeCamera, by contrast, shakes the camera
		// once directly.
		OeThingSpecialShakeCamera.Create(this, timerLimit, minX, maxX, minY, maxY);
	}

	public void Do_ShakeCamera(int minX, int maxX, int minY, int maxY) {
		Get_Camera().ShakeCamera(minX, maxX, minY, maxY);
	}

	/// <summary>
	/// mul scales the camera area for the on-screen test, as in Is_OnScreen.
	/// </summary>
	public void Do_AddCameraShakeWhileOnScreen(int timerLimit, int minX, int maxX, int minY, int maxY, float mul) {
		if (Is_OnScreen(mul)) {
			Do_AddCameraShake(timerLimit, minX, maxX, minY, maxY);
		}
	}

	// Face
	public void Do_FacePlayer(bool reverse) {
		Do_FaceSomewhere(Get_PlayerX(), reverse);
	}

	public void Do_FacePlayer() {
		Do_FaceSomewhere(Get_PlayerX());
	}

	public void Do_FaceSomewhere(float x) {
		Do_FaceSomewhere(x, false);
	}

	/// <summary>
	/// A flipped drawer means facing left, since Get_FacingDirection then gives -1. So a target to
	/// the left flips the drawer unless reverse is set. A target at exactly the same X counts as
	/// being to the right.
	/// </summary>
	public void Do_FaceSomewhere(float x, bool reverse) {
		if (Get_DirectionToSomewhereX(x) == -1) {
			Do_SetFlipX(!reverse);
		} else {
			Do_SetFlipX(reverse);
		}
	}

	// Arrays and timers
	public void Do_ResetFrameTimer(OeFrameTimer timer, int time) {
		timer.Reset();
		timer.mFrameLimit = time;
		timer.mBool = false;
	}

	/// <summary>
	/// Moves every entry one index up, writes the new value at index 0 and drops the last entry.
	/// Example: [4, 7, 9] with 1 becomes [1, 4, 7].
	/// </summary>
	public void Do_ShiftArrayUp(int newInitialValue, int[] array) {
		if (array.Length == 1) {
			array[0] = newInitialValue;
			return;
		}
		for (int i = array.Length - 1; i > 0; i--) {
			array[i] = array[i - 1];
		}
		array[0] = newInitialValue;
	}

	public void Do_FillArrayWithNegativeOne(int[] array) {
		for (int i = 0; i < array.Length; i++) {
			array[i] = -1;
		}
	}

	/// <summary>
	/// Fills the array with a random order of 0..Length-1 from the seeded source, drawing again
	/// until a value not yet in the array appears. Each draw is checked against the whole array, so
	/// the array must start with no entry in 0..Length-1, for example after
	/// Do_FillArrayWithNegativeOne.
	/// </summary>
	public void Do_FillArrayWithRandomPositions(int[] array) {
		int i, n;
		for (i = 0; i < array.Length; i++) {
			bool isPresent = false;
			while (!isPresent) {
				n = _mSeededRandom.NextInt(array.Length);
				isPresent = true;
				int o;
				for (o = 0; o < array.Length; o++) {
					if (array[o] == n) {
						isPresent = false;
					}
				}
				if (isPresent) {
					array[i] = n;
				}
			}
		}
	}

	// Movement
	public void Do_MoveToPlayer(float speed) {
		Do_MoveToPlayer(speed, false, false);
	}

	/// <summary>
	/// Nullifying an axis makes the target use the thing's own coordinate on that axis, so the
	/// movement happens along the other axis only.
	/// </summary>
	public void Do_MoveToPlayer(float speed, bool nullifyX, bool nullifyY) {
		OeThing p = Get_Player();
		float x = p.Get_X();
		float y = p.Get_Y();
		if (nullifyX) {
			x = Get_X();
		}
		if (nullifyY) {
			y = Get_Y();
		}
		Do_MoveSomewhere(x, y, speed);
	}

	/// <summary>
	/// This moves toward Get_Player, the map's first player, through Do_MoveToPlayer; it does not
	/// look up the closest player.
	/// </summary>
	public void Do_MoveToClosestPlayer(float speed) {
		Do_MoveToPlayer(speed);
	}

	// Sounds
	public void Do_PlaySoundWhileOnScreen(string name) {
		if (Is_OnScreen()) {
			Get_AudioManager().PlaySound(name);
		}
	}

	public void Do_PlaySound(string name) {
		Get_AudioManager().PlaySound(name);
	}

	public void Do_StopSound(string name) {
		Get_AudioManager().StopSound(name);
	}

	public void Do_PlayMusic(string name) {
		Do_PlayMusic(name, true, false, false, 0, false, 0);
	}

	public void Do_PlayMusic(string name, bool isLooping, bool isForced, bool isFadeIn, int fadeInTime, bool isFadeOut, int fadeOutTime) {
		Get_AudioManager().PlayMusic(name, isLooping, isForced, isFadeIn, fadeInTime, isFadeOut, fadeOutTime);
	}

	public void Do_StopMusic() {
		Get_AudioManager().StopMusic();
	}

	public void Do_FadeOutMusic(int time) {
		Get_AudioManager().FadeOutMusic(time);
	}

	// summons, these will destroy currently active summons too
	public void Do_DestroySummons() {
		Do_DestroySummons(this, null);
	}

	// Bosses tend to have multiple summons, therefore multiple summons will send the destroy summon order, it is like a chain reaction
	public void Do_DestroySummons(OeThing thing, string ignore) {
		// Completes each incomplete summon of thing, then recurses into that summon's own summons,
		// so a whole tree of summons ends. A summon whose name equals ignore is left running, but
		// its own summons are still walked.
		OeList<OeThing> list = Get_Map().GetThings();
		for (int i = 0; i < list.Count; i++) {
			OeThing t = list[i];
			if (t.Get_MasterThingId() == thing.Get_ThingId() && !t.Is_Complete()) {
				// You can ignore things you have no deallocated references to, that you allocate manually, so they just go away on their own
				bool completeIt = true;
				if (ignore != null && ignore.Equals(t.Get_Name())) {
					completeIt = false;
				}
				if (completeIt) {
					t.Do_SetComplete();
				}
				Do_DestroySummons(t, ignore);
			}
		}
	}

	public void Do_DestroySummonsByName(string name) {
		Do_DestroySummonsByName(name, null);
	}

	/// <summary>
	/// Only this thing's direct summons are checked, with no recursion. The optional particle
	/// spawns at each summon's position before that summon completes.
	/// </summary>
	public void Do_DestroySummonsByName(string name, string particle) {
		OeList<OeThing> list = Get_Map().GetThings();
		for (int i = 0; i < list.Count; i++) {
			OeThing t = list[i];
			if (t.Get_MasterThingId() == Get_ThingId() && !t.Is_Complete() && t.Get_Name().Equals(name)) {
				if (particle != null) {
					t.Do_AddParticle(particle);
				}
				t.Do_SetComplete();
			}
		}
	}

	public void Do_DestroyThingsByName(string name) {
		Do_DestroyThingsByName(name, null);
	}

	/// <summary>
	/// Matches every incomplete thing on the map by name, not just this thing's summons.
	/// </summary>
	public void Do_DestroyThingsByName(string name, string particle) {
		OeList<OeThing> list = Get_Map().GetThings();
		for (int i = 0; i < list.Count; i++) {
			OeThing t = list[i];
			if (!t.Is_Complete() && t.Get_Name().Equals(name)) {
				if (particle != null) {
					t.Do_AddParticle(particle);
				}
				t.Do_SetComplete();
			}
		}
	}

	public void Do_KillIfUnderCamera() {
		if (Is_UnderCamera()) {
			Do_SetComplete();
		}
	}

	// Draw
	public void Do_SetDrawDisabledByModuloOverHalf(int value) {
		Do_SetDrawDisabledByModuloOverHalf(value, Get_LevelFrameCount());
	}

	/// <summary>
	/// Hides the thing for the second half of each cycle. Example: with value 8, the thing is
	/// hidden on frames where source % 8 is 4 to 7.
	/// </summary>
	public void Do_SetDrawDisabledByModuloOverHalf(int value, int source) {
		Do_SetDrawDisabled(source % value >= value / 2);
	}

	public void Do_SetDrawDisabledByModulo(int value, int target) {
		Do_SetDrawDisabledByModulo(value, target, Get_LevelFrameCount());
	}

	/// <summary>
	/// Hides the thing on exactly one frame out of every value frames, the one where source % value
	/// equals target.
	/// </summary>
	public void Do_SetDrawDisabledByModulo(int value, int target, int source) {
		Do_SetDrawDisabled(source % value == target);
	}

	public void Do_SetColorByModulo(OeColor tint, int value, int target) {
		Do_SetColorByModulo(tint, value, target, Get_LevelFrameCount());
	}

	/// <summary>
	/// Every frame other than the target one resets the tint to white, overwriting any colour set
	/// elsewhere.
	/// </summary>
	public void Do_SetColorByModulo(OeColor tint, int value, int target, int source) {
		if (source % value == target) {
			Do_SetColor(tint);
		} else {
			Do_SetColor(OeColor.WHITE);
		}
	}

	public void Do_SetColorByModuloOverHalf(OeColor tint, int value) {
		Do_SetColorByModuloOverHalf(tint, value, Get_LevelFrameCount());
	}

	public void Do_SetColorByModuloOverHalf(OeColor tint, int value, int source) {
		if (source % value >= value / 2) {
			Do_SetColor(tint);
		} else {
			Do_SetColor(OeColor.WHITE);
		}
	}

	public void Do_SetHitFlashByModulo(int value, int target) {
		Do_SetHitFlashByModulo(value, target, Get_LevelFrameCount());
	}

	/// <summary>
	/// The off frames set the shader to null, which also clears any other shader the thing had.
	/// </summary>
	public void Do_SetHitFlashByModulo(int value, int target, int source) {
		if (source % value == target) {
			Do_SetShaderAsWhiteFlash();
		} else {
			Do_SetShader(null);
		}
	}

	public void Do_SetHitFlashByModuloOverHalf(int value) {
		Do_SetHitFlashByModuloOverHalf(value, Get_LevelFrameCount());
	}

	public void Do_SetHitFlashByModuloOverHalf(int value, int source) {
		if (source % value >= value / 2) {
			Do_SetShaderAsWhiteFlash();
		} else {
			Do_SetShader(null);
		}
	}

	public bool Do_MoveSomewhere(float x, float y, float speed) {
		return Do_MoveSomewhere(this, x, y, speed, false, 2, false, false);
	}

	public bool Do_MoveSomewhere(float x, float y, float speed, bool roundMovement) {
		return Do_MoveSomewhere(this, x, y, speed, roundMovement, 2, false, false);
	}

	public bool Do_MoveSomewhere(float x, float y, float speed, bool roundMovement, int offsetTarget) {
		return Do_MoveSomewhere(this, x, y, speed, roundMovement, offsetTarget, false, false);
	}

	/// <summary>
	/// Distance and angle are measured from ai, but the move is applied to this thing's own body.
	/// When ai is farther than speed × offsetTarget, the body steps speed units along the angle and
	/// the method returns false. Otherwise it moves by the remaining offset from ai's position to
	/// the target and returns true. Example: speed 3 with offsetTarget 2 snaps once within 6 units.
	/// </summary>
	public bool Do_MoveSomewhere(OeThing ai, float x, float y, float speed, bool roundMovement, int offsetTarget, bool nullifyX, bool nullifyY) {
		if (ai.Get_DistanceFromSomewhere(x, y) > speed * offsetTarget) {
			double angle = ai.Get_AngleToSomewhere(x, y);
			float moveX = (float)(Get_VectorFromRadianAngleX(angle) * speed);
			float moveY = (float)(Get_VectorFromRadianAngleY(angle) * speed);
			if (roundMovement) {
				moveX = OeMath.Round(moveX);
				moveY = OeMath.Round(moveY);
			}
			Do_Move(nullifyX ? 0f : moveX, nullifyY ? 0f : moveY);
			return false;
		} else {
			float moveX = x - ai.Get_Body().GetPositionX();
			float moveY = y - ai.Get_Body().GetPositionY();
			Do_Move(nullifyX ? 0f : moveX, nullifyY ? 0f : moveY);
			return true;
		}
	}

	// Animations, values passed should all be -1 if not used
	public void Do_SetImage(int state, int phase) {
		// Skips the call when the state is already on this phase, so the animation is not
		// restarted. Do_SetImageForced always passes the call through to the drawer.
		if (!Is_ImagePhaseTheSame(state, phase)) {
			Do_SetImageForced(state, phase);
		}
	}

	public void Do_SetImage(int state, int phase, bool carry) {
		if (!Is_ImagePhaseTheSame(state, phase)) {
			Do_SetImageForced(state, phase, carry);
		}
	}

	public void Do_SetImageForced(int state, int phase) {
		Do_SetImageForced(state, phase, false);
	}

	public void Do_SetImageForced(int state, int phase, bool carry) {
		Get_Drawer().SetImageState(state, phase, carry);
	}

	public OeThing Do_AddAnimation(float x, float y, int timeLimit, string name) {
		return null;
	}

	// More movement
	public void Do_RestrictOnSides() {
		// When the body's centre passes a camera side, meaning more than half of the body is out,
		// the body is forced onto that edge and keeps its Y.
		if (Is_OnLeftSide()) {
			Get_Body().ForcePosition(Get_Camera().GetLeft(), Get_Y());
		}
		if (Is_OnRightSide()) {
			Get_Body().ForcePosition(Get_Camera().GetRight(), Get_Y());
		}
	}

	public void Do_SetColor(OeColor color) {
		Get_Drawer().SetColor(color);
	}

	public void Do_Move(float x, float y) {
		Get_Body().Move(x, y);
	}

	public void Do_Move(float x, float y, float speed) {
		Get_Body().Move((x * speed), (y * speed));
	}

	public void Do_MoveAtRadianAngle(double angle, float speed) {
		Do_Move((float)(Get_VectorFromRadianAngleX(angle) * speed), (float)(Get_VectorFromRadianAngleY(angle) * speed));
	}

	// Effects
	public void Do_AddBrDeathEffect(int state, int phase) {
		Get_Drawer().CreateExplosionModules(state, phase, 60, 1);
	}

	public void Do_AddNdDeathEffect(int state, int phase) {
		Get_Drawer().CreateExplosionModules(state, phase, 240, 0);
	}

	// Other
	public void Do_DestroyIfDuplicate() {
		// Any other entry in the map's list with the same instance id and name counts, whether or
		// not it is complete, and makes this thing complete permanently.
		OeList<OeThing> list = Get_Map().GetThings();
		for (int i = 0; i < list.Count; i++) {
			OeThing t = list[i];
			if (this != t && Get_InstanceId() == t.Get_InstanceId() && Get_Name().Equals(t.Get_Name())) {
				Do_SetCompletePermanently();
			}
		}
	}


	// LEAVE THIS category
	public float Get_InterpolatedX(double delta) {
		// Combines the body's current and last render positions by delta through
		// OeGlobals.GetInterpolated. This needs a body.
		return (float)OeGlobals.GetInterpolated(delta, Get_Body().GetPositionX(), Get_Body().GetLastRenderPositionX());
	}

	public float Get_InterpolatedY(double delta) {
		return (float)OeGlobals.GetInterpolated(delta, Get_Body().GetPositionY(), Get_Body().GetLastRenderPositionY());
	}

	public float Get_AdjustedMouseX() {
		return OeInput.Instance().GetCameraAdjustedMouseForRetroScreenX(Get_Camera());
	}

	public float Get_AdjustedMouseY() {
		return OeInput.Instance().GetCameraAdjustedMouseForRetroScreenY(Get_Camera());
	}

	public OeColor Get_Color() {
		return Get_Drawer().GetColor();
	}

	/// <summary>
	/// Returns null while no initial settings exist for the type, without creating an entry.
	/// Do_InitSetting creates the entry.
	/// </summary>
	public virtual OeList<OeStringPair> Get_InitialSettings() {
		if (!Is_InitialSettingsMapPresent()) {
			return null;
		}
		return Get_InitialSettingsFromMap();
	}

	public OeThingHelperDraw Get_Drawer() {
		return _mDrawer;
	}

	public OeCollisionEngine Get_CollisionEngine() {
		return Get_Map().GetCollision();
	}

	public OeList<OePoint> Get_Nodes() {
		return _mListNodes;
	}

	/// <summary>
	/// Searches linearly, so the first pair with the key wins. A missing key returns null, which
	/// the Get_SettingTo helpers then receive.
	/// </summary>
	public string Get_Setting(string key) {
		OeList<OeStringPair> list = Get_Settings();
		for (int i = 0; i < list.Count; i++) {
			OeStringPair pair = list[i];
			if (pair.mKey.Equals(key)) {
				return pair.mValue;
			}
		}
		return null;
	}

	public OeList<OeStringPair> Get_Settings() {
		return _mListSettings;
	}

	/// <summary>
	/// Looks the master up by thing id among the map's things. It returns null when the thing has
	/// no master or the master is no longer in the list.
	/// </summary>
	public OeThing Get_Master() {
		OeList<OeThing> list = Get_Map().GetThings();
		for (int i = 0; i < list.Count; i++) {
			OeThing t = list[i];
			if (t.Get_ThingId() == _mMasterThingId) {
				return t;
			}
		}
		return null;
	}

	public int Get_MasterThingId() {
		return _mMasterThingId;
	}

	public string Get_Name() {
		return _mInstanceName;
	}

	public int Get_CurrentImagePhase(int state) {
		return Get_Drawer().GetCurrentImagePhase(state);
	}

	/// <summary>
	/// Falls back to the cached fake position when there is no body, in the same way as Get_X and
	/// Get_Y.
	/// </summary>
	public float Get_LastRenderPositionX() {
		if (Is_BodyPresent()) {
			return Get_Body().GetLastRenderPositionX();
		} else {
			return _mFakePosition.x;
		}
	}

	public float Get_LastRenderPositionY() {
		if (Is_BodyPresent()) {
			return Get_Body().GetLastRenderPositionY();
		} else {
			return _mFakePosition.y;
		}
	}

	public OeCamera Get_Camera() {
		return Get_Map().GetCamera();
	}

	public int Get_Tag() {
		return Get_TagByIndex(0);
	}

	public int Get_TagByIndex(int i) {
		return _mTag[i];
	}

	public int Get_InstanceId() {
		return _mInstanceId;
	}

	public int Get_ThingId() {
		return _mThingId;
	}

	public int Get_PlayerNumber() {
		return _mPlayerNumber;
	}

	public OeMapExtension Get_Extension() {
		return Get_Map().GetExtension();
	}

	/// <summary>
	/// Throws when _mExtension is null, as it is in storage before Base_SetupForPlay. Every map,
	/// camera and collision helper in this class depends on this call.
	/// </summary>
	public OeMap Get_Map() {
		return _mExtension.GetMap();
	}

	public OeBody Get_Body() {
		return _mBody;
	}

	public float Get_Y() {
		if (Is_BodyPresent()) {
			return Get_Body().GetPositionY();
		} else {
			return _mFakePosition.y;
		}
	}

	public float Get_X() {
		if (Is_BodyPresent()) {
			return Get_Body().GetPositionX();
		} else {
			return _mFakePosition.x;
		}
	}

	public float Get_InitialX() {
		return _mInitialPosition.x;
	}

	public float Get_InitialY() {
		return _mInitialPosition.y;
	}

	/// <summary>
	/// Creates an empty list for the type on first use, so after this call Get_InitialSettings no
	/// longer returns null.
	/// </summary>
	private OeList<OeStringPair> Get_InitialSettingsFromMap() {
		string name = Get_TypeName();
		if (!Is_InitialSettingsMapPresent()) {
			_mMapInitialSettings.Add(name, new OeList<OeStringPair>());
		}
		return _mMapInitialSettings[name];
	}

	public string Get_TypeName() {
		return this.GetType().Name;
	}

	public OeBody Get_ExtraBody(int i) {
		return _mExtraBodies[i];
	}

	public int Get_FacingDirection() {
		if (Is_FlipX()) {
			return -1;
		}
		return 1;
	}

	public int Get_RandomValidSpot(OeVector2 spotTo) {
		return Get_RandomValidSpot(spotTo, false, false);
	}

	public int Get_RandomValidSpot(OeVector2 spotTo, bool lockX, bool lockY) {
		return Get_RandomValidSpot(spotTo, lockX, lockY, false);
	}

	public int Get_RandomValidSpot(OeVector2 spotTo, bool lockX, bool lockY, bool lockToTile) {
		return Get_RandomValidSpot(spotTo, lockX, lockY, lockToTile, -1f, -1f, -1f, -1f);
	}

	public int Get_RandomValidSpot(OeVector2 spotTo, bool lockX, bool lockY, bool lockToTile, float anchorX, float anchorY, float minLimitToAnchor, float maxLimitToAnchor) {
		return Get_RandomValidSpot(spotTo, lockX, lockY, lockToTile, anchorX, anchorY, minLimitToAnchor, maxLimitToAnchor, -1, -1);
	}

	public int Get_RandomValidSpot(OeVector2 spotTo, bool lockX, bool lockY, bool lockToTile, float anchorX, float anchorY, float minLimitToAnchor, float maxLimitToAnchor, float minLimitToCurrentSpot, float maxLimitToCurrentSpot) {
		return Get_RandomValidSpot(spotTo, lockX, lockY, lockToTile, anchorX, anchorY, minLimitToAnchor, maxLimitToAnchor, minLimitToCurrentSpot, maxLimitToCurrentSpot, 0);
	}

	public int Get_RandomValidSpot(OeVector2 spotTo, bool lockX, bool lockY, bool lockToTile, float anchorX, float anchorY, float minLimitToAnchor, float maxLimitToAnchor, float minLimitToCurrentSpot, float maxLimitToCurrentSpot, int validityCondition) {
		return Get_RandomValidSpot(spotTo, lockX, lockY, lockToTile, anchorX, anchorY, minLimitToAnchor, maxLimitToAnchor, minLimitToCurrentSpot, maxLimitToCurrentSpot, validityCondition, -1, -1);
	}

	/// <summary>
	/// Picks a random spot in the camera view, up to 200 times, until one passes every active
	/// check, writes it into spotTo and returns 0. On failure it writes the current position into
	/// spotTo, logs a warning and returns -1. The anchor and limit arguments use -1 to mean "not
	/// set", so the anchors default to the current position and a real coordinate of -1 cannot be
	/// passed.
	/// </summary>
	public int Get_RandomValidSpot(OeVector2 spotTo, bool lockX, bool lockY, bool lockToTile, float distAnchorX, float distAnchorY, float minLimitToAnchor, float maxLimitToAnchor, float minLimitToCurrentSpot, float maxLimitToCurrentSpot, int validityCondition, float lineOfSightAnchorX, float lineOfSightAnchorY) {
		// The incoming value of spotTo is the reference point for the limits on distance from the
		// current spot.
		float myX = spotTo.x;
		float myY = spotTo.y;
		int currentTry = 0;
		float x;
		float y;

		if (lineOfSightAnchorX == -1) {
			lineOfSightAnchorX = Get_X();
		}
		if (lineOfSightAnchorY == -1) {
			lineOfSightAnchorY = Get_Y();
		}
		if (distAnchorX == -1) {
			distAnchorX = Get_X();
		}
		if (distAnchorY == -1) {
			distAnchorY = Get_Y();
		}
		float camx = Get_Camera().GetLeft();
		float camy = Get_Camera().GetTop();
		bool isValid;

		do {
			isValid = true;
			int limit = 200;
			if (currentTry >= limit) {
				spotTo.x = Get_X();
				spotTo.y = Get_Y();
				OeConsole.LogWarning("Unable to find valid spot for " + this.Get_Name() + " in " + limit + " tries");
				return -1;
			}
			currentTry++;
			
			// good luck trying to find a tile if there is more tile size to fill
			if (lockX) {
				x = Get_X();
			} else {
				// The random offsets stay within the internal screen size, measured from the
				// camera's left and top edges.
				x = camx + Get_SeededRandom().NextInt(OeConfigFile.ENGINE_INTERNAL_WIDTH);
			}
			if (lockY) {
				y = Get_Y();
			} else {
				y = camy + Get_SeededRandom().NextInt(OeConfigFile.ENGINE_INTERNAL_HEIGHT);
			}

			// Snaps the spot to the tile grid and then moves it to the tile's centre. Example with
			// 16 px tiles: 37 becomes 32, then 40.
			if (lockToTile) {
				x = Get_ValueLockedToTileSize(x);
				y = Get_ValueLockedToTileSize(y);

				int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
				int halfTile = tileSize / 2;
				x += halfTile;
				y += halfTile;
			}

			

			// Condition 0 needs line of sight from the sight anchor, and condition 1 needs a zero
			// collision bit at the spot. Any other value skips the terrain checks.
			if (validityCondition == 0) {
				if (!Is_LineOfSight(lineOfSightAnchorX, lineOfSightAnchorY, x, y)) {
					isValid = false;
				}
			} else if (validityCondition == 1) {
				if (Get_CollisionBit(x, y, OeConfigFile.ENGINE_TILE_SIZE, 0, 0) != 0) {
					isValid = false;
				}
			}
			
			// Minimum distances are inclusive and maximum distances exclusive, so a spot is valid
			// when min <= distance < max.
			if (minLimitToCurrentSpot != -1 || maxLimitToCurrentSpot != -1) {
				double dcs = Get_Distance(myX, myY, x, y);
				if (minLimitToCurrentSpot != -1) {
					if (dcs < minLimitToCurrentSpot) {
						isValid = false;
					}
				}
				if (maxLimitToCurrentSpot != -1) {
					if (dcs >= maxLimitToCurrentSpot) {
						isValid = false;
					}
				}
			}
			if (minLimitToAnchor != -1 || maxLimitToAnchor != -1) {
				double dca = Get_Distance(distAnchorX, distAnchorY, x, y);
				if (minLimitToAnchor != -1) {
					if (dca < minLimitToAnchor) {
						isValid = false;
					}
				}
				if (maxLimitToAnchor != -1) {
					if (dca >= maxLimitToAnchor) {
						isValid = false;
					}
				}
			}



		} while (!isValid);
		spotTo.x = x;
		spotTo.y = y;
		return 0;
	}

	/// <summary>
	/// The int cast truncates toward zero. With 16 px tiles, 37 gives 32 and -5 gives 0, not -16.
	/// </summary>
	public int Get_ValueLockedToTileSize(float value) {
		int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
		return (((int)(value / tileSize)) * tileSize);
	}

	public int Get_IndexOfRandomNode() {
		return Get_IndexOfRandomNode(-1);
	}

	/// <summary>
	/// When ignore is set, the method draws again until the index differs from it, so that case
	/// needs at least two nodes. With no nodes it returns -1, which Get_Node turns into null.
	/// </summary>
	public int Get_IndexOfRandomNode(int ignore) {
		if (!Is_NodesPresent()) {
			return -1;
		}
		int nodeSize = Get_Nodes().Count;
		int node = Get_SeededRandom().NextInt(nodeSize);
		if (ignore != -1) {
			while (node == ignore) {
				node = Get_IndexOfRandomNode();
			}
		}
		return node;
	}

	public OePoint Get_Node(int i) {
		if (!Is_NodesPresent()) {
			return null;
		}
		return Get_Nodes()[i];
	}

	public OePoint Get_RandomNode() {
		return Get_RandomNode(-1);
	}

	public OePoint Get_RandomNode(int ignore) {
		return Get_Node(Get_IndexOfRandomNode(ignore));
	}

	/// <summary>
	/// Chooses by horizontal distance only. On a tie, the later node replaces the kept one only if
	/// the kept node has no line of sight to the player and the later node does; each sight line
	/// starts at the node plus the offsets. Example: nodes at x 80 and 120 with the player at x 100
	/// tie at a distance of 20.
	/// </summary>
	public int Get_IndexOfClosestNodeToPlayerX(int losOffsetX, int losOffsetY) {
		if (!Is_NodesPresent()) {
			return -1;
		}
		float playerX = Get_PlayerX();
		float playerY = Get_PlayerY();
		OeList<OePoint> list = Get_Nodes();
		if (list.Count > 0) {
			float closest = float.MaxValue;
			int index = -1;
			for (int i = 0; i < list.Count; i++) {
				float dist = OeMath.Abs(list[i].x - playerX);
				if (dist < closest) {
					closest = dist;
					index = i;
				} else if (dist == closest) {
					if (!this.Is_LineOfSight(list[index].x + losOffsetX, list[index].y + losOffsetY, playerX, playerY) && this.Is_LineOfSight(list[i].x + losOffsetX, list[i].y + losOffsetY, playerX, playerY)) {
						index = i;
					}
				}
			}
			return index;
		}
		return -1;
	}
	/// <summary>
	/// Uses horizontal distance only, and a tie keeps the earlier node.
	/// </summary>
	public int Get_IndexOfClosestNodeToThing(OeThing thing) {
		if (!Is_NodesPresent()) {
			return -1;
		}
		float targetX = thing.Get_X();
		float targetY = thing.Get_Y();
		OeList<OePoint> list = Get_Nodes();
		if (list.Count > 0) {
			float closest = float.MaxValue;
			int index = -1;
			for (int i = 0; i < list.Count; i++) {
				float dist = OeMath.Abs(list[i].x - targetX);
				if (dist < closest) {
					closest = dist;
					index = i;
				}
			}
			return index;
		}
		return -1;
	}

	public OePoint Get_ClosestNodeToPlayerX(int losOffsetX, int losOffsetY) {
		return Get_Node(Get_IndexOfClosestNodeToPlayerX(losOffsetX, losOffsetY));
	}
	/// <summary>
	/// Uses vertical distance only. It returns null for an empty list, and a tie keeps the earlier
	/// node.
	/// </summary>
	public OePoint Get_ClosestNodeToPlayerY() {
		float playerY = Get_PlayerY();
		OeList<OePoint> list = Get_Nodes();
		if (list.Count > 0) {
			float closest = float.MaxValue;
			int index = -1;
			for (int i = 0; i < list.Count; i++) {
				float dist = OeMath.Abs(list[i].y - playerY);
				if (dist < closest) {
					closest = dist;
					index = i;
				}
			}
			return list[index];
		}
		return null;
	}

	/// <summary>
	/// The key comes from Get_TuningName, and the lookup is made under the instance name.
	/// </summary>
	public int Get_TuningAsInt(string dataName) {
		return OeTuningManager.GetTuningAsInt(Get_Name(), Get_TuningNameAsInt(dataName));
	}

	public float Get_TuningAsFloat(string dataName) {
		return OeTuningManager.GetTuning(Get_Name(), Get_TuningNameAsFloat(dataName));
	}

	public int Get_GlobalTuningAsInt(string dataName) {
		return OeTuningManager.GetGlobalTuningAsInt(Get_Name(), Get_TuningNameAsInt(dataName));
	}

	public float Get_GlobalTuningAsFloat(string dataName) {
		return OeTuningManager.GetGlobalTuning(Get_Name(), Get_TuningNameAsFloat(dataName));
	}

	/// <summary>
	/// The 777 variants pass only the key to the manager, although the key cache is still kept per
	/// instance name.
	/// </summary>
	public int Get_Global777TuningAsInt(string dataName) {
		return OeTuningManager.GetGlobal777TuningAsInt(Get_TuningNameAsInt(dataName));
	}

	public float Get_Global777TuningAsFloat(string dataName) {
		return OeTuningManager.GetGlobal777Tuning(Get_TuningNameAsFloat(dataName));
	}

	public int Get_System777TuningAsInt(string dataName) {
		return OeTuningManager.GetSystem777TuningAsInt(Get_TuningNameAsInt(dataName));
	}

	public float Get_System777TuningAsFloat(string dataName) {
		return OeTuningManager.GetSystem777Tuning(Get_TuningNameAsFloat(dataName));
	}

	private string Get_TuningNameAsInt(string dataName) {
		return Get_TuningName(_mMapTunings, "INT", dataName);
	}

	/// <summary>
	/// Builds tuning keys such as "[INT][speed]" and caches them in a static table keyed by
	/// instance name and then data name, so each string is built only once. Int and float
	/// tunings have a table each, which keeps two with the same name apart.
	/// </summary>
	private string Get_TuningName(OeDictionaryStringObject<OeDictionaryStringObject<string>> tunings, string dataType, string dataName) {
		string name = Get_Name();
		if (!tunings.ContainsKey(name)) {
			tunings.Add(name, new OeDictionaryStringObject<string>());
		}
		OeDictionaryStringObject<string> map = tunings[name];
		if (!map.ContainsKey(dataName)) {
			map.Add(dataName, "[" + dataType + "][" + dataName + "]");
		}
		return map[dataName];
	}
	public string Get_TuningNameAsFloat(string dataName) {
		return Get_TuningName(_mMapTuningsFloat, "FLT", dataName);
	}

	// Only 1 direction can be used at once, set the direction to 0 to ignore
	public int Get_AmountOfTiles(float x, float y, int directionX, int directionY, int[] types) {
		return Get_AmountOfTiles(x, y, directionX, directionY, types, -1);
	}

	/// <summary>
	/// Walks up to 50 cells from the grid cell of (x, y) in the given direction. It returns the
	/// step count of the first cell whose value is in types, counting the starting cell as step 0,
	/// or returnOnFailure if none matches. Example: direction (1, 0) with a matching tile three
	/// cells to the right returns 3.
	/// </summary>
	public int Get_AmountOfTiles(float x, float y, int directionX, int directionY, int[] types, int returnOnFailure) {
		int tileX = Get_CollisionEngine().GetCollisionGridPositionX(x);
		int tileY = Get_CollisionEngine().GetCollisionGridPositionY(y);
		int limit = 50;

		for (int i = 0; i < limit; i++) {
			int currX = tileX + i * directionX;
			int currY = tileY + i * directionY;
			int c = Get_CollisionEngine().GetCollisionBitSafeGrid(currX, currY, -1);
			for (int j = 0; j < types.Length; j++) {
				if (c == types[j]) {
					return i;
				}
			}
		}
		return returnOnFailure;
	}

	// Given the x, y and a collection of tile types, return the closest direction, 0,1,2, or 3 based on the cardinal directions

	public int Get_NearestTileDirection(float x, float y, int[] types) {
		// Later tests win ties, so with equal counts down beats up, up beats right and right beats
		// left. One of the four is always the smallest, so -1 is never returned.
		int result = -1;

		int up = Get_AmountOfTiles(x, y, 0, -1, types, 999);
		int down = Get_AmountOfTiles(x, y, 0, 1, types, 999);
		int left = Get_AmountOfTiles(x, y, -1, 0, types, 999);
		int right = Get_AmountOfTiles(x, y, 1, 0, types, 999);
		if (left <= right && left <= down && left <= up) {
			result = THING_DIRECTION_LEFT;
		}
		if (right <= left && right <= down && right <= up) {
			result = THING_DIRECTION_RIGHT;
		}
		if (up <= down && up <= left && up <= right) {
			result = THING_DIRECTION_UP;
		}
		if (down <= up && down <= left && down <= right) {
			result = THING_DIRECTION_DOWN;
		}
		return result;
	}

	/// <summary>
	/// The point is left unchanged only if no direction matches, a result Get_NearestTileDirection
	/// does not produce.
	/// </summary>
	public void Get_NearestTileDirectionAsPoint(OePoint point, float x, float y, int[] types) {
		int r = Get_NearestTileDirection(x, y, types);
		if (r == THING_DIRECTION_UP) {
			THING_POINT_UP.CopyTo(point);
			return;
		}
		if (r == THING_DIRECTION_RIGHT) {
			THING_POINT_RIGHT.CopyTo(point);
			return;
		}
		if (r == THING_DIRECTION_DOWN) {
			THING_POINT_DOWN.CopyTo(point);
			return;
		}
		if (r == THING_DIRECTION_LEFT) {
			THING_POINT_LEFT.CopyTo(point);
			return;
		}
	}

	// If out of bounds, add to this bounds
	public int Get_AmountOfTilesInDirection(float x, float y, int direction, int outOfBoundsExtra, int[] types) {
		return Get_AmountOfTilesInDirection(x, y, direction, outOfBoundsExtra, types, -1);
	}

	/*
	 returnValue: -1 = doesn't exist in shortcut
	 returnValue: 1 = nearest tile
	  */
	public int Get_AmountOfTilesInDirection(float x, float y, int direction, int outOfBoundsExtra, int[] types, int returnValue) {
		// All four lengths are measured even though only one is returned. Directions other than
		// 0–3, the diagonals included, give -1.
		int convertedX = Get_CollisionEngine().GetCollisionGridPositionX(x);
		int convertedY = Get_CollisionEngine().GetCollisionGridPositionY(y);
		int up = Get_LengthUntilTiles(convertedX, convertedY, 0, -1, outOfBoundsExtra, types, returnValue);
		int down = Get_LengthUntilTiles(convertedX, convertedY, 0, 1, outOfBoundsExtra, types, returnValue);
		int left = Get_LengthUntilTiles(convertedX, convertedY, -1, 0, outOfBoundsExtra, types, returnValue);
		int right = Get_LengthUntilTiles(convertedX, convertedY, 1, 0, outOfBoundsExtra, types, returnValue);
		if (direction == THING_DIRECTION_UP) {
			return up;
		}
		if (direction == THING_DIRECTION_RIGHT) {
			return right;
		}
		if (direction == THING_DIRECTION_DOWN) {
			return down;
		}
		if (direction == THING_DIRECTION_LEFT) {
			return left;
		}
		return -1;
	}

	// If out of bounds, add to this bounds
	public int Get_LengthUntilTiles(int x, int y, int directionX, int directionY, int outOfBoundsExtra, int[] types) {
		return Get_LengthUntilTiles(x, y, directionX, directionY, outOfBoundsExtra, types, -1);
	}

	/*
	returnValue: -1 = doesn't exist in shortcut
	returnValue: 1 = nearest tile
	 */
	// If out of bounds, add to this bounds
	public int Get_LengthUntilTiles(int x, int y, int directionX, int directionY, int outOfBoundsExtra, int[] types, int returnValue) {
		// Walks up to 100 cells from grid cell (x, y). Leaving the grid returns the steps taken
		// plus outOfBoundsExtra. A null types list stops at any non-zero cell; otherwise the walk
		// stops at a listed value. Running out of steps returns returnValue.
		int limit = 100;
		int maxX = Get_CollisionEngine().GetCollisionGrid().GetLength(0);
		int maxY = Get_CollisionEngine().GetCollisionGrid().GetLength(1);
		for (int i = 0; i < limit; i++) {
			int currX = x + i * directionX;
			int currY = y + i * directionY;

			if (currX < 0 || currX > maxX - 1 || currY < 0 || currY > maxY - 1) {
				return i + outOfBoundsExtra;
			}

			int c = Get_CollisionEngine().GetCollisionGrid()[currX, currY];
			if (types == null) {
				if (c != 0) {
					return i;
				}
			} else {
				for (int j = 0; j < types.Length; j++) {
					if (c == types[j]) {
						return i;
					}
				}
			}

		}
		return returnValue;
	}

	public OeMapManager Get_MapManager() {
		return Get_Map().GetMapManager();
	}

	public OeAnimation Get_Animation(int state, int phase) {
		return Get_Drawer().GetAnimation(state, phase);
	}

	public OeAnimation Get_CurrentAnimation(int state) {
		return Get_Drawer().GetCurrentAnimation(state);
	}

	/// <summary>
	/// Counts clockwise from up, one step per 45 degrees: 0 up, 1 up-right, 2 right, 3 down-right,
	/// 4 down, 5 down-left, 6 left, and 7 or any other value up-left. This numbering differs from
	/// THING_DIRECTION_, where 1 means right.
	/// </summary>
	public void Get_PointDirectionFromEightWayIntegerDirection(OePoint pnt, int value) {
		switch (value) {
		case 0:
			pnt.x = 0;
			pnt.y = -1;
			break;
		case 1:
			pnt.x = 1;
			pnt.y = -1;
			break;
		case 2:
			pnt.x = 1;
			pnt.y = 0;
			break;
		case 3:
			pnt.x = 1;
			pnt.y = 1;
			break;
		case 4:
			pnt.x = 0;
			pnt.y = 1;
			break;
		case 5:
			pnt.x = -1;
			pnt.y = 1;
			break;
		case 6:
			pnt.x = -1;
			pnt.y = 0;
			break;
		default:
			pnt.x = -1;
			pnt.y = -1;
			break;
		}
	}
	

	/// <summary>
	/// The map's first player. Many helpers here measure against it rather than against the closest
	/// player.
	/// </summary>
	public OeThing Get_Player() {
		return Get_Map().GetFirstPlayer();
	}

	public OeThing Get_Player(int i) {
		return Get_Map().GetPlayer(i);
	}

	public OeThing Get_ClosestPlayer() {
		return Get_Map().GetClosestPlayer(Get_X(), Get_Y());
	}


	public float Get_PlayerX() {
		return Get_Player().Get_X();
	}

	public float Get_PlayerY() {
		return Get_Player().Get_Y();
	}

	public float Get_PlayerX(int i) {
		return Get_Player(i).Get_X();
	}

	public float Get_PlayerY(int i) {
		return Get_Player(i).Get_Y();
	}

	public float Get_ClosestPlayerX() {
		return Get_ClosestPlayer().Get_X();
	}

	public float Get_ClosestPlayerY(int i) {
		return Get_ClosestPlayer().Get_Y();
	}

	public double Get_AngleToPlayer() {
		return Get_AngleToThing(Get_Player());
	}

	public double Get_AngleToPlayer(int i) {
		return Get_AngleToThing(Get_Player(i));
	}

	public double Get_AngleToClosestPlayer() {
		return Get_AngleToThing(Get_ClosestPlayer());
	}

	public double Get_AngleToThing(OeThing t) {
		return Get_AngleToSomewhere(t.Get_X(), t.Get_Y());
	}

	public double Get_AngleToSomewhere(float otherX, float otherY) {
		return Get_Angle(Get_X(), Get_Y(), otherX, otherY);
	}

	/// <summary>
	/// Returns the angle in radians from the first point to the second. With y growing downward, 0
	/// points right and π/2 points down. Example: (0,0) to (0,10) gives π/2.
	/// </summary>
	public static double Get_Angle(float x1, float y1, float x2, float y2) {
		return OeMath.Atan2(y2 - y1, x2 - x1);
	}

	public void Get_VectorAngle(float x1, float y1, float x2, float y2, OeVector2 vec) {
		double a = Get_Angle(x1, y1, x2, y2);
		Get_VectorFromRadianAngle(a, vec);
	}

	public void Get_VectorAngleToSomewhere(float otherX, float otherY, OeVector2 vec) {
		Get_VectorAngle(Get_X(), Get_Y(), otherX, otherY, vec);
	}

	public int Get_Width() {
		return Get_Body().GetWidth();
	}

	public int Get_Height() {
		return Get_Body().GetHeight();
	}

	// Get collision grid position based on the body (top right side)
	public int Get_BodyCollisionGridPositionX() {
		return Get_CollisionEngine().GetCollisionGridPositionX(Get_Body().GetPositionX());
	}

	public int Get_BodyCollisionGridPositionY() {
		return Get_CollisionEngine().GetCollisionGridPositionY(Get_Body().GetPositionY());
	}

	// Count how many of each summons exist for a given thing by name
	public int Get_AmountOfSummonsByName(string name) {
		// Completed summons still in the map's list are counted as well.
		int amount = 0;
		OeList<OeThing> list = Get_Map().GetThings();
		for (int i = 0; i < list.Count; i++) {
			OeThing t = list[i];
			if (t.Get_MasterThingId() == Get_ThingId()) {
				if (t.Get_Name().Equals(name)) {
					amount++;
				}
			}
		}
		return amount;
	}

	public int Get_AmountOfSummons() {
		int amount = 0;
		OeList<OeThing> list = Get_Map().GetThings();
		for (int i = 0; i < list.Count; i++) {
			OeThing t = list[i];
			if (t.Get_MasterThingId() == Get_ThingId()) {
				amount++;
			}
		}
		return amount;
	}

	public int Get_SettingToInt(string setting) {
		return OeUtils.TryParseInt(Get_Setting(setting));
	}

	public bool Get_SettingToBooleanByChar(string setting) {
		return OeUtils.TryParseBooleanFromChar(Get_Setting(setting));
	}

	public float Get_SettingToFloat(string setting) {
		return OeUtils.TryParseFloat(Get_Setting(setting));
	}
	/// <summary>
	/// Only the exact strings "T" and "TRUE" count as true. A missing setting leaves target null
	/// and the Equals call throws, so the key must be present.
	/// </summary>
	public bool Get_SettingToBoolean(string setting) {
		string target = Get_Setting(setting);
		if (target.Equals("T") || target.Equals("TRUE")) {
			return true;
		}
		return false;
	}

	public double Get_DistanceFromSomewhere(float x2, float y2) {
		float x1 = Get_X();
		float y1 = Get_Y();
		return Get_Distance(x1, y1, x2, y2);
	}

	public static double Get_Distance(float x1, float y1, float x2, float y2) {
		float dx = OeMath.Abs(x1 - x2);
		float dy = OeMath.Abs(y1 - y2);
		return OeMath.Sqrt(dx * dx + dy * dy);
	}

	// Angle to direction conversions
	public static double Get_VectorFromRadianAngleX(double radianAngle) {
		return OeMath.Cos(radianAngle);
	}

	public static double Get_VectorFromRadianAngleY(double radianAngle) {
		return OeMath.Sin(radianAngle);
	}

	public void Get_VectorFromRadianAngle(double radianAngle, OeVector2 vec) {
		vec.x = (float)Get_VectorFromRadianAngleX(radianAngle);
		vec.y = (float)Get_VectorFromRadianAngleY(radianAngle);
	}

	public void Get_VectorFromDegreeAngle(float degreeAngle, OeVector2 vec) {
		Get_VectorFromRadianAngle(OeMath.ToRadians(degreeAngle), vec);
	}

	public double Get_VectorDirectionToPlayerX() {
		return Get_VectorFromRadianAngleX(Get_AngleToPlayer());
	}

	public double Get_VectorDirectionToPlayerY() {
		return Get_VectorFromRadianAngleY(Get_AngleToPlayer());
	}

	// Legacy version, do not use in new things, use Get_VectorToAngle
	public double Get_VectorToAngleLegacyDoNotUse(float x, float y) {
		// Measures from straight up, turning toward +x: (0,-1) gives 0 and (1,0) gives π/2.
		// Get_VectorToAngle instead gives 0 for (1,0).
		return OeMath.Atan2(x, -y);
	}

	public double Get_VectorToAngle(float x, float y) {
		return OeMath.Atan2(y, x);
	}

	/// <summary>
	/// Adds or subtracts 2π until the angle lies in [-π, π]. Example: 4 rad becomes about -2.28.
	/// </summary>
	public double Get_WrappedAngle(double radians) {
		// [-pi, pi]
		while (radians < -Math.PI) {
			radians += Math.PI * 2;
		}
		while (radians > Math.PI) {
			radians -= Math.PI * 2;
		}
		return radians;
	}

	/// <summary>
	/// Adds or subtracts 360 until the degree lies in [0, 360]. 360 itself stays 360, and -30
	/// becomes 330.
	/// </summary>
	public float Get_WrappedDegreeAngle(float degree) {
		// [0, 360]
		while (degree < 0) {
			degree += 360;
		}
		while (degree > 360) {
			degree -= 360;
		}
		return degree;
	}

	/// <summary>
	/// Turns current toward target by at most limit, going the shorter way round. Example: target
	/// 3.0, current -3.0 and limit 0.1 give a wrapped difference of about -0.28, which is clamped
	/// to -0.1, so the result is -3.1.
	/// </summary>
	public double Get_LimitedAngle(double target, double current, double limit) {
		double m = Get_AngleDifference(target, current);
		double l = limit;
		m = OeMath.Min(m, l);
		m = OeMath.Max(m, -l);
		return current + m;
	}

	public double Get_AngleDifference(double target, double current) {
		return Get_WrappedAngle(target - current);

	}

	// OriginalSize
	public int Get_OriginalWidth() {
		return Get_Body().GetOriginalWidth();
	}

	public int Get_OriginalHeight() {
		return Get_Body().GetOriginalHeight();
	}

	// Sound
	public OeAudioManager Get_AudioManager() {
		return OeAudioManager.Instance();
	}

	// Summon
	public OeThing Get_SummonByName(string name) {
		OeList<OeThing> list = Get_Map().GetThings();
		for (int i = 0; i < list.Count; i++) {
			OeThing t = list[i];
			if ((t.Get_MasterThingId() == Get_ThingId()) && t.Get_Name().Equals(name)) {
				return t;
			}
		}
		return null;
	}

	public OeThing Get_SummonByTag(int tag) {
		OeList<OeThing> list = Get_Map().GetThings();
		for (int i = 0; i < list.Count; i++) {
			OeThing t = list[i];
			if ((t.Get_MasterThingId() == Get_ThingId()) && t.Get_Tag() == tag) {
				return t;
			}
		}
		return null;
	}

	public OeThing Get_ThingWithThingId(int thingId) {
		OeList<OeThing> list = Get_Map().GetThings();
		for (int i = 0; i < list.Count; i++) {
			OeThing t = list[i];
			if (t.Get_ThingId() == thingId) {
				return t;
			}
		}
		return null;
	}

	public OeThing Get_ClosestThingWithTag(int tag, bool isUsingIndex, bool checkOnScreen, float cameraMul) {
		return Get_ClosestThingWithTag(tag, isUsingIndex, checkOnScreen, cameraMul, false, 0, 0);
	}

	/// <summary>
	/// Skips things that are not started or are complete. With isUsingIndex, tag is a channel index
	/// and any non-empty channel matches; otherwise channel 0 must equal tag. Optional on-screen
	/// and line-of-sight filters follow, and the nearest passing thing wins, with the earlier one
	/// kept on a tie. This thing itself can also match.
	/// </summary>
	public OeThing Get_ClosestThingWithTag(int tag, bool isUsingIndex, bool checkOnScreen, float cameraMul, bool usesLineOfSight, float losOffsetX, float losOffsetY) {
		OeList<OeThing> list = Get_Map().GetThings();
		int closestIndex = -1;
		double closestDistance = double.MaxValue;
		for (int i = 0; i < list.Count; i++) {
			OeThing t = list[i];
			if (!t.Is_Started()) {
				continue;
			}
			if (t.Is_Complete()) {
				continue;
			}
			if ((!isUsingIndex && t.Get_Tag() != tag) || (isUsingIndex && t.Get_TagByIndex(tag) == -1)) {
				continue;
			}
			bool acceptable = true;
			if (checkOnScreen && !t.Is_OnScreen(cameraMul)) {
				acceptable = false;
			}

			if (acceptable) {
				if (usesLineOfSight) {
					if (!Is_InLineOfSightWith(t.Get_X(), t.Get_Y(), losOffsetX, losOffsetY)) {
						acceptable = false;
					}
				}
			}
			if (acceptable) {
				double dist = Get_DistanceToSomewhere(t.Get_X(), t.Get_Y());
				if (dist < closestDistance) {
					closestIndex = i;
					closestDistance = dist;
				}
			}
		}
		if (closestIndex != -1) {
			return list[closestIndex];
		}
		return null;
	}

	public OeRandom Get_SeededRandom() {
		return _mSeededRandom;
	}

	// Direction
	public int Get_DirectionToPlayerX() {
		// Uses body positions directly, so both this thing and the first player need bodies.
		return Get_DirectionHelper(Get_Player().Get_Body().GetPositionX(), Get_Body().GetPositionX());
	}

	public int Get_DirectionToPlayerY() {
		return Get_DirectionHelper(Get_Player().Get_Body().GetPositionY(), Get_Body().GetPositionY());
	}

	public int Get_DirectionToSomewhereX(float value) {
		return Get_DirectionHelper(value, Get_X());
	}

	public int Get_DirectionToSomewhereY(float value) {
		return Get_DirectionHelper(value, Get_Y());
	}

	/// <summary>
	/// Only a strictly smaller target gives -1; an equal value counts as 1.
	/// </summary>
	public int Get_DirectionHelper(float target, float me) {
		if (target < me) {
			return -1;
		}
		return 1;
	}

	/// <summary>
	/// Returns true when the player is strictly to the left.
	/// </summary>
	public bool Get_DirectionToPlayerBoolean() {
		if (Get_DirectionToPlayerX() == 1) {
			return false;
		}
		return true;
	}

	public bool Get_Direction(int value) {
		if (value > 0) {
			return true;
		}
		return false;
	}

	public float Get_DistanceToPlayerY(int offset) {
		return OeMath.Abs((Get_Y() + offset) - Get_Player().Get_Y());
	}

	public float Get_DistanceToPlayerY() {
		return Get_DistanceToPlayerY(0);
	}

	// The directionality doesn't matter, just the distance
	public float Get_DistanceToPlayerX() {
		return OeMath.Abs(Get_X() - Get_Player().Get_X());
	}

	public float Get_DistanceWithInitialToPlayerX() {
		return OeMath.Abs(Get_InitialX() - Get_Player().Get_X());

	}

	public double Get_DistanceToPlayer() {
		OeThing player = Get_Player();
		return Get_DistanceToSomething(player);
	}

	public double Get_DistanceToSomething(OeThing thing) {
		return Get_DistanceToSomewhere(thing.Get_X(), thing.Get_Y());
	}

	// Distance between two things
	public double Get_DistanceToSomewhere(float x, float y) {
		float dx = OeMath.Abs(Get_X() - x);
		float dy = OeMath.Abs(Get_Y() - y);
		return OeMath.Sqrt(OeMath.Pow(dx, 2) + OeMath.Pow(dy, 2));
	}

	// Random positive or negative direction (binary)
	public int Get_RandomBinaryDirection() {
		return Get_RandomBinaryDirection(Get_SeededRandom());
	}

	/// <summary>
	/// A draw of 0 gives 1, and any other value gives -1.
	/// </summary>
	public int Get_RandomBinaryDirection(OeRandom random) {
		int r = random.NextInt(2);
		if (r != 0) {
			return -1;
		}
		return 1;
	}

	public int Get_RandomDirection() {
		return Get_RandomDirection(Get_SeededRandom());
	}

	/// <summary>
	/// A draw of 0 gives -1, 1 gives 1, and 2 gives 0.
	/// </summary>
	public int Get_RandomDirection(OeRandom random) {
		int r = random.NextInt(3);
		if (r == 0) {
			return -1;
		}
		if (r == 1) {
			return 1;
		}
		return 0;
	}

	// ARCs
	// Returns X velocity required to throw an object in an arc at a given target position and travel time in the air, measured in frames. You can then multiply this by any additional multiplier you want.
	// use distance by distance if you want small ranges to count
	public float Get_ArcVelocityX(float targetPosX, float throwPosX, int travelTime, float mul) {
		// Example: a target at 200, a thrower at 100, 50 frames and mul 1 give 2 per frame.
		return ((targetPosX - throwPosX) / travelTime) * mul;
	}

	// Vertical component of arc formula
	public float Get_ArcVelocityY(float targetPosY, float throwPosY, float grav, int travelTime, float mul) {
		// Solves target = throw + v·t + ½·g·t² for v. Example: the same height, grav 0.5 and 20
		// frames give (0 − 0.5·0.5·400)/20 = -5, an upward start because y grows downward.
		return (targetPosY - throwPosY - (0.5f * grav * travelTime * travelTime)) / travelTime * mul;
	}


	// Level Frame Count

	public int Get_LevelFrameCount() {
		return Get_Map().GetLevelFrameCount();
	}

	// Collision
	public int Get_CollisionBit(float posX, float posY, int tileSize, int offsetX, int offsetY) {
		return Get_CollisionEngine().GetCollisionBit(posX + (tileSize * offsetX), posY + (tileSize * offsetY));
	}

	// Camera helper
	public int Get_DirectionFromCameraSideX() {
		if (Is_OnRightSideOfScreen()) {
			return 1;
		} else {
			return -1;
		}
	}

	public int Get_DirectionFromCameraSideY() {
		if (Is_OnBottomSideOfScreen()) {
			return 1;
		} else {
			return -1;
		}
	}

	// Support
	// Is Player but not Fake
	public bool Is_Player() {
		// The storage reset sets -1, so only a number given through Base_SetPlayerNumber makes
		// this true.
		return _mPlayerNumber != -1;
	}

	public bool Is_OnRightSideOfScreen() {
		if (Get_X() >= Get_Camera().GetCenterX()) {
			return true;
		} else {
			return false;
		}
	}

	public bool Is_OnBottomSideOfScreen() {
		if (Get_Y() >= Get_Camera().GetCenterY()) {
			return true;
		} else {
			return false;
		}
	}

	// Values
	public bool Is_Disabled() {
		return _mIsDisabled;
	}

	public bool Is_CompletePermanently() {
		return _mIsCompletePermanently;
	}

	public bool Is_NodesPresent() {
		return _mListNodes.Count != 0;
	}

	public bool Is_TagPresent(int i) {
		if (_mTag[i] != -1) {
			return true;
		}
		return false;
	}

	public bool Is_DrawPresent() {
		return _mDrawer != null;
	}

	public bool Is_BodyPresent() {
		return _mBody != null;
	}

	public bool Is_MenuObject() {
		return _mIsMenuObject;
	}

	public bool Is_Started() {
		return _mIsStarted;
	}

	public bool Is_Summon() {
		return _mMasterThingId != -1;
	}

	public bool Is_Complete() {
		return _mIsComplete;
	}

	public bool Is_ResetDisabled() {
		return _mIsResetDisabled;
	}

	public bool Is_OnScreen() {
		return Is_OnScreen(1.0f);
	}

	/// <summary>
	/// Without a body, a tile-sized square centred on the fake position is tested. mul scales the
	/// camera area.
	/// </summary>
	public bool Is_OnScreen(float mul) {
		if (!Is_BodyPresent()) {
			int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
			if (Get_Camera().IntersectsCamera((int)_mFakePosition.x - (tileSize / 2), (int)_mFakePosition.y - (tileSize / 2), tileSize, tileSize, mul)) {
				return true;
			}
			return false;
		}
		return Get_Camera().IntersectsCamera(Get_Body().GetRect(), mul);
	}

	public bool Is_OnScreenExtended() {
		return Is_OnScreen(OeCamera.EXTENDED_CAMERA);
	}

	private bool Is_InitialSettingsMapPresent() {
		string name = Get_TypeName();
		if (_mMapInitialSettings.ContainsKey(name)) {
			return true;
		}
		return false;
	}

	public bool Is_SettingsPresent() {
		return Get_Settings().Count != 0;
	}

	public bool Is_FlipX() {
		return Get_Drawer().IsFlipX();
	}

	public bool Is_FlipY() {
		return Get_Drawer().IsFlipY();
	}

	// More collision
	public bool Is_NearCollisionLowerRight(int xDirection, int yDirection, byte[] collisionToCheck) {
		OeRectangle r = Get_Body().GetRect();
		return Get_CollisionEngine().CheckSurroundingCollision(r.GetRight(), r.GetBottom(), xDirection, yDirection, collisionToCheck);
	}

	public bool Is_NearCollisionLowerLeft(int xDirection, int yDirection, byte[] collisionToCheck) {
		OeRectangle r = Get_Body().GetRect();
		return Get_CollisionEngine().CheckSurroundingCollision(r.GetLeft(), r.GetBottom(), xDirection, yDirection, collisionToCheck);
	}

	public bool Is_NearCollisionUpperCenter(int xDirection, int yDirection, byte[] collisionToCheck) {
		OeRectangle r = Get_Body().GetRect();
		return Get_CollisionEngine().CheckSurroundingCollision(r.GetCenterX(), r.GetTop(), xDirection, yDirection, collisionToCheck);
	}

	public bool Is_NearCollisionLowerCenter(int xDirection, int yDirection, byte[] collisionToCheck) {
		OeRectangle r = Get_Body().GetRect();

		return Get_CollisionEngine().CheckSurroundingCollision(r.GetCenterX(), r.GetBottom(), xDirection, yDirection, collisionToCheck);
	}

	public bool Is_NearCollisionMiddleRight(int xDirection, int yDirection, byte[] collisionToCheck) {
		OeRectangle r = Get_Body().GetRect();
		return Get_CollisionEngine().CheckSurroundingCollision(r.GetRight(), r.GetCenterY(), xDirection, yDirection, collisionToCheck);
	}

	public bool Is_NearCollisionMiddleLeft(int xDirection, int yDirection, byte[] collisionToCheck) {
		OeRectangle r = Get_Body().GetRect();
		return Get_CollisionEngine().CheckSurroundingCollision(r.GetLeft(), r.GetCenterY(), xDirection, yDirection, collisionToCheck);
	}

	public bool Is_NearCollisionUpperRight(int xDirection, int yDirection, byte[] collisionToCheck) {
		OeRectangle r = Get_Body().GetRect();
		return Get_CollisionEngine().CheckSurroundingCollision(r.GetRight(), r.GetTop(), xDirection, yDirection, collisionToCheck);
	}

	public bool Is_NearCollisionCenter(int xDirection, int yDirection, byte[] collisionToCheck) {
		OeRectangle r = Get_Body().GetRect();
		return Get_CollisionEngine().CheckSurroundingCollision(r.GetCenterX(), r.GetCenterY(), xDirection, yDirection, collisionToCheck);
	}

	public bool Is_NearCollision(int x, int y, int xDirection, int yDirection, byte[] collisionToCheck) {
		return Get_CollisionEngine().CheckSurroundingCollision(x, y, xDirection, yDirection, collisionToCheck);
	}

	public bool Is_NearCollisionUpperLeft(int xDirection, int yDirection, byte[] collisionToCheck) {
		OeRectangle r = Get_Body().GetRect();
		return Get_CollisionEngine().CheckSurroundingCollision(r.GetLeft(), r.GetTop(), xDirection, yDirection, collisionToCheck);
	}

	// Line of sight

	public bool Is_InLineOfSightWithPlayer() {
		return Is_InLineOfSightWithPlayer(0, 0);
	}
	public bool Is_LineOfSight(float x1, float y1, float x2, float y2) {
		return Is_LineOfSight(x1, y1, x2, y2, true);
	}
	public bool Is_LineOfSight(float x1, float y1, float x2, float y2, bool respectOneWays) {
		return Get_CollisionEngine().HasLineOfSight(x1, y1, x2, y2, respectOneWays);
	}
	public bool Is_InLineOfSightWith(float targetX, float targetY, float offsetX, float offsetY) {
		return Is_InLineOfSightWith(targetX, targetY, offsetX, offsetY, true);
	}
	public bool Is_InLineOfSightWith(float targetX, float targetY, float offsetX, float offsetY, bool respectOneWays) {
		return Is_LineOfSight(Get_X() + offsetX, Get_Y() + offsetY, targetX, targetY, respectOneWays);
	}

	public bool Is_InLineOfSightWithPlayer(float offsetX, float offsetY) {
		return Is_InLineOfSightWith(Get_PlayerX(), Get_PlayerY(), offsetX, offsetY);
	}

	/// <summary>
	/// degree is the absolute value of the wrapped angle to the closest player, from 0 to 180. The
	/// check therefore passes only within limAngle of horizontal in either direction, and
	/// Is_InLineOfSightWithPlayer must also hold. Example: an angle of -170° gives 170, which
	/// passes with limAngle 15 because |180 − 170| = 10.
	/// </summary>
	public bool Is_InLineOfSightWithPlayer(float offsetX, float offsetY, int limAngle) {
		int degree = (int)OeMath.Abs(OeMath.ToDegrees((float)Get_WrappedAngle(Get_AngleToClosestPlayer())));
		return ((OeMath.Abs(180 - degree) < limAngle || OeMath.Abs(0 - degree) < limAngle)) && Is_InLineOfSightWithPlayer(offsetX, offsetY);
	}

	public bool Is_ArrayContainValue(int value, int[] array) {
		for (int i = 0; i < array.Length; i++) {
			if (array[i] == value) {
				return true;
			}
		}
		return false;
	}

	// Is the player touching the object's body (or within a buffer range). Good for pushing away the player
	public bool Is_PlayerNearBody(int buffer) {
		// The body's rectangle grows by buffer on every side before the intersection test.
		// Example: a 16×16 body with buffer 4 tests a 24×24 box.
		return OeRectangle.Intersects(Get_Player().Get_Body().GetRect(), Get_Body().GetRect().GetLeft() - buffer, Get_Body().GetRect().GetTop() - buffer, Get_Width() + (buffer * 2), Get_Height() + (buffer * 2));
	}

	public bool Is_ClosestPlayerNearBody(int buffer) {
		return OeRectangle.Intersects(Get_ClosestPlayer().Get_Body().GetRect(), Get_Body().GetRect().GetLeft() - buffer, Get_Body().GetRect().GetTop() - buffer, Get_Width() + (buffer * 2), Get_Height() + (buffer * 2));
	}

	/// <summary>
	/// Uses the body's centre, so the thing counts once more than half of it is past the left edge.
	/// </summary>
	public bool Is_OnLeftSide() {
		if (Get_Body().GetRect().GetCenterX() < Get_Camera().GetLeft()) {
			return true;
		}
		return false;
	}

	public bool Is_OnRightSide() {
		if (Get_Body().GetRect().GetCenterX() > Get_Camera().GetRight()) {
			return true;
		}
		return false;
	}

	public bool Is_OnTopSide() {
		if (Get_Body().GetRect().GetCenterY() < Get_Camera().GetTop()) {
			return true;
		}
		return false;
	}

	public bool Is_OnBottomSide() {
		if (Get_Body().GetRect().GetCenterY() > Get_Camera().GetBottom()) {
			return true;
		}
		return false;
	}

	public bool Is_UnderCamera() {
		return Is_UnderCamera(0);
	}

	/// <summary>
	/// True only when the body's top is below the camera's bottom plus the offset, that is, when
	/// the whole body is out of view below.
	/// </summary>
	public bool Is_UnderCamera(int bottomOffset) {
		if (Get_Body().GetRect().GetTop() > Get_Camera().GetBottom() + bottomOffset) {
			return true;
		}
		return false;
	}

	public bool Is_NearPlayerX(int buffer) {
		if (Get_DistanceToPlayerX() < buffer) {
			return true;
		}
		return false;
	}

	public bool Is_NearPlayerY(int buffer) {
		if (Get_DistanceToPlayerY() < buffer) {
			return true;
		}
		return false;
	}

	// Animations
	public bool Is_OnDrawPhase(int state, int phaseToCheck) {
		if (Get_Drawer().GetCurrentImagePhase(state) == phaseToCheck) {
			return true;
		} else {
			return false;
		}
	}

	public bool Is_AnimationComplete(int state, int phase) {
		OeAnimation anim = Get_Animation(state, phase);
		return anim != null && anim.IsAnimationComplete();
	}

	public bool Is_ImagePhaseTheSame(int state, int phase) {
		if (Get_CurrentImagePhase(state) == phase) {
			return true;
		} else {
			return false;
		}
	}

	public bool Is_LevelFrameCountModuloOverHalf(int value) {
		return Get_LevelFrameCount() % value >= value / 2;
	}

	public bool Is_LevelFrameCountModulo(int value, int target) {
		return Get_LevelFrameCount() % value == target;
	}

	public bool Is_IgnoringTransitions() {
		return _mIsIgnoringTransitions;
	}

	public bool Is_IgnoringTransitionsJustDraw() {
		return _mIsIgnoringTransitionsJustDraw;
	}


	public bool Is_UpdateDisabled() {
		return _mIsUpdateDisabled;
	}

	public bool Is_DrawDisabled() {
		return _mIsDrawDisabled;
	}

	public bool Is_DrawUpdateDisabled() {
		return _mIsDrawUpdateDisabled;
	}

	public override string ToString() {
		return Get_Name();
	}
}
}
