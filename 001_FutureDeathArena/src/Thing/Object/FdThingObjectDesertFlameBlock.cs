/*
 * A moving, invincible block that swings a line of flame summons around itself. Do_JustStarted
 * builds mAmount fire things, keeps them in mSummons, and snaps them into position. Each frame,
 * Do_Action moves the block, bounces it off collision, advances the rotation angle, and has
 * UpdateFire place each fire along a ray at that angle. When the kit dies, Callback completes
 * every fire and empties the list.
 */
using AlreNo.Collections;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.LevelData;
using AlreNo.Collision;
using AlreNo.Thing;

namespace FutureDeathArena.Thing.Object
{
	class FdThingObjectDesertFlameBlock : FdThing
	{
        protected string SETTINGS_INT_AMOUNT = "INT_AMOUNT";
        protected string SETTINGS_INT_DIRECTION_X = "INT_DIRECTION_X";
        protected string SETTINGS_INT_DIRECTION_Y = "INT_DIRECTION_Y";
        protected string SETTINGS_INT_DIRECTION_ROTATE = "INT_DIRECTION_ROTATE";
        protected string SETTINGS_FLT_ROTATION_SPEED = "FLT_ROTATION_SPEED";

        public int mDirectionRotate;
        public int mAmount;
        public float mCurrentDegree;
        public float mRotationSpeed;
        public OePoint mDirection;
        public OeList<OeThing> mSummons;

        public FdThingObjectDesertFlameBlock() : base()
		{
            this.mDirection = new OePoint();
            this.mSummons = new OeList<OeThing>();

            this.Do_InitKit();
			this.Get_Kit().mPermIsIgnoringGravity = true;
            this.Get_Kit().mCallbackOnDeath = this.Callback;
            // Defaults: 6 flames, no movement, clockwise step 1, 2 degrees per frame.
            this.Do_InitSetting(this.SETTINGS_INT_AMOUNT, "6");
            this.Do_InitSetting(this.SETTINGS_INT_DIRECTION_X, "0");
            this.Do_InitSetting(this.SETTINGS_INT_DIRECTION_Y, "0");
            this.Do_InitSetting(this.SETTINGS_INT_DIRECTION_ROTATE, "1");
            this.Do_InitSetting(this.SETTINGS_FLT_ROTATION_SPEED, "2");
        }

        public void Callback(object caller)
        {
            // Completes each fire first, then clears the list so the block holds no stale
            // references.
            for (int i = 0; i < this.mSummons.Count; i++)
            {
                this.mSummons[i].Do_SetComplete();
            }
            this.mSummons.Clear();
        }

        public override void Do_JustStarted()
		{
			base.Do_JustStarted();
            this.mDirectionRotate = this.Get_SettingToInt(this.SETTINGS_INT_DIRECTION_ROTATE);
            this.mAmount = this.Get_SettingToInt(this.SETTINGS_INT_AMOUNT);
            // The angle starts at 180, so the flame line first points toward negative x.
            this.mCurrentDegree = 180;
            this.mRotationSpeed = this.Get_SettingToFloat(this.SETTINGS_FLT_ROTATION_SPEED);
            this.mDirection.Reset();
            this.mDirection.x = this.Get_SettingToInt(this.SETTINGS_INT_DIRECTION_X);
            this.mDirection.y = this.Get_SettingToInt(this.SETTINGS_INT_DIRECTION_Y);

            // Clears the list before rebuilding so a restart doesn't double the flames. Each
            // fire's spawn position is temporary, since UpdateFire(true) places it below.
            this.mSummons.Clear();
            for (int i = 0; i < this.mAmount; i++)
            {
                OeThing fire = this.Do_BuildSummon(this.Get_X() + this.Get_DirectionToPlayerX() * 20, this.Get_Y() - 15,
                  true, null, FdThingData.OBJECT_DESERT_FLAME_BLOCK_FIRE);

                // Fires use body type 70, react only to the player, and ignore bullets.
                fire.Get_Body().mType = 70;
                fire.Get_Body().mIgnoreEverythingExceptPlayer = true;
                fire.Get_Body().mIgnoreBullets = true;

                this.Do_AddSummon(fire);
                this.mSummons.Add(fire);
            }

            this.Get_Kit().Reset();
            this.Get_Kit().mIsInvincible = true;

            // A block with no direction never moves, so baked collision is turned off for it.
            if (this.mDirection.IsZero())
            {
                this.Get_Body().mIgnoreBakedCollision = true;
            }

            this.Get_Body().mIgnoreBullets = true;

            this.UpdateFire(true);
        }

        private void UpdateFire(bool force)
        {
            int flameOffset = this.Get_TuningAsInt("FLAME_OFFSET");

            for (int i = 0; i < this.mAmount; i++)
            {
                OeThing fire = this.mSummons[i];

                float mod = 0f;
                float mod2 = 0f;
                // Fire i sits (i+1)·FLAME_OFFSET from the centre. For example, with an offset of 8
                // and 180°, fire 0 is at x−8 and fire 1 at x−16, with y almost unchanged.
                mod = (float)OeMath.Cos(OeMath.ToRadians(this.mCurrentDegree)) * ((i + 1) * flameOffset);
                mod2 = (float)OeMath.Sin(OeMath.ToRadians(this.mCurrentDegree)) * ((i + 1) * flameOffset);

                float xx = this.Get_X() + mod;
                float yy = this.Get_Y() + mod2;
                // Force teleports a fire to its spot at start; otherwise it moves by the delta, so
                // normal movement handles it each frame.
                if (force)
                {
                    fire.Get_Body().ForcePosition(xx, yy);
                }
                else
                {
                    fire.Get_Body().Move(xx - fire.Get_X(), yy - fire.Get_Y());
                }
            }
        }

        public override void Do_Action()
		{
			base.Do_Action();

            if (this.Is_LevelFrameCountModulo(2, 0))
            {
                this.Do_AddParticle("FIRESPARK");
            }

            // Bounces by flipping only the axis that touched collision.
            if (this.Get_Kit().HasTouchedCollisionX())
            {
                this.mDirection.x = this.mDirection.x * -1;
            }
            if (this.Get_Kit().HasTouchedCollisionY())
            {
                this.mDirection.y = this.mDirection.y * -1;
            }

            int dir = this.mDirectionRotate;
            // With speed 2 and direction 1, the angle goes 180, 182, 184… one full turn per 180
            // frames. A rotate setting of −1 reverses the spin.
            this.mCurrentDegree += this.mRotationSpeed * dir;

            float sped_x = this.Get_TuningAsFloat("SPEED_X");
            float sped_y = this.Get_TuningAsFloat("SPEED_Y");

            // The block moves first, so UpdateFire places the flames around its new position this
            // frame.
            this.Do_Move(this.mDirection.x * sped_x, this.mDirection.y * sped_y);
            this.UpdateFire(false);

            this.Do_UpdateKit();
        }
	}
}
