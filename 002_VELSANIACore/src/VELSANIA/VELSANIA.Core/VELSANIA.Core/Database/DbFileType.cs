namespace VELSANIA.Core.Database
{
    /// <summary>
    /// Database file versions (<see cref="DbFile.Instance"/>) by what they hold.
    /// </summary>
    public enum DbFileType
    {
        /// <summary>
        /// The per-server databases (Server_&lt;id&gt;.db3).
        /// </summary>
        Server = 2
    }
}
