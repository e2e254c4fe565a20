/*
 * Finds a file in a directory by an exact, case-sensitive name match using a linear scan, and
 * returns the first match or null when there is none.
 */
using System;

namespace Norvirex.IO
{
    internal static class Extensions
    {
        public static IBrFileInfo GetFile(this IBrDirectoryInfo dir, String filename)
        {
            foreach (var file in dir.GetFiles())
            {
                if (file.GetFileName().Equals(filename))
                {
                    return file;
                }
            }
            return null;
        }
    }
}
