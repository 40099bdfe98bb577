namespace Quadalia.DotNetLibrary.DatabaseLibrary
{
    /// <summary>
    /// Implements an enumeration listing all available fixed server roles.
    /// </summary>
    public enum FixedServerRole
    {
        /// <summary>
        /// The names are sent to SQL Server uppercased, for example DBCreator becomes DBCREATOR.
        /// </summary>
        SysAdmin,
        SecurityAdmin,
        ServerAdmin,
        SetupAdmin,
        ProcessAdmin,
        DiskAdmin,
        DBCreator,
        BulkAdmin
    }
}
