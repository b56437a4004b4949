/*
 * Holds overridable hooks that a game supplies to the engine: default input bindings, string table
 * entries, the map extension to create, and lookups for physics particles and things. Most hooks
 * here do nothing or return null, true or a blank extension, so a derived class overrides only
 * what it needs. DefaultBindings builds one OeInputData per name. It puts keyboard keys under
 * index 0, most gamepad buttons and axes under index 1, and the D-pad under index 2. AddStrings
 * sends every entry through AddString, which applies the global test-string and debug-string
 * overrides.
 */
namespace AlreNo
{
    using System;
    using AlreNo;
    using AlreNo.Collections;
    using AlreNo.Core;
    using AlreNo.Globals;
    using AlreNo.Input;
    using AlreNo.LevelData;
    using AlreNo.Resources;
    using AlreNo.Thing;
    using AlreNo.Utils;
    using OrangeService;
    public abstract class OeGameHelper
    {
        /// <summary>
        /// For each name in strings, a new OeInputData is created and appended to arrayInputData
        /// before it is bound, so the list gains one entry per name in the same order. An empty
        /// strings list adds nothing, and entries already in arrayInputData are left untouched.
        /// </summary>
        public virtual void DefaultBindings(OeList<string> strings, OeList<OeInputData> arrayInputData)
        {
            for (int a = 0; (a < strings.Count); a++)
            {
                string b = strings[a];
                OeInputData c = new OeInputData(b);
                arrayInputData.Add(c);
                // Keyboard layout: face actions on Z X C V, shoulders, triggers and stick clicks
                // on A S D and Q W E, the left stick on the arrow keys, digital directions on T F
                // G H and the right stick on I J K L. GAME_MENU_SELECT and GAME_MENU_BACK reuse Z
                // and X, the same keys as GAME_A and GAME_X.
                OeInputPlayer.SetupKey(c, 0, b, "GAME_A", Microsoft.Xna.Framework.Input.Keys.Z);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_X", Microsoft.Xna.Framework.Input.Keys.X);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_B", Microsoft.Xna.Framework.Input.Keys.C);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_Y", Microsoft.Xna.Framework.Input.Keys.V);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_LB", Microsoft.Xna.Framework.Input.Keys.A);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_LT", Microsoft.Xna.Framework.Input.Keys.S);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_LS", Microsoft.Xna.Framework.Input.Keys.D);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_RB", Microsoft.Xna.Framework.Input.Keys.Q);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_RT", Microsoft.Xna.Framework.Input.Keys.W);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_RS", Microsoft.Xna.Framework.Input.Keys.E);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_START", Microsoft.Xna.Framework.Input.Keys.Enter);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_SELECT", Microsoft.Xna.Framework.Input.Keys.Back);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_LS_UP", Microsoft.Xna.Framework.Input.Keys.Up);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_LS_RIGHT", Microsoft.Xna.Framework.Input.Keys.Right);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_LS_DOWN", Microsoft.Xna.Framework.Input.Keys.Down);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_LS_LEFT", Microsoft.Xna.Framework.Input.Keys.Left);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_DIGITAL_UP", Microsoft.Xna.Framework.Input.Keys.T);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_DIGITAL_RIGHT", Microsoft.Xna.Framework.Input.Keys.H);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_DIGITAL_DOWN", Microsoft.Xna.Framework.Input.Keys.G);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_DIGITAL_LEFT", Microsoft.Xna.Framework.Input.Keys.F);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_RS_UP", Microsoft.Xna.Framework.Input.Keys.I);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_RS_RIGHT", Microsoft.Xna.Framework.Input.Keys.L);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_RS_DOWN", Microsoft.Xna.Framework.Input.Keys.K);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_RS_LEFT", Microsoft.Xna.Framework.Input.Keys.J);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_MENU_SELECT", Microsoft.Xna.Framework.Input.Keys.Z);
                OeInputPlayer.SetupKey(c, 0, b, "GAME_MENU_BACK", Microsoft.Xna.Framework.Input.Keys.X);
                // Gamepad face and shoulder buttons map by their XNA Buttons names.
                // GAME_MENU_SELECT and GAME_MENU_BACK later reuse A and B, so menu and game
                // actions share those buttons.
                OeInputPlayer.SetupButton(c, 1, b, "GAME_A", Microsoft.Xna.Framework.Input.Buttons.A);
                OeInputPlayer.SetupButton(c, 1, b, "GAME_X", Microsoft.Xna.Framework.Input.Buttons.X);
                OeInputPlayer.SetupButton(c, 1, b, "GAME_B", Microsoft.Xna.Framework.Input.Buttons.B);
                OeInputPlayer.SetupButton(c, 1, b, "GAME_Y", Microsoft.Xna.Framework.Input.Buttons.Y);
                OeInputPlayer.SetupButton(c, 1, b, "GAME_LB", Microsoft.Xna.Framework.Input.Buttons.LeftShoulder);
                OeInputPlayer.SetupButton(c, 1, b, "GAME_RB", Microsoft.Xna.Framework.Input.Buttons.RightShoulder);
                // The triggers are bound as axes 4 and 5, not as buttons. The last argument is a
                // sign, as in the stick bindings below, where one axis is split into a -1 binding
                // and a +1 binding; here it is +1 for axis 4 and -1 for axis 5.
                OeInputPlayer.SetupAxis(c, 1, b, "GAME_LT", 4, 1);
                OeInputPlayer.SetupAxis(c, 1, b, "GAME_RT", 5, (- 1));
                OeInputPlayer.SetupButton(c, 1, b, "GAME_LS", Microsoft.Xna.Framework.Input.Buttons.LeftStick);
                OeInputPlayer.SetupButton(c, 1, b, "GAME_RS", Microsoft.Xna.Framework.Input.Buttons.RightStick);
                OeInputPlayer.SetupButton(c, 1, b, "GAME_START", Microsoft.Xna.Framework.Input.Buttons.Start);
                OeInputPlayer.SetupButton(c, 1, b, "GAME_SELECT", Microsoft.Xna.Framework.Input.Buttons.Back);
                // The left stick uses axis 0 for horizontal movement, with left at -1 and right at
                // +1, and axis 1 for vertical movement, with up at +1 and down at -1.
                OeInputPlayer.SetupAxis(c, 1, b, "GAME_LS_LEFT", 0, (- 1));
                OeInputPlayer.SetupAxis(c, 1, b, "GAME_LS_RIGHT", 0, 1);
                OeInputPlayer.SetupAxis(c, 1, b, "GAME_LS_UP", 1, 1);
                OeInputPlayer.SetupAxis(c, 1, b, "GAME_LS_DOWN", 1, (- 1));
                // The right stick uses axes 2 and 3. On axis 3, up is -1 and down is +1.
                OeInputPlayer.SetupAxis(c, 1, b, "GAME_RS_LEFT", 2, (- 1));
                OeInputPlayer.SetupAxis(c, 1, b, "GAME_RS_RIGHT", 2, 1);
                OeInputPlayer.SetupAxis(c, 1, b, "GAME_RS_UP", 3, (- 1));
                OeInputPlayer.SetupAxis(c, 1, b, "GAME_RS_DOWN", 3, 1);
                // The D-pad is bound under index 2, while every other gamepad binding in this
                // method uses index 1.
                OeInputPlayer.SetupButton(c, 2, b, "GAME_DIGITAL_LEFT", Microsoft.Xna.Framework.Input.Buttons.DPadLeft);
                OeInputPlayer.SetupButton(c, 2, b, "GAME_DIGITAL_RIGHT", Microsoft.Xna.Framework.Input.Buttons.DPadRight);
                OeInputPlayer.SetupButton(c, 2, b, "GAME_DIGITAL_UP", Microsoft.Xna.Framework.Input.Buttons.DPadUp);
                OeInputPlayer.SetupButton(c, 2, b, "GAME_DIGITAL_DOWN", Microsoft.Xna.Framework.Input.Buttons.DPadDown);
                OeInputPlayer.SetupButton(c, 1, b, "GAME_MENU_SELECT", Microsoft.Xna.Framework.Input.Buttons.A);
                OeInputPlayer.SetupButton(c, 1, b, "GAME_MENU_BACK", Microsoft.Xna.Framework.Input.Buttons.B);
            }
        }
        
        /// <summary>
        /// Does nothing by default, so both lists stay as passed in unless a derived class fills
        /// them.
        /// </summary>
        public virtual void SetupMusicAndSfxList(OeList<OeStringPair> music, OeList<OeStringPair> sfx)
        {
        }
        
        /// <summary>
        /// Returns null by default, whatever displayName is.
        /// </summary>
        public virtual string ReturnInputDisplayMask(string displayName)
        {
            return null;
        }
        
        /// <summary>
        /// Returns true by default for any data, and ignores offset.
        /// </summary>
        public virtual bool BuildThingFromDataHelper(OeThingInstance data, OeVector2 offset)
        {
            return true;
        }
        
        /// <summary>
        /// A duplicate key only logs an error and does not return early, so the Add below still
        /// runs. What happens then depends on OeDictionaryStringObject.Add.
        /// </summary>
        protected static void AddString(OeDictionaryStringObject<string> m, string key, string val)
        {
            if (m.ContainsKey(key))
            {
                OeConsole.LogError("String map already contains string");
            }
            // The test-string override takes priority over the debug override. The real value is
            // dropped and replaced by a random number from NextInt(100), converted to a string;
            // for example, 42 is stored as "42".
            if (OeGlobals.OVERRIDE_FORCE_TEST_STRINGS)
            {
                int a = OeGlobals.SHARED_RANDOM.NextInt(100);
                m.Add(key, OeUtils.ToString(a));
                return;
            }
            // When forced debug strings are on, each value is its own key.
            if (OeGlobals.OVERRIDE_FORCE_DEBUG_STRINGS)
            {
                val = key;
            }
            m.Add(key, val);
        }
        
        /// <summary>
        /// Adds the engine's GEN_ entries for the binding and controller menus. Calling it twice on
        /// the same map makes AddString log a duplicate error for every key.
        /// </summary>
        public virtual void AddStrings(OeDictionaryStringObject<string> m)
        {
            AddString(m, "GEN_ACTIVE_CONTROLLER", "ACTIVE CONTROLLER");
            AddString(m, "GEN_ACTIVE_CONTROLLER_NONE", "NONE");
            AddString(m, "GEN_BIND_PROMPT_1", "PRESS SOMETHING TO BIND");
            AddString(m, "GEN_BIND_PROMPT_2", "PRESS ESCAPE TO EXIT WITHOUT BINDING");
            AddString(m, "GEN_BIND_PROMPT_3", "PRESS DELETE TO CLEAR BINDING");
            AddString(m, "GEN_BIND_PROMPT_4", "MOUSE BUTTON BINDINGS ONLY WORK IN-GAME");
            AddString(m, "GEN_CHANGE_CONTROLLER_PROMPT_1", "CHECKING FOR NEW CONTROLLERS");
            AddString(m, "GEN_CHANGE_CONTROLLER_PROMPT_2", "PRESS ANY BUTTON TO SET CONTROLLER");
            AddString(m, "GEN_CHANGE_CONTROLLER_PROMPT_3", "PRESS ESCAPE TO EXIT THIS MENU");
            AddString(m, "GEN_CHANGE_CONTROLLER_PROMPT_4", "CONTROLLERS FOUND");
            AddString(m, "GEN_BIND_AXIS", "AXIS");
            AddString(m, "GEN_BIND_BUTTON", "BUTTON");
            AddString(m, "GEN_BIND_MOUSE", "MOUSE");
            AddString(m, "GEN_BIND_KEY", "KEY");
            AddString(m, "GEN_BIND_NOT_SET", "NOT SET");
            AddString(m, "GEN_BIND_NORTH", "NORTH");
            AddString(m, "GEN_BIND_NORTHEAST", "NORTHEAST");
            AddString(m, "GEN_BIND_EAST", "EAST");
            AddString(m, "GEN_BIND_SOUTHEAST", "SOUTHEAST");
            AddString(m, "GEN_BIND_SOUTH", "SOUTH");
            AddString(m, "GEN_BIND_SOUTHWEST", "SOUTHWEST");
            AddString(m, "GEN_BIND_WEST", "WEST");
            AddString(m, "GEN_BIND_NORTHWEST", "NORTHWEST");
            AddString(m, "GEN_BIND_CENTER", "CENTER");
        }
        
        /// <summary>
        /// By default every map gets an OeMapExtensionBlank, built from the same map and args.
        /// </summary>
        public virtual OeMapExtension CreateCurrentExtension(OeMap map, string[] args)
        {
            return new OeMapExtensionBlank(map, args);
        }
        
        /// <summary>
        /// Returns null by default for any name and position.
        /// </summary>
        public virtual OePhysicsParticle GetPhysicsParticle(OeMap map, string name, float x, float y)
        {
            return null;
        }
        
        /// <summary>
        /// Returns null by default, whatever thing and number are.
        /// </summary>
        public virtual OeThing SelectThing(OeThing thing, int number)
        {
            return null;
        }
        
        /// <summary>
        /// Adds no pairs by default.
        /// </summary>
        public virtual void AddDefaultThingSettings(OeList<OeStringPair> pairs)
        {
        }
        
        /// <summary>
        /// Protected, so only derived classes can create an instance.
        /// </summary>
        protected OeGameHelper()
        {
        }
    }
}
