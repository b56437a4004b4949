/*
 * Gathers bullet bodies each frame and moves them in two separate axis passes, so each bullet is
 * resolved against the baked level collision one axis at a time. Callers queue bodies with
 * AddBody. Update then runs the engine's housekeeping, steps vertically and then horizontally,
 * checks each bullet against every player body, clears velocities and empties the queue, so bodies
 * must be queued again every frame. When collision display is on outside editor mode, Update also
 * copies the bodies to a draw list, which Draw renders as tinted rectangles marked "B".
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AlreNo.Core;
using AlreNo.Thing;
using AlreNo.Utils;
using AlreNo.Globals;
using AlreNo.Collections;

namespace AlreNo.Collision
{
    /// <summary>
    /// For bullets that can "step" along their movement, because the engine's default movement step distance is too far.
    /// </summary>
    public class OeCollisionEngineBullet
    {
        private OeColor _mColorActive;
        private OeColor _mColorTouched;
        private OeCollisionEngine _mCollisionEngine;
        /// <summary>
        /// Stored by reference, so players the caller adds or removes later are seen by the next
        /// Update.
        /// </summary>
        private OeList<OeThing> _mPlayers;
        private OeList<OeBody> _mArrayBodies;
        /// <summary>
        /// Kept apart from _mArrayBodies because Update clears that list before Draw runs, and this
        /// copy holds the last frame's bullets for display.
        /// </summary>
        private OeList<OeBody> _mArrayBodiesToDraw;
        /// <summary>
        /// Reused on each Draw to gather every rectangle into a single DrawManyRectangle call.
        /// </summary>
        private OeList<OeDrawRectangle> _mManyRectangles;

        public OeCollisionEngineBullet(OeCollisionEngine engine, OeList<OeThing> players)
        {
            this._mCollisionEngine = engine;
            this._mPlayers = players;
            this._mColorActive = new OeColor(OeColor.CORNFLOWER_BLUE, 191);
            this._mColorTouched = new OeColor(OeColor.ORANGE, 191);
            this._mArrayBodies = new OeList<OeBody>();
            this._mArrayBodiesToDraw = new OeList<OeBody>();
            this._mManyRectangles = new OeList<OeDrawRectangle>();
        }

        public virtual void Update()
        {
            _mArrayBodiesToDraw.Clear();
            _mCollisionEngine.HandleBodiesHousekeeping(_mArrayBodies);
            // The vertical pass runs before the horizontal one for every bullet. For example,
            // velocity (3, 5) first adds 5 to y and resolves, then adds 3 to x and resolves.
            Step(true);
            Step(false);
            for (int j = 0; j < _mArrayBodies.Count; j++)
            {
                OeBody bullet = _mArrayBodies.mArray[j];
                for (int k = 0; k < _mPlayers.Count; k++)
                {
                    OeCollisionEngine.IsCollisionValid(_mPlayers.mArray[k].Get_Body(), bullet, false);
                }
            }
            // Runs only after both steps and the player checks have used this frame's velocities.
            OeCollisionEngine.ClearBodiesVelocity(_mArrayBodies);
            if (OeGlobals.INGAME_SHOW_COLLISION && !OeGlobals.IS_EDITOR_MODE)
            {
                _mArrayBodiesToDraw.AddAll(_mArrayBodies);
            }
            // Emptied on every Update, so AddBody must be called again each frame for a bullet to
            // keep moving.
            _mArrayBodies.Clear();
        }
        public void Draw(OeSpriteBatch spriteBatch, double delta, OeMap map)
        {
            //renders everything to the screen
            _mManyRectangles.Clear();
            if (OeGlobals.INGAME_SHOW_COLLISION && !OeGlobals.IS_EDITOR_MODE)
            {
                for (int i = 0; i < _mArrayBodiesToDraw.Count; i++)
                {
                    OeBody bullet = _mArrayBodiesToDraw.mArray[i];
                    OeRectangle castedBulletRect = bullet.GetRect();
                    _mManyRectangles.Add(new OeDrawRectangle(bullet.mTouchedBody ? _mColorActive : _mColorTouched, new Rectangle(castedBulletRect.x, castedBulletRect.y, castedBulletRect.width, castedBulletRect.height)));
                    spriteBatch.DrawString("editor", "B", OeColor.MAGENTA, 1f, castedBulletRect.GetLeft(), castedBulletRect.GetTop());
                }
                spriteBatch.DrawManyRectangle(1f, _mManyRectangles);
            }
        }
        public void Step(bool isVertical)
        {
            for (int i = 0; i < _mArrayBodies.Count; i++)
            {
                OeBody bullet = _mArrayBodies.mArray[i];
                // Reset before each resolution, so the counter starts from zero for this axis
                // pass.
                bullet._mInternalResolverCounter = 0;
                if (isVertical)
                {
                    bullet._mPhysicsPosition.y += bullet._mPhysicsVelocity.y;
                }
                else
                {
                    bullet._mPhysicsPosition.x += bullet._mPhysicsVelocity.x;
                }
                this._mCollisionEngine.ResolveWithBakedCollision(bullet, isVertical);
            }
        }
        public void AddBody(OeBody body)
        {
            // Disabled bodies are dropped when queued, so this frame they are neither moved,
            // checked nor drawn.
            if (!body.mIsDisabled)
            {
                this._mArrayBodies.Add(body);
            }
        }
    }
}
