/*
 * Gives the per-user Personal special folder, which both the library path and the database path
 * use.
 */
using System;
namespace VELSANIA.Core
{
    public static class PathHelper 
    {
        public static string GetLibraryPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        public static string GetDatabasePath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }
    }
}
