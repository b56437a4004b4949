/*
 * Holds one level's live state (camera, collision engines, players, things, particles and menu
 * anchors) and runs it, with most per-frame work routed through the map extension that ResetHelper
 * creates. The constructor only records the level file name. Load reads the level and builds the
 * collision grids, and the Init*PermanentThings methods then turn each tile's instance data into
 * things through BuildThingFromData and BuildThing. Thing updates are split into phases: start
 * on-screen things, then actions, bodies and draws, then removal of finished things. Camera
 * volumes from the level are matched against the first player's body to set hinge limits, and menu
 * maps move between MENU_ANCHOR things using a back stack.
 */
using System;
using AlreNo.Globals;
using AlreNo.Utils;
using AlreNo.Resources;
using AlreNo.Collision;
using AlreNo.Thing;
using AlreNo.Collections;
using AlreNo.LevelData;

namespace AlreNo.Core
{
    public class OeMap
    {
        /// <summary>
        /// Anchor name that GetDefaultAnchor returns on maps that are not the pause menu. Loading
        /// the default anchor in LoadAnchor clears the back stack.
        /// </summary>
        public const string DEFAULT_ANCHOR = "DEFAULT";

        /// <summary>
        /// Scratch list shared by every map. Only InitTextures uses it, to remember which thing
        /// names already had texture setup, and it clears the list before returning, so nothing is
        /// kept between calls.
        /// </summary>
        private static OeList<string> _mTempStrings = new OeList<string>();
        /// <summary>
        /// Scratch vector shared by every map. BuildThingFromData resets it and hands it to the
        /// game helper, which writes an extra spawn offset into it.
        /// </summary>
        private static OeVector2 _mTempOffset = new OeVector2();

        /// <summary>
        /// Cap on live physics particles. When the count goes above it, UpdateParticles marks the
        /// surplus at the front of the list complete.
        /// </summary>
        private const int PHYSICS_PARTICLE_LIMIT = 1000;

        /// <summary>
        /// Name of the anchor the menu camera is on. It is null until LoadAnchor first finds an
        /// anchor, so that first load never pushes a back entry.
        /// </summary>
        private string _mCurrentAnchor;
        private bool _mHasLoaded, _mIsPauseMenu;
        private OeMapManager _mMapManager;
        private OeCamera _mCamera;
        private OeMapExtension _mExtension;

        /// <summary>
        /// ResetGameFrameCount sets this counter back to zero.
        /// </summary>
        private int _mCounterFrames;
        /// <summary>
        /// Nothing here resets this counter, so it keeps counting across ResetGameFrameCount and
        /// EditorFastReset.
        /// </summary>
        private int _mCounterFramesPermanent;

        private OeLevel _mLevelData;
        /// <summary>
        /// Last camera volume applied by HandleNormalCamera. HandleTransitionCamera compares its id
        /// to decide which way a transition goes.
        /// </summary>
        private OeLevelCameraData _mLastCamera;
        private OeCollisionEngine _mCollision;
        private OeCollisionEngineBullet _mCollisionBullet;
        /// <summary>
        /// Subset of _mThings: CreatePlayer adds each player to both lists, and the bullet
        /// collision engine is given this same list object.
        /// </summary>
        private OeList<OeThing> _mPlayers;
        private OeList<OeThing> _mThings;
        private OeList<OeParticleInstance> _mParticles;
        private OeList<OePhysicsParticle> _mPhysicsParticles;

        /// <summary>
        /// Back stack of anchors. LoadAnchor pushes entries and MenuGoBack pops them.
        /// </summary>
        private OeList<AnchorData> _mAnchors;

        /// <summary>
        /// Builds the camera, lists, extension and collision engines at once but does not read the
        /// level. s is only stored as the level file name, and Load must succeed before the level
        /// data or grids are used.
        /// </summary>
        public OeMap(bool isPauseMenu, OeMapManager manager, string s, string[] args)
        {
            _mIsPauseMenu = isPauseMenu;
            _mCurrentAnchor = null;
            _mAnchors = new OeList<AnchorData>();
            _mMapManager = manager;
            ResetHelper(args);
            _mLevelData = new OeLevel();
            _mLevelData.SetFileName(s);
            _mHasLoaded = false;
        }

        /// <summary>
        /// Creates fresh per-play state. The order matters: the lists must exist before the
        /// extension is created, the collision engine comes from the extension, and the bullet
        /// engine needs both that engine and the player list. Finally the extension's save-data
        /// factory is registered with the save manager. Both the constructor and EditorFastReset
        /// (with null args) call this.
        /// </summary>
        private void ResetHelper(string[] args)
        {
            _mCamera = new OeCamera(false);
            // Centres the camera on its own view, so a 320 by 180 view starts at (160, 90).
            _mCamera.SetPosition(_mCamera.GetWidth() / 2, _mCamera.GetHeight() / 2);

            _mPlayers = new OeList<OeThing>();
            _mThings = new OeList<OeThing>();
            _mParticles = new OeList<OeParticleInstance>();
            _mPhysicsParticles = new OeList<OePhysicsParticle>();

            _mExtension = OeGame.GameHelper.CreateCurrentExtension(this, args);
            _mCollision = _mExtension.CreateCollisionEngine();
            _mCollisionBullet = new OeCollisionEngineBullet(_mCollision, _mPlayers);

            OeGameSaveManager.Init(new OeGameSaveManager.CreateGameSave(_mExtension.CreateSaveData));
        }

        /// <summary>
        /// Returns true at once after a successful load, without reading the file again. If the
        /// level loader returns false, no flag or grid is set, so a later call can try again.
        /// loadNow is passed straight to the loader.
        /// </summary>
        public bool Load(bool loadNow)
        {
            if (_mHasLoaded)
            {
                return true;
            }
            if (_mLevelData.Load(loadNow))
            {
                // The collision grid is built before the body grid, both from the freshly loaded
                // level data.
                ResetCollisionGrid();
                _mCollision.SetupBodyGrid(_mLevelData);
                _mHasLoaded = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts every menu object in the thing list, whether or not it is on screen.
        /// </summary>
        public void StartMenuThings()
        {
            OeList<OeThing> things = GetThings();
            for (int i = 0; i < things.Count; i++)
            {
                if (things[i].Is_MenuObject())
                {
                    things[i].Base_StartThing();
                }
            }
        }

        /// <summary>
        /// Stacks menu objects vertically in list order, one tile apart, all at column x. With
        /// 16-pixel tiles the third menu object found gets y + 32. Things that are not menu objects
        /// do not use up a slot.
        /// </summary>
        public void MoveMenuWidgets(int x, int y)
        {
            int offsetIndex = 0;
            OeList<OeThing> things = GetThings();
            for (int i = 0; i < things.Count; i++)
            {
                if (things[i].Is_MenuObject())
                {
                    things[i].Do_SetFakePosition(x, y + offsetIndex * OeConfigFile.ENGINE_TILE_SIZE);
                    offsetIndex++;
                }
            }
        }

        /// <summary>
        /// Starts each unstarted thing whose initial position lies inside the volume's active
        /// bounds. Passing null as the name lets every thing match.
        /// </summary>
        public void StartThingsInRoomBounds(OeLevelCameraData data)
        {
            OePointRectangle rectangle = data.GetActiveBoundsPointRectangle();
            StartThingsInArea(rectangle.mPointOne.x, rectangle.mPointTwo.x,
                rectangle.mPointOne.y, rectangle.mPointTwo.y, null);
        }

        /// <summary>
        /// Every thing, particle and physics particle records its last render position, including
        /// things that are complete or not yet started.
        /// </summary>
        public void UpdateLastRenderPosition()
        {
            for (int i = 0; i < _mThings.Count; i++)
            {
                _mThings[i].Base_UpdateLastRenderPosition();
            }
            for (int i = 0; i < _mParticles.Count; i++)
            {
                _mParticles[i].UpdateLastRenderPosition();
            }
            for (int i = 0; i < _mPhysicsParticles.Count; i++)
            {
                _mPhysicsParticles[i].UpdateLastRenderPosition();
            }
        }


        /// <summary>
        /// Delegated entirely to the extension. This method runs none of this class's update phases
        /// itself.
        /// </summary>
        public void Update()
        {
            _mExtension.Update();
        }

        public void Draw(OeSpriteBatch spriteBatch, double delta)
        {
            _mExtension.Draw(spriteBatch, delta);
        }

        public void DrawHud(OeSpriteBatch spriteBatch)
        {
            _mExtension.DrawHud(spriteBatch);
        }

        /// <summary>
        /// Overload for a normal build that is not a preallocation.
        /// </summary>
        public OeThing BuildThing(float x, float y, bool startThing,
            OeThingInstance instanceData, string name, OeThing master)
        {
            return BuildThing(x, y, startThing, instanceData, name, master, false);
        }

        /// <summary>
        /// A pooled thing of that name is used first unless this is a preallocation. Otherwise
        /// names with the SPECIAL777_ prefix map to fixed special classes, and all other names are
        /// built from their settings. Returns null only when a non-special name has no settings. A
        /// preallocation is constructed but not set up for play. The result is never added to a
        /// list here; callers such as CreatePlayer and BuildThingFromData do that.
        /// </summary>
        public OeThing BuildThing(float x, float y, bool startThing,
            OeThingInstance instanceData, string name, OeThing master, bool isPreallocation)
        {
            bool isSpecialThing = false;
            // Special names have no settings entry and are created directly in code below.
            if (name.StartsWith("SPECIAL777_"))
            {
                isSpecialThing = true;
            }
            OeThingSettings setting = null;
            if (!isSpecialThing)
            {
                setting = OeThingSettingsManager.Instance().GetSetting(name);
                if (setting == null)
                {
                    OeConsole.LogError("Unable to build thing: " + name);
                    return null;
                }
            }
            OeThing thing = null;
            // A pooled thing skips construction but still goes through the play setup and reset
            // below, like a new one.
            if (!OeThingPool.Instance().IsEmpty(name) && !isPreallocation)
            {
                thing = OeThingPool.Instance().Obtain(name);
            }
            else if (isSpecialThing)
            {
                if (name.Equals("SPECIAL777_SHAKE_CAMERA"))
                {
                    thing = new OeThingSpecialShakeCamera();
                }
                else if (name.Equals("SPECIAL777_MC_DEATH_EFFECT"))
                {
                    thing = new OeThingSpecialMcDeathEffect();
                }
                else if (name.Equals("SPECIAL777_MC_FINAL_BOSS_EFFECT"))
                {
                    thing = new OeThingSpecialMcFinalBossEffect();
                }
                else if (name.Equals("SPECIAL777_DRAW_EXPLOSION"))
                {
                    thing = new OeThingSpecialDrawExplosion();
                }
                else if (name.Equals("SPECIAL777_DRAW_ND_DEATH_EFFECT"))
                {
                    thing = new OeThingSpecialDrawNdDeathEffect();
                }
                thing.Do_SetName(name);
            }
            else
            {
                if (setting.mData.mHasAI)
                {
                    // The helper gets the current thing (still null at this point) and the routine
                    // id, and returns the AI-driven instance.
                    thing = OeGame.GameHelper.SelectThing(thing, setting.mData.mRoutineId);
                }
                else
                {
                    thing = new OeThing();
                }
                thing.Do_SetName(name);
                // Body size and drawer settings are taken directly from the thing's settings data.
                if (setting.mData.mHasCollision)
                {
                    thing.Do_InitBody(setting.mData.mCollisionWidth, setting.mData.mCollisionHeight);
                }
                if (setting.mData.mHasDrawing)
                {
                    thing.Do_SetDrawer(new OeThingHelperDraw(name, thing,
                        OeDrawState.DRAW_STATE_MAP, OeDrawPhase.DRAW_PHASE_MAP,
                        setting.mData.mMapGraphicsData, setting.mData.mDefaultState,
                        setting.mData.mDefaultPhase));
                }
            }
            // Instance data and master are optional. Without them the instance id and master id
            // are -1 and the node and setting lists are null.
            if (!isPreallocation)
            {
                int instanceId = -1;
                OeList<OePoint> arrayNodePositions = null;
                OeList<OeStringPair> arraySettingsData = null;
                if (instanceData != null)
                {
                    instanceId = instanceData.mId;
                    arrayNodePositions = instanceData.mArrayNodePositions;
                    arraySettingsData = instanceData.mArraySettingsData;
                }

                int masterId = -1;
                if (master != null)
                {
                    masterId = master.Get_ThingId();
                }

                // Setup must come before the reset, and both come before any start.
                thing.Base_SetupForPlay(_mExtension, instanceId, x, y, arrayNodePositions, arraySettingsData, masterId);
                thing.Base_ResetForPlay();
            }
            if (startThing)
            {
                thing.Base_StartThing();
            }
            return thing;
        }

        /// <summary>
        /// Delegated to the map manager.
        /// </summary>
        public int GetUniqueSeed()
        {
            return _mMapManager.GetUniqueSeed();
        }

        public void DeprecatedUpdateThings()
        {
            DeprecatedUpdateThings(false, false);
        }

        /// <summary>
        /// Single-pass update: each filtered thing may be started when it is on screen and then
        /// updated in the same pass. Finished things are removed at the end. onlyMenuObjects limits
        /// the pass to menu objects, and doNotStartThings leaves unstarted things idle.
        /// </summary>
        public void DeprecatedUpdateThings(bool onlyMenuObjects, bool doNotStartThings)
        {
            for (int i = 0; i < _mThings.Count; i++)
            {
                OeThing thing = _mThings[i];
                if (thing.Is_MenuObject() || !onlyMenuObjects)
                {
                    // Unstarted things stay idle until they are on screen.
                    if (!thing.Is_Started() && !doNotStartThings && thing.Is_OnScreen(1.0f))
                    {
                        thing.Base_StartThing();
                    }
                    if (thing.Is_Started() && !thing.Is_Complete())
                    {
                        thing.Base_DeprecatedUpdate();
                    }
                }
            }
            // Removal happens after the loop, so things completed during this pass stay in the
            // list until here.
            ClearCompleteThings(false);
        }

        /// <summary>
        /// The main collision engine updates before the bullet engine.
        /// </summary>
        public void UpdateCollision()
        {
            _mCollision.Update();
            _mCollisionBullet.Update();
        }

        public void DrawCollision(OeSpriteBatch spriteBatch, double delta)
        {
            _mCollision.Draw(spriteBatch, delta, this);
            _mCollisionBullet.Draw(spriteBatch, delta, this);
        }

        public void UpdateThings()
        {
            UpdateThings(false, false);
        }

        /// <summary>
        /// Phased update. First every filtered thing that is on screen is started. Then all
        /// filtered things run actions, then bodies, then draw state, and finally finished things
        /// are removed. Each phase loops over the whole list, so a thing that completes during its
        /// action skips its body and draw updates in the same frame.
        /// </summary>
        public void UpdateThings(bool onlyMenuObjects, bool doNotStartThings)
        {

            if(!doNotStartThings)
            {
                for (int i = 0; i < _mThings.Count; i++)
                {
                    OeThing thing = _mThings[i];
                    if (thing.Is_MenuObject() || !onlyMenuObjects)
                    {
                        if (!thing.Is_Started() && thing.Is_OnScreen(1.0f))
                        {
                            thing.Base_StartThing();
                        }
                    }
                }
            }
            UpdateThingsActions(onlyMenuObjects);
            UpdateThingsBodies(onlyMenuObjects);
            UpdateThingsDraws(onlyMenuObjects);
            ClearCompleteThings(false);
        }

        /// <summary>
        /// Only started, incomplete things act. The stunned, body and draw phases use the same
        /// filter.
        /// </summary>
        public void UpdateThingsActions(bool onlyMenuObjects)
        {
            for (int i = 0; i < _mThings.Count; i++)
            {
                OeThing thing = _mThings[i];
                if (thing.Is_MenuObject() || !onlyMenuObjects)
                {
                    if (thing.Is_Started() && !thing.Is_Complete())
                    {
                        thing.Base_UpdateOnlyAction();
                    }
                }
            }
        }

        /// <summary>
        /// Calls each thing's stunned handler in place of its normal action. UpdateThings does not
        /// call this method.
        /// </summary>
        public void UpdateThingsActionsWhenStunned(bool onlyMenuObjects)
        {
            for (int i = 0; i < _mThings.Count; i++)
            {
                OeThing thing = _mThings[i];
                if (thing.Is_MenuObject() || !onlyMenuObjects)
                {
                    if (thing.Is_Started() && !thing.Is_Complete())
                    {
                        thing.Base_ActionWhenStunned();
                    }
                }
            }
        }

        /// <summary>
        /// Body phase. UpdateThings runs it after every action has finished.
        /// </summary>
        public void UpdateThingsBodies(bool onlyMenuObjects)
        {
            for (int i = 0; i < _mThings.Count; i++)
            {
                OeThing thing = _mThings[i];
                if (thing.Is_MenuObject() || !onlyMenuObjects)
                {
                    if (thing.Is_Started() && !thing.Is_Complete())
                    {
                        thing.Base_UpdateOnlyBody();
                    }
                }
            }
        }

        /// <summary>
        /// Draw-state phase. UpdateThings runs it after bodies and before removal.
        /// </summary>
        public void UpdateThingsDraws(bool onlyMenuObjects)
        {
            for (int i = 0; i < _mThings.Count; i++)
            {
                OeThing thing = _mThings[i];
                if (thing.Is_MenuObject() || !onlyMenuObjects)
                {
                    if (thing.Is_Started() && !thing.Is_Complete())
                    {
                        thing.Base_UpdateOnlyDraw();
                    }
                }
            }
        }

        /// <summary>
        /// Updates both kinds of particle, lets the collision engine process particles, applies the
        /// physics particle cap, and then removes completed particles of both kinds.
        /// </summary>
        public void UpdateParticles()
        {
            for (int i = 0; i < _mParticles.Count; i++)
            {
                _mParticles[i].Update();
            }
            for (int i = 0; i < _mPhysicsParticles.Count; i++)
            {
                _mPhysicsParticles[i].Update();
            }
            _mCollision.UpdateParticles(this);

            if (_mPhysicsParticles.Count > PHYSICS_PARTICLE_LIMIT)
            {
                // Marks the surplus at the front of the list. With 1005 physics particles, indices
                // 0 to 4 are marked complete, and RemoveCompleteParticles drops them in this same
                // call.
                for (int i = 0; i < _mPhysicsParticles.Count - PHYSICS_PARTICLE_LIMIT; i++)
                {
                    _mPhysicsParticles[i].SetAsComplete();
                }
            }

            RemoveCompleteParticles(false);
        }

        /// <summary>
        /// Debug drawing of camera volumes, done only when the collision display flag is on.
        /// Completed volumes are skipped, as are those whose trigger rectangle does not intersect
        /// the camera test used here.
        /// </summary>
        public void DrawCameraData(OeSpriteBatch spriteBatch, double delta)
        {
            if (!OeGlobals.INGAME_SHOW_COLLISION)
            {
                return;
            }

            OeList<OeLevelCameraData> cameraData = _mLevelData.mData.mCameraData;
            for (int i = 0; i < cameraData.Count; i++)
            {
                OeLevelCameraData data = cameraData[i];
                if (GetCamera().IntersectsCamera(data.mVolumeTrigger.GetRectangle(), 2.0f) &&
                    !data.IsComplete())
                {
                    data.Draw(spriteBatch, false, false);
                }
            }
        }

        /// <summary>
        /// Draws only things that carry either ignore-transition flag, and it is gated by the same
        /// editor flag as DrawThings.
        /// </summary>
        public void DrawThingsIfIgnoringTransition(OeSpriteBatch spriteBatch, double delta)
        {
            if (!OeConfigFileEditor.EDITOR_SHOW_THINGS)
            {
                return;
            }

            for (int i = 0; i < _mThings.Count; i++)
            {
                OeThing thing = _mThings[i];
                if (thing.Is_IgnoringTransitions() || thing.Is_IgnoringTransitionsJustDraw())
                {
                    if (!thing.Is_Complete())
                    {
                        thing.Base_Draw(spriteBatch, delta);
                    }
                }
            }
        }

        /// <summary>
        /// Draws every incomplete thing, including things that have not started yet.
        /// </summary>
        public void DrawThings(OeSpriteBatch spriteBatch, double delta)
        {
            if (!OeConfigFileEditor.EDITOR_SHOW_THINGS)
            {
                return;
            }

            for (int i = 0; i < _mThings.Count; i++)
            {
                OeThing thing = _mThings[i];
                if (!thing.Is_Complete())
                {
                    thing.Base_Draw(spriteBatch, delta);
                }
            }
        }

        /// <summary>
        /// Particles are drawn only if they are strictly inside the camera edges fetched with this
        /// amount. A particle exactly on an edge is skipped. Regular particles are tested by their
        /// position field and physics particles by their body position.
        /// </summary>
        public void DrawParticles(OeSpriteBatch spriteBatch, double delta)
        {
            float amount = 1.25f;
            int cL = _mCamera.GetLeft(amount);
            int cT = _mCamera.GetTop(amount);
            int cR = _mCamera.GetRight(amount);
            int cB = _mCamera.GetBottom(amount);

            for (int i = 0; i < _mParticles.Count; i++)
            {
                OeParticleInstance particle = _mParticles[i];
                if (particle.mPosition.x > cL && particle.mPosition.y > cT &&
                    particle.mPosition.x < cR && particle.mPosition.y < cB)
                {
                    particle.Draw(spriteBatch, delta);
                }
            }
            for (int i = 0; i < _mPhysicsParticles.Count; i++)
            {
                OePhysicsParticle particle = _mPhysicsParticles[i];
                if (particle.mBody.GetPositionX() > cL && particle.mBody.GetPositionY() > cT &&
                    particle.mBody.GetPositionX() < cR && particle.mBody.GetPositionY() < cB)
                {
                    particle.Draw(spriteBatch, delta);
                }
            }
        }

        /// <summary>
        /// Draws the HUD for every incomplete thing, with no editor flag check.
        /// </summary>
        public void DrawThingsHud(OeSpriteBatch spriteBatch)
        {
            for (int i = 0; i < _mThings.Count; i++)
            {
                if (!_mThings[i].Is_Complete())
                {
                    _mThings[i].Base_DrawHud(spriteBatch);
                }
            }
        }

        /// <summary>
        /// Resets the painting tool counter before the extension initialises, so it starts from
        /// zero for this map.
        /// </summary>
        public void Init(bool isDebugLoad)
        {
            OeThingObjectPainting.TOOL_COUNTER = 0;
            _mExtension.Init(isDebugLoad);
        }

        public bool IsPauseMenu()
        {
            return _mIsPauseMenu;
        }

        /// <summary>
        /// Runs texture setup once per distinct thing name, on the first thing with that name, and
        /// then sets up the level's own textures. For things named A, B, A, setup runs on the first
        /// A and on B only.
        /// </summary>
        public void InitTextures()
        {
            for (int i = 0; i < _mThings.Count; i++)
            {
                OeThing thing = _mThings[i];
                if (!_mTempStrings.ContainsValue(thing.Get_Name()))
                {
                    thing.Base_InitTextures();
                    _mTempStrings.Add(thing.Get_Name());
                }
            }
            _mTempStrings.Clear();

            _mLevelData.InitTextures();
        }

        public void CreatePlayer()
        {
            CreatePlayer(_mExtension.GetPlayerThingName());
        }

        /// <summary>
        /// Uses the level's stored player position unless both debug quick-position globals differ
        /// from -1, in which case they replace it together.
        /// </summary>
        public void CreatePlayer(string name)
        {
            OeVector2 data = _mLevelData.mData.mPlayerPosition;
            float x = data.x;
            float y = data.y;
            if (OeGlobals.DEBUG_QUICK_PLAYER_POSITION_X != -1.0f && OeGlobals.DEBUG_QUICK_PLAYER_POSITION_Y != -1.0f)
            {
                x = OeGlobals.DEBUG_QUICK_PLAYER_POSITION_X;
                y = OeGlobals.DEBUG_QUICK_PLAYER_POSITION_Y;
            }
            CreatePlayer(x, y, name);
        }

        /// <summary>
        /// The player number is the count of players before this one is added, so the first player
        /// gets 0 and the second gets 1. The thing is started at once and added to both the thing
        /// list and the player list.
        /// </summary>
        public OeThing CreatePlayer(float x, float y, string name)
        {
            OeThing thing = BuildThing(x, y, true, null, name, null);
            int currentPlayerAmount = GetAmountOfActivePlayers();
            thing.Base_SetPlayerNumber(currentPlayerAmount);
            _mThings.Add(thing);
            _mPlayers.Add(thing);
            return thing;
        }

        public int GetAmountOfActivePlayers()
        {
            return _mPlayers.Count;
        }

        /// <summary>
        /// Returns things to the pool and removes them from the list. This covers complete summons
        /// and permanently complete things, or every thing when removeAll is set. Complete things
        /// that are not summons and not permanently complete stay in the list.
        /// </summary>
        public void ClearCompleteThings(bool removeAll)
        {
            for (int i = 0; i < _mThings.Count; i++)
            {
                OeThing thing = _mThings[i];
                if ((thing.Is_Complete() && thing.Is_Summon() || thing.Is_CompletePermanently()) || removeAll)
                {
                    OeThingPool.Instance().Free(thing);
                    _mThings.RemoveAt(i);
                    // Steps back so the element that shifts into slot i after RemoveAt is not
                    // skipped.
                    i--;
                }
            }
        }

        public bool IsPlayingRecording()
        {
            return _mMapManager.IsPlayingRecording();
        }

        public OeList<OeParticleInstance> GetParticleArray()
        {
            return _mParticles;
        }

        public OeList<OePhysicsParticle> GetPhysicsParticles()
        {
            return _mPhysicsParticles;
        }

        /// <summary>
        /// Delivers the four-value message only to started, incomplete things, in list order.
        /// </summary>
        public void SendBroadcast(int type, int packet1, int packet2, int packet3)
        {
            for (int i = 0; i < _mThings.Count; i++)
            {
                OeThing thing = _mThings[i];
                if (thing.Is_Started() && !thing.Is_Complete())
                {
                    thing.Base_ReceiveBroadcast(type, packet1, packet2, packet3);
                }
            }
        }

        public void ResetGameFrameCount()
        {
            _mCounterFrames = 0;
        }

        public void IncrementFrameCounter()
        {
            _mCounterFrames++;
            _mCounterFramesPermanent++;
        }

        /// <summary>
        /// Gives the default selection to the first menu object in list order. Menu objects are
        /// expected to be OeThingMenuWidget instances here.
        /// </summary>
        public void SelectDefaultMenuWidget()
        {
            OeList<OeThing> things = GetThings();
            for (int i = 0; i < things.Count; i++)
            {
                OeThing thing = things[i];
                if (thing.Is_MenuObject())
                {
                    (thing as OeThingMenuWidget).SelectDefaultMenuObject();
                    break;
                }
            }
        }

        /// <summary>
        /// Snaps to the default anchor, which also empties the back stack, and then selects the
        /// default widget.
        /// </summary>
        public void ResetMenuToDefaultView()
        {
            LoadAnchor(null, true, GetDefaultAnchor(), true);
            SelectDefaultMenuWidget();
        }

        /// <summary>
        /// Finds the first MENU_ANCHOR thing whose STR_NAME setting equals name and aims the camera
        /// at it. If no anchor matches, nothing changes, including the current anchor and the
        /// stack.
        /// </summary>
        public void LoadAnchor(OeThing master, bool goingBack, string name, bool snap)
        {
            int offsetMYOUT = OeConfigFile.ENGINE_TILE_SIZE / 2;
            OeList<OeThing> things = GetThings();
            for (int i = 0; i < things.Count; i++)
            {
                OeThing thing = things[i];
                if (thing.Get_Name().Equals("MENU_ANCHOR") && thing.Get_Setting("STR_NAME").Equals(name))
                {
                    // Camera target is the anchor position plus half the internal size, less half
                    // a tile. With 16-pixel tiles and a 320 by 180 internal size, an anchor at
                    // (100, 50) gives (100 - 8 + 160, 50 - 8 + 90) = (252, 132).
                    float cameraX = -offsetMYOUT + thing.Get_X() + OeConfigFile.ENGINE_INTERNAL_WIDTH / 2;
                    float cameraY = -offsetMYOUT + thing.Get_Y() + OeConfigFile.ENGINE_INTERNAL_HEIGHT / 2;
                    // snap sets the position at once. Otherwise the camera is told to move to the
                    // target.
                    if (snap)
                    {
                        GetCamera().SetPosition(cameraX, cameraY);
                    }
                    else
                    {
                        GetCamera().MoveTo(cameraX, cameraY);
                    }

                    // Back-stack rules. Going to the default anchor clears history. Moving forward
                    // from a known anchor pushes the previous anchor together with master, the
                    // widget that triggered the move. Going back pushes nothing.
                    if (name.Equals(GetDefaultAnchor()))
                    {
                        _mAnchors.Clear();
                    }
                    else if (_mCurrentAnchor != null && !goingBack)
                    {
                        AnchorData data = new AnchorData();
                        data.mAnchor = _mCurrentAnchor;
                        data.mThing = master;
                        _mAnchors.Add(data);
                    }
                    _mCurrentAnchor = name;

                    return;
                }
            }
        }

        public string GetCurrentAnchor()
        {
            return _mCurrentAnchor;
        }

        /// <summary>
        /// Pause-menu maps use the configured pause anchor in place of DEFAULT_ANCHOR.
        /// </summary>
        public string GetDefaultAnchor()
        {
            if (IsPauseMenu())
            {
                return OeConfigFile.ENGINE_PAUSE_MENU_ANCHOR;
            }
            return DEFAULT_ANCHOR;
        }

        /// <summary>
        /// Pops the last entry and returns to that anchor with goingBack set, so nothing is pushed
        /// again. If the entry holds a widget that is still in the thing list, that widget is
        /// selected. If the entry holds no widget, the default widget is selected. At the menu root
        /// the method does nothing.
        /// </summary>
        public void MenuGoBack()
        {
            OeList<AnchorData> data = _mAnchors;
            if (data.Count > 0)
            {
                AnchorData anchor = data.RemoveAt(data.Count - 1);
                LoadAnchor(null, true, anchor.mAnchor, true);
                if (anchor.mThing == null)
                {
                    SelectDefaultMenuWidget();
                }
                else
                {
                    OeList<OeThing> things = GetThings();
                    for (int i = 0; i < things.Count; i++)
                    {
                        OeThing thing = things[i];
                        if (thing == anchor.mThing)
                        {
                            (thing as OeThingMenuWidget).Select();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when the back stack is empty, which is also the state straight after the default
        /// anchor is loaded.
        /// </summary>
        public bool IsAtMenuRoot()
        {
            return _mAnchors.Count == 0;
        }

        public int GetLevelFrameCount()
        {
            return _mCounterFrames;
        }

        public int GetLevelFrameCountPermanent()
        {
            return _mCounterFramesPermanent;
        }

        /// <summary>
        /// The backing array is indexed directly, so number must be below GetAmountOfActivePlayers.
        /// </summary>
        public OeThing GetPlayer(int number)
        {
            return _mPlayers.mArray[number];
        }

        public OeThing GetFirstPlayer()
        {
            return GetPlayer(0);
        }

        public OeLevel GetLevelData()
        {
            return _mLevelData;
        }

        public OeMapExtension GetExtension()
        {
            return _mExtension;
        }

        public OeGameSaveData GetCurrentSaveData()
        {
            return OeGameSaveManager.GetCurrentSaveData();
        }
        
        /// <summary>
        /// Counts started, incomplete things that are not summons.
        /// </summary>
        public int GetAmountOfActivePermanentThings()
        {
            int amount = 0;
            for (int i = 0; i < _mThings.Count; i++)
            {
                OeThing thing = _mThings[i];
                if (!thing.Is_Complete() && thing.Is_Started() && !thing.Is_Summon())
                {
                    amount++;
                }
            }
            return amount;
        }

        /// <summary>
        /// Counts every summon still in the list, complete or not.
        /// </summary>
        public int GetAmountOfSummons()
        {
            int amount = 0;
            for (int i = 0; i < _mThings.Count; i++)
            {
                if (_mThings[i].Is_Summon())
                {
                    amount++;
                }
            }
            return amount;
        }

        public int GetAmountOfParticles()
        {
            return _mParticles.Count;
        }

        public int GetAmountOfPhysicsParticles()
        {
            return _mPhysicsParticles.Count;
        }

        public OeList<OeThing> GetThings()
        {
            return _mThings;
        }

        /// <summary>
        /// Disposes the extension, empties the player list, returns every thing to the pool, frees
        /// or disposes every particle, and then disposes the collision engine. References are kept,
        /// which lets EditorFastReset rebuild through ResetHelper afterwards.
        /// </summary>
        public void Dispose()
        {
            _mExtension.Dispose();
            _mPlayers.Clear();
            ClearCompleteThings(true);
            RemoveCompleteParticles(true);
            _mCollision.Dispose();
        }

        /// <summary>
        /// Full teardown: Dispose first, then the extension's Destroy, then the references to the
        /// manager, camera, lists, extension, level and engines are dropped.
        /// </summary>
        public void Destroy()
        {
            Dispose();

            _mExtension.Destroy();

            _mMapManager = null;
            _mCamera = null;
            _mThings = null;
            _mParticles = null;
            _mPhysicsParticles = null;
            _mExtension = null;
            _mLevelData = null;
            _mCollision = null;
            _mCollisionBullet = null;
        }

        /// <summary>
        /// Started things (complete or not) and all regular particles get the post-physics step.
        /// Physics particles are not included.
        /// </summary>
        public void PostPhysicsUpdate()
        {
            for (int i = 0; i < _mThings.Count; i++)
            {
                OeThing t = _mThings[i];
                if (t.Is_Started())
                {
                    t.Do_PostPhysicsUpdate();
                }
            }
            for (int i = 0; i < _mParticles.Count; i++)
            {
                _mParticles[i].PostPhysicsUpdate();
            }
        }

        public void SetIsTilePermanent(OeThing thing, bool value)
        {
        }

        /// <summary>
        /// Regular particles go back to the particle manager and physics particles are disposed.
        /// Both loops step the index back after RemoveAt so no element is skipped.
        /// </summary>
        public void RemoveCompleteParticles(bool removeAll)
        {
            for (int i = 0; i < _mParticles.Count; i++)
            {
                OeParticleInstance particle = _mParticles[i];
                if (particle.IsComplete() || removeAll)
                {
                    OeParticleManager.Instance().FreeParticle(particle);
                    _mParticles.RemoveAt(i);
                    i--;
                }
            }
            for (int i = 0; i < _mPhysicsParticles.Count; i++)
            {
                OePhysicsParticle particle = _mPhysicsParticles[i];
                if (particle.IsComplete() || removeAll)
                {
                    particle.Dispose();
                    _mPhysicsParticles.RemoveAt(i);
                    i--;
                }
            }
        }

        public void AddParticle(OeParticleInstance particle)
        {
            _mParticles.Add(particle);
        }

        public void AddPhysicsParticle(OePhysicsParticle particle)
        {
            _mPhysicsParticles.Add(particle);
        }

        /// <summary>
        /// Appends the thing as it is. Building and starting it are up to the caller.
        /// </summary>
        public void AddSummonedThing(OeThing thing)
        {
            _mThings.Add(thing);
        }

        public OeCamera GetCamera()
        {
            return _mCamera;
        }

        public OeCollisionEngine GetCollision()
        {
            return _mCollision;
        }

        public OeCollisionEngineBullet GetCollisionBullet()
        {
            return _mCollisionBullet;
        }

        public OeAudioManager GetAudioHandler()
        {
            return OeAudioManager.Instance();
        }

        public OeThing GetClosestPlayer(float x, float y)
        {
            return GetFirstPlayer();
        }

        public void InitAllPermanentThings()
        {
            InitAllPermanentThings(false);
        }

        /// <summary>
        /// Covers the whole tile grid, with array dimension 0 as x and dimension 1 as y.
        /// </summary>
        public void InitAllPermanentThings(bool startThings)
        {
            OeTile[,] tileData = GetLevelData().mTileData;
            InitPermanentThingsByGridCoordinates(0, 0, tileData.GetLength(0), tileData.GetLength(1), startThings);
        }

        /// <summary>
        /// Builds things from the instance lists of tiles with x1 &lt;= x &lt; x2 and y1 &lt;= y
        /// &lt; y2, so both upper bounds are exclusive. Each built thing is added to the thing list
        /// by BuildThingFromData.
        /// </summary>
        public void InitPermanentThingsByGridCoordinates(int x1, int y1, int x2, int y2, bool startThings)
        {
            OeTile[,] tileData = GetLevelData().mTileData;
            for (int posx = x1; posx < x2; posx++)
            {
                for (int posy = y1; posy < y2; posy++)
                {
                    OeList<OeThingInstance> instanceList = tileData[posx, posy].mArrayInstanceData;
                    for (int i = 0; i < instanceList.Count; i++)
                    {
                        BuildThingFromData(posx, posy, instanceList[i], startThings);
                    }
                }
            }
        }

        /// <summary>
        /// Writes into vec the world position of the first instance with that name, scanning column
        /// by column. The position is tile index times tile size plus the instance offset: tile (3,
        /// 2) with 16-pixel tiles and offset (4, 0) gives (52, 32). If nothing matches, vec is set
        /// to (-1, -1).
        /// </summary>
        public void FindThingPositionInTileData(string name, OeVector2 vec)
        {
            OeTile[,] tileData = GetLevelData().mTileData;
            int width = tileData.GetLength(0);
            int height = tileData.GetLength(1);

            // cycle through all 'tiles'
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    // cycle through all things
                    OeList<OeThingInstance> instanceList = tileData[x, y].mArrayInstanceData;
                    for (int i = 0; i < instanceList.Count; i++)
                    {
                        OeThingInstance instance = instanceList[i];
                        if (instance != null && instance.GetName().Equals(name))
                        {
                            int size = OeConfigFile.ENGINE_TILE_SIZE;
                            vec.x = x * size + instance.mOffsetX;
                            vec.y = y * size + instance.mOffsetY;
                            return;
                        }
                    }
                }
            }
            // if nothing found
            vec.x = -1.0f;
            vec.y = -1.0f;
        }

        /// <summary>
        /// The game helper can veto the build and add an extra offset through _mTempOffset, which
        /// is reset first. The thing is built at tile index times tile size plus the instance
        /// offset plus that extra offset, then appended to the thing list. Returns null for null
        /// data, a veto or a failed build.
        /// </summary>
        public OeThing BuildThingFromData(int i, int j, OeThingInstance data, bool startThings)
        {
            if (data != null)
            {
                _mTempOffset.Reset();
                bool shouldBuild = true;
                if (data != null)
                {
                    shouldBuild = OeGame.GameHelper.BuildThingFromDataHelper(data, _mTempOffset);
                }
                if (shouldBuild)
                {
                    int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
                    OeThing newThing = BuildThing(i * tileSize + data.mOffsetX + _mTempOffset.x,
                        j * tileSize + data.mOffsetY + _mTempOffset.y,
                        startThings, data, data.GetName(), null);
                    if (newThing != null)
                    {
                        GetThings().Add(newThing);
                        return newThing;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Turns world coordinates into tile indices by truncating division. Because the grid upper
        /// bound is exclusive, with 16-pixel tiles the range 0 to 40 covers tiles 0 and 1 only (40
        /// / 16 truncates to 2), even though tile 2 starts at 32.
        /// </summary>
        public void InitPermanentThingsByRealCoordinates(float realX1, float realY1,
            float realX2, float realY2, bool startThings)
        {
            int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
            int tileX1 = (int)(realX1 / tileSize);
            int tileY1 = (int)(realY1 / tileSize);
            int tileX2 = (int)(realX2 / tileSize);
            int tileY2 = (int)(realY2 / tileSize);

            InitPermanentThingsByGridCoordinates(tileX1, tileY1, tileX2, tileY2, startThings);
        }

        public void InitPermanentThingsByRoomBounds(OeLevelCameraData data, bool startThings)
        {
            OePointRectangle rectangle = data.GetActiveBoundsPointRectangle();
            InitPermanentThingsByRealCoordinates(rectangle.mPointOne.x, rectangle.mPointOne.y,
                rectangle.mPointTwo.x, rectangle.mPointTwo.y, startThings);
        }

        /// <summary>
        /// Only marks matching started, incomplete things complete. Later ClearCompleteThings
        /// passes remove them only if they are summons or permanently complete.
        /// </summary>
        public void DestroyThingsByName(string name)
        {
            for (int i = 0; i < _mThings.Count; i++)
            {
                OeThing thing = _mThings[i];
                if (thing.Is_Started() && !thing.Is_Complete() && thing.Get_Name().Equals(name))
                {
                    thing.Do_SetComplete();
                }
            }
        }

        public int GetGridSizeX()
        {
            return _mLevelData.GetGridSizeX();
        }

        public int GetGridSizeY()
        {
            return _mLevelData.GetGridSizeY();
        }

        public int GetGridTileSize()
        {
            return OeConfigFile.ENGINE_TILE_SIZE;
        }

        /// <summary>
        /// Rebuilds only the collision grid from the level data. The body grid is set up separately
        /// by SetupBodyGrid.
        /// </summary>
        public void ResetCollisionGrid()
        {
            _mCollision.SetupCollisionGrid(_mLevelData);
        }

        public float GetDepth()
        {
            return 0.0f;
        }

        /// <summary>
        /// Starts unstarted, incomplete things whose initial position, not their current one, falls
        /// inside the rectangle. A null name matches every thing. Both x values come before both y
        /// values in the parameters, and all values are truncated to int before the containment
        /// test.
        /// </summary>
        public void StartThingsInArea(float cameraX1, float cameraX2, float cameraY1, float cameraY2, string name)
        {
            for (int i = 0; i < _mThings.Count; i++)
            {
                OeThing thing = _mThings[i];
                if (!thing.Is_Started() && !thing.Is_Complete())
                {
                    if (thing.Get_Name().Equals(name) || name == null)
                    {
                        float cameraW = cameraX2 - cameraX1;
                        float cameraH = cameraY2 - cameraY1;
                        if (OeRectangle.Contains((int)cameraX1, (int)cameraY1,
                            (int)cameraW, (int)cameraH, (int)thing.Get_InitialX(), (int)thing.Get_InitialY()))
                        {
                            thing.Base_StartThing();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True once CreatePlayer has added at least one player.
        /// </summary>
        public bool HasPlayers()
        {
            if (GetAmountOfActivePlayers() > 0)
            {
                return true;
            }
            return false;
        }

        public void RemoveAllSummonedThings()
        {
            RemoveAllSummonedThings(false);
        }

        /// <summary>
        /// Each summon is marked complete if needed, returned to the pool and removed. With
        /// isTransition, summons that ignore transitions are kept.
        /// </summary>
        public void RemoveAllSummonedThings(bool isTransition)
        {
            OeList<OeThing> things = _mThings;
            for (int i = 0; i < things.Count; i++)
            {
                OeThing thing = things[i];
                if (thing.Is_Summon())
                {
                    if (!isTransition || !thing.Is_IgnoringTransitions())
                    {
                        if (!thing.Is_Complete())
                        {
                            thing.Do_SetComplete();
                        }
                        OeThingPool.Instance().Free(thing);
                        things.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        public void RemoveAllPermanentThings()
        {
            RemoveAllPermanentThings(false);
        }

        /// <summary>
        /// Same as the summon removal but for non-summons. With isTransition, things that ignore
        /// transitions stay.
        /// </summary>
        public void RemoveAllPermanentThings(bool isTransition)
        {
            OeList<OeThing> things = _mThings;
            for (int i = 0; i < things.Count; i++)
            {
                OeThing thing = things[i];
                if (!thing.Is_Summon())
                {
                    if (!isTransition || !thing.Is_IgnoringTransitions())
                    {
                        if (!thing.Is_Complete())
                        {
                            thing.Do_SetComplete();
                        }
                        OeThingPool.Instance().Free(thing);
                        things.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike DestroyThingsByName, this pools and removes matching incomplete things at once.
        /// Already complete things with that name are left for ClearCompleteThings.
        /// </summary>
        public void RemoveThingsByName(string name)
        {
            OeList<OeThing> things = GetThings();
            for (int i = 0; i < things.Count; i++)
            {
                OeThing thing = things[i];
                if (!thing.Is_Complete() && thing.Get_Name().Equals(name))
                {
                    OeThingPool.Instance().Free(thing);
                    things.RemoveAt(i);
                    i--;
                }
            }
        }

        public void ResetAllPermanentThings()
        {
            ResetAllPermanentThings(false);
        }

        /// <summary>
        /// Things stay in the list. Each non-summon whose reset is not disabled is marked complete
        /// if needed and then reset for play. With isTransition, things that ignore transitions are
        /// skipped.
        /// </summary>
        public void ResetAllPermanentThings(bool isTransition)
        {
            OeList<OeThing> things = GetThings();
            for (int i = 0; i < things.Count; i++)
            {
                OeThing thing = things[i];
                if (!isTransition || !thing.Is_IgnoringTransitions())
                {
                    if (!thing.Is_Summon() && !thing.Is_ResetDisabled())
                    {
                        if (!thing.Is_Complete())
                        {
                            thing.Do_SetComplete();
                        }
                        thing.Base_ResetForPlay();
                    }
                }
            }
        }

        /// <summary>
        /// Resets the state of every camera volume in the level data.
        /// </summary>
        public void ResetCameraData()
        {
            OeList<OeLevelCameraData> cameraData = _mLevelData.mData.mCameraData;
            for (int i = 0; i < cameraData.Count; i++)
            {
                cameraData[i].ResetState();
            }
        }

        /// <summary>
        /// Creates the default player only when the engine config allows it, the level position is
        /// not exactly (-1, -1), and the extension names a player thing. A single -1 coordinate
        /// still creates the player.
        /// </summary>
        public void InitPlayer()
        {
            if (!OeConfigFile.ENGINE_INIT_DEFAULT_PLAYER)
            {
                return;
            }
            OeVector2 position = _mLevelData.mData.mPlayerPosition;
            if (position.x == -1.0f && position.y == -1.0f)
            {
                return;
            }
            string name = _mExtension.GetPlayerThingName();
            if (name != null)
            {
                CreatePlayer();
            }
        }

        /// <summary>
        /// Rebuilds play state in place without reading the level file again. It disposes things
        /// and particles, recreates the camera, lists, extension and engines with null args,
        /// rebuilds the pool, both collision grids and camera states, then initialises in debug
        /// mode. The loaded flag, the permanent frame counter and the anchor stack are left as they
        /// were.
        /// </summary>
        public void EditorFastReset()
        {
            Dispose();
            ResetHelper(null);
            ResetGameFrameCount();
            OeThingPool.Instance().RebuildPool(this);
            ResetCollisionGrid();
            _mCollision.SetupBodyGrid(_mLevelData);
            ResetCameraData();
            Init(true);
        }

        public OeMapManager GetMapManager()
        {
            return _mMapManager;
        }

        /// <summary>
        /// True if any started, incomplete thing carries the tag.
        /// </summary>
        public bool IsThereAnyThingWithThisTag(int tagIndex)
        {
            bool found = false;
            for (int i = 0; i < _mThings.Count; i++)
            {
                OeThing thing = _mThings[i];
                if (!thing.Is_Complete() && thing.Is_Started() && thing.Is_TagPresent(tagIndex))
                {
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Does nothing when no camera volume has that id.
        /// </summary>
        public void LoadCameraNumber(bool useAutoHingeCamera, bool forceCameraPosition, int number)
        {
            OeLevelCameraData data = GetCameraNumber(number);
            if (data != null)
            {
                LoadCamera(useAutoHingeCamera, forceCameraPosition, data);
            }
        }

        /// <summary>
        /// Returns the first volume with a matching id, or null.
        /// </summary>
        public OeLevelCameraData GetCameraNumber(int number)
        {
            OeList<OeLevelCameraData> cameraData = GetLevelData().mData.mCameraData;
            for (int i = 0; i < cameraData.Count; i++)
            {
                OeLevelCameraData data = cameraData[i];
                if (data.mId == number)
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// With auto hinge, sets the camera's four hinge gates from the volume's active bounds,
        /// except that a frozen side keeps the camera's current edge, and copies the direction and
        /// dual-direction settings. forceCameraPosition centres the camera on the trigger
        /// rectangle. Finally the extension is notified, the volume is marked complete so
        /// HandleCamera skips it, and it is stored as the last camera.
        /// </summary>
        private void HandleNormalCamera(bool useAutoHingeCamera, bool forceCameraPosition, OeLevelCameraData data)
        {
            // hinge camera
            if (useAutoHingeCamera)
            {
                GetCamera().SetIsHingedCamera(true);
                OePointRectangle rectangle = data.GetActiveBoundsPointRectangle();
                // Top and left are read from point one and bottom and right from point two, so
                // point one is the top-left corner.
                if (!data.mIsUpFrozen)
                {
                    GetCamera().SetHingeGateTop(rectangle.mPointOne.y);
                }
                else
                {
                    GetCamera().SetHingeGateTop(GetCamera().GetTop());
                }
                if (!data.mIsRightFrozen)
                {
                    GetCamera().SetHingeGateRight(rectangle.mPointTwo.x);
                }
                else
                {
                    GetCamera().SetHingeGateRight(GetCamera().GetRight());
                }
                if (!data.mIsDownFrozen)
                {
                    GetCamera().SetHingeGateBottom(rectangle.mPointTwo.y);
                }
                else
                {
                    GetCamera().SetHingeGateBottom(GetCamera().GetBottom());
                }
                if (!data.mIsLeftFrozen)
                {
                    GetCamera().SetHingeGateLeft(rectangle.mPointOne.x);
                }
                else
                {
                    GetCamera().SetHingeGateLeft(GetCamera().GetLeft());
                }

                GetCamera().SetHingeDirectionX(data.mDirectionX);
                GetCamera().SetHingeDirectionY(data.mDirectionY);
                GetCamera().SetHingeDualDirectionX(data.mIsDualX);
                GetCamera().SetHingeDualDirectionY(data.mIsDualY);
            }
            if (forceCameraPosition)
            {
                GetCamera().SetPosition(data.mVolumeTrigger.GetRectangle().GetCenterX(),
                    data.mVolumeTrigger.GetRectangle().GetCenterY());
            }
            data.IsScriptSet();

            _mExtension.HandleCameraChange(data);
            data.SetComplete();
            _mLastCamera = data;
        }

        /// <summary>
        /// A transition volume links two other volumes by id, with -1 meaning none. Both ids are
        /// looked up among the level's volumes. With no "to" target, the transition only completes
        /// itself. The extension is told about the transition volume before the chosen target is
        /// applied.
        /// </summary>
        private void HandleTransitionCamera(bool useAutoHingeCamera, bool forceCameraPosition, OeLevelCameraData data)
        {
            _mExtension.HandleCameraChange(data);

            OeList<OeLevelCameraData> allCameras = GetLevelData().mData.mCameraData;
            OeLevelCameraData searchTo = null;
            OeLevelCameraData searchFrom = null;
            for (int i = 0; i < allCameras.Count; i++)
            {
                OeLevelCameraData d = allCameras[i];
                if (data.mNumberTransitionTo != -1 && data.mNumberTransitionTo == d.mId)
                {
                    searchTo = d;
                }
                if (data.mNumberTransitionFrom != -1 && data.mNumberTransitionFrom == d.mId)
                {
                    searchFrom = d;
                }
            }

            if (searchTo == null)
            {
                data.SetComplete();
                return;
            }

            OeLevelCameraData finalSelection = searchTo;
            // Crossing back reverses the transition. If it links 2 to 5 and the last camera was 5,
            // volume 2 is applied; otherwise volume 5 is.
            if (searchFrom != null && _mLastCamera != null && _mLastCamera.mId == data.mNumberTransitionTo)
            {
                finalSelection = searchFrom;
            }

            HandleNormalCamera(useAutoHingeCamera, forceCameraPosition, finalSelection);
            data.SetComplete();
        }

        /// <summary>
        /// Uses the player's full body rectangle, with no manual test square.
        /// </summary>
        public void HandleCamera(bool useAutoHingeCamera, bool forceCameraPosition)
        {
            HandleCamera(useAutoHingeCamera, forceCameraPosition, false, -1);
        }

        /// <summary>
        /// Transition volumes resolve to another volume first. Other volumes are applied directly.
        /// </summary>
        public void LoadCamera(bool useAutoHingeCamera, bool forceCameraPosition, OeLevelCameraData data)
        {
            if (data.mIsTransition)
            {
                HandleTransitionCamera(useAutoHingeCamera, forceCameraPosition, data);
            }
            else
            {
                HandleNormalCamera(useAutoHingeCamera, forceCameraPosition, data);
            }
        }

        /// <summary>
        /// Loads, in list order, each incomplete volume whose trigger rectangle intersects the
        /// first player's body rectangle, so several can load in one call. With manualSize, the
        /// volume must also intersect a size-by-size square centred on the body centre; size 32
        /// spans 16 either side. A first player with a body is required.
        /// </summary>
        public void HandleCamera(bool useAutoHingeCamera, bool forceCameraPosition, bool manualSize, int size)
        {
            int halfSize = size / 2;
            OeList<OeLevelCameraData> cameraData = GetLevelData().mData.mCameraData;
            OeRectangle playerRectangle = GetFirstPlayer().Get_Body().GetRect();
            for (int i = 0; i < cameraData.Count; i++)
            {
                OeLevelCameraData data = cameraData[i];
                if (!data.IsComplete())
                {
                    OeRectangle cameraRectangle = data.mVolumeTrigger.GetRectangle();
                    if (playerRectangle.Intersects(cameraRectangle))
                    {
                        if (!manualSize || OeRectangle.Intersects(cameraRectangle,
                            playerRectangle.GetCenterX() - halfSize,
                            playerRectangle.GetCenterY() - halfSize, size, size))
                        {
                            LoadCamera(useAutoHingeCamera, forceCameraPosition, data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Back-stack entry holding the anchor to return to and the widget to reselect. A null
        /// widget means the default widget is selected.
        /// </summary>
        private class AnchorData
        {
            public string mAnchor;
            public OeThing mThing;
        }
    }
}
