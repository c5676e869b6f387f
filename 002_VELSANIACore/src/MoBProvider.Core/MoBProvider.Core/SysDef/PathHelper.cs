using System;
namespace VELSANIA.Core
{
    public static class PathHelper 
    {
        public static string GetLibraryPath()
        {
            var libraryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            return libraryPath;
        }

        public static string GetDatabasePath()
        {
            var documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            return documentsPath;
        }
    }
}
