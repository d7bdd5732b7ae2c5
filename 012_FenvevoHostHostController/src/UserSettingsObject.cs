/*
 * Holds one user's name, department, measurement unit and language as properties over private
 * fields, with defaults of empty strings, inches and eEnglish. PdlOptionList wraps an ArrayList so
 * that callers add and index PdlOption items through a typed surface. No setter validates its
 * value.
 */
using System;
using System.Collections;

namespace Fenvevo.Host.HostController
{
	/// <summary>
	/// Data class for storink the "User Settings" from a File
	/// </summary>
	public class UserSettingsObject
	{
		public string UserName
		{
			get{return(_sUserName);}
			set{_sUserName = value;}
		}
		public string Department
		{
			get{return(_sDepartment);}
			set{_sDepartment = value;}
		}

		public enum EUnit
		{
			eInches=0,
			/// <summary>
			/// The value is 2, not 1, so casting the integer 1 to EUnit gives a value that matches
			/// no named member.
			/// </summary>
			eMillmeters=2,
		}
		public UserSettingsObject.EUnit Unit
		{
			get{return(_eUnit);}
			set{_eUnit = value;}
		}

		public enum ELanguage
		{
			eEnglishNeutral=(int)9,	// 09
			eEnglish=(int)1033,
			eGerman=(int)1031,
			eFrench=(int)1036,
			eFrenchCanada=(int)3084,
			eItalian=(int)16,
			eSpanish=(int)2058,
			eSpanishCastilian=(int)1034,
			eDutch=(int)1043,
			ePortuguese=(int)1046,
			eSwedish=(int)1053,
			eDanish=(int)1030,
			eNorwegian=(int)1044,
			ePolish=(int)1045,
			eHebrew=(int)1037,
			eArabic=(int)1025,
			eRussian=(int)1049,
			eFinnish=(int)1035,
			eCzech=(int)1029,
			eChineseSimplified=(int)192,
			eChineseTraditional=(int)193,
			eJapanese=(int)1041,
			eKorean=(int)1042,
			eHungarian=(int)1038,	// [081205]
			eTurkish = (int)1055,
			eFarsi = (int)1065,

			// [090416]
			eLithuanian = 1063,
			eRomanian = 1048,
			eBulgarian = 1026,
			ePortuguesePortugal = 2070,
			eThai = 1054,
			eGreek = 1032,
			eCATALAN = 3,
			eVIETNAMESE = 42,
			eSLOVAK = 27
		}
		public UserSettingsObject.ELanguage Language
		{
			get{return(_eLanguage);}
			set{_eLanguage = value;}
		}
		private string _sUserName=String.Empty;
		private string _sDepartment=String.Empty;
		private UserSettingsObject.EUnit _eUnit = 
			UserSettingsObject.EUnit.eInches;
		private UserSettingsObject.ELanguage _eLanguage = 
			UserSettingsObject.ELanguage.eEnglish;

	}

	public class PdlOptionList
	{
		public int Add(PdlOption pdloption)
		{
			// Returns the zero-based index from ArrayList.Add, so the third call returns 2.
			return m_list.Add(pdloption);
		}
		public int Count
		{
			get
			{
				return m_list.Count;
			}
		}
		public PdlOption this[int index]
		{
			get
			{
				// An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the
				// ArrayList before the cast runs.
				return (PdlOption)m_list[index];
			}
		}
		private ArrayList m_list = new ArrayList();
	}
}
