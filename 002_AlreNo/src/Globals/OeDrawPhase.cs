/*
 * Defines integer draw-phase codes for animation and state names, from DEFAULT at 0 up to
 * DESPAWN_SUPER at 142, plus NOTHING as a sentinel outside that range. The static constructor
 * pairs each code except NOTHING with a name string in DRAW_PHASE_MAP. It then copies the map's
 * keys into DRAW_PHASE_ARRAY and sorts that list. A name string can be turned into its number
 * through the map, and the sorted list gives all names in one fixed order. The class can't be
 * instantiated; only its statics are used.
 */
using System;
using System.Linq;
using AlreNo.Collections;
using AlreNo.Utils;

namespace AlreNo.Globals
{
    public class OeDrawPhase
    {
        /// <summary>
        /// Equal to int.MinValue, far below every other code here, so it can't collide with a real
        /// phase. It has no entry in DRAW_PHASE_MAP, so a name lookup never yields it and it never
        /// appears in DRAW_PHASE_ARRAY.
        /// </summary>
        public const int NOTHING = -2147483648;

        /// <summary>
        /// Codes 0 to 82 run without gaps in declaration order. Each is a const, so its value is
        /// copied into calling code when that code is compiled, and changing a number here means
        /// recompiling every assembly that uses it.
        /// </summary>
        public const int DEFAULT = 0;
        /// <summary>
        /// STEP1 to STEP9 equal their step number, 1 to 9; STEP10 onward do not, as shown further
        /// down.
        /// </summary>
        public const int STEP1 = 1;
        public const int STEP2 = 2;
        public const int STEP3 = 3;
        public const int STEP4 = 4;
        public const int STEP5 = 5;
        public const int STEP6 = 6;
        public const int STEP7 = 7;
        public const int STEP8 = 8;
        public const int STEP9 = 9;
        public const int WALK = 10;
        public const int BOOST = 11;
        public const int MELEE_GROUND = 12;
        public const int MELEE_AIR = 13;
        public const int JUMP = 14;
        public const int ATTACK_GROUND = 15;
        public const int ATTACK_AIR = 16;
        public const int DOUBLE_JUMP = 17;
        public const int SLIDE = 18;
        public const int FALLING = 19;
        public const int FALLING_SHOOT = 20;
        public const int STUNNED = 21;
        public const int GROUND_SHOOT = 22;
        public const int JUMP_SHOOT = 23;
        public const int NUDGE = 24;
        public const int NUDGE_SHOOT = 25;
        public const int WALK_SHOOT = 26;
        public const int DEATH = 27;
        public const int SLIDE_SHOOT = 28;
        public const int IDLE2 = 29;
        public const int HANG = 30;
        public const int HANG_SHOOT = 31;
        public const int HANG_V = 32;
        public const int HANG_V_SHOOT = 33;
        public const int HANG_V_UP = 34;
        public const int HANG_V_UP_SHOOT = 35;
        public const int HANG_V_DOWN = 36;
        public const int HANG_V_DOWN_SHOOT = 37;
        public const int STAND = 38;
        public const int ATTACK = 39;
        public const int RUNNING = 40;
        public const int CLIMBING = 41;
        public const int HANGING = 42;
        public const int JUMPING = 43;
        public const int HITCH = 44;
        public const int AIR_ATTACK = 45;
        public const int HANGING_IDLE = 46;
        public const int RESPAWN = 47;
        public const int WIND_RUN = 48;

        /// <summary>
        /// These LEFT and RIGHT are 49 and 50, unrelated to OeAlign.LEFT and OeAlign.RIGHT, which
        /// are 0 and 2, so the two sets of codes can't be used in place of each other.
        /// </summary>
        public const int LEFT = 49;
        public const int RIGHT = 50;
        public const int NEUTRAL = 51;
        public const int CROUCH = 52;

        /// <summary>
        /// Attack variants continue the unbroken run from 53 to 82; FALLING_ALT at 80 sits among
        /// them by value.
        /// </summary>
        public const int ATTACK_STANDING = 53;
        public const int ATTACK_CROUCHING = 54;
        public const int ATTACK_AIR_DOWNRIGHT = 55;
        public const int ATTACK_AIR_RIGHT = 56;
        public const int ATTACK_PRE_DASH = 57;
        public const int ATTACK_DASH = 58;
        public const int ATTACK_BACKSTEP = 59;
        public const int ATTACK_PRE_CROSS_SLASH = 60;
        public const int ATTACK_CROSS_SLASH = 61;
        public const int ATTACK_LEAP = 62;
        public const int ATTACK_HOMING_BONE = 63;
        public const int ATTACK_BOUNCING_BONE = 64;
        public const int ATTACK_ACID = 65;
        public const int ATTACK_BIG_BUBBLE = 66;
        public const int ATTACK_BIG_HOP = 67;
        public const int ATTACK_ROLL = 68;
        public const int ATTACK_SHORT_HOP = 69;
        public const int ATTACK_SLAM = 70;
        public const int ATTACK_WALL = 71;
        public const int ATTACK_WARP = 72;
        public const int ATTACK_HORIZONTAL = 73;
        public const int ATTACK_VERTICAL = 74;
        public const int ATTACK_AIR_UPRIGHT = 75;
        public const int ATTACK_AIR_UP = 76;
        public const int ATTACK_AIR_DOWN = 77;
        public const int ATTACK_STANDING_UP = 78;
        public const int ATTACK_STANDING_UPRIGHT = 79;
        public const int FALLING_ALT = 80;
        public const int ATTACK_STANDING_SUBWEAPON = 81;
        public const int ATTACK_STUN_STATE = 82;

        /// <summary>
        /// STEP10 to STEP19 take 83 to 92 because 10 onward were already used, so a step number
        /// can't be turned into a code by adding to STEP1: STEP9 is 9 but STEP10 is 83, and STEP19
        /// is 92.
        /// </summary>
        public const int STEP10 = 83;
        public const int STEP11 = 84;
        public const int STEP12 = 85;
        public const int STEP13 = 86;
        public const int STEP14 = 87;
        public const int STEP15 = 88;
        public const int STEP16 = 89;
        public const int STEP17 = 90;
        public const int STEP18 = 91;
        public const int STEP19 = 92;
        public const int ROPE_CLIMB = 93;
        public const int ROPE_ATTACK = 94;
        public const int TAUNT = 95;
        public const int DODGING = 96;
        /// <summary>
        /// These move-attack codes come in triples A, B, C with consecutive values:
        /// MOVE_ATTACK_L_A, _B and _C are 97, 98 and 99, and the last triple, AIR_S2, ends at 120.
        /// </summary>
        public const int MOVE_ATTACK_L_A = 97;
        public const int MOVE_ATTACK_L_B = 98;
        public const int MOVE_ATTACK_L_C = 99;
        public const int MOVE_ATTACK_H_A = 100;
        public const int MOVE_ATTACK_H_B = 101;
        public const int MOVE_ATTACK_H_C = 102;
        public const int MOVE_ATTACK_AIR_L_A = 103;
        public const int MOVE_ATTACK_AIR_L_B = 104;
        public const int MOVE_ATTACK_AIR_L_C = 105;
        public const int MOVE_ATTACK_AIR_H_A = 106;
        public const int MOVE_ATTACK_AIR_H_B = 107;
        public const int MOVE_ATTACK_AIR_H_C = 108;
        public const int MOVE_ATTACK_S1_A = 109;
        public const int MOVE_ATTACK_S1_B = 110;
        public const int MOVE_ATTACK_S1_C = 111;
        public const int MOVE_ATTACK_S2_A = 112;
        public const int MOVE_ATTACK_S2_B = 113;
        public const int MOVE_ATTACK_S2_C = 114;
        public const int MOVE_ATTACK_AIR_S1_A = 115;
        public const int MOVE_ATTACK_AIR_S1_B = 116;
        public const int MOVE_ATTACK_AIR_S1_C = 117;
        public const int MOVE_ATTACK_AIR_S2_A = 118;
        public const int MOVE_ATTACK_AIR_S2_B = 119;
        public const int MOVE_ATTACK_AIR_S2_C = 120;
        /// <summary>
        /// Declared order differs from numeric order here: SIDE is 121, DOWN 122 and UP 123. No
        /// single offset links ground and air versions: UP 123 to AIR_UP 124 is +1, while SIDE 121
        /// to AIR_SIDE 125 is +4.
        /// </summary>
        public const int MOVE_ATTACK_UP = 123;
        public const int MOVE_ATTACK_SIDE = 121;
        public const int MOVE_ATTACK_DOWN = 122;
        public const int MOVE_ATTACK_AIR_UP = 124;
        public const int MOVE_ATTACK_AIR_SIDE = 125;
        public const int MOVE_ATTACK_AIR_DOWN = 126;

        /// <summary>
        /// No name has the value 127, so DODGING_AIR follows at 128 after a gap, and a loop over 0
        /// to 142 meets one value with no name.
        /// </summary>
        public const int DODGING_AIR = 128;

        /// <summary>
        /// Special moves take 129 to 136: ground UP, SIDE, DOWN, NEUTRAL, then the air versions in
        /// the same order. Each air code is therefore its ground code plus 4, for example 129 + 4 =
        /// 133.
        /// </summary>
        public const int MOVE_ATTACK_SPECIAL_UP = 129;
        public const int MOVE_ATTACK_SPECIAL_SIDE = 130;
        public const int MOVE_ATTACK_SPECIAL_DOWN = 131;
        public const int MOVE_ATTACK_SPECIAL_NEUTRAL = 132;
        public const int MOVE_ATTACK_SPECIAL_AIR_UP = 133;
        public const int MOVE_ATTACK_SPECIAL_AIR_SIDE = 134;
        public const int MOVE_ATTACK_SPECIAL_AIR_DOWN = 135;
        public const int MOVE_ATTACK_SPECIAL_AIR_NEUTRAL = 136;

        public const int MORE_LEFT = 137;
        public const int MORE_RIGHT = 138;

        public const int INTRO = 139;
        public const int INTRO_FREEZE = 140;

        /// <summary>
        /// DESPAWN_SUPER at 142 is the largest value, so a new code added after it would take 143
        /// unless the unused 127 is taken instead.
        /// </summary>
        public const int DESPAWN = 141;
        public const int DESPAWN_SUPER = 142;

        /// <summary>
        /// Holds the map's key strings in sorted order; the static constructor fills it only after
        /// the map is complete.
        /// </summary>
        public static OeList<String> DRAW_PHASE_ARRAY;
        /// <summary>
        /// Name-to-code table filled by the static constructor; its keys are exactly the strings
        /// written in the Add calls below, so a lookup must match those strings character for
        /// character.
        /// </summary>
        public static OeDictionaryStringInt DRAW_PHASE_MAP;

        /// <summary>
        /// C# runs this once, before the first use of a static field of the class. Reading a const
        /// such as WALK does not trigger it, because const values are compiled into the caller;
        /// touching DRAW_PHASE_MAP or DRAW_PHASE_ARRAY does.
        /// </summary>
        static OeDrawPhase()
        {
            // Every Add comes before the key-copy loop further down, which reads the finished map.
            DRAW_PHASE_MAP = new OeDictionaryStringInt();
            // Each Add pairs a name string with the const on the same line, so the map's values
            // repeat the declared numbers; for example "WALK" maps to 10.
            DRAW_PHASE_MAP.Add("DEFAULT", DEFAULT);
            DRAW_PHASE_MAP.Add("STEP1", STEP1);
            DRAW_PHASE_MAP.Add("STEP2", STEP2);
            DRAW_PHASE_MAP.Add("STEP3", STEP3);
            DRAW_PHASE_MAP.Add("STEP4", STEP4);
            DRAW_PHASE_MAP.Add("STEP5", STEP5);
            DRAW_PHASE_MAP.Add("STEP6", STEP6);
            DRAW_PHASE_MAP.Add("STEP7", STEP7);
            DRAW_PHASE_MAP.Add("STEP8", STEP8);
            DRAW_PHASE_MAP.Add("STEP9", STEP9);
            DRAW_PHASE_MAP.Add("WALK", WALK);
            DRAW_PHASE_MAP.Add("BOOST", BOOST);
            DRAW_PHASE_MAP.Add("MELEE_GROUND", MELEE_GROUND);
            DRAW_PHASE_MAP.Add("MELEE_AIR", MELEE_AIR);
            DRAW_PHASE_MAP.Add("JUMP", JUMP);
            DRAW_PHASE_MAP.Add("ATTACK_GROUND", ATTACK_GROUND);
            DRAW_PHASE_MAP.Add("ATTACK_AIR", ATTACK_AIR);
            DRAW_PHASE_MAP.Add("DOUBLE_JUMP", DOUBLE_JUMP);
            DRAW_PHASE_MAP.Add("SLIDE", SLIDE);
            DRAW_PHASE_MAP.Add("FALLING", FALLING);
            DRAW_PHASE_MAP.Add("FALLING_SHOOT", FALLING_SHOOT);
            DRAW_PHASE_MAP.Add("STUNNED", STUNNED);
            DRAW_PHASE_MAP.Add("GROUND_SHOOT", GROUND_SHOOT);
            DRAW_PHASE_MAP.Add("JUMP_SHOOT", JUMP_SHOOT);
            DRAW_PHASE_MAP.Add("NUDGE", NUDGE);
            DRAW_PHASE_MAP.Add("NUDGE_SHOOT", NUDGE_SHOOT);
            DRAW_PHASE_MAP.Add("WALK_SHOOT", WALK_SHOOT);
            DRAW_PHASE_MAP.Add("DEATH", DEATH);
            DRAW_PHASE_MAP.Add("SLIDE_SHOOT", SLIDE_SHOOT);
            DRAW_PHASE_MAP.Add("IDLE2", IDLE2);
            DRAW_PHASE_MAP.Add("HANG", HANG);
            DRAW_PHASE_MAP.Add("HANG_SHOOT", HANG_SHOOT);
            DRAW_PHASE_MAP.Add("HANG_V", HANG_V);
            DRAW_PHASE_MAP.Add("HANG_V_SHOOT", HANG_V_SHOOT);
            DRAW_PHASE_MAP.Add("HANG_V_UP", HANG_V_UP);
            DRAW_PHASE_MAP.Add("HANV_V_UP_SHOOT", HANG_V_UP_SHOOT);
            DRAW_PHASE_MAP.Add("HANG_V_DOWN", HANG_V_DOWN);
            DRAW_PHASE_MAP.Add("HANG_V_DOWN_SHOOT", HANG_V_DOWN_SHOOT);
            DRAW_PHASE_MAP.Add("STAND", STAND);
            DRAW_PHASE_MAP.Add("ATTACK", ATTACK);
            DRAW_PHASE_MAP.Add("RUNNING", RUNNING);
            DRAW_PHASE_MAP.Add("CLIMBING", CLIMBING);
            DRAW_PHASE_MAP.Add("HANGING", HANGING);
            DRAW_PHASE_MAP.Add("JUMPING", JUMPING);
            DRAW_PHASE_MAP.Add("HITCH", HITCH);
            DRAW_PHASE_MAP.Add("AIR_ATTACK", AIR_ATTACK);
            DRAW_PHASE_MAP.Add("HANGING_IDLE", HANGING_IDLE);
            DRAW_PHASE_MAP.Add("RESPAWN", RESPAWN);
            DRAW_PHASE_MAP.Add("WIND_RUN", WIND_RUN);

            // Direction and posture codes 49 to 52 go into the same map as the animation codes, so
            // the name "LEFT" resolves to 49 here, not 0.
            DRAW_PHASE_MAP.Add("LEFT", LEFT);
            DRAW_PHASE_MAP.Add("RIGHT", RIGHT);
            DRAW_PHASE_MAP.Add("NEUTRAL", NEUTRAL);
            DRAW_PHASE_MAP.Add("CROUCH", CROUCH);

            DRAW_PHASE_MAP.Add("ATTACK_STANDING", ATTACK_STANDING);
            DRAW_PHASE_MAP.Add("ATTACK_CROUCHING", ATTACK_CROUCHING);
            DRAW_PHASE_MAP.Add("ATTACK_AIR_DOWNRIGHT", ATTACK_AIR_DOWNRIGHT);
            DRAW_PHASE_MAP.Add("ATTACK_AIR_RIGHT", ATTACK_AIR_RIGHT);
            DRAW_PHASE_MAP.Add("ATTACK_PRE_DASH", ATTACK_PRE_DASH);
            DRAW_PHASE_MAP.Add("ATTACK_DASH", ATTACK_DASH);
            DRAW_PHASE_MAP.Add("ATTACK_BACKSTEP", ATTACK_BACKSTEP);
            DRAW_PHASE_MAP.Add("ATTACK_PRE_CROSS_SLASH", ATTACK_PRE_CROSS_SLASH);
            DRAW_PHASE_MAP.Add("ATTACK_CROSS_SLASH", ATTACK_CROSS_SLASH);
            DRAW_PHASE_MAP.Add("ATTACK_LEAP", ATTACK_LEAP);
            DRAW_PHASE_MAP.Add("ATTACK_HOMING_BONE", ATTACK_HOMING_BONE);
            DRAW_PHASE_MAP.Add("ATTACK_BOUNCING_BONE", ATTACK_BOUNCING_BONE);
            DRAW_PHASE_MAP.Add("ATTACK_ACID", ATTACK_ACID);
            DRAW_PHASE_MAP.Add("ATTACK_BIG_BUBBLE", ATTACK_BIG_BUBBLE);
            DRAW_PHASE_MAP.Add("ATTACK_BIG_HOP", ATTACK_BIG_HOP);
            DRAW_PHASE_MAP.Add("ATTACK_ROLL", ATTACK_ROLL);
            DRAW_PHASE_MAP.Add("ATTACK_SHORT_HOP", ATTACK_SHORT_HOP);
            DRAW_PHASE_MAP.Add("ATTACK_SLAM", ATTACK_SLAM);
            DRAW_PHASE_MAP.Add("ATTACK_WALL", ATTACK_WALL);
            DRAW_PHASE_MAP.Add("ATTACK_WARP", ATTACK_WARP);
            DRAW_PHASE_MAP.Add("ATTACK_HORIZONTAL", ATTACK_HORIZONTAL);
            DRAW_PHASE_MAP.Add("ATTACK_VERTICAL", ATTACK_VERTICAL);
            DRAW_PHASE_MAP.Add("ATTACK_AIR_UPRIGHT", ATTACK_AIR_UPRIGHT);
            DRAW_PHASE_MAP.Add("ATTACK_AIR_UP", ATTACK_AIR_UP);
            DRAW_PHASE_MAP.Add("ATTACK_AIR_DOWN", ATTACK_AIR_DOWN);
            DRAW_PHASE_MAP.Add("ATTACK_STANDING_UP", ATTACK_STANDING_UP);
            DRAW_PHASE_MAP.Add("ATTACK_STANDING_UPRIGHT", ATTACK_STANDING_UPRIGHT);
            DRAW_PHASE_MAP.Add("FALLING_ALT", FALLING_ALT);
            DRAW_PHASE_MAP.Add("ATTACK_STANDING_SUBWEAPON", ATTACK_STANDING_SUBWEAPON);
            DRAW_PHASE_MAP.Add("ATTACK_STUN_STATE", ATTACK_STUN_STATE);
            // Entries from STEP10 on cover codes 83 to 142. Together with the 83 entries above,
            // the map holds 142 names, one for each value from 0 to 142 except 127.
            DRAW_PHASE_MAP.Add("STEP10", STEP10);
            DRAW_PHASE_MAP.Add("STEP11", STEP11);
            DRAW_PHASE_MAP.Add("STEP12", STEP12);
            DRAW_PHASE_MAP.Add("STEP13", STEP13);
            DRAW_PHASE_MAP.Add("STEP14", STEP14);
            DRAW_PHASE_MAP.Add("STEP15", STEP15);
            DRAW_PHASE_MAP.Add("STEP16", STEP16);
            DRAW_PHASE_MAP.Add("STEP17", STEP17);
            DRAW_PHASE_MAP.Add("STEP18", STEP18);
            DRAW_PHASE_MAP.Add("STEP19", STEP19);
            DRAW_PHASE_MAP.Add("ROPE_CLIMB", ROPE_CLIMB);
            DRAW_PHASE_MAP.Add("ROPE_ATTACK", ROPE_ATTACK);
            DRAW_PHASE_MAP.Add("TAUNT", TAUNT);
            DRAW_PHASE_MAP.Add("DODGING", DODGING);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_L_A", MOVE_ATTACK_L_A);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_L_B", MOVE_ATTACK_L_B);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_L_C", MOVE_ATTACK_L_C);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_H_A", MOVE_ATTACK_H_A);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_H_B", MOVE_ATTACK_H_B);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_H_C", MOVE_ATTACK_H_C);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_AIR_L_A", MOVE_ATTACK_AIR_L_A);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_AIR_L_B", MOVE_ATTACK_AIR_L_B);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_AIR_L_C", MOVE_ATTACK_AIR_L_C);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_AIR_H_A", MOVE_ATTACK_AIR_H_A);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_AIR_H_B", MOVE_ATTACK_AIR_H_B);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_AIR_H_C", MOVE_ATTACK_AIR_H_C);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_S1_A", MOVE_ATTACK_S1_A);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_S1_B", MOVE_ATTACK_S1_B);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_S1_C", MOVE_ATTACK_S1_C);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_S2_A", MOVE_ATTACK_S2_A);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_S2_B", MOVE_ATTACK_S2_B);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_S2_C", MOVE_ATTACK_S2_C);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_AIR_S1_A", MOVE_ATTACK_AIR_S1_A);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_AIR_S1_B", MOVE_ATTACK_AIR_S1_B);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_AIR_S1_C", MOVE_ATTACK_AIR_S1_C);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_AIR_S2_A", MOVE_ATTACK_AIR_S2_A);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_AIR_S2_B", MOVE_ATTACK_AIR_S2_B);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_AIR_S2_C", MOVE_ATTACK_AIR_S2_C);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_UP", MOVE_ATTACK_UP);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_SIDE", MOVE_ATTACK_SIDE);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_DOWN", MOVE_ATTACK_DOWN);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_AIR_UP", MOVE_ATTACK_AIR_UP);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_AIR_SIDE", MOVE_ATTACK_AIR_SIDE);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_AIR_DOWN", MOVE_ATTACK_AIR_DOWN);
            // Insertion order follows the declarations even where the numbers jump from 126 to
            // 128.
            DRAW_PHASE_MAP.Add("DODGING_AIR", DODGING_AIR);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_SPECIAL_UP", MOVE_ATTACK_SPECIAL_UP);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_SPECIAL_SIDE", MOVE_ATTACK_SPECIAL_SIDE);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_SPECIAL_DOWN", MOVE_ATTACK_SPECIAL_DOWN);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_SPECIAL_NEUTRAL", MOVE_ATTACK_SPECIAL_NEUTRAL);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_SPECIAL_AIR_UP", MOVE_ATTACK_SPECIAL_AIR_UP);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_SPECIAL_AIR_SIDE", MOVE_ATTACK_SPECIAL_AIR_SIDE);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_SPECIAL_AIR_DOWN", MOVE_ATTACK_SPECIAL_AIR_DOWN);
            DRAW_PHASE_MAP.Add("MOVE_ATTACK_SPECIAL_AIR_NEUTRAL", MOVE_ATTACK_SPECIAL_AIR_NEUTRAL);
            DRAW_PHASE_MAP.Add("MORE_LEFT", MORE_LEFT);
            DRAW_PHASE_MAP.Add("MORE_RIGHT", MORE_RIGHT);
            DRAW_PHASE_MAP.Add("INTRO", INTRO);
            DRAW_PHASE_MAP.Add("INTRO_FREEZE", INTRO_FREEZE);
            DRAW_PHASE_MAP.Add("DESPAWN", DESPAWN);
            DRAW_PHASE_MAP.Add("DESPAWN_SUPER", DESPAWN_SUPER);

            // Built after the map because it is filled from the map's keys.
            DRAW_PHASE_ARRAY = new OeList<String>();
            // Walks the keys by index: with 142 entries, i runs from 0 to 141, and the list gets
            // one string per map entry in the order Keys returns them.
            for (int i = 0; i < DRAW_PHASE_MAP.Count(); i++)
            {
                string key = DRAW_PHASE_MAP.Keys[i];
                DRAW_PHASE_ARRAY.Add(key);
            }
            // The sort's result is not assigned, so the routine reorders DRAW_PHASE_ARRAY itself.
            // After this, a position in the list is not a phase code; use the map to get the
            // number for a name.
            OeListTools.SortStrings(DRAW_PHASE_ARRAY);
        }

        /// <summary>
        /// Private, so no code outside this class can create an instance; everything is reached
        /// through the statics.
        /// </summary>
        private OeDrawPhase()
        {
        }
    }
}
