using AlreNo.Thing;

namespace AlreNo.ThingKit
{
    /// <summary>
    /// A reusable piece of behaviour that acts on the thing it belongs to.
    /// </summary>
    public abstract class OeThingKitBase
    {
        /// <summary>
        /// Called back with the kit as the caller, for example when the kit's thing dies.
        /// </summary>
        public delegate void Callback(object caller);

        protected OeThing _mThing;

        public OeThingKitBase(OeThing thing)
        {
            _mThing = thing;
        }

        public OeThing GetThing()
        {
            return _mThing;
        }

        /// <summary>
        /// Puts the kit back to how it starts, for a thing that starts again.
        /// </summary>
        public abstract void Reset();
    }
}
