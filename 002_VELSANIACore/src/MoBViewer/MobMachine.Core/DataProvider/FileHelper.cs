/*
 * Wraps System.IO.File calls for checking, moving and deleting files, passing paths through
 * unchanged to the framework.
 */
using System.IO;
namespace VELSANIA.Core
{
    public static class FileHelper
    {
        public static bool FileExists(string path)
        {
            bool existsCache = false;
            existsCache = File.Exists(path);
            return existsCache;
        }
        public static void Move(string sourceFileName, string destFileName)
        {
            File.Move(sourceFileName, destFileName);
        }
        public static void Delete(string path)
        {
            File.Delete(path);
        }
    }

}
