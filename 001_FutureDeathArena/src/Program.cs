/*
 * Starts the game by passing the command-line arguments and an FdGameHelper to OeProgram.Run.
 */
using AlreNo;

namespace FutureDeathArena {
    class Program {
        static void Main(string[] args) {
            OeProgram.Run(args, new FdGameHelper());
        }
    }
}
