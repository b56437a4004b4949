// Stand-in for FNA's GameWindow.IsBorderlessEXT: a C# 14 extension property over
// MonoGame's GameWindow.IsBorderless.
namespace Microsoft.Xna.Framework
{
    public static class GameWindowExtensions
    {
        extension(GameWindow window)
        {
            public bool IsBorderlessEXT
            {
                get { return window.IsBorderless; }
                set { window.IsBorderless = value; }
            }
        }
    }
}
