/*
 * Plain data holders with public fields carry feature, SNMP, job account, user login, PDL, bin and
 * custom box settings between callers, and none has any method beyond its constructor. Each
 * constructor sets every string field to an empty string and creates any list field empty. A fresh
 * instance can therefore be read or appended to without null checks, unless a caller later assigns
 * null. The ArrayList fields are untyped and hold whatever callers add.
 */
using System.Collections;
using System.Security.Cryptography;
using System.Management;
namespace Fenvevo.Host.HostController
{
	public class FEATURE//StandardFeature/OptionalFeature
	{
		public string name;//std_tray:std_toner_charge:std_XPS:opt_FIH:opt_InnerFinisher:opt_PFP3:opt_OfficeConnect:opt_samplefeature
		public string val;//true:false:number
		/// <summary>
		/// Created empty by the constructor; nothing here limits what type of element callers add,
		/// so readers must cast each item.
		/// </summary>
		public ArrayList alList;
		public string addiAttri1;//AddiAttri1  1.optional feature:common feature or customized,2.if optional feature is common feature,adjust operatordiagnosis on/off by registry
		public string addiAttri2;//AddiAttri2  1.optional feature:visible 2:invisible 8.adjust operatorDiagnosis condition
		public string sdkresult;
		public FEATURE()
		{
			name="";
			val="";
			addiAttri1="";
			addiAttri2="";
			sdkresult="";
			alList=new ArrayList();
		}
	}
	public class SNMP//SNMP
	{
		public string name;//SNMP
		public string val;//true:false
		public string readcommunity;
		public string writecommunity;
		public string username;
		public string password;
		public string authentication;
		public string privacy;
		public string sdkresult;
		public SNMP()
		{
			name="";
			val="";
			readcommunity="";
			writecommunity="";
			username="";
			password="";
			authentication="";
			privacy="";
			sdkresult="";
		}
	}

	// [092908]
	public class JOBACCOUNTITEM
	{
		/// <summary>
		/// Nothing here checks the length or the digit format, so the string is stored exactly as
		/// given.
		/// </summary>
		public string code;	// 3 digit code e.g. "012"
		public string description;	// description max 40 chars
		public JOBACCOUNTITEM()
		{
			code = "";
			description = "";
		}
	}

	public class USERLOGINITEM
	{
		public string userid;
		public string password;
		public string username;
		public USERLOGINITEM()
		{
			userid = "";
			password = "";
			username = "";
		}
	}

	public class PDLITEM
	{
		public string id;
		public string name;
		public PDLITEM()
		{
			id = "";
			name = "";
		}
	}

	public class PDLOPTION
	{
		public string id;
		public string value;
		/// <summary>
		/// Untyped, so each element must be cast to PDLITEM on read; a wrong element type fails
		/// only at that cast.
		/// </summary>
		public ArrayList alItems;//PDLITEM

		public PDLOPTION()
		{
			id = "";
			value = "";
			alItems = new ArrayList();
		}
	}

	public class PDLITEMOPTION
	{
		public string id;
		public string value;
		public PDLITEMOPTION()
		{
			id = "";
			value = "";
		}
	}

	public class BINITEM
	{
		public string id;
		public string name;
		public string value;
		public BINITEM()
		{
			id = "";
			name = "";
			value = "";
		}
	}
	
		public class CUSTOMBOXITEM
		{
				public string id;
				public string boxName;
				public string boxUserName;
				public string password;
				/// <summary>
				/// Starts false, so a new box counts as not shared until a caller sets it.
				/// </summary>
				public bool isShared;
				public CUSTOMBOXITEM()
				{
						id="";
						boxName="";
						boxUserName="";
						password="";
						isShared=false; 
				 }

		}
}
