using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Text;

namespace Fenvevo.Host.HostController
{
	/// <summary>
	/// The gate between ApiKmInst and the installer helper (KmHostInst32/64.exe). LoadApiLib starts
	/// the helper with "-pipe &lt;name&gt;", connects to that pipe and sends the session's login as
	/// three lines (user, domain, password). Each command then goes as one line; the helper answers
	/// with the line "&lt;nResult&gt; &lt;nErrorCode&gt; &lt;info&gt;", then one line per list entry,
	/// then an empty line.
	/// </summary>
	public class KmApiGate
	{
		private string m_sUser;
		private string m_sPassword;
		private string m_sDomain;
		private Process m_oHelper;
		private NamedPipeClientStream m_oPipe;
		private StreamReader m_oReader;
		private StreamWriter m_oWriter;
		private object locker = new object();

		public KmApiGate(string sUserId, string sPassword, string sDomain)
		{
			m_sUser = sUserId;
			m_sPassword = sPassword;
			m_sDomain = sDomain;
		}

		/// <summary>
		/// A helper path without a folder is taken beside this assembly.
		/// </summary>
		public bool LoadApiLib(IntPtr hWnd, string sExePath, string sPipeName)
		{
			if (!Path.IsPathRooted(sExePath))
				sExePath = Path.Combine(Path.GetDirectoryName(typeof(KmApiGate).Assembly.Location), sExePath);
			if (!File.Exists(sExePath))
				return false;

			ProcessStartInfo oStart = new ProcessStartInfo(sExePath, "-pipe \"" + sPipeName + "\"");
			oStart.UseShellExecute = false;
			oStart.CreateNoWindow = true;
			m_oHelper = Process.Start(oStart);
			try
			{
				m_oPipe = new NamedPipeClientStream(".", sPipeName, PipeDirection.InOut);
				m_oPipe.Connect(10000);
				m_oReader = new StreamReader(m_oPipe, new UTF8Encoding(false));
				m_oWriter = new StreamWriter(m_oPipe, new UTF8Encoding(false));
				m_oWriter.AutoFlush = true;
				m_oWriter.WriteLine(m_sUser);
				m_oWriter.WriteLine(m_sDomain);
				m_oWriter.WriteLine(m_sPassword);
				return true;
			}
			catch (Exception ex)
			{
				DebugOut.DbgOut("KmApiGate: " + ex.Message);
				FreeApiLib(sPipeName);
				return false;
			}
		}

		public void FreeApiLib(string sPipeName)
		{
			lock (locker)
			{
				if (m_oPipe != null)
					m_oPipe.Dispose();
				m_oPipe = null;
				if (m_oHelper != null && !m_oHelper.WaitForExit(5000))
					m_oHelper.Kill();
				m_oHelper = null;
			}
		}

		public void ProcessCommand(string sCommand, ref string sRawResult)
		{
			ProcessCommand(sCommand, ref sRawResult, null, false);
		}

		/// <summary>
		/// A helper that is gone leaves sRawResult as it was, which ApiKmInst reads as nResult -1.
		/// </summary>
		public void ProcessCommand(string sCommand, ref string sRawResult, ArrayList alResults, bool bCollect)
		{
			lock (locker)
			{
				try
				{
					m_oWriter.WriteLine(sCommand);
					string sStatus = m_oReader.ReadLine();
					string sLine;
					while ((sLine = m_oReader.ReadLine()) != null && sLine != "")
					{
						if (bCollect)
							alResults.Add(sLine);
					}
					if (sStatus != null)
						sRawResult = sStatus;
				}
				catch (Exception ex)
				{
					DebugOut.DbgOut("KmApiGate: " + ex.Message);
				}
			}
		}
	}
}
