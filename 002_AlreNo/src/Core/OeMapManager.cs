/*
 * Owns the currently loaded map, an optional pause-menu map and the per-player input history that
 * drives lockstep play, replays and debug recordings. Each tick, Update runs the current map and
 * advances the input frame once input has been written. It then performs any map load queued
 * through the Setup methods, so loads happen between ticks. In a lobby, locally written input is
 * stored mInputDelay frames ahead and sent to peers, while a background thread fills in remote
 * players' frames; Update holds back until the watched players' frames for the current tick are
 * marked written. Recordings store difficulty, seed and player 0's frames, and replaying one feeds
 * those frames back in place of live input.
 */
using System;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Utils;
using AlreNo.Resources;
using AlreNo.Thing;
using System.IO;
using System.Threading;
using AlreNo.Gui;

namespace AlreNo.Core
{
    public class OeMapManager
    {
        public const int NETWORK_PLAYER_LIMIT = 4;
        public const int NETWORK_ROUND_START_TIME = 120;
        /// <summary>
        /// Size of one input entry in a packet: a four-byte frame number followed by one byte for
        /// each of the two bits of a recording frame.
        /// </summary>
        public const int NETWORK_INPUT_DATA_SIZE = 1 + 4 + 1;
        public const byte NETWORK_TAG_STARTUP_FROM_SERVER = 0;
        public const byte NETWORK_TAG_STARTUP_FROM_CLIENT = 1;
        public const byte NETWORK_TAG_ACK = 2;
        public const byte NETWORK_TAG_INPUT = 3;
        public bool mIsStartupInfoReceived;

        /// <summary>
        /// Input history indexed by player number, one frame object per tick. Each array starts
        /// with 216000 slots and doubles on demand in GetInputFrame.
        /// </summary>
        private OeDictionaryIntObject<OeRecordingFrame[]> mInput;
        /// <summary>
        /// Single shared frame that receives all writes while a recording plays, so the replayed
        /// input in mInput is not overwritten.
        /// </summary>
        private OeRecordingFrame mDummyFrame;

        /// <summary>
        /// Tick whose input is consumed now. Update advances it only after DoneWriting was called
        /// during that tick.
        /// </summary>
        public int mInputFrame;
        public bool mIgnoreOnlineGameInput;
        public bool mWasInputWritten;

        public byte[] mPacketNetworkInput;

        public byte[] PACKET_STARTUP_FROM_SERVER = new byte[7];
        /// <summary>
        /// The leading byte of each prebuilt packet equals the matching NETWORK_TAG constant.
        /// </summary>
        public byte[] PACKET_STARTUP_FROM_CLIENT = new byte[5] { 1, 0, 0, 0, 0 };
        public byte[] PACKET_ACK = new byte[1] { 2 };
        public OeRandom mPacketLoss;

        public int mNetworkGameStartCounter;

        /// <summary>
        /// Number of ticks between writing local input and consuming it; set by the DELAY console
        /// keyword.
        /// </summary>
        public int mInputDelay;

        /// <summary>
        /// Seed for the current run: the tick count at load time, or the value read from a
        /// recording being replayed.
        /// </summary>
        private int _mUniqueSeed;
        private bool _mJustLoadedNotifyEditor;
        private Thread mServerThread;

        private bool _mIsPlayingRecording;
        private OeMap _mLoadedMap;
        private OeMap _mPauseMenuMap;
        private String _mMapToLoad;
        private String[] _mArgsToLoad;
        private FileInfo _mRecordingToLoad;

        private bool _mIsPaused;

        public static int DEBUG_TEXT_PLACEMENT = 0;

        private static OeThing _mThingToDraw;
        /// <summary>
        /// The selection changes only on a tick when the middle mouse button is tapped. The chosen
        /// thing's variable window is then drawn on each debug tick until a right click or the next
        /// map load clears it.
        /// </summary>
        public static void SetThingToDraw(OeThing thing)
        {
            if (OeInput.MOUSE_MIDDLE_CLICK.IsTapped())
            {
                _mThingToDraw = thing;
            }
        }

        public bool IsPlayingRecording()
        {
            return _mIsPlayingRecording;
        }

        /// <summary>
        /// Allocates the per-player arrays with null slots, which LoadMap fills and resets; Init
        /// must therefore run before any input is read. Loads map 777 if its level file exists,
        /// otherwise NOT_SET.
        /// </summary>
        public void Init()
        {
            mInput = new OeDictionaryIntObject<OeRecordingFrame[]>();
            for (int i = 0; i < OeConfigFile.ENGINE_PLAYER_AMOUNT; i++)
            {
                mInput[i] = new OeRecordingFrame[216000];
            }

            if (OeConfigFile.ENGINE_FORCE_LOAD_ALL_TEXTURE)
            {
                OeTextureManager.Instance().ForceLoadAllTexturesPermanently();
            }

            if (OeGlobals.CreateFileHandle("data/lvl/" + "777.ini").Exists)
            {
                LoadMap("777",null);
            }
            else 
            {
                LoadMap("NOT_SET",null);
            }
        }

        /// <summary>
        /// Builds the pause menu at most once. If the configured file is missing, the field stays
        /// null, and SetPauseStatus then ignores pause requests.
        /// </summary>
        public void LoadPauseMenu()
        {
            if (_mPauseMenuMap == null)
            {
                if (OeGlobals.CreateFileHandle("data/lvl/" + OeConfigFile.ENGINE_PAUSE_MENU_MAP + ".ini").Exists)
                {
                    _mPauseMenuMap = new OeMap(true, this, OeConfigFile.ENGINE_PAUSE_MENU_MAP, null);
                    _mPauseMenuMap.Load(true);
                    _mPauseMenuMap.Init(false);
                    OeConsole.LogMessage("Loaded pause menu map");
                }
                else
                {
                    OeConsole.LogMessage("No pause menu map present");
                }
            }
        }

        /// <summary>
        /// Returns true only when a queued map was loaded during this call. It returns false both
        /// on a normal tick and when the tick was held back waiting for network input.
        /// </summary>
        public bool Update()
        {
            if (OeGame.PlatformService.IsInLobby() && !mIgnoreOnlineGameInput)
            {
                // Starts the receive thread if none is running, so a thread that ended when an
                // earlier lobby closed gets replaced.
                SetupServer();
                // Countdown: in a lobby, the first NETWORK_ROUND_START_TIME calls (120 ticks) only
                // increment the counter and do not update the map.
                if (mNetworkGameStartCounter < NETWORK_ROUND_START_TIME)
                {
                    mNetworkGameStartCounter++;
                    return false;
                }

                // Lockstep wait: for each of players 0 and 1 whose active-mask byte is 1, the tick
                // is skipped until that player's frame at mInputFrame is marked written. The frame
                // is marked either locally or by ReadFrame on the receive thread.
                for (int i = 0; i < NETWORK_PLAYER_LIMIT; i++)
                {
                    byte[] mask = OeGame.PlatformService.GetActiveNetworkMask();

                    if (mask != null && mask[i] == 1 && i < 2)
                    {
                        if (!GetCurrentPlayerFrame(i).mIsWrittenTo)
                        {
                            return false;
                        }
                    }
                }
            }

            GetCurrentMap().Update();

            // Advancing only after some thing reported written input keeps mInputFrame in place on
            // ticks where no input was produced.
            if (mWasInputWritten)
            {
                mInputFrame++;
                mWasInputWritten = false;
            }

            HandleDebugDrawStuff();

            // Loading last lets the old map finish its tick and debug drawing before it is
            // destroyed.
            if (HandleLoadNextMap())
            {
                return true;
            }


            return false;
        }

        /// <summary>
        /// Has no effect while no pause-menu map is loaded. Otherwise it switches which map
        /// GetCurrentMap returns and resets the menu view.
        /// </summary>
        public void SetPauseStatus(bool value)
        {
            if (_mPauseMenuMap != null)
            {
                _mIsPaused = value;
                _mPauseMenuMap.ResetMenuToDefaultView();
            }
            
        }

        public bool IsPaused()
        {
            return _mIsPaused;
        }

        public void Draw(OeSpriteBatch spriteBatch, double delta)
        {
            GetCurrentMap().Draw(spriteBatch, delta);
        }

        public void DrawHud(OeSpriteBatch spriteBatch)
        {
            GetCurrentMap().DrawHud(spriteBatch);

            DrawDebugStuff(spriteBatch);
            DrawDebugNetworkStuff(spriteBatch);
        }

        public void DrawDebugNetworkStuff(OeSpriteBatch spriteBatch)
        {
            String fontName = "game";
            if (OeGame.PlatformService.IsInLobby())
            {
                String string1 = "";

                if (mIsStartupInfoReceived)
                {
                    string1 = "Sending startup info...";
                }

                // This text replaces the one set above. For example, a counter of 20 shows
                // "Network Game Starting In 100...".
                if (mNetworkGameStartCounter < NETWORK_ROUND_START_TIME)
                {
                    string1 = "Network Game Starting In " + (NETWORK_ROUND_START_TIME - mNetworkGameStartCounter) + "...";
                }
                else
                {
                    string1 = "Network Game Going!";
                }

                spriteBatch.DrawString(fontName, "Frame:" + OeUtils.ToString(mInputFrame), OeColor.YELLOW,
                    1, 320, 0);
                spriteBatch.DrawString(fontName, string1, OeColor.YELLOW, 1, 320, 16);

                byte[] mask = OeGame.PlatformService.GetMyNetworkMask();

                if (mask != null)
                {
                    // The four mask bytes are joined as digits, for example 1010.
                    spriteBatch.DrawString(fontName, "My Mask " + mask[0] + mask[1] + mask[2] + mask[3], OeColor.YELLOW, 1, 320, 48);
                }

                byte[] amask = OeGame.PlatformService.GetActiveNetworkMask();

                if (amask != null)
                {
                    spriteBatch.DrawString(fontName, "Active Mask " + amask[0] + amask[1] + amask[2] + amask[3], OeColor.YELLOW, 1, 320, 64);
                }


                spriteBatch.DrawString(fontName, "Delay:" + mInputDelay, OeColor.YELLOW,
                    1, 200, 0);

            }
        }

        public void HandleDebugDrawStuff()
        {
            if (!OeGlobals.IS_DEBUG)
            {
                return;
            }

            if (_mThingToDraw != null)
            {
                _mThingToDraw.Do_DrawVariableViewerWindow();

                if (OeInput.MOUSE_RIGHT_CLICK.IsTapped())
                {
                    _mThingToDraw = null;
                }
            }

            if (OeGlobals.DEBUG_SHOW_INFO)
            {
                // When StartWindow returns true, the method returns at once, before any label is
                // drawn or EndWindow is called.
                if (OeGui.StartWindow("Debug Info", 190, 288, true))
                {
                    return;
                }

                // Reset so this window's labels start at the top; each DebugDrawInfoHelper call
                // then moves the next label down.
                DEBUG_TEXT_PLACEMENT = 0;

                DebugDrawInfoHelper("Speed=" + OeGlobals.DEBUG_GAME_LOGIC_SPEED);

                // Uses integer division by 60, so frame 150 shows Seconds=2.
                DebugDrawInfoHelper("Seconds=" + _mLoadedMap.GetLevelFrameCount() / 60);

                DebugDrawInfoHelper("Frame=" + _mLoadedMap.GetLevelFrameCount());

                DebugDrawInfoHelper("SkipFrames=" + OeGame.SkippedFrames);

                DebugDrawInfoHelper("FPS=" + OeGame.FpsDraw);

                DebugDrawInfoHelper("Particles=" + _mLoadedMap.GetAmountOfParticles());

                DebugDrawInfoHelper("PhysicsParticles=" + _mLoadedMap.GetAmountOfPhysicsParticles());

                DebugDrawInfoHelper("Things=" + _mLoadedMap.GetThings().Count);

                DebugDrawInfoHelper("PermThingsOn=" + _mLoadedMap.GetAmountOfActivePermanentThings());

                DebugDrawInfoHelper("SummonThingsOn=" + _mLoadedMap.GetAmountOfSummons());


                DebugDrawInfoHelper("Delta=" + OeGame.GetDelta());
                DebugDrawInfoHelper("DeltaAcc=" + OeGame.GetDeltaAcc());

                OeThing player = _mLoadedMap.GetPlayer(0);
                OeGui.GetCurrentWindow().mOpacity = 0.666f;
                OeGui.EndWindow();
            }
        }

        public void DrawDebugStuff(OeSpriteBatch spriteBatch)
        {
            if (OeGlobals.IS_DEBUG)
            {
                String fontName = "systemFont";

                int height = 0;

                // The second flag's line moves down by this amount only when the god mode text was
                // drawn above it.
                int debugTextSpacing = 10;

                if (OeGlobals.DEBUG_IS_GOD_MODE)
                {

                    spriteBatch.DrawString(fontName, "GOD_MODE_ON", OeColor.YELLOW,
                        1, 0, 0);

                    height += debugTextSpacing;
                }

                if (OeGlobals.DEBUG_IS_PAUSED)
                {
                    spriteBatch.DrawString(fontName, "IS_PAUSED", OeColor.YELLOW,
                        1, 0, height);
                }
            }
        }

        /// <summary>
        /// Places each label 24 px below the previous one; for example, the third label of a window
        /// goes to y=48.
        /// </summary>
        public void DebugDrawInfoHelper(String text)
        {
            float size = 24f;
            OeGui.Label(text, 0, (int)(DEBUG_TEXT_PLACEMENT * size));

            DEBUG_TEXT_PLACEMENT++;
        }


        /// <summary>
        /// In a lobby, a player whose active-mask byte is 1 gets null, so no local device drives
        /// it, and any other player reads local device 0. Outside a lobby, the player number
        /// selects the device.
        /// </summary>
        public OeInputPlayer GetPlayerInput(OeThing thing)
        {
            int playerNumber = thing.Get_PlayerNumber();

            if (OeGame.PlatformService.IsInLobby())
            {
                byte[] mask = OeGame.PlatformService.GetActiveNetworkMask();

                if (mask != null)
                {
                    if (mask[playerNumber] == 1)
                    {
                        return null;
                    }
                }

                return OeInput.Instance().GetPlayer(0);
            }

            return OeInput.Instance().GetPlayer(playerNumber);
        }

        public int GetDelayedFrame()
        {
            return mInputFrame + mInputDelay;
        }

        /// <summary>
        /// Local input is written mInputDelay ticks ahead. For example, with a delay of 2, input
        /// produced at frame 10 lands in slot 12 and is consumed two ticks later. During playback,
        /// all writes go to one dummy frame.
        /// </summary>
        public OeRecordingFrame GetFrameToWriteTo(OeThing thing)
        {
            if (_mIsPlayingRecording)
            {
                if (mDummyFrame == null)
                {
                    mDummyFrame = _mLoadedMap.GetExtension().CreateRecordingFrame();
                }

                return mDummyFrame;
            }
            else
            {
                return GetInputFrame(thing.Get_PlayerNumber(), GetDelayedFrame());
            }
        }

        /// <summary>
        /// When frame is past the end of the player's array, grows it once by doubling. Old frames
        /// are copied and the new slots are filled with fresh frames from the loaded map's
        /// extension. For example, 216000 slots become 432000 on a request for frame 216000.
        /// </summary>
        public OeRecordingFrame GetInputFrame(int player, int frame)
        {
            OeRecordingFrame[] arrayPlayer = mInput[player];

            if (frame > arrayPlayer.Length - 1)
            {
                OeRecordingFrame[] newArray = new OeRecordingFrame[arrayPlayer.Length * 2];

                for (int i = 0; i < newArray.Length; i++)
                {
                    if (i < arrayPlayer.Length)
                    {
                        newArray[i] = arrayPlayer[i];
                    }
                    else
                    {
                        newArray[i] = _mLoadedMap.GetExtension().CreateRecordingFrame();
                    }
                }

                mInput[player] = newArray;
            }

            return mInput[player][frame];
        }

        public OeRecordingFrame GetCurrentPlayerFrame(OeThing thing)
        {
            return GetCurrentPlayerFrame(thing.Get_PlayerNumber());
        }

        public OeRecordingFrame GetCurrentPlayerFrame(int number)
        {
            return GetInputFrame(number, mInputFrame);
        }

        public void SetupServer()
        {
            if (mServerThread == null || !mServerThread.IsAlive)
            {
                // Marked as a background thread, so it does not keep the process alive on exit.
                mServerThread = new Thread(ThreadReceiveData);
                mServerThread.IsBackground = true;
                mServerThread.Start();
            }
        }

        /// <summary>
        /// Runs while in a lobby. An input packet holds a tag, a player number and an entry count,
        /// followed by that many six-byte entries starting at offset 3. Other tags and null reads
        /// are ignored, and exceptions are logged so the loop keeps reading.
        /// </summary>
        void ThreadReceiveData()
        {
            OeConsole.LogMessage("Server thread has started");

            while (OeGame.PlatformService.IsInLobby())
            {
                try
                {
                    byte[] mBufferServer = OeGame.PlatformService.ReadPacket();

                    if (mBufferServer != null && mBufferServer[0] == NETWORK_TAG_INPUT)
                    {
                        int networkPlayerNumber = mBufferServer[1];
                        byte amountOfData = mBufferServer[2];


                        for (int i = 0; i < amountOfData; i++)
                        {
                            ReadFrame(networkPlayerNumber, mBufferServer, 3 + (i * NETWORK_INPUT_DATA_SIZE));
                        }
                    }
                }
                catch (Exception e)
                {
                    OeConsole.LogMessage("Receive request ended abruptly\n" + e.StackTrace);
                }

            }

            OeConsole.LogMessage("Server thread has ended");
        }

        public OeCamera GetCurrentCamera()
        {
            return GetCurrentMap().GetCamera();
        }

        public void OldCode()
        {
        }

        public void ReadMask(byte one, byte two, byte three, byte four)
        {
        }

        /// <summary>
        /// Call after filling the frame from GetFrameToWriteTo. Marks the frame written and flags
        /// the tick for advancing in Update. In a lobby, it also sends the delayed frame together
        /// with earlier ones.
        /// </summary>
        public void DoneWriting(OeThing thing, OeRecordingFrame frame)
        {
            mWasInputWritten = true;
            frame.mIsWrittenTo = true;

            if (OeGame.PlatformService.IsInLobby())
            {
                int playerNumber = thing.Get_PlayerNumber();
                SendInputFrame(playerNumber, GetDelayedFrame());
            }
        }

        public void SendInputFrame(int player, int frame)
        {
            // The packet size follows the current delay, also when the console changes it: a
            // 3-byte header plus delay+1 entries.
            int packetSize = 3 + ((1 + this.mInputDelay) * NETWORK_INPUT_DATA_SIZE);
            if (mPacketNetworkInput == null || mPacketNetworkInput.Length != packetSize)
            {
                mPacketNetworkInput = new byte[packetSize];
            }

            for (int i = 0; i < mPacketNetworkInput.Length; i++)
            {
                mPacketNetworkInput[i] = 0;
            }

            mPacketNetworkInput[0] = NETWORK_TAG_INPUT;

            // Counts how many earlier frames exist to include. For example, with a delay of 3,
            // frame 1 gives entries for frames 1 and 0 only, while frame 5 gives 5, 4, 3 and 2;
            // the unused tail of the packet stays zero.
            int instructionCount = 1;

            for (int i = 0; i < this.mInputDelay; i++)
            {
                if (frame > i)
                {
                    instructionCount += 1;
                }
            }

            mPacketNetworkInput[1] = (byte)player;
            mPacketNetworkInput[2] = (byte)instructionCount;

            // Repeating recent frames in each packet lets a receiver fill a frame from a later
            // packet. ReadFrame skips frames already written, so repeats never change a frame once
            // it is set.
            for (int i = 0; i < instructionCount; i++)
            {
                SendInputFrameHelper(player, frame - i, 1 + 2 + (i * NETWORK_INPUT_DATA_SIZE));
            }

            SendData(mPacketNetworkInput);
        }

        public void SendInputFrameHelper(int player, int frame, int start)
        {
            // BitConverter uses the machine's byte order, the same as the ToInt32 call in
            // ReadFrame.
            byte[] array = BitConverter.GetBytes(frame);
            mPacketNetworkInput[start + 0] = array[0];
            mPacketNetworkInput[start + 1] = array[1];
            mPacketNetworkInput[start + 2] = array[2];
            mPacketNetworkInput[start + 3] = array[3];

            OeRecordingFrame recording = this.GetInputFrame(player, frame);

            mPacketNetworkInput[start + 4] = (byte)recording.GetFirstBit();
            mPacketNetworkInput[start + 5] = (byte)recording.GetSecondBit();
        }

        /// <summary>
        /// Drops entries with an out-of-range player, a truncated buffer, a negative frame, or a
        /// frame more than half the player's array length ahead of mInputFrame. A frame already
        /// marked written keeps its first value.
        /// </summary>
        public void ReadFrame(int player, byte[] data, int start)
        {
            if (player < 0 || player >= OeConfigFile.ENGINE_PLAYER_AMOUNT)
            {
                return;
            }

            if (data == null || start < 0 || start + NETWORK_INPUT_DATA_SIZE > data.Length)
            {
                return;
            }

            int frame = BitConverter.ToInt32(data, start);

            if (frame < 0 || frame - mInputFrame > mInput[player].Length / 2)
            {
                return;
            }

            if (!this.GetInputFrame(player, frame).mIsWrittenTo)
            {
                int firstBit = data[start + 4];
                int secondBit = data[start + 5];


                OeRecordingFrame recording = this.GetInputFrame(player, frame);

                recording.ReadFirstBit(firstBit);
                recording.ReadSecondBit(secondBit);

                recording.mIsWrittenTo = true;
                OeConsole.SystemConsoleWriteLine("Wrote to player " + player + ", frame " + frame);
            }

        }

        public void SendData(byte[] data)
        {
            if (OeGame.PlatformService.IsInLobby())
            {
                OeGame.PlatformService.SendPacket(data);
            }
        }

        private static void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                OeConsole.LogMessage("TEST");
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Re-sends the current (not delayed) frame for every player whose byte in this machine's
        /// own mask is 1.
        /// </summary>
        public void ResendCurrentData()
        {
            byte[] mask = OeGame.PlatformService.GetMyNetworkMask();

            if (mask != null)
            {
                for (int i = 0; i < mask.Length; i++)
                {
                    if (mask[i] == 1)
                    {
                        SendInputFrame(i, this.mInputFrame);
                    }
                }
            }
        }

        /// <summary>
        /// One-shot flag: true on the first call after each LoadMap and false after that.
        /// </summary>
        public bool JustLoadedMapNotifyEditor()
        {
            if (this._mJustLoadedNotifyEditor)
            {
                this._mJustLoadedNotifyEditor = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Order matters here. The recording is read while the old map is still loaded, because
        /// LoadRecording asks that map's extension for the recording handler. The playback flag is
        /// set before LoadMap, so LoadMap keeps the recorded seed, leaves the loaded input
        /// untouched and skips saving a debug recording of the old run.
        /// </summary>
        private bool HandleLoadNextMap()
        {
            if (_mMapToLoad != null)
            {
                _mIsPlayingRecording = false;

                if (_mRecordingToLoad != null)
                {
                    _mIsPlayingRecording = true;

                    OeConsole.LogMessage("Recording loaded " + _mRecordingToLoad);

                    LoadRecording(_mRecordingToLoad);
                    _mRecordingToLoad = null;
                } 

                LoadMap(_mMapToLoad,_mArgsToLoad);
                _mMapToLoad = null;
                _mArgsToLoad = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Loads immediately instead of waiting for the end of the next Update.
        /// </summary>
        public void DebugForceLoadMapNow(string map, String[] args)
        {
            SetupLoadMap(map, args);
            HandleLoadNextMap();
        }

        /// <summary>
        /// While paused, updates, drawing and camera queries all go to the pause-menu map.
        /// </summary>
        public OeMap GetCurrentMap()
        {
            if (_mIsPaused)
            {
                return _mPauseMenuMap;
            }

            return _mLoadedMap;
        }

        public OeMap GetLoadedMap()
        {
            return _mLoadedMap;
        }

        public void SetupLoadMap(String s)
        {
            SetupLoadMap(s,null);
        }

        /// <summary>
        /// "DELAY n" sets the input delay from the next argument. The full argument list is then
        /// passed to the loaded map's extension.
        /// </summary>
        public void ConsoleTick(String[] args)
        {
            if (args != null)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    if (args[i].Equals("DELAY"))
                    {
                        mInputDelay = Int32.Parse(args[i + 1]);
                    }

                    if (args[i].Equals("PLAYER"))
                    {
                        Int32.Parse(args[i + 1]);
                    }
                }
            }

            _mLoadedMap.GetExtension().ConsoleTick(args);
        }

        public void SetupLoadMap(String s,String[] args)
        {
            _mMapToLoad = s;
            _mArgsToLoad = args;
        }

        /// <summary>
        /// Queues the current level file again; the load happens at the end of the next Update.
        /// </summary>
        public void SetupReloadMap()
        {
            _mIsPaused = false;

            if (_mLoadedMap != null)
            {
                _mMapToLoad = GetCurrentFileName();
            }
        }

        public String GetCurrentFileName()
        {
            return _mLoadedMap.GetLevelData().GetFileName();
        }

        public void DebugForceReloadMapNow()
        {
            SetupLoadMap(GetCurrentFileName(),null);
            HandleLoadNextMap();
        }

        /// <summary>
        /// Takes the map name between the braces of the recording name, matching the format
        /// SaveRecording writes. For example, a name containing {forest} loads forest.
        /// </summary>
        public void SetupLoadMapWithRecording(String recordingName)
        {
            FileInfo fi = OeGlobals.CreateFileHandle(OeGlobals.SAVE_DIRECTORY + "recordings/" + recordingName + ".txt");

            String mapName = OeStringTools.JavaSubString(recordingName, recordingName.IndexOf('{') + 1, recordingName.IndexOf('}'));
            _mMapToLoad = mapName;

            _mRecordingToLoad = fi;
        }

        /// <summary>
        /// On a reload, the old map is saved as a debug recording, destroyed, and has its textures
        /// disposed before the new one is built. The first load instead preallocates the thing pool
        /// against the new map.
        /// </summary>
        private void LoadMap(String map,String[] args)
        {
            OeTextureWrapper.SHOW_WARNING = false;
            bool createTestPool = false;
            if (_mLoadedMap != null)
            {
                if (OeGlobals.IS_DEBUG)
                {
                    SaveRecording();
                }
                
                _mLoadedMap.Destroy();
                _mLoadedMap = null;

                if (OeGlobals.IS_DEBUG)
                {
                    OeThingPool.Instance().Save();
                }

                OeTextureManager.Instance().DisposeAllTextures(false);
            }
            else
            {
                createTestPool = true;
            }

            // Keeps the seed read from a recording during playback; otherwise takes the current
            // tick count.
            if (!_mIsPlayingRecording)
            {
                _mUniqueSeed = Environment.TickCount;
            }
            _mLoadedMap = new OeMap(false,this, map,args);

            if (createTestPool)
            {
                OeThingPool.Instance().Preallocate(_mLoadedMap);
                OeConsole.LogMessage("Thing pool loaded");
            }

            _mLoadedMap.Load(true);
            _mLoadedMap.Init(false);

            _mLoadedMap.InitTextures();

            mInputFrame = 0;
            mWasInputWritten = false;

            // Live play clears every stored frame, creating any missing ones. It then marks the
            // first mInputDelay frames of each player as written, so Update does not wait on slots
            // that no input was written into; for example, a delay of 3 pre-fills frames 0 to 2.
            // Playback keeps the frames loaded from the recording.
            if (!_mIsPlayingRecording)
            {
                for (int i = 0; i < OeConfigFile.ENGINE_PLAYER_AMOUNT; i++)
                {
                    for (int j = 0; j < mInput[i].Length; j++)
                    {
                        if (mInput[i][j] == null)
                        {
                            mInput[i][j] = _mLoadedMap.GetExtension().CreateRecordingFrame();
                        }

                        mInput[i][j].ResetFrame();
                    }
                }

                for (int i = 0; i < OeConfigFile.ENGINE_PLAYER_AMOUNT; i++)
                {
                    for (int j = 0; j < mInputDelay; j++)
                    {
                        mInput[i][j].mIsWrittenTo = true;
                    }
                }
            }

            _mIsPaused = false;

            OeConsole.CloseConsole();
            OeAudioManager.Instance().ClearPausedSounds();

            _mThingToDraw = null;

            OeGlobals.SHARED_RANDOM.SetSeed(OeGame.GlobalFrameCounter);

            OeConsole.LogMessage("Map loaded " + map);

            OeConsole.Save(false);

            GC.Collect();
            OeGame.SetAsDeltaSpike();

            _mJustLoadedNotifyEditor = true;
            OeTextureWrapper.SHOW_WARNING = true; 
        }

        public int GetUniqueSeed()
        {
            return _mUniqueSeed;
        }

        public void UpdateLastRenderPosition()
        {
            this.GetCurrentMap().UpdateLastRenderPosition();
        }

        /// <summary>
        /// The file name is [timestamp]{level file}(LEVEL).txt, and the braces let
        /// SetupLoadMapWithRecording recover the level. Only player 0's frames are stored, and only
        /// when the extension provides a handler.
        /// </summary>
        public void SaveRecording()
        {
            if (_mIsPlayingRecording)
            {
                return;
            }

            String recordingName = "[" + DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss") + "]";

            String recordingName2 = "{" + _mLoadedMap.GetLevelData().GetFileName() + "}";

            String recordingName3 = "(LEVEL)";

            OeTextWriter writer = new OeTextWriter(OeGlobals.CreateFileHandle(OeGlobals.SAVE_DIRECTORY + "recordings/" + recordingName + recordingName2 + recordingName3 + ".txt"));

            

            //REQUIRED PART FOR EVERY RECORDING BEGIN
            writer.WriteInt(OeTuningManager.DIFFICULTY);
            writer.WriteInt(this._mUniqueSeed);
            OeRecordingHandler recordingHandler = _mLoadedMap.GetExtension().GetRecordingWriter();
            //REQUIRED PART FOR EVERY RECORDING END

            if (recordingHandler != null)
            {
                recordingHandler.Write(writer, this.mInput[0]);
            }

            //REQUIRED PART FOR EVERY RECORDING BEGIN
            writer.WriteEOF();
            writer.Close();
            //REQUIRED PART FOR EVERY RECORDING END

            OeGlobals.ReloadArrayOfRecordingFileNames();
        }

        /// <summary>
        /// Reads the header in the same order SaveRecording wrote it. The handler's result replaces
        /// player 0's whole input array.
        /// </summary>
        public void LoadRecording(FileInfo fileText)
        {
            OeTextReader reader = new OeTextReader(fileText);

            //REQUIRED PART FOR EVERY RECORDING BEGIN
            OeTuningManager.ChangeDifficulty(reader.ReadInt());
            _mUniqueSeed = reader.ReadInt();
            OeRecordingHandler recordingHandler = _mLoadedMap.GetExtension().GetRecordingWriter();
            //REQUIRED PART FOR EVERY RECORDING END

            if (recordingHandler != null)
            {
                mInput[0] = recordingHandler.Read(reader);
            }
        }
    }
}
