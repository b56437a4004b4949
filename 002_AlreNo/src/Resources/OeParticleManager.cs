using System;
using System.Collections.Generic;
using System.IO;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.LevelData;

namespace AlreNo.Resources
{
    /// <summary>
    /// Holds one OeParticle per INI file in DIRECTORY, and a pool of particle instances that maps
    /// hand back through FreeParticle.
    /// </summary>
    public class OeParticleManager
    {
        public const string DIRECTORY = "data/particles/";

        private const int PARTICLES_PER_PROCESS = 20;

        private static OeParticleManager _mInstance;

        private OeList<OeParticle> _mArray;
        private OeList<OeParticleInstance> _mPool;
        private string[] _mNames;
        private int _mNextName;

        public static OeParticleManager Instance()
        {
            if (_mInstance == null)
            {
                _mInstance = new OeParticleManager();
            }
            return _mInstance;
        }

        private OeParticleManager()
        {
            _mArray = new OeList<OeParticle>();
            _mPool = new OeList<OeParticleInstance>();
            _mNames = new string[0];
        }

        /// <summary>
        /// Lists the files. With async the particles are read by later ProcessAsync calls,
        /// otherwise all of them now.
        /// </summary>
        public void Setup(bool async)
        {
            _mArray.Clear();
            _mNames = GetNames(DIRECTORY, ".ini");
            _mNextName = 0;
            if (!async)
            {
                ProcessAsync(_mNames.Length);
            }
        }

        public bool ProcessAsync()
        {
            return ProcessAsync(PARTICLES_PER_PROCESS);
        }

        private bool ProcessAsync(int amount)
        {
            for (int i = 0; i < amount && _mNextName < _mNames.Length; i++)
            {
                OeParticle particle = new OeParticle();
                particle.SetFileName(_mNames[_mNextName]);
                particle.Load();
                _mArray.Add(particle);
                _mNextName++;
            }
            return _mNextName >= _mNames.Length;
        }

        /// <summary>
        /// Null when no particle has the name.
        /// </summary>
        public OeParticle GetParticleData(string name)
        {
            for (int i = 0; i < _mArray.Count; i++)
            {
                if (_mArray[i].GetFileName().Equals(name))
                {
                    return _mArray[i];
                }
            }
            return null;
        }

        /// <summary>
        /// A pooled instance set up at the position, or null when no particle has the name.
        /// </summary>
        public OeParticleInstance GetParticleInstance(string name, float x, float y)
        {
            OeParticle particle = GetParticleData(name);
            if (particle == null)
            {
                return null;
            }
            OeParticleInstance instance = _mPool.Count > 0 ? _mPool.RemoveLast() : new OeParticleInstance();
            instance.Setup(particle, x, y);
            return instance;
        }

        public void FreeParticle(OeParticleInstance particle)
        {
            particle.Reset();
            _mPool.Add(particle);
        }

        /// <summary>
        /// All particles, sorted by name; the editor adds new particles to it.
        /// </summary>
        public OeList<OeParticle> GetArray()
        {
            return _mArray;
        }

        /// <summary>
        /// File names without extension, sorted; a missing folder gives none.
        /// </summary>
        private static string[] GetNames(string directory, string extension)
        {
            List<string> names = new List<string>();
            DirectoryInfo dir = OeGlobals.CreateDirectoryHandle(directory);
            if (dir.Exists)
            {
                foreach (FileInfo file in dir.GetFiles())
                {
                    if (file.Extension.Equals(extension))
                    {
                        names.Add(Path.GetFileNameWithoutExtension(file.Name));
                    }
                }
            }
            names.Sort(StringComparer.Ordinal);
            return names.ToArray();
        }
    }
}
