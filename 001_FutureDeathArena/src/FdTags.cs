
/*
 * Fixed integer tag indices for enemies, keys of each colour and trackable things.
 */
namespace FutureDeathArena
{	
	public class FdTags
	{
		public const int INDEX_ENEMY = 0;
		
		public const int INDEX_KEY = 1;
		public const int INDEX_KEY_RED = 2;
		public const int INDEX_KEY_GREEN = 3;
		public const int INDEX_KEY_BLUE = 4;
		
		public const int INDEX_TRACKABLE = 5;
	}
}
