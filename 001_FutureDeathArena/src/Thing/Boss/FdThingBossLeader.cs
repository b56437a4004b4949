/*
 * Runs a multi-phase boss fight one frame at a time. Do_Action plays the kit's intro and death
 * loops, then dispatches on mMove to one move method per frame. Each move is a timeline keyed on
 * mCounter: it teleports the boss with TeleportSomewhere and spawns bullets, summons and barrier
 * walls on exact frames. At END_OF_MOVE it sets MOVE_CHOOSE without clearing mCounter, and
 * MoveChoose resets the counters and picks the next move through mMoveGetter. ColumnsHelper reads
 * the shared mCounter, so its callers must run on every frame of a move.
 */
using Microsoft.Xna.Framework.Graphics;
using AlreNo.LevelData;
using AlreNo.Utils;
using AlreNo.ThingKit;
using AlreNo.Thing;
using AlreNo.Collision;
using AlreNo.Globals;
using FutureDeathArena.Thing.Mini;
using AlreNo.Resources;
using FutureDeathArena.Thing.Object;
using FutureDeathArena.Thing.Sys;
namespace FutureDeathArena.Thing.Boss
{
/// <summary>
/// Boss enemy whose behaviour is a set of timed moves sharing one frame counter and a few helper
/// fields; Do_JustStarted clears the per-fight fields so a restarted fight begins from the same
/// state.
/// </summary>
internal class FdThingBossLeader : FdThing
{
/// <summary>
/// Frame of mCounter at which every move except MoveFinal and MoveBlowUp hands over to MOVE_CHOOSE.
/// The counter is left at 1740 and MoveChoose picks at 1800, so moves are 60 frames apart.
/// </summary>
public const int END_OF_MOVE = 1740;
/// <summary>
/// Frames a full teleport takes; TeleportSomewhere splits it into four 30-frame quarters, and most
/// moves spend mCounter 0 to 119 teleporting before they attack.
/// </summary>
public const int TELEPORT_TIME = 120;
/// <summary>
/// Not an attack: it marks the wait in which MoveChoose picks the next move. The values 0 to 8
/// below name the moves in the same order as the AddMove calls in the constructor, and they are
/// what AddConstraint receives.
/// </summary>
public const int MOVE_CHOOSE = -1;
public const int MOVE_MOTH = 0;
public const int MOVE_BALL_ROBOT = 1;
public const int MOVE_SWORD = 2;
public const int MOVE_BARRAGE = 3;
public const int MOVE_COLUMNS = 4;
public const int MOVE_NEEDLE = 5;
public const int MOVE_CRUSH = 6;
public const int MOVE_STORM = 7;
public const int MOVE_FINAL = 8;
/// <summary>
/// MOVE_INITIAL is set by Do_JustStarted and MOVE_BLOW_UP by MoveFinal; both lie outside the 0 to 8
/// range registered with mMoveGetter.
/// </summary>
public const int MOVE_INITIAL = 777;
public const int MOVE_BLOW_UP = 666;
/// <summary>
/// Lane table for MoveMoth. The first index is one of three horizontal lanes and the second is a
/// 64-frame slot; true means that lane gets a four-barrier wall in that slot. Only slots 0 to 30
/// are filled, and MoveMoth reads at most slot 25.
/// </summary>
public bool[,] mMoveMothMoves;
/// <summary>
/// Counts only the frames that reach the move dispatch in Do_Action.
/// </summary>
public int mTotalCounter;
/// <summary>
/// Frame within the current move. ColumnsHelper compares it against its startup frame, and
/// MoveChoose reuses it for its own wait.
/// </summary>
public int mCounter;
/// <summary>
/// Sub-state for MoveStorm and MoveCrush; MoveChoose sets it back to 0 before each new move.
/// </summary>
public int mState;
public int mMove;
/// <summary>
/// Frame count inside the current sub-state of MoveStorm or MoveCrush, restarted at each sub-state
/// change.
/// </summary>
public int mHelperCounter;
/// <summary>
/// Sign of horizontal travel: the dash direction in MoveCrush, and in MoveStorm the side to
/// teleport to next (1 right, otherwise left).
/// </summary>
public int mHelperDirection;
/// <summary>
/// Speed added to a little each frame by VerticalMovement and by the MoveCrush dash; it is zeroed
/// at each sub-state change so each burst starts from rest.
/// </summary>
public float mVelocity;
/// <summary>
/// Base angle of the rotating rings in MoveBallRobot. It changes by 1 per ring and is cleared only
/// in Do_JustStarted, so a repeated Ball Robot move continues from where the last one stopped.
/// </summary>
public float mAngle;
public OeMoveGetter mMoveGetter;
/// <summary>
/// Sweep angles in degrees of the mirrored skull streams in MoveFinal. First through Fourth start
/// firing at frames 300, 840, 1200 and 1440, and each grows by 1 per shot pair.
/// </summary>
public int mMoveFinalFirstDegree;
public int mMoveFinalFirstRotations;
public int mMoveFinalSecondDegree;
public int mMoveFinalSecondRotations;
public int mMoveFinalThirdDegree;
public int mMoveFinalFourthDegree;
public int mMoveFinalFirstDegreeB;
public int mMoveFinalFirstRotationsB;
public int mMoveFinalSecondDegreeB;
public int mMoveFinalSecondRotationsB;
/// <summary>
/// Size of the rectangle Do_Draw paints at the boss position; both stay 0 until MoveFinal seeds
/// them at frame 2100.
/// </summary>
public float mExplosionWidth;
public float mExplosionHeight;
/// <summary>
/// Latched on the first shrinking frame of a teleport so that the sound, camera shake and scale
/// reset there run only once; it is cleared in the last quarter.
/// </summary>
public bool mIsTeleporting;
/// <summary>
/// Number of side switches MoveStorm has finished; values 1 and 2 unlock denser firing, and the
/// move's timing lets it reach 2 at most.
/// </summary>
public int mCounterStorm;
/// <summary>
/// Shot origins as offsets from the boss, rewritten every frame by GunHandler. The Diag pair is
/// mirrored by facing direction; the Profile pair stays centred.
/// </summary>
public OeVector2 mGunDiag;
public OeVector2 mGunDiagHead;
public OeVector2 mGunProfile;
public OeVector2 mGunProfileHead;
public byte mCurrentAlpha;
/// <summary>
/// Colour of the explosion rectangle drawn in Do_Draw.
/// </summary>
public OeColor mRectangleColor;
/// <summary>
/// Registers the nine selectable moves, fills the MoveMoth lane table and adds an extra 368 by 24
/// body. It then configures the kit: no gravity, a death box 1.5 times as wide, and Callback run on
/// death.
/// </summary>
public FdThingBossLeader() : base()
{
// Keep the AddMove calls in this order, because the MOVE_ constants 0 to 8 name the moves in the
// same sequence.
mMoveGetter = new OeMoveGetter("Leader", 16);
this.mMoveGetter.AddMove("Moth");
this.mMoveGetter.AddMove("Ball Robot");
this.mMoveGetter.AddMove("Sword");
this.mMoveGetter.AddMove("Barrage");
this.mMoveGetter.AddMove("Columns");
this.mMoveGetter.AddMove("Needle");
this.mMoveGetter.AddMove("Crush");
this.mMoveGetter.AddMove("Storm");
this.mMoveGetter.AddMove("Final");
// Each group below sets lanes 0, 1 and 2 for one 64-frame slot. Slot 1, for example, walls lanes 0
// and 2 and leaves the middle lane open; slots 0, 9, 12, 14 and 21 wall all three. Slots 31 to 49
// stay false.
this.mMoveMothMoves = new bool[3, 50];
this.mMoveMothMoves[0, 0] = true;
this.mMoveMothMoves[1, 0] = true;
this.mMoveMothMoves[2, 0] = true;
this.mMoveMothMoves[0, 1] = true;
this.mMoveMothMoves[1, 1] = false;
this.mMoveMothMoves[2, 1] = true;
this.mMoveMothMoves[0, 2] = false;
this.mMoveMothMoves[1, 2] = true;
this.mMoveMothMoves[2, 2] = false;
this.mMoveMothMoves[0, 3] = true;
this.mMoveMothMoves[1, 3] = false;
this.mMoveMothMoves[2, 3] = true;
this.mMoveMothMoves[0, 4] = true;
this.mMoveMothMoves[1, 4] = false;
this.mMoveMothMoves[2, 4] = true;
this.mMoveMothMoves[0, 5] = true;
this.mMoveMothMoves[1, 5] = true;
this.mMoveMothMoves[2, 5] = false;
this.mMoveMothMoves[0, 6] = true;
this.mMoveMothMoves[1, 6] = true;
this.mMoveMothMoves[2, 6] = false;
this.mMoveMothMoves[0, 7] = true;
this.mMoveMothMoves[1, 7] = false;
this.mMoveMothMoves[2, 7] = true;
this.mMoveMothMoves[0, 8] = true;
this.mMoveMothMoves[1, 8] = false;
this.mMoveMothMoves[2, 8] = true;
this.mMoveMothMoves[0, 9] = true;
this.mMoveMothMoves[1, 9] = true;
this.mMoveMothMoves[2, 9] = true;
this.mMoveMothMoves[0, 10] = true;
this.mMoveMothMoves[1, 10] = false;
this.mMoveMothMoves[2, 10] = true;
this.mMoveMothMoves[0, 11] = true;
this.mMoveMothMoves[1, 11] = false;
this.mMoveMothMoves[2, 11] = true;
this.mMoveMothMoves[0, 12] = true;
this.mMoveMothMoves[1, 12] = true;
this.mMoveMothMoves[2, 12] = true;
this.mMoveMothMoves[0, 13] = false;
this.mMoveMothMoves[1, 13] = false;
this.mMoveMothMoves[2, 13] = true;
this.mMoveMothMoves[0, 14] = true;
this.mMoveMothMoves[1, 14] = true;
this.mMoveMothMoves[2, 14] = true;
this.mMoveMothMoves[0, 15] = false;
this.mMoveMothMoves[1, 15] = true;
this.mMoveMothMoves[2, 15] = true;
this.mMoveMothMoves[0, 16] = false;
this.mMoveMothMoves[1, 16] = true;
this.mMoveMothMoves[2, 16] = true;
this.mMoveMothMoves[0, 17] = true;
this.mMoveMothMoves[1, 17] = false;
this.mMoveMothMoves[2, 17] = true;
this.mMoveMothMoves[0, 18] = true;
this.mMoveMothMoves[1, 18] = true;
this.mMoveMothMoves[2, 18] = false;
this.mMoveMothMoves[0, 19] = true;
this.mMoveMothMoves[1, 19] = false;
this.mMoveMothMoves[2, 19] = true;
this.mMoveMothMoves[0, 20] = true;
this.mMoveMothMoves[1, 20] = false;
this.mMoveMothMoves[2, 20] = true;
this.mMoveMothMoves[0, 21] = true;
this.mMoveMothMoves[1, 21] = true;
this.mMoveMothMoves[2, 21] = true;
this.mMoveMothMoves[0, 22] = true;
this.mMoveMothMoves[1, 22] = false;
this.mMoveMothMoves[2, 22] = true;
this.mMoveMothMoves[0, 23] = true;
this.mMoveMothMoves[1, 23] = false;
this.mMoveMothMoves[2, 23] = true;
this.mMoveMothMoves[0, 24] = true;
this.mMoveMothMoves[1, 24] = true;
this.mMoveMothMoves[2, 24] = false;
this.mMoveMothMoves[0, 25] = true;
this.mMoveMothMoves[1, 25] = false;
this.mMoveMothMoves[2, 25] = true;
this.mMoveMothMoves[0, 26] = false;
this.mMoveMothMoves[1, 26] = true;
this.mMoveMothMoves[2, 26] = true;
this.mMoveMothMoves[0, 27] = true;
this.mMoveMothMoves[1, 27] = false;
this.mMoveMothMoves[2, 27] = true;
this.mMoveMothMoves[0, 28] = true;
this.mMoveMothMoves[1, 28] = false;
this.mMoveMothMoves[2, 28] = true;
this.mMoveMothMoves[0, 29] = true;
this.mMoveMothMoves[1, 29] = false;
this.mMoveMothMoves[2, 29] = true;
this.mMoveMothMoves[0, 30] = true;
this.mMoveMothMoves[1, 30] = false;
this.mMoveMothMoves[2, 30] = true;
this.mGunDiag = new OeVector2();
this.mGunDiagHead = new OeVector2();
this.mGunProfile = new OeVector2();
this.mGunProfileHead = new OeVector2();
// Extra body added alongside the main one, with its type code set and both flags set to skip baked
// collision and bullets.
OeBody body = this.Do_ExtraBodyAdd(368, 24);
body.mType = 70;
body.mIgnoreBakedCollision = true;
body.mIgnoreBullets = true;
this.mRectangleColor = new OeColor(255, 255, 255, 255);
this.Do_InitKit();
this.Get_Kit().mHitFlashKit.mState = 0;
this.Get_Kit().mPermEnemyType = 3;
this.Get_Kit().mPermIsIgnoringGravity = true;
// Callback runs when the kit reports death, clearing the arena before the core is summoned.
this.Get_Kit().mCallbackOnDeath = this.Callback;
this.Get_Kit().mPermDeathBoxPercentage.x = 1.5f;
this.Get_Kit().mPermDeathBoxPercentage.y = 1f;
}
/// <summary>
/// Death handler. It removes leftover reflecting bullets, enemy-bullet summons and several named
/// projectile types, then plays the break sound and particle and summons the core.
/// </summary>
public void Callback(object o)
{
this.Do_DestroyThingsByName("BOSS_CHAMPION_BULLET_REFLECT", "BULLETBOSSSKULLSTATIONARYDESPAWN");
this.Do_DestroySummonsByName(FdThingBossLeader.STR_DEFAULT_ENEMY_BULLET, "BULLETMGENEMYDESPAWNSPARK");
this.Do_DestroyThingsByName("BOSS_CHAMPION_SUCKER", "GENMEDEXPLOSIONSMOKE");
this.Do_DestroyThingsByName("BOSS_CHAMPION_SIDEWINDER", "GENMEDEXPLOSIONSMOKE");
this.Do_DestroyThingsByName("BOSS_CHAMPION_LARGE_BOMB", "GENMAJOREXPLOSIONSMOKE");
this.Do_DestroyThingsByName("BOSS_CHAMPION_SMALL_BOMB", "GENMEDEXPLOSIONSMOKE");
this.Do_PlaySound("genShatter");
this.Do_AddParticle("ENEMYWALKERRETALIATORSHIELDBREAK");
this.Do_SummonCore();
}
/// <summary>
/// Runs before the fight starts: picks the idle image and lets the kit prepare the intro that
/// Do_Action plays through IntroLoop.
/// </summary>
public override void Do_JustReset()
{
base.Do_JustReset();
this.Do_SetImage(0, int.MinValue);
this.Get_Kit().SetupIntro();
}
/// <summary>
/// Clears every per-fight field, sets music, image and enemy status, and starts in MOVE_INITIAL.
/// </summary>
public override void Do_JustStarted()
{
base.Do_JustStarted();
this.Do_SetBossSeed();
this.mTotalCounter = 0;
this.mCounter = 0;
this.mState = 0;
this.mMove = FdThingBossLeader.MOVE_INITIAL;
this.mHelperCounter = 0;
this.mHelperDirection = 0;
this.mVelocity = 0;
this.mAngle = 0;
this.mMoveGetter.Reset();
// Starting sweep angles for MoveFinal. Both 180 and -180 put the two mirrored shots of a stream on
// one heading, because -90 + 180 = 90 and -90 - 180 = -270 point the same way; each stream
// therefore opens as one line and then splits.
this.mMoveFinalFirstDegree = 180;
this.mMoveFinalFirstRotations = 0;
this.mMoveFinalSecondDegree = -180;
this.mMoveFinalSecondRotations = 0;
this.mMoveFinalThirdDegree = 180;
this.mMoveFinalFourthDegree = -180;
this.mMoveFinalFirstDegreeB = 180;
this.mMoveFinalFirstRotationsB = 0;
this.mMoveFinalSecondDegreeB = 180;
this.mMoveFinalSecondRotationsB = 0;
this.mExplosionWidth = 0;
this.mExplosionHeight = 0;
this.mIsTeleporting = false;
this.mCounterStorm = 0;
this.mGunDiag.Reset();
this.mGunDiagHead.Reset();
this.mGunProfile.Reset();
this.mGunProfileHead.Reset();
this.mCurrentAlpha = 0;
this.Do_SetDrawAiForced(true);
this.Do_PlayBossMusic("miscThemeBossLeader");
this.Do_SetAsEnemy();
this.Do_SetImage(8, 4);
// A FORCED_MOVE other than -1 replaces the opening move, so the fight starts straight in that move
// with mCounter at 0.
if (OeMoveGetter.FORCED_MOVE != -1)
{
this.mMove = OeMoveGetter.FORCED_MOVE;
}
this.Do_SetAsUsingBulletCollisionEngine();
}
/// <summary>
/// Draws the boss, then the explosion rectangle at its position; outside the end of MoveFinal the
/// rectangle is sized 0 by 0.
/// </summary>
public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
{
base.Do_Draw(spriteBatch, delta);
OeDrawTool.DrawRectangle(spriteBatch, this.mRectangleColor, 1, (int) this.Get_X(), (int) this.Get_Y(), (int) this.mExplosionWidth, (int) this.mExplosionHeight, 0, true);
}
/// <summary>
/// Per-frame driver. GunHandler runs before every early return, so shot offsets are current in
/// every phase. The intro and death loops, the difficulty check and the credits check each gate the
/// move dispatch; the kit update and total counter run only on frames that reach it.
/// </summary>
public override void Do_Action()
{
base.Do_Action();
this.GunHandler();
if (this.Get_Kit().IntroLoop())
{
this.Do_SendBroadcast(31, this.Get_Camera().GetLeft()+8);
return;
}
if (this.Get_Kit().DeathLoop())
{
return;
}
// Below difficulty 3 the boss deals itself 999999 damage and stops for that frame, so the attack
// moves only run on difficulty 3 or higher.
if (OeTuningManager.DIFFICULTY < 3)
{
this.Get_Kit().TakeDamage(999999, -125, false);
return;
}
if (this.Is_CreditsSequence())
{
return;
}
// The move getter is updated on every dispatched frame, including while a move is running, before
// the current move acts.
this.mMoveGetter.Update();
switch (this.mMove)
{
case FdThingBossLeader.MOVE_CHOOSE:
this.MoveChoose();
break;
case FdThingBossLeader.MOVE_INITIAL:
this.MoveInitial();
break;
case FdThingBossLeader.MOVE_BALL_ROBOT:
this.MoveBallRobot();
break;
case FdThingBossLeader.MOVE_MOTH:
this.MoveMoth();
break;
case FdThingBossLeader.MOVE_SWORD:
this.MoveSword();
break;
case FdThingBossLeader.MOVE_BARRAGE:
this.MoveBarrage();
break;
case FdThingBossLeader.MOVE_COLUMNS:
this.MoveColumns();
break;
case FdThingBossLeader.MOVE_NEEDLE:
this.MoveNeedle();
break;
case FdThingBossLeader.MOVE_CRUSH:
this.MoveCrush();
break;
case FdThingBossLeader.MOVE_STORM:
this.MoveStorm();
break;
case FdThingBossLeader.MOVE_FINAL:
this.MoveFinal();
break;
case FdThingBossLeader.MOVE_BLOW_UP:
this.MoveBlowUp();
break;
}
this.Do_UpdateKit();
this.mTotalCounter++;
}
public override void Do_DrawHud(OeSpriteBatch spriteBatch)
{
base.Do_DrawHud(spriteBatch);
this.Get_Kit().DrawBossBar(spriteBatch, "");
}
/// <summary>
/// Rewrites the four shot offsets from the current facing. A facing value of -1 gives mGunDiag
/// (-18, 14) and mGunDiagHead (-16, -6); the profile offsets ignore facing.
/// </summary>
public void GunHandler()
{
this.mGunDiag.x = this.Get_FacingDirection() * 18;
this.mGunDiag.y = 14;
this.mGunDiagHead.x = this.Get_FacingDirection() * 16;
this.mGunDiagHead.y = -6;
this.mGunProfile.x = 0;
this.mGunProfile.y = 14;
this.mGunProfileHead.x = 0;
this.mGunProfileHead.y = -8;
}
/// <summary>
/// Spawns numberOfZaps lightning particles of one of three looks; a typeOfZap other than 0, 1 or 2
/// spawns nothing. Each sits at camera top + 145 and camera left + 48 plus NextInt(400). Each zap
/// takes three draws from Get_SeededRandom, the same source MoveChoose hands to GetMove.
/// </summary>
public void Lightning(int typeOfZap, int numberOfZaps)
{
if (typeOfZap == 0)
{
for (int i = 0; i < numberOfZaps; i++)
{
OeParticleInstance particle = this.Do_AddParticle("BOSSLEADERLIGHTNINGA", this.Get_Camera().GetLeft() + 48 + this.Get_SeededRandom().NextInt(400),
this.Get_Camera().GetTop() + 48 + 97);
particle.mFlipX = this.Get_SeededRandom().NextBoolean();
particle.mFlipY = this.Get_SeededRandom().NextBoolean();
}
}
if (typeOfZap == 1)
{
for (int i = 0; i < numberOfZaps; i++)
{
OeParticleInstance particle = this.Do_AddParticle("BOSSLEADERLIGHTNINGB", this.Get_Camera().GetLeft() + 48 + this.Get_SeededRandom().NextInt(400),
this.Get_Camera().GetTop() + 48 + 97);
particle.mFlipX = this.Get_SeededRandom().NextBoolean();
particle.mFlipY = this.Get_SeededRandom().NextBoolean();
}
}
if (typeOfZap == 2)
{
for (int i = 0; i < numberOfZaps; i++)
{
OeParticleInstance particle = this.Do_AddParticle("BOSSLEADERLIGHTNINGC", this.Get_Camera().GetLeft() + 48 + this.Get_SeededRandom().NextInt(400),
this.Get_Camera().GetTop() + 48 + 97);
particle.mFlipX = this.Get_SeededRandom().NextBoolean();
particle.mFlipY = this.Get_SeededRandom().NextBoolean();
}
}
}
/// <summary>
/// Idle hover used by every move; all callers pass rad 0.1 and inc 2.
/// </summary>
public void Bobbing(float rad, int inc)
{
this.Do_IdleCircle(rad, false, true, inc);
}
/// <summary>
/// Last move. It teleports home (frames 0 to 119), charges (180 to 299), then runs four mirrored
/// skull spirals that join in turn from 300 to 1799, with extra rings. Lightning builds from 1800,
/// and at 2130 a hit kills the player, or the boss when FdThingPlayer.DEBUG_IS_ROBOT is set. The
/// boss then shrinks behind a growing rectangle and passes to MOVE_BLOW_UP at frame 2161 with
/// mCounter 0.
/// </summary>
public void MoveFinal()
{
Bobbing(0.1f, 2);
int killTime = TELEPORT_TIME;
if (this.mCounter < killTime)
{
if (this.mCounter == 0)
{
this.Do_SetImage(0, 0);
}
this.TeleportSomewhere(this.mCounter, TELEPORT_TIME, this.Get_InitialX(), this.Get_InitialY());
}
if (this.mCounter >= killTime + 60)
{
if (this.mCounter == killTime + 60)
{
this.Do_SetImage(8, 0);
}
// Between 180 and 299 the charge image swaps to its loop once the first charge animation has
// finished.
if (this.mCounter >= killTime + 60 && this.mCounter < 300 && this.Is_AnimationComplete(8, 0))
{
this.Do_SetImage(8, 1);
}
int facingFixer = -90;
float vel = 8;
int counter = 2;
int inc = 1;
// Every second frame a stream fires at -90 + angle, advances the angle by 1, then fires at -90 -
// angle. The second shot therefore already uses the new angle: at 180 the pair leaves at 90 and
// -271 (that is, 89). Past 360 the angle restarts from 0.
if (this.mCounter >= 300 && this.mCounter < 1800)
{
if (this.mCounter % 60 == 0)
{
this.Do_AddCameraShake(60, 1, 1, 1, 1);
}
if (this.mCounter % counter == 0)
{
this.Do_ShootBullet("OBJECT_BULLET_BOSS_SKULL_BIG", false, OeMath.ToRadians(facingFixer + this.mMoveFinalFirstDegree),
vel, this.mGunProfile.x, this.mGunProfile.y);
this.mMoveFinalFirstDegree += inc;
}
if (this.mCounter % counter == 0)
{
this.Do_ShootBullet("OBJECT_BULLET_BOSS_SKULL_BIG", false, OeMath.ToRadians(facingFixer - this.mMoveFinalFirstDegree),
vel, this.mGunProfile.x, this.mGunProfile.y);
}
if (this.mMoveFinalFirstDegree > 360)
{
this.mMoveFinalFirstDegree = 0;
}
// The later streams join at 840, 1200 and 1440 and run until 1799 alongside the first, so the
// bullet density rises in steps.
if (this.mCounter >= 840)
{
if (this.mCounter % counter == 0)
{
this.Do_ShootBullet("OBJECT_BULLET_BOSS_SKULL_BIG", false, OeMath.ToRadians(facingFixer + this.mMoveFinalSecondDegree),
vel, this.mGunProfile.x, this.mGunProfile.y);
this.mMoveFinalSecondDegree += inc;
}
if (this.mCounter % counter == 0)
{
this.Do_ShootBullet("OBJECT_BULLET_BOSS_SKULL_BIG", false, OeMath.ToRadians(facingFixer - this.mMoveFinalSecondDegree),
vel, this.mGunProfile.x, this.mGunProfile.y);
}
if (this.mMoveFinalSecondDegree > 360)
{
this.mMoveFinalSecondDegree = 0;
}
}
if (this.mCounter >= 1200)
{
if (this.mCounter % counter == 0)
{
this.Do_ShootBullet("OBJECT_BULLET_BOSS_SKULL_BIG", false, OeMath.ToRadians(facingFixer + this.mMoveFinalThirdDegree),
vel, this.mGunProfile.x, this.mGunProfile.y);
this.mMoveFinalThirdDegree += inc;
}
if (this.mCounter % counter == 0)
{
this.Do_ShootBullet("OBJECT_BULLET_BOSS_SKULL_BIG", false, OeMath.ToRadians(facingFixer - this.mMoveFinalThirdDegree),
vel, this.mGunProfile.x, this.mGunProfile.y);
}
if (this.mMoveFinalThirdDegree > 360)
{
this.mMoveFinalThirdDegree = 0;
}
}
if (this.mCounter >= 1440)
{
if (this.mCounter % counter == 0)
{
this.Do_ShootBullet("OBJECT_BULLET_BOSS_SKULL_BIG", false, OeMath.ToRadians(facingFixer + this.mMoveFinalFourthDegree),
vel, this.mGunProfile.x, this.mGunProfile.y);
this.mMoveFinalFourthDegree += inc;
}
if (this.mCounter % counter == 0)
{
this.Do_ShootBullet("OBJECT_BULLET_BOSS_SKULL_BIG", false, OeMath.ToRadians(facingFixer - this.mMoveFinalFourthDegree),
vel, this.mGunProfile.x, this.mGunProfile.y);
}
if (this.mMoveFinalFourthDegree > 360)
{
this.mMoveFinalFourthDegree = 0;
}
// Charging sound 300 frames before the lightning build-up begins.
if (this.mCounter == 1500)
{
this.Do_PlaySound("bossLeaderFinalExplosionCharging");
}
}
// counter * 120 is 240, so between 600 and 1200 the 48-bullet ring fires only at 720, 960 and
// 1200; 600 is not a multiple of 240.
if (this.mCounter >= 600 && this.mCounter <= 1200 && this.mCounter % (counter * 120) == 0)
{
this.Do_AddCameraShake(20, 1, 1, 1, 1);
this.Do_PlaySound("genEnemyShotGreater");
this.Do_Shoot360("OBJECT_BULLET_BIG", 48, 1, 0, this.mGunProfile.x, this.mGunProfile.y, true);
}
}
// Oval rings every 120 frames. Because this sits inside the frame-180 block, the first ring is at
// 240 and the last at 1800.
if (this.mCounter % killTime == 0 && this.mCounter <= 1800)
{
this.Do_Shoot360("OBJECT_BULLET_OVAL", 42, 0.5f, 0, this.mGunProfile.x, this.mGunProfile.y, true);
}
}
// From 1800 on, explosion particles every 6 frames until the move ends.
if (this.mCounter >= 1800 && this.mCounter % 6 == 0)
{
this.Do_AddParticles("BOSSLEADERWARPEXPLOSIONSMED", 50, this.Get_X(), this.Get_Y());
}
// Build-up beats 60 frames apart at 1800, 1860, 1920 and 1980; the shake arguments rise 2, 3, 4,
// and 1980 sets the final image.
if (this.mCounter == 1800)
{
this.Do_AddCameraShake(60, 2, 2, 2, 2);
this.Do_SetImage(8, 2);
this.Lightning(0, 2);
this.Lightning(2, 1);
}
if (this.mCounter == 1860)
{
this.Do_AddCameraShake(60, 3, 3, 3, 3);
}
if (this.mCounter == 1920)
{
this.Lightning(0, 2);
this.Lightning(2, 1);
this.Lightning(0, 2);
this.Lightning(2, 1);
this.Do_AddCameraShake(60, 4, 4, 4, 4);
}
if (this.mCounter == 1980)
{
this.Lightning(0, 2);
this.Lightning(2, 1);
this.Do_SetImage(8, 3);
this.Do_AddCameraShake(killTime, 1, 1, 1, 1);
}
// Background lightning. After 1800, type 0 comes every 10 frames and type 2 every 17; after 1980,
// type 0 every 4 frames and type 2 every 8 are added.
if (this.mCounter > 1800)
{
if (this.mCounter % 10 == 0)
{
this.Lightning(0, 1);
}
if (this.mCounter % 17 == 0)
{
this.Lightning(2, 1);
}
if (this.mCounter > 1980)
{
if (this.mCounter % 4 == 0)
{
this.Lightning(0, 1);
}
if (this.mCounter % 8 == 0)
{
this.Lightning(2, 1);
}
}
}
// The explosion sizes start at 0 and afterwards only grow by multiplication, so they are seeded to
// 1 here.
if (this.mCounter == 2100)
{
this.Do_SetImage(8, 3);
this.Do_PlaySound("bossLeaderTeleport");
this.Do_AddCameraShake(60, 0, 1, 0, 1);
this.mExplosionWidth = 1;
this.mExplosionHeight = 1;
}
if (this.mCounter == 2130)
{
this.Lightning(0, 1);
this.Do_PlaySound("bossLeaderFinalExplosion");
if (!FdThingPlayer.DEBUG_IS_ROBOT)
{
this.Get_FdPlayer().TakeDamage("did not kill final boss fast enough, sorry buddy", 70, 99999, true);
}
else
{
this.Get_Kit().TakeDamage(99999999, -125, false);
}
this.Do_AddCameraShake(30, 1, 1, 1, 1);
}
// From 2100 the boss squashes each frame. ScaleX drops below 0.5 on the 7th frame (0.9^7 ≈ 0.48),
// turning off all collision, and below 0.2 after 16 shrinks (≈ 0.185). From then on the rectangle
// widens 1.5 times and heightens 2 times per frame until its width reaches 1000; 1.5^17 ≈ 986 and
// 1.5^18 ≈ 1478, so it grows 18 times.
if (this.mCounter >= 2100)
{
this.Do_SetHitFlashByModulo(2, 0);
if (this.ScaleX > 0)
{
if (this.ScaleX < 0.5f)
{
this.Get_Body().mIgnoreAllCollision = true;
}
this.ScaleX *= 0.9f;
this.ScaleY *= 1.5f;
}
if (this.ScaleX == 0)
{
this.Do_SetDrawDisabled(true);
}
if (this.ScaleX < 0.2f && this.mExplosionWidth < 1000)
{
this.mExplosionWidth *= 1.5f;
this.mExplosionHeight *= 2f;
}
}
// After 60 frames of the explosion the move ends in MOVE_BLOW_UP, which has no exit.
if (this.mCounter > 2100 + 60)
{
this.mMove = FdThingBossLeader.MOVE_BLOW_UP;
this.mCounter = 0;
return;
}
this.mCounter++;
}
/// <summary>
/// Terminal state after the final explosion: it only counts frames and never changes mMove.
/// </summary>
public void MoveBlowUp()
{
this.mCounter++;
}
/// <summary>
/// Follows the player's height. It moves by mVelocity, then adds 0.01 toward the player, or 0.02
/// when the current motion's sign differs from the direction to the player. From rest the first
/// step is 0.02, since Signum(0) differs from any nonzero direction; at equal height the direction
/// is 0 and the speed holds. Example: 0.5 with the player on the other side becomes 0.48.
/// </summary>
public void VerticalMovement()
{
this.Do_Move(0, this.mVelocity);
float incre = 0.01f;
int directY = base.Get_DirectionToPlayerY();
if (OeMath.Signum(this.mVelocity) != directY)
{
incre *= 2;
}
this.mVelocity += incre * directY;
}
/// <summary>
/// Teleports right, then alternates between tracking and firing (state 0, 420 helper frames) and a
/// teleport to the opposite side (state 1, 120 frames); each switch raises mCounterStorm. From
/// frame 120 to 1500 it also sends barrier waves every 20 frames. The second switch completes near
/// frame 1200, and a third state 0 would end near 1620, past the 1560 limit, so mCounterStorm
/// reaches 2 at most.
/// </summary>
public void MoveStorm()
{
int killTime = TELEPORT_TIME;
if (this.mCounter < killTime)
{
this.Bobbing(0.1f, 2);
if (this.mCounter == 0)
{
this.Do_SetImage(0, 1);
}
if (this.mCounter == killTime - 60)
{
this.Do_SetImage(0, 1);
}
// Set to -1 so that the first side switch goes to LeftPosition; each later switch flips it.
this.mHelperDirection = -1;
this.TeleportSomewhere(this.mCounter, TELEPORT_TIME, this.RightPosition(), this.Get_InitialY());
}
else if (this.mState == 0)
{
// Round 0: a charging sound at helper frame 30, then a big bullet at helper frames 60, 120 and so
// on.
if (this.mCounterStorm == 0 && this.mHelperCounter >= 30)
{
if (this.mHelperCounter == 30)
{
this.Do_PlaySound("enemySpheroidKingCharging");
}
if (this.mHelperCounter % (30 * 2) == 0)
{
this.Do_PlaySound("genEnemyShotGreater");
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_BIG", true, 0, 4, this.mGunDiag.x, this.mGunDiag.y));
}
}
float velocity = 2;
// The round 1 and round 2 blocks add up: at round 2, a frame that is a multiple of 8 fires two
// forward orbiters and four side orbiters. Side pairs come on multiples of 8.
if (this.mCounterStorm >= (1))
{
if (this.mCounter % 2 == 0)
{
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_ORBITER", true, 0, velocity, this.mGunDiag.x, this.mGunDiag.y));
}
if (this.mCounter % 4 < 2 && this.mCounter % 8 == 0)
{
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_ORBITER", true, 1.25f, 6, this.mGunDiag.x, this.mGunDiag.y));
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_ORBITER", true, -1.25f, 6, this.mGunDiag.x, this.mGunDiag.y));
}
}
if (this.mCounterStorm >= (2))
{
if (this.mHelperCounter >= 30)
{
if (this.mHelperCounter == 30)
{
this.Do_PlaySound("enemySpheroidKingCharging");
}
if (this.mHelperCounter % (30 * 2) == 0)
{
this.Do_PlaySound("genEnemyShotGreater");
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_BIG", true, 0, 3, this.mGunDiag.x, this.mGunDiag.y));
}
}
if (this.mCounter % 4 == 0)
{
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_ORBITER", true, 0, velocity, this.mGunDiag.x, this.mGunDiag.y));
}
if (this.mCounter % 4 < 2 && this.mCounter % 8 == 0)
{
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_ORBITER", true, 1.25f, 6, this.mGunDiag.x, this.mGunDiag.y));
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_ORBITER", true, -1.25f, 6, this.mGunDiag.x, this.mGunDiag.y));
}
}
this.VerticalMovement();
// State 0 ends after 420 helper frames only while mCounter is below 1560; after that it keeps
// tracking and firing until the move ends.
if (this.mHelperCounter >= 30 * 14 && this.mCounter < 30 * 52)
{
this.mHelperCounter = 0;
this.mVelocity = 0;
this.mState = 1;
}
else
{
this.mHelperCounter++;
}
}
else if (this.mState == 1)
{
this.Bobbing(0.1f, 2);
// The teleport target comes from mHelperDirection, which flips only after the teleport finishes,
// preparing the side for the next switch.
if (this.mHelperCounter >= killTime)
{
this.mHelperDirection = -this.mHelperDirection;
this.mHelperCounter = 0;
this.mState = 0;
this.mCounterStorm++;
}
else
{
this.Bobbing(0.1f, 2);
this.TeleportSomewhere(this.mHelperCounter, TELEPORT_TIME, this.mHelperDirection == 1 ? this.RightPosition() : this.LeftPosition(), this.Get_Y());
this.mHelperCounter++;
}
}
// Barrier waves: on each frame at most one i matches, at frame 120 + 20 * i, up to i = 69 at frame
// 1500. For i = 4 (frame 200) the columns are 25, 24, 23, 22, 21.
int begin = TELEPORT_TIME;
for (int i = 0; i < 70; i++)
{
if (this.mCounter == begin + 20 * i)
{
// wave always equals i + 1 here, so one is (i+1)^2 mod 26 and the others are multiples of it. For i
// = 0 the columns are 1, 2, 3, 4, 5.
int wave = (this.mCounter - begin) / 20 + 1;
int one = (wave * (i + 1)) % 26;
int two = (wave * 2 * (i + 1)) % 26;
// A duplicate column is pushed right one tile at a time, wrapping at 26, until it is free; with at
// most four of 26 tiles taken, the loops end. For i = 12 (frame 360) the raw values 13, 0, 13, 0,
// 13 become 13, 0, 14, 1, 15.
while (two == one)
{
two = this.AdjustTile(two);
}
int three = (wave * 3 * (i + 1)) % 26;
while (three == one || three == two)
{
three = this.AdjustTile(three);
}
int four = (wave * 4 * (i + 1)) % 26;
while (four == one || four == two || four == three)
{
four = this.AdjustTile(four);
}
int five = (wave * 5 * (i + 1)) % 26;
while (five == one || five == two || five == three || five == four)
{
five = this.AdjustTile(five);
}
// Three columns always; the fourth joins from frame 600 and the fifth from 1080, so at i = 12 only
// columns 13, 0 and 14 get barriers.
this.StormHelper(i, one);
this.StormHelper(i, two);
this.StormHelper(i, three);
if (this.mCounter >= 600)
{
this.StormHelper(i, four);
}
if (this.mCounter >= 1080)
{
this.StormHelper(i, five);
}
}
}
// Resets the helper fields this move used; mState is cleared later by MoveChoose.
if (this.mCounter >= END_OF_MOVE)
{
this.mHelperDirection = 0;
this.mHelperCounter = 0;
this.mVelocity = 0;
this.mCounterStorm = 0;
this.mMove = FdThingBossLeader.MOVE_CHOOSE;
return;
}
this.mCounter++;
}
/// <summary>
/// Next tile to the right, wrapping 25 back to 0.
/// </summary>
public int AdjustTile(int tile)
{
tile++;
if (tile >= this.TilesHorizontal())
{
tile = 0;
}
return tile;
}
/// <summary>
/// Puts one barrier in column tile at the bottom edge with direction (0, -1). When MoveStorm calls
/// it, the startup frame 120 + 20 * time equals the current mCounter, so ColumnsHelper spawns on
/// this same frame.
/// </summary>
public void StormHelper(int time, int tile)
{
this.StormHelperHelper(TELEPORT_TIME + 20 * time, 0, -1, tile);
}
// 0 1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16 17 18 19 20 21 22 23 24 25
public void StormHelperHelper(int startup, int directionX, int directionY, int tile)
{
if (tile == 0)
{
this.ColumnsHelper(startup, directionX, directionY, TilesHorizontal()-25, TilesHorizontal()-1);
return;
}
if (tile == 25)
{
this.ColumnsHelper(startup, directionX, directionY, 0, 24);
return;
}
this.ColumnsHelper(startup, directionX, directionY, 0, tile-1, tile+1, TilesHorizontal()-1);
}
/// <summary>
/// Teleports to the left side, then loops through three states. State 0 tracks the player's height
/// for 180 frames, firing 8-shot fans. State 1 dashes toward the player horizontally, accelerating,
/// until the kit reports horizontal contact. State 2 pauses 15 frames. Meanwhile full rows of
/// barriers come from the top edge on 20 scheduled frames.
/// </summary>
public void MoveCrush()
{
this.Do_FacePlayer();
int killTime = TELEPORT_TIME;
if (this.mCounter < killTime)
{
this.Bobbing(0.1f, 2);
if (this.mCounter == 0)
{
this.Do_SetImage(0, 1);
}
this.TeleportSomewhere(this.mCounter, TELEPORT_TIME, this.LeftPosition(), this.Get_InitialY());
}
else if (this.mState == 0)
{
if (this.mHelperCounter >= 30 && this.mHelperCounter % (30 / 2) == 0)
{
// Fan of 8 shots over 180 degrees in 22.5-degree steps, starting at -90 (-90, -67.5 … 67.5), or at
// 90 when the boss is on the right side of the screen.
int iterations = 8;
int angleWide = 180;
int directionalFacer = -90;
if (this.Is_OnRightSideOfScreen())
{
directionalFacer = 90;
}
for (int i = 0; i < iterations; i++)
{
this.FixBullet(this.Do_ShootBullet(false, OeMath.ToRadians(angleWide / (float) iterations * i + directionalFacer), 1, this.mGunDiag.x, this.mGunDiag.y));
}
}
this.VerticalMovement();
if (this.mHelperCounter >= 30 * 6)
{
this.mHelperCounter = 0;
this.mVelocity = 0;
// The dash direction is taken once, at the start of state 1, and kept for the whole dash.
this.mHelperDirection = base.Get_DirectionToPlayerX();
this.mState = 1;
}
else
{
this.mHelperCounter++;
}
}
else if (this.mState == 1)
{
this.Bobbing(0.1f, 2);
// 30 / (30 / 10) is 10, so from helper frame 30 an oval shot leaves every 10 frames during the
// dash.
if (this.mHelperCounter >= 30 && this.mHelperCounter % (30 / (30 / 10)) == 0)
{
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_OVAL", true, 0, 2, this.mGunDiagHead.x, this.mGunDiagHead.y));
}
this.mHelperCounter++;
// The dash speed grows 0.01 per frame from 0, and the dash ends only when HasTouchedCollisionX
// returns true.
if (this.Get_Kit().HasTouchedCollisionX())
{
this.mHelperCounter = 0;
this.mHelperDirection = 0;
this.mVelocity = 0;
this.mState = 2;
}
else
{
this.Do_Move(this.mHelperDirection * this.mVelocity, 0);
this.mVelocity += 0.01f;
}
}
else if (this.mState == 2)
{
if (this.mHelperCounter >= 30/2)
{
this.mState = 0;
this.mHelperCounter = 0;
}
else
{
mHelperCounter++;
}
}
// Each call spawns a full 26-barrier row from the top edge on its one frame: 120, 270, 420, then
// 560, 580 and 600 in quick succession, and so on.
int begin = TELEPORT_TIME;
this.ColumnsHelper(begin + 0, 0, 1);
this.ColumnsHelper(begin + 30 * 5, 0, 1);
this.ColumnsHelper(begin + 30 * 10, 0, 1);
this.ColumnsHelper(begin + 30 * 14 + 20, 0, 1);
this.ColumnsHelper(begin + 30 * 14 + 20 * 2, 0, 1);
this.ColumnsHelper(begin + 30 * 14 + 20 * 3, 0, 1);
this.ColumnsHelper(begin + 30 * 20, 0, 1);
this.ColumnsHelper(begin + 30 * 24, 0, 1);
this.ColumnsHelper(begin + 30 * 28, 0, 1);
this.ColumnsHelper(begin + 30 * 28 + 20, 0, 1);
this.ColumnsHelper(begin + 30 * 32, 0, 1);
this.ColumnsHelper(begin + 30 * 32 + 20, 0, 1);
this.ColumnsHelper(begin + 30 * 36, 0, 1);
this.ColumnsHelper(begin + 30 * 36 + 20, 0, 1);
this.ColumnsHelper(begin + 30 * 36 + 20 * 2, 0, 1);
this.ColumnsHelper(begin + 30 * 42, 0, 1);
this.ColumnsHelper(begin + 30 * 42 + 20, 0, 1);
this.ColumnsHelper(begin + 30 * 42 + 20 * 2, 0, 1);
this.ColumnsHelper(begin + 30 * 48, 0, 1);
this.ColumnsHelper(begin + 30 * 48 + 20, 0, 1);
if (this.mCounter >= END_OF_MOVE)
{
this.mHelperDirection = 0;
this.mHelperCounter = 0;
this.mVelocity = 0;
this.mMove = FdThingBossLeader.MOVE_CHOOSE;
return;
}
this.mCounter++;
}
/// <summary>
/// Sets mIgnoreBakedCollision on the fired shot's body; most shots in this class go through it.
/// </summary>
public void FixBullet(OeThing thing)
{
thing.Get_Body().mIgnoreBakedCollision = true;
}
/// <summary>
/// Opening move, played in place without a teleport. It grants three power-ups on its first frame,
/// then layers a scattered stream, slow big skulls and two pairs of mirrored sweeping orbiter
/// streams, ending at END_OF_MOVE.
/// </summary>
public void MoveInitial()
{
this.Bobbing(0.1f, 2);
this.Do_SetImage(0, 0);
int end = 1380;
if (this.mCounter == 0)
{
FdGameStatus.Current().HAS_POWER_UP_BOOST = true;
FdGameStatus.Current().HAS_POWER_UP_GUN = true;
FdGameStatus.Current().HAS_POWER_UP_SHIELD = true;
}
// end + 360 equals 1740, so the scatter stream runs for the whole move. Every 3 frames one shot
// leaves at mCounter * 73 + mCounter / 6 degrees, which jumps far each time: frame 3 gives 219 and
// frame 6 gives 439, that is 79.
if (this.mCounter < end + (30 * 12))
{
if (this.mCounter % ((30 / 10)) == 0)
{
this.FixBullet(this.Do_ShootBullet(false, OeMath.ToRadians(this.mCounter * 73 + this.mCounter / (30 / 5)), 1, this.mGunProfile.x, this.mGunProfile.y));
}
// From frame 180, a slow big skull every 60 frames.
if (this.mCounter >= ((30 * 6)) && this.mCounter % ((30 * 2)) == 0)
{
this.Do_PlaySound("bossLeaderIntroShotBig");
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_BOSS_SKULL_BIG", true, 0, 0.5f, this.mGunProfile.x, this.mGunProfile.y));
}
}
const float fVel = 3;
const int fDiv = 3;
int after = 30 * 18;
int after2 = this.mCounter - after;
if (this.mCounter == after)
{
this.Do_PlaySound("bossLeaderIntroBeamFire");
}
// From frame 540, after2 counts up from 0. Every 3 frames a pair leaves at after2 - 90 and -after2
// - 90 degrees, sweeping apart from -90 at 1 degree per frame; this pair stops at 1620.
if (this.mCounter < end + (30 * 8) && this.mCounter >= after && after2 % fDiv == 0)
{
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_ORBITER", false, OeMath.ToRadians((after2) - 90), fVel,this.mGunProfile.x, this.mGunProfile.y));
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_ORBITER", false, OeMath.ToRadians(-after2 - 90), fVel, this.mGunProfile.x, this.mGunProfile.y));
}
// Second pair from frame 900, where after2 is already 360, at after2 + 45 and -after2 + 45; it
// runs until frame 1499.
if (this.mCounter < end + TELEPORT_TIME)
{
int ngap = 30 * 30;
if (this.mCounter == ngap)
{
this.Do_PlaySound("bossLeaderIntroBeamFire");
}
if (this.mCounter >= ngap && after2 % fDiv == 0)
{
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_ORBITER", false, OeMath.ToRadians((after2) +45), fVel, this.mGunProfile.x, this.mGunProfile.y));
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_ORBITER", false, OeMath.ToRadians(-after2 +45), fVel, this.mGunProfile.x, this.mGunProfile.y));
}
}
if (this.mCounter >= END_OF_MOVE)
{
this.mMove = FdThingBossLeader.MOVE_CHOOSE;
return;
}
this.mCounter++;
}
/// <summary>
/// Teleports home, then fires rotating 8-bullet rings every 4 frames while the rotation direction
/// flips on set frames. It launches a head summon at 300 and 600, adds big-bullet rings from 360 to
/// 1499 and removes the heads at 1620. At the end it destroys summons named ENEMY_SPACE_BALL_ROBOT.
/// </summary>
public void MoveBallRobot()
{
this.Bobbing(0.1f, 2);
int killTime = TELEPORT_TIME;
if (this.mCounter < killTime)
{
this.Do_SetImage(0, 0);
this.TeleportSomewhere(this.mCounter, TELEPORT_TIME, this.Get_InitialX(), this.Get_InitialY());
}
else
{
int stopShootingBalls = 30 * 50;
if (this.mCounter == stopShootingBalls + TELEPORT_TIME)
{
this.Do_DestroySummonsByName("BOSS_LEADER_HEAD", "BOSSLEADERHEADDESPAWN");
}
// Head launches at frames 300 and 600 from the head offset.
if (this.mCounter == 30 * 10 || this.mCounter == 30 * 20)
{
this.Do_SetImage(0, 2);
this.Do_PlaySound("bossLeaderHeadLaunch");
this.Do_AddParticle("GENMAJOREXPLOSIONCIRCULAR", this.Get_X() + this.mGunProfileHead.x, this.Get_Y() + this.mGunProfileHead.y);
this.Do_AddCameraShake(20, 1, 1, 1, 1);
this.Do_AddSummon(this.Do_BuildSummon(this.Get_X() + this.mGunProfileHead.x, this.Get_Y() + this.mGunProfileHead.y, true, null, "BOSS_LEADER_HEAD"));
}
if (this.mCounter > 0 && this.mCounter < stopShootingBalls + (30 * 8))
{
// Every 4 frames mAngle moves by directional: +1 until 599, -1 for 600 to 899, +1 up to 1199, -1
// up to 1379, +1 up to 1559 and -1 up to 1739.
if (this.mCounter % 4 == 0)
{
int directional = 1;
if (this.mCounter >= (30 * 20))
{
directional = -directional;
}
if (this.mCounter >= (30 * 30))
{
directional = -directional;
}
if (this.mCounter >= (30 * 40))
{
directional = -directional;
}
if (this.mCounter >= (30 * 46))
{
directional = -directional;
}
if (this.mCounter >= (30 * 52))
{
directional = -directional;
}
if (this.mCounter >= END_OF_MOVE)
{
directional = -directional;
}
this.mAngle += directional;
this.Do_Shoot360("OBJECT_BULLET_BOSS_SKULL_EYE", 8, 3, mAngle, this.mGunProfile.x, this.mGunProfile.y, true);
}
// Big-bullet rings from 360 to 1499: every 60 frames, then every 30 from 1440.
if (this.mCounter < stopShootingBalls && this.mCounter >= (30 * 12))
{
int speedSpeed = (30 * 2);
if (this.mCounter >= (30 * 48))
{
speedSpeed = (30);
}
if (this.mCounter % speedSpeed == 0)
{
this.Do_Shoot360("OBJECT_BULLET_BIG", 8, 3, mAngle, this.mGunProfile.x, this.mGunProfile.y, true);
}
}
}
}
if (this.mCounter >= END_OF_MOVE)
{
this.Do_DestroySummonsByName("ENEMY_SPACE_BALL_ROBOT");
this.mMove = FdThingBossLeader.MOVE_CHOOSE;
return;
}
this.mCounter++;
}
/// <summary>
/// Right teleport target: 16 * 11 + 3 + 8 = 187 to the right of the start X; LeftPosition is 184 to
/// the left.
/// </summary>
public int RightPosition()
{
return (int) this.Get_InitialX() + 16*11+3+8;
}
public int LeftPosition()
{
return (int) this.Get_InitialX() - 16*11-8;
}
/// <summary>
/// Teleports to the right side. Every 16 frames it reads the lane table for the current 64-frame
/// slot and launches four-barrier walls in the enabled lanes, while firing a sweeping skull bullet
/// every 6 frames.
/// </summary>
public void MoveMoth()
{
this.Bobbing(0.1f, 2);
int killTime = TELEPORT_TIME;
if (this.mCounter < killTime)
{
if (this.mCounter == 0)
{
this.Do_SetImage(0, 0);
}
if (this.mCounter == killTime - killTime/2)
{
this.Do_SetImage(0, 1);
}
this.TeleportSomewhere(this.mCounter, TELEPORT_TIME, this.RightPosition(), this.Get_InitialY());
}
else
{
int begin = this.mCounter - TELEPORT_TIME;
// A slot spans 64 frames, so its walls are sent four times (begin 0, 16, 32 and 48 for slot 0).
// begin reaches at most 1620, which is slot 25.
int aBegin = (begin) / 64;
int rowsOfBombs = 16;
if (begin % rowsOfBombs == 0)
{
for (int i = 0; i < 3; i++)
{
if (this.mMoveMothMoves[i, aBegin])
{
for (int j = 0; j < 4; j++)
{
// xPos works out to X + 13. yPos puts lane i at initial Y - 88 + 64 * i with its four barriers 16
// apart, so lane 0 covers -88 to -40.
float xPos = this.Get_X() + 96 - 24 + 48 - 96 - 11;
float yPos = this.Get_InitialY() - 64 + 64 * i - 24 + j * 16;
FdThingBossLeaderRedBarrierAlt thing = (FdThingBossLeaderRedBarrierAlt) this.Do_BuildSummon(xPos, yPos, true, null, "BOSS_LEADER_RED_BARRIER_ALT");
thing.mDirection.x = -1;
thing.mDirection.y = 0;
thing.mSpeed = 1;
this.Do_AddSummon(thing);
}
}
}
}
// Sweep angle: begin % 180 + 180 - 90 gives 90 to 269 degrees, sampled every 6 frames, so it moves
// in 6-degree steps. From begin 1260 it uses 2 * begin and advances 12 degrees per shot.
int mastercounter = -1;
mastercounter = (begin) % 180;
if (begin >= ((30 * 42)))
{
mastercounter = (begin + begin) % 180;
}
mastercounter += 180;
if (begin % 6 == 0)
{
this.Do_ShootBullet("OBJECT_BULLET_BOSS_SKULL_BIG", false, OeMath.ToRadians(mastercounter - 90), this.Get_TuningAsFloat("MOVE_MOTH_BULLET_SPEED"), this.mGunDiag.x, this.mGunDiag.y);
}
}
if (this.mCounter >= END_OF_MOVE)
{
this.mMove = FdThingBossLeader.MOVE_CHOOSE;
return;
}
this.mCounter++;
}
/// <summary>
/// Four-quarter teleport driven by the caller's counter modulo speed (always 120 here, so 30-frame
/// quarters). The boss shrinks into a thin vertical streak, hides and jumps to (x, y) facing the
/// room centre, grows back, then is restored. Callers pass a counter that starts near 0 so the
/// quarters line up.
/// </summary>
public void TeleportSomewhere(int counter, int speed, float x, float y)
{
int portalFrame = counter % speed;
int portalFrameFactor = speed / 4;
// Collision is off whenever ScaleX is under 0.75. That holds from the fourth shrink frame (0.9^3 ≈
// 0.73) until the final quarter restores 1.
if (this.ScaleX < 0.75f)
{
Do_SetHitFlashByModuloOverHalf(5);
this.Get_Body().mIgnoreAllCollision = true;
}
else
{
this.Get_Body().mIgnoreAllCollision = false;
}
if (portalFrame < portalFrameFactor)
{
if (!this.mIsTeleporting)
{
this.Do_PlaySound("bossLeaderTeleport");
this.ScaleX = 1;
this.ScaleY = 1;
this.Do_AddCameraShake(30, 0, 1, 0, 1);
this.mIsTeleporting = true;
}
this.ScaleX *= 0.9f;
this.ScaleY *= 1.5f;
}
else if (portalFrame < portalFrameFactor * 2)
{
this.Do_SetDrawDisabled(true);
this.Get_Body().ForcePosition(x, y);
this.Do_FaceSomewhere(Get_RoomRectangle().GetCenterX());
}
else if (portalFrame == speed - portalFrameFactor - 30)
{
this.Do_AddCameraShake(30, 0, 1, 0, 1);
}
else if (portalFrame < portalFrameFactor * 3)
{
this.Do_SetDrawDisabled(false);
// Undoing the shrink: after 30 shrink frames and 29 grow frames, ScaleX is left at 0.9 and ScaleY
// at 1.5, and the last quarter snaps both to 1.
if (this.ScaleY > 1)
{
this.ScaleY /= 1.5f;
}
if (this.ScaleX < 1)
{
this.ScaleX /= 0.9f;
}
}
else
{
this.Do_SetShader(null);
this.mIsTeleporting = false;
this.ScaleX = 1;
this.ScaleY = 1;
this.Do_SetDrawDisabled(false);
}
}
/// <summary>
/// Runs 480-frame rounds after a left-side teleport. In each round the boss fires rings of skulls
/// that grow denser and faster per round, and in the last 119 frames of rounds 0 to 2 it teleports
/// to the opposite side. Every 150 frames from 120 it also summons a spinner at the player's
/// position.
/// </summary>
public void MoveSword()
{
this.Bobbing(0.1f, 2);
int worlds = 480;
// begin4 is negative during the first teleport, and C# integer division rounds toward zero, so
// worldLocX computes as 0 and is overwritten with -1 below. For rounds 0 to 3, ig is 70, 65, 60,
// 55, numbodies is 14, 16, 18, 20 and velSpeed runs 1.0 to 1.3.
int begin4 = this.mCounter - TELEPORT_TIME;
int world = begin4 % worlds;
int worldLocX = 0;
worldLocX = worldLocX + begin4 / worlds;
int ig = 70 - worldLocX * 5;
int numbodies = 14 + 2 * worldLocX;
float velSpeed = 1.0f + (0.1f) * worldLocX;
if (this.mCounter < TELEPORT_TIME)
{
worldLocX = -1;
}
// Round 0 ends with a teleport right (frames 481 to 599), round 1 with one left (961 to 1079) and
// round 2 with one right (1441 to 1559); round 3's teleport would begin after END_OF_MOVE.
if (this.mCounter < TELEPORT_TIME || world > worlds - TELEPORT_TIME)
{
if (this.mCounter == 0)
{
this.Do_SetImage(0, 0);
}
int loc = 8;
float locX = 0;
float locY = 0;
switch (worldLocX)
{
case -1:
locX = this.Get_InitialX() - 16*loc;
locY = this.Get_InitialY() + 8;
break;
case 0:
locX = this.Get_InitialX() + 16*loc;
locY = this.Get_InitialY() + 8;
break;
case 1:
locX = this.Get_InitialX() - 16*loc;
locY = this.Get_InitialY() + 8;
break;
case 2:
locX = this.Get_InitialX() + 16*loc;
locY = this.Get_InitialY() + 8;
break;
}
this.TeleportSomewhere(this.mCounter, TELEPORT_TIME, locX, locY);
}
else //shoot them
{
if (begin4 > TELEPORT_TIME)
{
// The ring angle is (mCounter / ig) * 15, so it advances 15 per ring. In round 0, rings fire at
// world 140, 210, 280 and 350 (mCounter 260 to 470).
if (world % ig == 0)
{
int angle = (this.mCounter / (ig)) * 15;
this.Do_Shoot360("OBJECT_BULLET_BOSS_SKULL_BIG", numbodies, velSpeed, angle, this.mGunProfile.x, this.mGunProfile.y, true);
}
}
}
// Since begin4 is mCounter - 120, this fires whenever begin4 is a multiple of 150: mCounter 120,
// 270 and so on up to 1620, eleven spinners per move.
if (this.mCounter > begin4 && begin4 % (30 * 5) == 0)
{
this.Do_AddSummon(this.Do_BuildSummon(this.Get_PlayerX(), this.Get_PlayerY(), true, null, "BOSS_LEADER_SPINNER"));
}
if (this.mCounter >= END_OF_MOVE)
{
this.mMove = FdThingBossLeader.MOVE_CHOOSE;
return;
}
this.mCounter++;
}
/// <summary>
/// Fixed phases bounded by the continue values (120, 240, 360, 840, 960, 1080, 1200, 1620). It
/// teleports above centre, sweeps reflecting bullets, teleports left and fires an orbiter barrage.
/// It then teleports below centre, sweeps in reverse, teleports right and fires a barrage with big
/// bullets, then idles until END_OF_MOVE. Baked collision is turned off on frame 0 and back on at
/// the end.
/// </summary>
public void MoveBarrage()
{
this.Bobbing(0.1f, 2);
int continue1 = TELEPORT_TIME;
int continue2 = 240;
int continue3 = continue2 + TELEPORT_TIME;
int continue4 = continue3 + 480;
int continue5 = continue4 + TELEPORT_TIME;
int continue6 = continue5 + TELEPORT_TIME;
int continue7 = continue6 + TELEPORT_TIME;
int continue8 = continue7 + 420;
if (this.mCounter < continue1)
{
if (this.mCounter == 0)
{
this.Do_SetImage(0, 0);
this.Get_Body().mIgnoreBakedCollision = true;
}
this.TeleportSomewhere(this.mCounter, TELEPORT_TIME, this.Get_InitialX(), this.Get_InitialY() - 80 + 8);
}
else if (this.mCounter < continue2)
{
this.BarrageReflector(continue1, 0);
}
else if (this.mCounter < continue3)
{
if (this.mCounter == continue3-(60))
{
this.Do_SetImage(0, 1);
}
// Subtracting the phase start gives TeleportSomewhere a counter from 0, so its quarters line up.
this.TeleportSomewhere(this.mCounter-continue2, TELEPORT_TIME, this.LeftPosition(), this.Get_InitialY());
}
else if (this.mCounter < continue4)
{
if (this.mCounter % 2 == 0)
{
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_ORBITER", true, 0, 2, this.mGunDiag.x, this.mGunDiag.y));
}
// Every 6 frames, two slow orbiters at plus and minus 0.025 and two fast ones at plus and minus
// 1.25 join the stream fired every 2 frames.
if (this.mCounter % 6 == 0)
{
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_ORBITER", true, 1.25f / 50, 2, this.mGunDiag.x, this.mGunDiag.y));
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_ORBITER", true, -1.25f / 50, 2, this.mGunDiag.x, this.mGunDiag.y));
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_ORBITER", true, 1.25f, 6, this.mGunDiag.x, this.mGunDiag.y));
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_ORBITER", true, -1.25f, 6, this.mGunDiag.x, this.mGunDiag.y));
}
}
else if (this.mCounter < continue5)
{
if (this.mCounter == continue5-(60))
{
this.Do_SetImage(0, 0);
}
this.TeleportSomewhere(this.mCounter - continue4, TELEPORT_TIME, this.Get_InitialX(), this.Get_InitialY() + 80 - 8);
// The first sweep's reflecting bullets are cleared on the last frame before the second sweep
// starts.
if (this.mCounter == continue5 - 1)
{
this.Do_DestroySummonsByName("BOSS_CHAMPION_BULLET_REFLECT", "BULLETBOSSSKULLSTATIONARYDESPAWN");
}
}
else if (this.mCounter < continue6)
{
this.BarrageReflector(continue5, 180);
}
else if (this.mCounter < continue7)
{
if (this.mCounter == continue7-(60))
{
this.Do_SetImage(0, 1);
}
this.TeleportSomewhere(this.mCounter - continue6, TELEPORT_TIME, this.RightPosition(), this.Get_InitialY());
}
else if (this.mCounter < continue8)
{
if (this.mCounter % 2 == 0)
{
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_ORBITER", true, 0, 2, this.mGunDiag.x, this.mGunDiag.y));
}
if (this.mCounter % 6 == 0)
{
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_ORBITER", true, 1.25f / 50, 2, this.mGunDiag.x, this.mGunDiag.y));
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_ORBITER", true, -1.25f / 50, 2, this.mGunDiag.x, this.mGunDiag.y));
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_ORBITER", true, 1.25f, 6, this.mGunDiag.x, this.mGunDiag.y));
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_ORBITER", true, -1.25f, 6, this.mGunDiag.x, this.mGunDiag.y));
}
if (this.mCounter % 120 == 0)
{
this.Do_PlaySound("genEnemyShotGreater");
this.FixBullet(this.Do_ShootBullet("OBJECT_BULLET_BIG", true, 0, 3, this.mGunDiagHead.x, this.mGunDiagHead.y));
}
}
if (this.mCounter >= END_OF_MOVE)
{
this.Do_DestroySummonsByName("BOSS_CHAMPION_BULLET_REFLECT", "BULLETBOSSSKULLSTATIONARYDESPAWN");
this.Get_Body().mIgnoreBakedCollision = false;
this.mMove = FdThingBossLeader.MOVE_CHOOSE;
return;
}
this.mCounter++;
}
/// <summary>
/// Teleports home, then sends full barrier walls from the arena edges on scheduled frames. At frame
/// 600 it releases two bouncers moving in opposite directions, which are removed at END_OF_MOVE.
/// </summary>
public void MoveColumns()
{
this.Bobbing(0.1f, 2);
int killTime = TELEPORT_TIME;
if (this.mCounter < killTime)
{
if (this.mCounter == 0)
{
this.Do_SetImage(0, 0);
}
this.TeleportSomewhere(this.mCounter, TELEPORT_TIME, this.Get_InitialX(), this.Get_InitialY());
}
float bouncerspeed = 0.5f;
float bouncerspeed2 = 2;
if (this.mCounter == 30 * 20)
{
this.SpawnBouncer(bouncerspeed, bouncerspeed2);
this.SpawnBouncer(-bouncerspeed, -bouncerspeed2);
}
// Direction x 1 starts a wall at the left edge, x -1 at the right, y 1 at the top and y -1 at the
// bottom. Frame 120 sends walls from both sides; 840 and 1560 send them from all four.
this.ColumnsHelper(killTime, 1, 0);
this.ColumnsHelper(killTime, -1, 0);
this.ColumnsHelper((30 * 8), 0, -1);
this.ColumnsHelper((30 * 8), 0, 1);
this.ColumnsHelper(((30 * 16)), 1, 0);
this.ColumnsHelper(((30 * 16)), 0, 1);
this.ColumnsHelper(((30 * 22)), -1, 0);
this.ColumnsHelper(((30 * 22)), 0, -1);
this.ColumnsHelper(((30 * 28)), -1, 0);
this.ColumnsHelper(((30 * 28)), 1, 0);
this.ColumnsHelper(((30 * 28)), 0, -1);
this.ColumnsHelper(((30 * 28)), 0, 1);
this.ColumnsHelper(((30 * 36)), -1, 0);
this.ColumnsHelper(((30 * 38)), 1, 0);
this.ColumnsHelper(((30 * 40)), -1, 0);
this.ColumnsHelper(((30 * 42)), 1, 0);
this.ColumnsHelper(((30 * 44)), 0, -1);
this.ColumnsHelper(((30 * 44)), 0, 1);
this.ColumnsHelper(((30 * 52)), -1, 0);
this.ColumnsHelper(((30 * 52)), 1, 0);
this.ColumnsHelper(((30 * 52)), 0, -1);
this.ColumnsHelper(((30 * 52)), 0, 1);
if (this.mCounter >= END_OF_MOVE)
{
this.Do_DestroySummonsByName("BOSS_LEADER_BOUNCER", "BOSSLEADERBOUNCERDESPAWN");
this.mMove = FdThingBossLeader.MOVE_CHOOSE;
return;
}
this.mCounter++;
}
/// <summary>
/// Three runs of side walls with gaps. The first starts at frame 120, every 30 frames from the
/// left, with a two-row gap. The second starts at 600, every 20 frames from the right. The third
/// starts at 1320, every 14 frames from the left, with a three-row gap. Each run ends in full
/// walls, and the boss teleports left, right and left ahead of the runs.
/// </summary>
public void MoveNeedle()
{
this.Do_SetImage(0, 1);
this.Bobbing(0.1f, 2);
int killTime = TELEPORT_TIME;
int part = 30 * 20;
int part2 = 30 * 44;
if (this.mCounter < killTime)
{
this.TeleportSomewhere(this.mCounter, TELEPORT_TIME, this.LeftPosition(), this.Get_InitialY());
}
// 600 and 1320 are multiples of 120, so mCounter % 120 inside these windows runs 1 to 119 and the
// teleport quarters line up without an offset.
if (this.mCounter < part && this.mCounter > part - TELEPORT_TIME)
{
this.TeleportSomewhere(this.mCounter, TELEPORT_TIME, this.RightPosition(), this.Get_InitialY());
}
if (this.mCounter < part2 && this.mCounter > part2 - TELEPORT_TIME)
{
this.TeleportSomewhere(this.mCounter, TELEPORT_TIME, this.LeftPosition(), this.Get_InitialY());
}
int beginOne = TELEPORT_TIME;
int counterOne = 30;
// Side walls have 12 rows, so gap 4 to 5 leaves 10 barriers. The first run's gap steps 4-5, 5-6,
// 6-7, 7-8 and back down to 3-4, then full walls follow at 360, 370, 380 and 390.
this.ColumnsHelper(beginOne, 1, 0, 4, 5);
this.ColumnsHelper(beginOne + counterOne * 1, 1, 0, 5, 6);
this.ColumnsHelper(beginOne + counterOne * 2, 1, 0, 6, 7);
this.ColumnsHelper(beginOne + counterOne * 3, 1, 0, 7, 8);
this.ColumnsHelper(beginOne + counterOne * 4, 1, 0, 6, 7);
this.ColumnsHelper(beginOne + counterOne * 5, 1, 0, 5, 6);
this.ColumnsHelper(beginOne + counterOne * 6, 1, 0, 4, 5);
this.ColumnsHelper(beginOne + counterOne * 7, 1, 0, 3, 4);
this.ColumnsHelper(beginOne + counterOne * 8, 1, 0);
this.ColumnsHelper(beginOne + counterOne * 8+10, 1, 0);
this.ColumnsHelper(beginOne + counterOne * 8+20, 1, 0);
this.ColumnsHelper(beginOne + counterOne * 9, 1, 0);
int beginTwo = part;
int counterTwo = 20;
this.ColumnsHelper(beginTwo, -1, 0, 11, 12);
this.ColumnsHelper(beginTwo + counterTwo * 1, -1, 0, 10, 11);
this.ColumnsHelper(beginTwo + counterTwo * 2, -1, 0, 9, 10);
this.ColumnsHelper(beginTwo + counterTwo * 3, -1, 0, 8, 9);
this.ColumnsHelper(beginTwo + counterTwo * 4, -1, 0, 7, 8);
this.ColumnsHelper(beginTwo + counterTwo * 5, -1, 0, 7, 8);
this.ColumnsHelper(beginTwo + counterTwo * 7, -1, 0, 0, 0);
this.ColumnsHelper(beginTwo + counterTwo * 8, -1, 0, 0, 1);
this.ColumnsHelper(beginTwo + counterTwo * 9, -1, 0, 1, 2);
this.ColumnsHelper(beginTwo + counterTwo * 10, -1, 0, 2, 3);
this.ColumnsHelper(beginTwo + counterTwo * 11, -1, 0, 2, 3);
this.ColumnsHelper(beginTwo + counterTwo * 13, -1, 0, 7, 8);
this.ColumnsHelper(beginTwo + counterTwo * 15, -1, 0, 2, 3);
this.ColumnsHelper(beginTwo + counterTwo * 17, -1, 0);
this.ColumnsHelper(beginTwo + counterTwo * 17+10, -1, 0);
this.ColumnsHelper(beginTwo + counterTwo * 18, -1, 0);
this.ColumnsHelper(beginTwo + counterTwo * 18+10, -1, 0);
this.ColumnsHelper(beginTwo + counterTwo * 20, -1, 0);
this.ColumnsHelper(beginTwo + counterTwo * 20+10, -1, 0);
this.ColumnsHelper(beginTwo + counterTwo * 21, -1, 0);
this.ColumnsHelper(beginTwo + counterTwo * 21 + 10, -1, 0);
this.ColumnsHelper(beginTwo + counterTwo * 23, -1, 0);
this.ColumnsHelper(beginTwo + counterTwo * 23 + 10, -1, 0);
this.ColumnsHelper(beginTwo + counterTwo * 24, -1, 0);
this.ColumnsHelper(beginTwo + counterTwo * 24 + 10, -1, 0);
int beginThree = part2;
int counterThree = 14;
// The gaps here are three rows wide and zigzag between rows 0 and 8 every 14 frames. The last
// entry fires at 1320 + 14 * 26 + 30 = 1714, before END_OF_MOVE.
this.ColumnsHelper(beginThree, 1, 0, 3, 5);
this.ColumnsHelper(beginThree + counterThree * 1, 1, 0, 4, 6);
this.ColumnsHelper(beginThree + counterThree * 2, 1, 0, 5, 7);
this.ColumnsHelper(beginThree + counterThree * 3, 1, 0, 6, 8);
this.ColumnsHelper(beginThree + counterThree * 4, 1, 0, 5, 7);
this.ColumnsHelper(beginThree + counterThree * 5, 1, 0, 4, 6);
this.ColumnsHelper(beginThree + counterThree * 6, 1, 0, 3, 5);
this.ColumnsHelper(beginThree + counterThree * 7, 1, 0, 2, 4);
this.ColumnsHelper(beginThree + counterThree * 8, 1, 0, 3, 5);
this.ColumnsHelper(beginThree + counterThree * 9, 1, 0, 4, 6);
this.ColumnsHelper(beginThree + counterThree * 10, 1, 0, 5, 7);
this.ColumnsHelper(beginThree + counterThree * 11, 1, 0, 6, 8);
this.ColumnsHelper(beginThree + counterThree * 12, 1, 0, 5, 7);
this.ColumnsHelper(beginThree + counterThree * 13, 1, 0, 4, 6);
this.ColumnsHelper(beginThree + counterThree * 14, 1, 0, 3, 5);
this.ColumnsHelper(beginThree + counterThree * 15, 1, 0, 2, 4);
this.ColumnsHelper(beginThree + counterThree * 16, 1, 0, 1, 3);
this.ColumnsHelper(beginThree + counterThree * 17, 1, 0, 0, 2);
this.ColumnsHelper(beginThree + counterThree * 18, 1, 0, 1, 3);
this.ColumnsHelper(beginThree + counterThree * 19, 1, 0, 2, 4);
this.ColumnsHelper(beginThree + counterThree * 20, 1, 0, 3, 5);
this.ColumnsHelper(beginThree + counterThree * 21, 1, 0, 4, 6);
this.ColumnsHelper(beginThree + counterThree * 22, 1, 0);
this.ColumnsHelper(beginThree + counterThree * 22 + 10, 1, 0);
this.ColumnsHelper(beginThree + counterThree * 22+20, 1, 0);
this.ColumnsHelper(beginThree + counterThree * 22 + 30, 1, 0);
this.ColumnsHelper(beginThree + counterThree * 23 + 30, 1, 0, 4, 6);
this.ColumnsHelper(beginThree + counterThree * 24 + 30, 1, 0, 4, 6);
this.ColumnsHelper(beginThree + counterThree * 25 + 30, 1, 0, 4, 6);
this.ColumnsHelper(beginThree + counterThree * 26 + 30, 1, 0, 4, 6);
if (this.mCounter >= END_OF_MOVE)
{
this.mMove = FdThingBossLeader.MOVE_CHOOSE;
return;
}
this.mCounter++;
}
/// <summary>
/// Builds a bouncer at the head offset with the given direction and speed 1, then adds it as a
/// summon.
/// </summary>
public void SpawnBouncer(float directionX, float directionY)
{
this.Do_PlaySound("miniDemonBouncerSpawn");
FdThingMiniDemonBouncer thing = (FdThingMiniDemonBouncer)this.Do_BuildSummon(this.Get_X() + this.mGunProfileHead.x, this.Get_Y() + this.mGunProfileHead.y,
true, null, "BOSS_LEADER_BOUNCER");
thing.mDirection.x = directionX;
thing.mDirection.y = directionY;
thing.mSpeed = 1;
thing.mHackCounter = 9999;
this.Do_AddSummon(thing);
}
/// <summary>
/// The shorter overloads fill unused gap bounds with -1, which the full overload reads as "no gap".
/// </summary>
public void ColumnsHelper(int startup, int directionX, int directionY)
{
this.ColumnsHelper(startup, directionX, directionY, -1, -1);
}
public void ColumnsHelper(int startup, int directionX, int directionY, int gapOneStart, int gapOneEnd)
{
this.ColumnsHelper(startup, directionX, directionY, gapOneStart, gapOneEnd, -1, -1);
}
public void ColumnsHelper(int startup, int directionX, int directionY, int gapOneStart, int gapOneEnd, int gapTwoStart, int gapTwoEnd)
{
this.ColumnsHelper(startup, directionX, directionY, gapOneStart, gapOneEnd, gapTwoStart, gapTwoEnd, -1, -1);
}
/// <summary>
/// Spawns one wall of barriers on the single frame where mCounter equals startup; every other call
/// returns without effect. It must therefore be called on every frame, and a startup that has
/// already passed is lost. Walls moving in x have 12 barriers down the side and walls moving in y
/// have 26 across. An index is skipped when it falls inside any gap whose bounds are both not -1.
/// </summary>
public void ColumnsHelper(int startup, int directionX, int directionY, int gapOneStart, int gapOneEnd, int gapTwoStart, int gapTwoEnd, int gapThreeStart, int gapThreeEnd)
{
if (this.mCounter < startup)
{
return;
}
// Side walls move at 1.6 and top and bottom walls at 0.8.
float speedo = 1.6f;
if (directionX == 0)
{
speedo = 0.8f;
}
if (this.mCounter == startup)
{
int direfactor = 0;
int barrierCount = -1;
if (directionX != 0)
{
this.TilesHorizontal(); barrierCount = this.TilesVertical();
}
else
{
this.TilesVertical(); barrierCount = this.TilesHorizontal();
}
int cnt = 0;
for (int i = 0; i < barrierCount; i++)
{
if ((gapOneStart == -1 || gapOneEnd == -1 || i < gapOneStart || i > gapOneEnd) 
&& (gapTwoStart == -1 || gapTwoEnd == -1 || i < gapTwoStart || i > gapTwoEnd)
&& (gapThreeStart == -1 || gapThreeEnd == -1 || i < gapThreeStart || i > gapThreeEnd))
{
// Each barrier sits 16 pixels after the previous one, starting 8 in from the edge: a left wall's
// row 11 is at camera top + 56 + 176, and a bottom wall's column 25 is at camera left + 440.
int xPos = 0, yPos = 0;
if (directionX != 0)
{
var left = this.GetSideLeft() + 8 + direfactor;
var right = this.GetSideRight() - 8 - direfactor;
xPos = directionX == 1 ? left : right;
yPos = this.GetSideTop() + 8 + i * 16;
}
else
{
var up = this.GetSideTop() + 8 + direfactor;
var down = this.GetSideBottom() - 8 - direfactor;
xPos = this.GetSideLeft() + 8 + i * 16;
yPos = directionY == -1 ? down : up;
}
FdThingBossLeaderRedBarrierAlt thing = (FdThingBossLeaderRedBarrierAlt)this.Do_BuildSummon(xPos, yPos, true, null, "BOSS_LEADER_RED_BARRIER_ALT");
thing.mDirection.x = directionX;
thing.mDirection.y = directionY;
thing.mSpeed = speedo;
this.Do_AddSummon(thing);
cnt++;
}
}
}
}
/// <summary>
/// Arena edges as camera insets: 32 on the left, right and bottom, and 48 at the top.
/// </summary>
public int GetSideLeft()
{
return base.Get_Camera().GetLeft() + 32;
}
public int GetSideRight()
{
return base.Get_Camera().GetRight() - 32;
}
public int GetSideBottom()
{
return base.Get_Camera().GetBottom() - 32;
}
public int GetSideTop()
{
return base.Get_Camera().GetTop() + 48;
}
/// <summary>
/// Fixed grid size in 16-pixel tiles: 26 across and 12 down.
/// </summary>
public int TilesHorizontal()
{
return 26;
}
public int TilesVertical()
{
return 12;
}
/// <summary>
/// From sequence on, fires one reflecting bullet per frame at add + 2 * begin degrees for 90
/// frames, until the angle would reach add + 180. With add 0 it covers 0 to 178; with add 180 it
/// covers 180 to 358.
/// </summary>
public void BarrageReflector(int sequence, int add)
{
int begin = this.mCounter - sequence;
if (begin == 0)
{
this.Do_PlaySound("bossLeaderBarrageSweep");
}
if (begin % 1 == 0)
{
int mult = add + (begin / 1) * 2;
if (mult < add + 180)
{
FdThingObjectBullet thing = (FdThingObjectBullet)this.Do_ShootBullet("BOSS_CHAMPION_BULLET_REFLECT", false, OeMath.ToRadians(mult),
this.Get_TuningAsFloat("MOVE_REFLECT_BULLET_SPEED"), this.mGunProfile.x, this.mGunProfile.y);
thing.mIsReflecting = true;
}
}
}
/// <summary>
/// Waits, facing the player, until mCounter reaches 1800, then resets mCounter and mState. It sets
/// constraints on the move getter from mTotalMovesCounter and takes the next move from GetMove with
/// the seeded random.
/// </summary>
public void MoveChoose()
{
this.Do_SetColor(OeColor.WHITE);
this.Do_FacePlayer(false);
this.Bobbing(0.1f, 2);
if (this.mCounter == 30 * 60)
{
this.mState = 0;
this.mCounter = 0;
int movesUsed = this.mMoveGetter.mTotalMovesCounter;
bool ge7 = false;
// Final is constrained while fewer than 8 moves have been used. From 8 on, ge7 constrains all
// eight others, leaving Final as the only unconstrained move.
if (movesUsed < 8)
{
this.mMoveGetter.AddConstraint(FdThingBossLeader.MOVE_FINAL);
}
else
{
ge7 = true;
}
int div = movesUsed % 2;
// For movesUsed 0, 2, 4, 6 and 7, Sword, Ball Robot and Barrage are constrained; for 1, 3 and 5,
// Columns, Crush, Moth, Storm and Needle are.
if (div == 0 || ge7 || movesUsed == 7)
{
this.mMoveGetter.AddConstraint(FdThingBossLeader.MOVE_SWORD);
this.mMoveGetter.AddConstraint(FdThingBossLeader.MOVE_BALL_ROBOT);
this.mMoveGetter.AddConstraint(FdThingBossLeader.MOVE_BARRAGE);
}
// && binds before ||, so this reads (movesUsed != 7 && div == 1) || ge7, which keeps 7 out of this
// branch.
if (movesUsed != 7 && div == 1 || ge7)
{
this.mMoveGetter.AddConstraint(FdThingBossLeader.MOVE_COLUMNS);
this.mMoveGetter.AddConstraint(FdThingBossLeader.MOVE_CRUSH);
this.mMoveGetter.AddConstraint(FdThingBossLeader.MOVE_MOTH);
this.mMoveGetter.AddConstraint(FdThingBossLeader.MOVE_STORM);
this.mMoveGetter.AddConstraint(FdThingBossLeader.MOVE_NEEDLE);
}
this.mMove = this.mMoveGetter.GetMove(this.Get_SeededRandom());
return;
}
this.mCounter++;
}
}
}
