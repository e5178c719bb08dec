// Stand-in for Windows Explorer (explorer.exe), a host program that is not rebuilt here. The replay
// page opens a recordings folder with Process.Start("explorer.exe", folder); Mono runs this managed
// explorer.exe from the program's working folder instead, and it lists the folder it is given.
using System;
using System.IO;

namespace Explorer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Process.Start splits an unquoted folder with spaces into several arguments.
            string folder = string.Join(" ", args);
            if (!Directory.Exists(folder))
            {
                Console.Error.WriteLine("explorer: no folder " + folder);
                return 1;
            }
            Console.WriteLine(folder);
            foreach (string entry in Directory.GetFileSystemEntries(folder))
            {
                Console.WriteLine("  " + Path.GetFileName(entry));
            }
            return 0;
        }
    }
}
