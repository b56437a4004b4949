using System;
using System.IO;
using System.Threading.Tasks;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Utils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace AlreNo.Resources
{
    /// <summary>
    /// Plays the sound effects in data/aud/sfx/ (.wav) and the music in data/aud/music/ (.ogg),
    /// each by its file name without the extension. Unknown names play nothing, and without an
    /// audio device nothing is loaded.
    /// </summary>
    public class OeAudioManager
    {
        private const string DIRECTORY_SFX = "data/aud/sfx/";
        private const string DIRECTORY_MUSIC = "data/aud/music/";

        /// <summary>
        /// Channel 0 is used by the calls without a channel (focus loss), channel 1 by the pause
        /// menu.
        /// </summary>
        private const int PAUSE_CHANNELS = 2;

        private static OeAudioManager _mInstance;

        private bool _mHasAudioDevice;
        private OeDictionaryStringObject<OeSound> _mSounds;
        private OeList<string> _mSoundNames;
        private OeDictionaryStringObject<string> _mMusicFiles;
        private OeSoundGuyData _mSoundGuyData;
        private OeSound _mNoSound;
        private Task _mTask;
        private OeList<SoundEffectInstance>[] _mPausedSounds;
        private bool[] _mIsMusicPaused;

        private Song _mSong;
        private string _mMusicName;
        private int _mFadeInFrame;
        private int _mFadeInTime;
        private int _mFadeOutFrame;
        private int _mFadeOutTime;
        private string _mNextMusicName;
        private bool _mNextIsLooping;
        private int _mNextFadeInTime;

        private OeAudioManager()
        {
            _mSounds = new OeDictionaryStringObject<OeSound>();
            _mSoundNames = new OeList<string>();
            _mMusicFiles = new OeDictionaryStringObject<string>();
            _mSoundGuyData = new OeSoundGuyData();
            _mNoSound = new OeSound(null);
            _mPausedSounds = new OeList<SoundEffectInstance>[PAUSE_CHANNELS];
            for (int i = 0; i < PAUSE_CHANNELS; i++)
            {
                _mPausedSounds[i] = new OeList<SoundEffectInstance>();
            }
            _mIsMusicPaused = new bool[PAUSE_CHANNELS];
        }

        public static OeAudioManager Instance()
        {
            if (_mInstance == null)
            {
                _mInstance = new OeAudioManager();
            }
            return _mInstance;
        }

        /// <summary>
        /// Checks for an audio device by making a short silent sound. Without one, audio stays
        /// off.
        /// </summary>
        public void Init()
        {
            try
            {
                new SoundEffect(new byte[2], 8000, AudioChannels.Mono).Dispose();
                _mHasAudioDevice = true;
            }
            catch (NoAudioHardwareException)
            {
                _mHasAudioDevice = false;
                OeConsole.LogWarning("No audio device, audio is off");
            }
        }

        /// <summary>
        /// Drops the loaded sounds and reads the folders again. Async loading runs on a worker
        /// task that ProcessAsync polls; otherwise the sounds are loaded before this returns.
        /// </summary>
        public void Setup(bool isAsync)
        {
            _mTask = null;
            DisposeSounds();
            _mSounds = new OeDictionaryStringObject<OeSound>();
            _mSoundNames = new OeList<string>();
            _mMusicFiles = new OeDictionaryStringObject<string>();
            _mSoundGuyData.Load();
            if (!_mHasAudioDevice)
            {
                return;
            }
            FileInfo[] music = OeResourceTools.GetFiles(DIRECTORY_MUSIC, "*.ogg");
            for (int i = 0; i < music.Length; i++)
            {
                _mMusicFiles.Add(Path.GetFileNameWithoutExtension(music[i].Name), music[i].FullName);
            }
            OeResourceTools.Run(isAsync, LoadSounds, ref _mTask);
        }

        /// <summary>
        /// True once loading is done. An error from the loading task is thrown here.
        /// </summary>
        public bool ProcessAsync()
        {
            return OeResourceTools.IsDone(ref _mTask);
        }

        private void LoadSounds()
        {
            FileInfo[] files = OeResourceTools.GetFiles(DIRECTORY_SFX, "*.wav");
            for (int i = 0; i < files.Length; i++)
            {
                string name = Path.GetFileNameWithoutExtension(files[i].Name);
                _mSounds.Add(name, new OeSound(SoundEffect.FromFile(files[i].FullName)));
                _mSoundNames.Add(name);
            }
        }

        private void DisposeSounds()
        {
            for (int i = 0; i < _mSounds.Count(); i++)
            {
                _mSounds.Values[i].Dispose();
            }
            for (int i = 0; i < PAUSE_CHANNELS; i++)
            {
                _mPausedSounds[i].Clear();
            }
        }

        /// <summary>
        /// Runs once per game frame: frees finished sounds and moves the music fades on.
        /// </summary>
        public void Update()
        {
            for (int i = 0; i < _mSounds.Count(); i++)
            {
                _mSounds.Values[i].Update();
            }
            if (_mSong == null || MediaPlayer.State != MediaState.Playing)
            {
                return;
            }
            float volume = OeConfigFileUser.USER_VOLUME_MUSIC;
            if (_mFadeInFrame < _mFadeInTime)
            {
                _mFadeInFrame++;
                volume = volume * _mFadeInFrame / _mFadeInTime;
            }
            if (_mFadeOutTime > 0)
            {
                _mFadeOutFrame++;
                if (_mFadeOutFrame >= _mFadeOutTime)
                {
                    // The music queued behind the fade starts once the old one is silent.
                    string next = _mNextMusicName;
                    StopMusic();
                    if (next != null)
                    {
                        StartMusic(next, _mNextIsLooping, _mNextFadeInTime);
                    }
                    return;
                }
                volume = volume * (_mFadeOutTime - _mFadeOutFrame) / _mFadeOutTime;
            }
            if (OeGlobals.IS_MUSIC_MUTED)
            {
                volume = 0;
            }
            MediaPlayer.Volume = MathHelper.Clamp(volume, 0f, 1f);
        }

        public void PlaySound(string name)
        {
            PlaySound(name, 1f);
        }

        /// <summary>
        /// The volume is multiplied by the user's effects volume and the sound's own volume.
        /// </summary>
        public void PlaySound(string name, float volume)
        {
            if (OeGlobals.IS_SFX_MUTED)
            {
                return;
            }
            GetSound(name).Play(GetVolume(name, volume));
        }

        /// <summary>
        /// Plays the sound the given number of times, one after the other.
        /// </summary>
        public void LoopSound(string name, int times)
        {
            GetSound(name).Loop(times, GetVolume(name, 1f));
        }

        public void StopSound(string name)
        {
            GetSound(name).Stop();
        }

        /// <summary>
        /// For an unknown name this is a sound that plays nothing, so callers may chain on it.
        /// </summary>
        public OeSound GetSound(string name)
        {
            int index = _mSounds.GetIndex(name);
            if (index == -1)
            {
                return _mNoSound;
            }
            return _mSounds.Values[index];
        }

        private float GetVolume(string name, float volume)
        {
            return MathHelper.Clamp(OeConfigFileUser.USER_VOLUME_SFX * _mSoundGuyData.GetVolume(name) * volume, 0f, 1f);
        }

        public void StopAllSounds()
        {
            for (int i = 0; i < _mSounds.Count(); i++)
            {
                _mSounds.Values[i].Stop();
            }
        }

        public void PauseAllSounds()
        {
            PauseAllSounds(0);
        }

        public void PauseAllSounds(int channel)
        {
            for (int i = 0; i < _mSounds.Count(); i++)
            {
                _mSounds.Values[i].Pause(_mPausedSounds[channel]);
            }
        }

        public void ResumeAllSounds()
        {
            ResumeAllSounds(0);
        }

        /// <summary>
        /// Resumes only the sounds that this channel paused.
        /// </summary>
        public void ResumeAllSounds(int channel)
        {
            OeList<SoundEffectInstance> paused = _mPausedSounds[channel];
            for (int i = 0; i < paused.Count; i++)
            {
                if (!paused[i].IsDisposed && paused[i].State == SoundState.Paused)
                {
                    paused[i].Resume();
                }
            }
            paused.Clear();
        }

        /// <summary>
        /// Stops the sounds that are still paused, so a new map does not resume them.
        /// </summary>
        public void ClearPausedSounds()
        {
            for (int i = 0; i < PAUSE_CHANNELS; i++)
            {
                OeList<SoundEffectInstance> paused = _mPausedSounds[i];
                for (int j = 0; j < paused.Count; j++)
                {
                    if (!paused[j].IsDisposed)
                    {
                        paused[j].Stop();
                    }
                }
                paused.Clear();
            }
        }

        public void PlayMusic(string name, bool isLooping, bool isForced)
        {
            PlayMusic(name, isLooping, isForced, false, 0, false, 0);
        }

        /// <summary>
        /// Music that is already playing or queued goes on unless forced. With a fade out, the
        /// current music fades over fadeOutTime frames before the new one starts.
        /// </summary>
        public void PlayMusic(string name, bool isLooping, bool isForced, bool isFadeIn, int fadeInTime, bool isFadeOut, int fadeOutTime)
        {
            if (!_mMusicFiles.ContainsKey(name))
            {
                return;
            }
            if (!isForced && (name.Equals(_mMusicName) || name.Equals(_mNextMusicName)))
            {
                return;
            }
            int fadeIn = isFadeIn ? fadeInTime : 0;
            if (isFadeOut && fadeOutTime > 0 && _mSong != null && MediaPlayer.State == MediaState.Playing)
            {
                FadeOutMusic(fadeOutTime);
                _mNextMusicName = name;
                _mNextIsLooping = isLooping;
                _mNextFadeInTime = fadeIn;
                return;
            }
            StartMusic(name, isLooping, fadeIn);
        }

        private void StartMusic(string name, bool isLooping, int fadeInTime)
        {
            StopMusic();
            _mSong = Song.FromUri(name, new Uri(_mMusicFiles[name]));
            _mMusicName = name;
            _mFadeInTime = fadeInTime;
            Array.Clear(_mIsMusicPaused, 0, PAUSE_CHANNELS);
            MediaPlayer.IsRepeating = isLooping;
            MediaPlayer.Volume = fadeInTime > 0 || OeGlobals.IS_MUSIC_MUTED ? 0f : MathHelper.Clamp(OeConfigFileUser.USER_VOLUME_MUSIC, 0f, 1f);
            MediaPlayer.Play(_mSong);
        }

        /// <summary>
        /// Fades the music out over the given number of frames, then stops it. Fading music no
        /// longer counts as playing, so asking for it again restarts it.
        /// </summary>
        public void FadeOutMusic(int frames)
        {
            if (_mSong == null)
            {
                return;
            }
            _mFadeOutTime = Math.Max(frames, 1);
            _mFadeOutFrame = 0;
            _mMusicName = null;
            _mNextMusicName = null;
        }

        public void StopMusic()
        {
            if (_mSong != null)
            {
                MediaPlayer.Stop();
                _mSong.Dispose();
                _mSong = null;
            }
            _mMusicName = null;
            _mNextMusicName = null;
            _mFadeInFrame = 0;
            _mFadeInTime = 0;
            _mFadeOutFrame = 0;
            _mFadeOutTime = 0;
        }

        public void PauseMusic()
        {
            PauseMusic(0);
        }

        public void PauseMusic(int channel)
        {
            _mIsMusicPaused[channel] = true;
            if (_mSong != null && MediaPlayer.State == MediaState.Playing)
            {
                MediaPlayer.Pause();
            }
        }

        public void ResumeMusic()
        {
            ResumeMusic(0);
        }

        /// <summary>
        /// The music plays again once no channel holds it paused.
        /// </summary>
        public void ResumeMusic(int channel)
        {
            _mIsMusicPaused[channel] = false;
            for (int i = 0; i < PAUSE_CHANNELS; i++)
            {
                if (_mIsMusicPaused[i])
                {
                    return;
                }
            }
            if (_mSong != null && MediaPlayer.State == MediaState.Paused)
            {
                MediaPlayer.Resume();
            }
        }

        public OeList<string> GetSoundsNames()
        {
            return _mSoundNames;
        }

        public OeSoundGuyData GetSoundGuyData()
        {
            return _mSoundGuyData;
        }

        public void Dispose()
        {
            StopMusic();
            DisposeSounds();
            _mSounds.Clear();
        }
    }
}
