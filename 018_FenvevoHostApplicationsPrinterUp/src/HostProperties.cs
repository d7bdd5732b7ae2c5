/*
 * Plain data holders for the add-driver wizard, with no logic beyond field access. A
 * PrinterUpgradeParam carries lists of HostProperties, and each HostProperties carries its name
 * plus lists of PrinterDriverParam and AddtionalDriverParam. The wizard dialog and the processing
 * dialog pass one PrinterUpgradeParam between them. Every list property hands out the list object
 * it holds, so adding to a list through a getter changes the state that all holders of the parent
 * see.
 */
using System.Collections.Generic;
using Fenvevo.Host.HostController;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard;

internal class PrinterUpgradeParam
{
	/// <summary>
	/// Kept apart from hostPropertyList. QVAddlProcess builds its tree and queues its work only
	/// from HostPropertyList, so hosts placed only here are not processed there.
	/// </summary>
	private List<HostProperties> availablehostlist = new List<HostProperties>();

	/// <summary>
	/// Public as a field and also wrapped by HostPropertyList. QVAddlProcess reads it both ways,
	/// which works because both give the same list; assigning through the setter changes what both
	/// ways see.
	/// </summary>
	public List<HostProperties> hostPropertyList = new List<HostProperties>();

	private SourceType sourcetype;

	/// <summary>
	/// Starts false; nothing in these classes sets it.
	/// </summary>
	private bool not_supporteddrivers = false;

	public List<HostProperties> HostPropertyList
	{
		get
		{
			return hostPropertyList;
		}
		set
		{
			hostPropertyList = value;
		}
	}

	public SourceType SourceType
	{
		get
		{
			return sourcetype;
		}
		set
		{
			sourcetype = value;
		}
	}

	public bool NotSupported_Driver
	{
		get
		{
			return not_supporteddrivers;
		}
		set
		{
			not_supporteddrivers = value;
		}
	}

	public List<HostProperties> AvailableHosts
	{
		get
		{
			return availablehostlist;
		}
		set
		{
			availablehostlist = value;
		}
	}
}
/// <summary>
/// One additional driver entry for a host. The strings are stored as given, with no validation or
/// parsing.
/// </summary>
public class AddtionalDriverParam
{
	private string addldrivername;

	private string addl_bit_type;

	private string addldriver_version;

	private string inf_filepath;

	private bool driverSupported;

	public string AddlDriverName
	{
		get
		{
			return addldrivername;
		}
		set
		{
			addldrivername = value;
		}
	}

	public string Addl_Bit_Type
	{
		get
		{
			return addl_bit_type;
		}
		set
		{
			addl_bit_type = value;
		}
	}

	public string AddlDriver_Version
	{
		get
		{
			return addldriver_version;
		}
		set
		{
			addldriver_version = value;
		}
	}

	public bool IsDriverSupported
	{
		get
		{
			return driverSupported;
		}
		set
		{
			driverSupported = value;
		}
	}

	public string Inf_Filepath
	{
		get
		{
			return inf_filepath;
		}
		set
		{
			inf_filepath = value;
		}
	}
}
/// <summary>
/// One driver on a host together with the queue names that use it. QVAddlProcess groups its tree as
/// queue, then DriverName, then host name, so DriverName and each QueueList entry become tree node
/// labels.
/// </summary>
public class PrinterDriverParam
{
	private bool is32bitpresent;

	private bool is64bitpresent;

	private string drivername;

	private string driver_bit_type;

	private string driver_version;

	/// <summary>
	/// The INF and new-INF versions are kept per bitness in separate fields, and none of them is
	/// derived from Driver_Version.
	/// </summary>
	private string INF_driver_version32bit;

	private string new_inf_driver_version64bit;

	private string new_inf_driver_version32bit;

	private string inf_filepath;

	private string inf_filepath_64bit;

	/// <summary>
	/// Starts as an empty list so that loops over QueueList run zero times instead of failing,
	/// unless the setter assigns null.
	/// </summary>
	private List<string> queuelist = new List<string>();

	private bool driverSupported;

	/// <summary>
	/// default(...) gives the enum's zero value until DriverCategory is set.
	/// </summary>
	private Fenvevo.Host.HostController.HostController.EDriverCategory drivercategory = default(Fenvevo.Host.HostController.HostController.EDriverCategory);

	public string DriverName
	{
		get
		{
			return drivername;
		}
		set
		{
			drivername = value;
		}
	}

	public string Driver_Bit_Type
	{
		get
		{
			return driver_bit_type;
		}
		set
		{
			driver_bit_type = value;
		}
	}

	public string Driver_Version
	{
		get
		{
			return driver_version;
		}
		set
		{
			driver_version = value;
		}
	}

	public string INF_Driver_Version32bit
	{
		get
		{
			return INF_driver_version32bit;
		}
		set
		{
			INF_driver_version32bit = value;
		}
	}

	public string New_INF_Driver_Version_32
	{
		get
		{
			return new_inf_driver_version32bit;
		}
		set
		{
			new_inf_driver_version32bit = value;
		}
	}

	public string New_INF_Driver_Version_64
	{
		get
		{
			return new_inf_driver_version64bit;
		}
		set
		{
			new_inf_driver_version64bit = value;
		}
	}

	public string Inf_Filepath
	{
		get
		{
			return inf_filepath;
		}
		set
		{
			inf_filepath = value;
		}
	}

	public string Inf_Filepath64
	{
		get
		{
			return inf_filepath_64bit;
		}
		set
		{
			inf_filepath_64bit = value;
		}
	}

	public bool Is32BitDriverPresent
	{
		get
		{
			return is32bitpresent;
		}
		set
		{
			is32bitpresent = value;
		}
	}

	public bool IsDriverSupported
	{
		get
		{
			return driverSupported;
		}
		set
		{
			driverSupported = value;
		}
	}

	public bool Is64BitDriverPresent
	{
		get
		{
			return is64bitpresent;
		}
		set
		{
			is64bitpresent = value;
		}
	}

	public List<string> QueueList
	{
		get
		{
			return queuelist;
		}
		set
		{
			queuelist = value;
		}
	}

	public Fenvevo.Host.HostController.HostController.EDriverCategory DriverCategory
	{
		get
		{
			return drivercategory;
		}
		set
		{
			drivercategory = value;
		}
	}
}
/// <summary>
/// Per-host record that groups that host's driver entries under its name.
/// </summary>
public class HostProperties
{
	private string hostname;

	/// <summary>
	/// A bool, unlike the string Driver_Bit_Type and Addl_Bit_Type on the driver records.
	/// </summary>
	private bool bit_type;

	private List<AddtionalDriverParam> additionaldriverparam = new List<AddtionalDriverParam>();

	private List<PrinterDriverParam> printerdriverparam = new List<PrinterDriverParam>();

	public string HostName
	{
		get
		{
			return hostname;
		}
		set
		{
			hostname = value;
		}
	}

	public bool Bit_Type
	{
		get
		{
			return bit_type;
		}
		set
		{
			bit_type = value;
		}
	}

	public List<AddtionalDriverParam> AddlDriverParam
	{
		get
		{
			return additionaldriverparam;
		}
		set
		{
			additionaldriverparam = value;
		}
	}

	public List<PrinterDriverParam> Printer_DriverParam
	{
		get
		{
			return printerdriverparam;
		}
		set
		{
			printerdriverparam = value;
		}
	}

	/// <summary>
	/// Only the name is set here; both driver lists start empty, and Bit_Type starts false.
	/// </summary>
	public HostProperties(string hostname)
	{
		HostName = hostname;
	}
}
