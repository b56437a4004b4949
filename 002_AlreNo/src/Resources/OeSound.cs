using AlreNo.Collections;
using Microsoft.Xna.Framework.Audio;

namespace AlreNo.Resources
{
    /// <summary>
    /// One sound effect and the instances of it that are playing. A sound with no effect plays
    /// nothing.
    /// </summary>
    public class OeSound
    {
        private SoundEffect _mSoundEffect;
        private OeList<SoundEffectInstance> _mInstances;
        private int _mPlaybackTimeBuffer;
        private int _mFramesSincePlayed;
        private int _mLoopsLeft;
        private float _mLoopVolume;

        public OeSound(SoundEffect soundEffect)
        {
            _mSoundEffect = soundEffect;
            _mInstances = new OeList<SoundEffectInstance>();
        }

        /// <summary>
        /// After a play, the sound does not play again until this many updates have passed.
        /// </summary>
        public void SetPlaybackTimeBuffer(int frames)
        {
            _mPlaybackTimeBuffer = frames;
        }

        public void Play(float volume)
        {
            if (_mSoundEffect == null || _mFramesSincePlayed < _mPlaybackTimeBuffer)
            {
                return;
            }
            SoundEffectInstance instance = _mSoundEffect.CreateInstance();
            instance.Volume = volume;
            instance.Play();
            _mInstances.Add(instance);
            _mFramesSincePlayed = 0;
        }

        /// <summary>
        /// Plays the sound the given number of times, one after the other.
        /// </summary>
        public void Loop(int times, float volume)
        {
            Stop();
            _mLoopsLeft = times;
            _mLoopVolume = volume;
        }

        public void Stop()
        {
            _mLoopsLeft = 0;
            for (int i = 0; i < _mInstances.Count; i++)
            {
                _mInstances[i].Stop();
            }
        }

        /// <summary>
        /// Pauses the playing instances and adds them to the list, so they can be resumed later.
        /// </summary>
        public void Pause(OeList<SoundEffectInstance> paused)
        {
            for (int i = 0; i < _mInstances.Count; i++)
            {
                if (_mInstances[i].State == SoundState.Playing)
                {
                    _mInstances[i].Pause();
                    paused.Add(_mInstances[i]);
                }
            }
        }

        /// <summary>
        /// Frees the instances that have stopped and starts the next loop once none is left.
        /// </summary>
        public void Update()
        {
            if (_mFramesSincePlayed < _mPlaybackTimeBuffer)
            {
                _mFramesSincePlayed++;
            }
            for (int i = _mInstances.Count - 1; i >= 0; i--)
            {
                if (_mInstances[i].State == SoundState.Stopped)
                {
                    _mInstances.RemoveAt(i).Dispose();
                }
            }
            if (_mLoopsLeft > 0 && _mInstances.Count == 0)
            {
                _mLoopsLeft--;
                _mFramesSincePlayed = _mPlaybackTimeBuffer;
                Play(_mLoopVolume);
            }
        }

        public void Dispose()
        {
            for (int i = 0; i < _mInstances.Count; i++)
            {
                _mInstances[i].Dispose();
            }
            _mInstances.Clear();
            if (_mSoundEffect != null)
            {
                _mSoundEffect.Dispose();
            }
        }
    }
}
