// Stand-in for the SDL2-CS binding's SDL2.SDL class: only the members that OeConfigFile,
// OeGame and the thing editors call. It calls the system's libSDL2, which MonoGame also loads.
using System;
using System.Runtime.InteropServices;

namespace SDL2
{
    public static class SDL
    {
        private const string NATIVE_LIB = "libSDL2-2.0.so.0";

        [Flags]
        public enum SDL_MessageBoxFlags : uint
        {
            SDL_MESSAGEBOX_ERROR = 0x00000010
        }

        [DllImport(NATIVE_LIB, EntryPoint = "SDL_GetPlatform", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr INTERNAL_SDL_GetPlatform();

        [DllImport(NATIVE_LIB, EntryPoint = "SDL_ShowSimpleMessageBox", CallingConvention = CallingConvention.Cdecl)]
        private static extern int INTERNAL_SDL_ShowSimpleMessageBox(SDL_MessageBoxFlags flags,
            [MarshalAs(UnmanagedType.LPUTF8Str)] string title, [MarshalAs(UnmanagedType.LPUTF8Str)] string message, IntPtr window);

        public static string SDL_GetPlatform()
        {
            return Marshal.PtrToStringUTF8(INTERNAL_SDL_GetPlatform());
        }

        public static int SDL_ShowSimpleMessageBox(SDL_MessageBoxFlags flags, string title, string message, IntPtr window)
        {
            return INTERNAL_SDL_ShowSimpleMessageBox(flags, title, message, window);
        }
    }
}
