namespace Quadalia.DotNetLibrary.DatabaseLibrary
{
	/// <summary>
	/// These roles exist by default in SQL Server, and this is an enumeration for nicety.
	/// </summary>
	public enum FixedServerRole
	{
		/// <summary>
		/// Each member name, in upper case, must match a fixed server role name, because
		/// AddServerRoleMember passes it as text.
		/// </summary>
		SysAdmin,
		SecurityAdmin,
		ServerAdmin,
		SetupAdmin,
		ProcessAdmin,
		DiskAdmin,
		DBCreator,
		BulkAdmin,
	}
}
