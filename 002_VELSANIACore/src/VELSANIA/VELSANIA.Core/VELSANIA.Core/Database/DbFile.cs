using System;

namespace VELSANIA.Core.Database
{
    /// <summary>
    /// Common Db file operation.
    /// </summary>
    public abstract class DbFile
    {
        public abstract int Version { get; }
        public abstract string DbFilename { get; }

        protected const string DB_POSTFIX_FILENAME = ".db3";

        /// <summary>
        /// Get this instance.
        /// </summary>
        public static DbFile Instance(int version)
        {
            // Only versions 1 and 2 are known; any other number throws NotSupportedException.
            // Every call returns a new object.
            switch (version)
            {
                case 1:
                    return new DbFileV1();
                case 2:
                    return new DbFileV2();
                default:
                    throw new NotSupportedException(string.Format("Unsupported version: {0}", version));
            }
        }

        /// <summary>
        /// Initialize / Upgrade the Database.
        /// </summary>
        public abstract void InitializeOrUpgrade();

        /// <summary>
        /// The DB's filename for this version.
        /// </summary>
        /// <param name="serverId">Server identifier.</param>
        public virtual string GetServerDbFileName(string serverId)
        {
            // Subclasses that keep per-server files override this; the base yields an empty name.
            return String.Empty;
        }
    }
}
