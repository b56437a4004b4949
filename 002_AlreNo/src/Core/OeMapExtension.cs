/*
 * Defines the per-map hook through which a game plugs into the engine. Each map owns an extension
 * that holds the map and its load arguments. The manager asks the extension for recording frames,
 * the recording writer, save data and the collision engine, and calls it for drawing, updates and
 * console commands. A shared, lazily built table maps consecutive indices to the things returned
 * by the game helper, and a second cached list holds their type names. A no-op subclass with blank
 * save data, recording frames and collision engine serves maps that need no game logic.
 */
using System;
using AlreNo.Collections;
using AlreNo.Collision;
using AlreNo.Globals;
using AlreNo.Gui;
using AlreNo.LevelData;
using AlreNo.Utils;
using AlreNo.Resources;
using AlreNo.Thing;

namespace AlreNo.Core
{
    public abstract class OeMapExtension
    {
        protected OeMap _mMap;
        protected string[] _mArgs;

        /// <summary>
        /// Type names from the component table, built on the first GetArray call and kept for the
        /// rest of the process.
        /// </summary>
        private static OeList<string> _mArray;
        /// <summary>
        /// Built lazily; its keys run 0, 1, 2, ... in the order SelectThing returned the things.
        /// </summary>
        private static OeDictionaryIntObject<OeThing> _mComponentMap;
        
        public OeMapExtension(OeMap map,string[] args)
        {
            _mArgs = args;
            _mMap = map;
        }

        /// <summary>
        /// Looks up the thing stored under index i, building the table first if needed.
        /// </summary>
        public static OeThing GetStockComponentAi(int i)
        {
            if (_mComponentMap == null)
            {
                CreateComponentMap();
            }

            return _mComponentMap[i];
        }

        static OeDictionaryIntObject<OeThing> GetComponentMap()
        {
            if (_mComponentMap == null)
            {
                CreateComponentMap();
            }
            return _mComponentMap;
        }

        /// <summary>
        /// Asks SelectThing for index 0, 1, 2, ... and stops at the first null, so the keys are
        /// contiguous. If index 0 already gives null, the table stays empty. For example, things at
        /// 0 and 1 with null at 2 give two entries.
        /// </summary>
        static void CreateComponentMap()
        {
            _mComponentMap = new OeDictionaryIntObject<OeThing> ();
            int i = 0;

            OeThing thing = OeGame.GameHelper.SelectThing(null, i);

            while (thing != null)
            {
                _mComponentMap.Add (i,thing);
                i++;
                thing = OeGame.GameHelper.SelectThing(null, i);
            }
        }

        /// <summary>
        /// On the first call, copies the type name of each value in the table's Values collection.
        /// Later calls return the cached list without rebuilding it.
        /// </summary>
        public static OeList<string> GetArray()
        {
            if (_mArray == null)
            {
                _mArray = new OeList<string> ();

                OeDictionaryIntObject<OeThing> thingMap = GetComponentMap ();

                for (int i = 0; i < thingMap.Values.Count; i++)
                {
                    OeThing thing = thingMap.Values[i];
                    _mArray.Add(thing.Get_TypeName());
                }
               
            }

            return _mArray;
        }

        /// <summary>
        /// Receives the console arguments that the map manager forwards after handling its own
        /// keywords; the base does nothing with them.
        /// </summary>
        public virtual void ConsoleTick(String[] args)
        {
            
        }

        public OeMapManager GetMapManager()
        {
            return GetMap().GetMapManager();
        }

        public OeMap GetMap()
        {
            return _mMap;
        }

        public virtual void Dispose()
        {
            
        }

        public virtual void ResumeGame()
        {
        }

        public OeCamera GetCamera()
        {
            return _mMap.GetCamera();
        }

        /// <summary>
        /// Drops only the map reference. Afterwards GetMap returns null, and GetMapManager and
        /// GetCamera have no map to reach.
        /// </summary>
        public void Destroy()
        {
            _mMap = null;
        }

        public abstract OeRecordingHandler GetRecordingWriter();

        public abstract OeCollisionEngine CreateCollisionEngine();

        public abstract void Draw(OeSpriteBatch spriteBatch, double delta);
        public abstract void DrawHud(OeSpriteBatch spriteBatch);
        public abstract void Update();
        public abstract void Init(bool isDebugLoad);

        public abstract void HandleCameraChange(OeLevelCameraData data);
        public abstract OeRecordingFrame CreateRecordingFrame();
        public abstract String GetPlayerThingName();
        public abstract OeGameSaveData CreateSaveData();
    }

    /// <summary>
    /// Extension with no game behaviour: every hook is empty, and GetPlayerThingName and
    /// GetRecordingWriter return null. A recording saved for such a map therefore holds only the
    /// shared header.
    /// </summary>
    class OeMapExtensionBlank : OeMapExtension
    {
        public OeMapExtensionBlank(OeMap map, string[] args) : base(map, args)
        {
        }


        public override void Draw(OeSpriteBatch spriteBatch, double delta)
        {
        }

        public override void DrawHud(OeSpriteBatch spriteBatch)
        {
        }

        public override void Update()
        {
        }

        public override void Init(bool debugLoad)
        {
        }

        public override OeRecordingFrame CreateRecordingFrame()
        {
            return new OeRecordingFrameBlank();
        }

        public override OeCollisionEngine CreateCollisionEngine()
        {
            return new OeCollisionEngineBlank();
        }

        public override OeGameSaveData CreateSaveData()
        {
            return new OeGameSaveDataBlank();
        }

        public override string GetPlayerThingName()
        {
            return null;
        }

        public override void HandleCameraChange(OeLevelCameraData data)
        {

        }

        public override OeRecordingHandler GetRecordingWriter()
        {
            return null;
        }

        public class OeGameSaveDataBlank : OeGameSaveData
        {
            public override void Read(OeIniReader reader)
            {
            }

            public override void Write(OeIniWriter writer)
            {
            }
        }

        /// <summary>
        /// Recording frame that carries no input: both bits read as 0 and incoming values are
        /// ignored, so network entries for it hold zero input bytes.
        /// </summary>
        public class OeRecordingFrameBlank : OeRecordingFrame
        {
            public override void Write(OeTextWriter writer)
            {

            }

            public override void Read(OeTextReader reader)
            {
                
            }

            public override void Reset()
            {
                
            }

            public override int GetFirstBit()
            {
                return 0;
            }

            public override int GetSecondBit()
            {
                return 0;
            }

            public override void ReadFirstBit(int temp)
            {

            }

            public override void ReadSecondBit(int temp)
            {

            }
        }
        
        /// <summary>
        /// Collision engine that reports no contact: checks do nothing, every platform query
        /// returns -1 and no cell blocks path finding.
        /// </summary>
        public class OeCollisionEngineBlank : OeCollisionEngine
        {
            public OeCollisionEngineBlank() : base(96, 0, false)
            {
            }

            public override void BakedCollisionCheck(float x, float y, int collisionToCheck, OeBody bodyRef, bool vertical, OeCollisionCheckData data)
            {
                
            }

            public override int GetPlatformDown()
            {
                return -1;
            }

            public override int GetPlatformLeft()
            {
                return -1;
            }

            public override int GetPlatformRight()
            {
                return -1;
            }

            public override int GetPlatformUp()
            {
                return -1;
            }

            public override bool IsCollisionSolidForPathFinding(int collisionToCheck,int currentX,int currentY,int newX,int newY)
            {
                return false;
            }
        }
    }
}
