/*
 * Starts the first command-line argument as a process and ignores any failure.
 */
namespace activate
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // With no arguments, args[0] throws, and the empty catch silently ends the
                // program.
                System.Diagnostics.Process.Start(args[0]);
            }
            catch
            {
            }
        }
    }
}
