/*
 * Keeps one process-wide pool of ApiKmInst instances, each stored with the user, domain and
 * password that started it. StartCore builds an instance and pools it only if its gate loaded.
 * GetCore finds a pooled instance by those credentials. ShutdownAll shuts every instance down and
 * empties the pool. All list access shares the singleton's lock.
 */
namespace Fenvevo.Host.HostController
{
	public enum FontPanelMessageTypes
	{
		Off = 0,
		JobName,
		UserName,
		Department
	}
	public enum JobEmailNotificationTypes
	{
		Off = 0,
		UseSpecific,
		Prompt
	}
	public class CoreObject
	{
		public ApiKmInst	oInst;
		public string		sUser;
		public string		sPassword;
		public string		sDomain;
		public CoreObject()
		{
		}
	}
	public class HostControllerPool
	{
		#region Singleton pattern
		private static object				locker			=	new object();
		private static HostControllerPool	poolInstance	=	null;
		public static HostControllerPool Instance
		{
			get
			{
				lock(locker)
				{
					if(poolInstance==null)
					{
						poolInstance=new HostControllerPool();
					}
				}
				return poolInstance;
			}
		}
		#endregion

		System.Collections.ArrayList		m_oCoreList				=	new System.Collections.ArrayList();

		private HostControllerPool()
		{

		}

		public ApiKmInst GetCore(string sUser, string sPassword, string sDomain)
		{
			int			i;
			CoreObject	oCO;
			ApiKmInst	oApiInst	=	null;

			lock(locker)
			{
				for( i=0; i<m_oCoreList.Count; i++ )
				{
					oCO	=	(CoreObject) m_oCoreList[i];
					// User and domain compare case-insensitively, the password exactly; the loop
					// never breaks, so if StartCore ran twice with matching credentials, the later
					// entry is returned.
					if( oCO.sUser.ToLower()==sUser.ToLower() && oCO.sDomain.ToLower()==sDomain.ToLower() && string.Equals( oCO.sPassword, sPassword, System.StringComparison.Ordinal ) )
					{
						oApiInst	=	oCO.oInst;
					}
				}
			}
				
			// Null when no entry matches, including when the pool is empty.
			return oApiInst;
		}

		public void StartCore(string sUser, string sPassword, string sDomain)
		{
			ApiKmInst	oApiInst	= new ApiKmInst(System.IntPtr.Zero, sUser, sPassword, sDomain );
			CoreObject	oCO;

			// An instance whose gate failed to load is not added, so GetCore later returns null
			// for those credentials.
			if( oApiInst.IsGateLoaded() )
			{
				oCO				=	new CoreObject();
				oCO.oInst		=	oApiInst;
				oCO.sDomain		=	sDomain;
				oCO.sPassword	=	sPassword;
				oCO.sUser		=	sUser;
				lock(locker)
					m_oCoreList.Add( oCO );
			}
		}

		public void ShutdownAll()
		{
			int			i;
			CoreObject	oCO;

			lock(locker)
			{
				for( i=0; i<m_oCoreList.Count; i++ )
				{
					oCO	=	(CoreObject)m_oCoreList[i];
					oCO.oInst.SHUTDOWN();
				}
				m_oCoreList.Clear();
			}
		}

		public void Release(HostController objHc)
		{
			// If using cache we just do nothing
		}

		public void RemoveAll()
		{
		}
	}
}
