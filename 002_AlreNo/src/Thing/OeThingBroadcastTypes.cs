/*
 * Declares PAINTING_DISABLE, a shared integer constant with the value 9000.
 */
namespace AlreNo.Thing
{
    public class OeThingBroadcastTypes
    {
        public const int PAINTING_DISABLE = 9000;
    }
}
