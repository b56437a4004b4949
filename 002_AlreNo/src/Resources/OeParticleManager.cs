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
        private OeList<string> _mNames;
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
            _mNames = new OeList<string>();
        }

        /// <summary>
        /// Lists the files. With async the particles are read by later ProcessAsync calls,
        /// otherwise all of them now.
        /// </summary>
        public void Setup(bool async)
        {
            _mArray.Clear();
            OeGlobals.CreateArrayString(DIRECTORY, ".ini", _mNames);
            _mNextName = 0;
            if (!async)
            {
                OeResourceTools.LoadSavers(_mNames, ref _mNextName, _mNames.Count, _mArray);
            }
        }

        public bool ProcessAsync()
        {
            return OeResourceTools.LoadSavers(_mNames, ref _mNextName, PARTICLES_PER_PROCESS, _mArray);
        }

        /// <summary>
        /// Null when no particle has the name.
        /// </summary>
        public OeParticle GetParticleData(string name)
        {
            return OeResourceTools.GetSaver(_mArray, name);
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
    }
}
