/*
 * Runs the public static method of Commands named by the first argument, passing it the remaining
 * arguments and returning its int as the exit code; a missing or unknown name prints the sorted
 * command names instead.
 */
using System;
using System.Linq;
using System.Reflection;

namespace host
{
    /// <summary>The commands: one public static method of Commands per job, named as on the command line.</summary>
    static partial class Commands
    {
    }

    static class Program
    {
        /// <summary>
        /// Windows Forms dialogs shown by the commands need a single-threaded apartment.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // The name match is case-sensitive: "host obj a.dxf b.obj" calls obj with { "a.dxf",
            // "b.obj" }.
            MethodInfo command = args.Length == 0 ? null : typeof(Commands).GetMethod(args[0], BindingFlags.Public | BindingFlags.Static);
            if (command == null)
            {
                Console.WriteLine("usage: host <command> [arguments]; commands: "
                    + string.Join(", ", typeof(Commands).GetMethods(BindingFlags.Public | BindingFlags.Static).Select(m => m.Name).OrderBy(n => n)));
                return 1;
            }
            return (int)command.Invoke(null, new object[] { args.Skip(1).ToArray() });
        }
    }
}
