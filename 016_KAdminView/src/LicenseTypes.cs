namespace KAdminView
{
/// <summary>
/// Licence levels, ordered: a comparison such as level >= Standard relies on the order.
/// </summary>
public enum LicenseLevel
{
	Basic,
	Standard,
	Purchased
}

/// <summary>
/// Whether an enterprise station licence is installed on this machine.
/// </summary>
public enum EnterpriseStationLicense
{
	Inactive,
	Active
}

/// <summary>
/// Outcome of reading the enterprise station licensing file.
/// </summary>
public enum LicensingFileStatus
{
	OK,
	FileNotFound,
	CannotRead,
	Invalid,
	Expired
}
}
