/*
 * A single shared pool of prebuilt things, keyed by thing name, with a target size for each name.
 * The size map is loaded from data/misc/thingpool.ini when Instance is first called. UpdateSizeMap
 * raises it to the largest pool counts seen, and Save writes it to the save directory. Preallocate
 * refills each name's list with that many things built by the map. Obtain removes the last pooled
 * thing, and Free resets a thing and puts it back under its name. IsEmpty also registers unknown
 * names with an empty list and a size of 0.
 */
#region

using System;
using AlreNo.Collections;
using AlreNo.Core;
using AlreNo.Globals;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Utils;

#endregion

namespace AlreNo.Thing
{
    public class OeThingPool
    {
        public const int VERSION = 1;
        /// <summary>
        /// Created and loaded lazily on the first call to Instance.
        /// </summary>
        private static OeThingPool _mInstance;
        private OeDictionaryStringObject<OeList<OeThing>> _mMapPool;
        /// <summary>
        /// Target count per name. UpdateSizeMap only raises these values, and Load replaces the
        /// whole map.
        /// </summary>
        private OeDictionaryStringInt _mSizeMap;

        public static OeThingPool Instance()
        {
            if (_mInstance == null)
            {
                _mInstance = new OeThingPool();
                _mInstance.Load();
            }

            return _mInstance;
        }

        private OeThingPool()
        {
            _mMapPool = new OeDictionaryStringObject<OeList<OeThing>>();
            _mSizeMap = new OeDictionaryStringInt();
        }

        private void UpdateSizeMap()
        {
            for (var i = 0; i < _mMapPool.Count(); i++)
            {
                var name = _mMapPool.Keys[i];
                var value = _mMapPool[name].Count;
                var old = _mSizeMap[name];

                // With a size of 5, a pool holding 7 raises it to 7, while a pool holding 3 leaves
                // it at 5, so sizes never shrink here.
                if (value > old)
                {
                    _mSizeMap[name] = value;
                }
            }
        }

        public void Preallocate(OeMap map)
        {
            // Things with settings are filled first, then any sized name without a setting, so
            // names learned at runtime or from the file are filled too.
            OeList<OeThingSettings> objects = OeThingSettingsManager.Instance().GetArray();
            for (var i = 0; i < objects.Count; i++)
            {
                StartThing(map, objects[i].GetFileName());
            }

            OeList<string> keys = _mSizeMap.Keys;
            for (var i = 0; i < keys.Count; i++)
            {
                var name = keys[i];
                if (!OeThingSettingsManager.Instance().HasSetting(name))
                {
                    StartThing(map, name);
                }
            }
        }

        private void StartThing(OeMap map, string name)
        {
            // New names are given an empty list and a size of 0. Existing lists are emptied and
            // their things dropped before being refilled.
            if (DoesThingExist(name))
                _mMapPool[name].Clear();
            OeList<OeThing> list = _mMapPool[name];
            var sizeMap = _mSizeMap[name];

            // Builds exactly the target count. A name with size 0 ends up with an empty list.
            for (var j = 0; j < sizeMap; j++)
            {
                list.Add(map.BuildThing(0, 0, false, null, name, null, true));
            }
        }

        private bool DoesThingExist(string name)
        {
            if (!_mMapPool.ContainsKey(name))
            {
                _mMapPool.Add(name, new OeList<OeThing>());
                // A size entry is added only if none exists, so a size loaded from file survives.
                if (!_mSizeMap.ContainsKey(name))
                {
                    _mSizeMap.Add(name, 0);
                }

                // Returns false on first sight even though the name has just been registered.
                return false;
            }

            return true;
        }

        public bool IsEmpty(string name)
        {
            var exists = DoesThingExist(name);
            if (!exists)
            {
                // A first-seen name is logged and reported empty.
                OeConsole.LogMessage("Thing pool does not contain " + name + ", adding it now");
                return true;
            }

            OeList<OeThing> pool = _mMapPool[name];
            if (pool == null)
                return true;
            return pool.Count == 0;
        }


        public OeThing Obtain(string name)
        {
            // Takes from the end of the name's list, with no emptiness check here.
            return _mMapPool[name].RemoveLast();
        }

        public void Free(OeThing thing)
        {
            // The thing is reset before storage and filed under its own name, so that name needs a
            // list in the pool.
            thing.Base_ResetForStorage();
            _mMapPool[thing.Get_Name()].Add(thing);
        }

        public void RebuildPool(OeMap map)
        {
            // Sizes are raised to the current counts first, so the rebuild creates at least as
            // many things as are now pooled.
            UpdateSizeMap();
            Preallocate(map);
        }

        //
        //	POLICING
        //
        public void Save()
        {
            UpdateSizeMap();
            // Writes to the save directory, whereas Load reads from data/misc.
            var fo = new OeIniWriter(OeGlobals.CreateFileHandle(OeGlobals.SAVE_DIRECTORY + "thingpool.ini"));
            fo.WriteDictionaryStringInt(_mSizeMap);
            fo.WriteEOF();
            fo.Close();
        }

        public void Load()
        {
            var finfo = OeGlobals.CreateFileHandle("data/misc/thingpool.ini");
            // If the file is missing, the size map stays empty, so every name starts at size 0
            // until UpdateSizeMap raises it.
            if (finfo.Exists)
            {
                var fi = new OeIniReader(finfo);
                // Replaces the whole size map with the file's contents.
                _mSizeMap = fi.ReadAsStringIntDictionary();
            }
        }
    }
}
