/*
 * Declares 36 integer codes with distinct consecutive values from 0 to 35. The class has no state
 * or methods, so it serves only as a shared table of message identifiers.
 */
namespace FutureDeathArena
{
	internal class FdBroadcastTypes
	{
		/// <summary>
		/// Each value must differ from the others, since an integer comparison cannot tell two
		/// equal codes apart.
		/// </summary>
		public const int VEGETATION_BURN = 0;
		public const int ORBITER = 1;
		public const int TRAP_SHOOT = 2;
		public const int TRAP_ACTIVATOR = 3;
		public const int SKULL_WALL_ACTIVATE = 4;
		public const int SKULL_WALL_DEACTIVATE = 5;
		public const int HEART_LASER_DEVICE_DEACTIVATE = 6;
		public const int HEART_LASER_DEVICE_ACTIVATE = 7;
		public const int SKULL_TRACKER_GO_AWAY = 8;
		public const int HEART_ACTIVATE_SWITCH = 9;
		public const int HEART_DEACTIVATE_SWITCH = 10;
		public const int HEART_SWITCH_FORCE_ON = 11;
		public const int HEART_SWITCH_FLICKER = 12;
		public const int HEART_SWITCH_FORCE_OFF = 13;
		public const int HEART_TURRET_SET_MOVE = 14;
		public const int HEART_LASER_DEVICE_TURNED_OFF = 15;
		/// <summary>
		/// The four roller codes run 16 to 19 in the order up, right, down, left, so adding 0 to 3
		/// to ANT_ROLLER_UP picks a direction in that order.
		/// </summary>
		public const int ANT_ROLLER_UP = 16;
		public const int ANT_ROLLER_RIGHT = 17;
		public const int ANT_ROLLER_DOWN = 18;
		public const int ANT_ROLLER_LEFT = 19;
		public const int DEMON_WALL_GO_TO_TARGET = 20;
		public const int DEMON_WALL_AT_TARGET = 21;
		public const int SHOW_ARROW_KILL_ALL = 22;
		public const int SHOW_ARROW_GET_KEYS = 23;
		public const int KILL_ENEMIES = 24;
		public const int DEMON_STILL_NEED_SIGNAL = 25;
		public const int MOVE_FIRE_WALL = 26;
		public const int DOOR_UNLOCK = 27;
		public const int TRANSITION_OVER = 28;
		public const int KILL_KEYS = 29;
		public const int ACTIVATE_BOSS_TELEPORTER = 30;
		public const int ACTIVATE_BLUE_BARRIER = 31;
		public const int TRANSITION_STARTED = 32;
		public const int TELEPORTER_STARTED = 33;
		public const int PAINTING_FRAME = 34;
		public const int PAINTING_FRAME_OVER = 35;
	}
}
