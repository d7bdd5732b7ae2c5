using System;
using System.Xml;
using System.Collections;

namespace Fenvevo.Host.HostController.ModelHandling
{
	/// <summary>
	/// Summary description for BaseHandler.
	/// </summary>
	// [081211] to Base Class for easy management of XML model creations
	//               and easy adaptation of XML updates
	//	- all XML Nodes that we are reading/writing to a XML formatted file
	//	  have a corresponding Handler that derrives from BaseHandler
	//	- all "new'ed" variables don't derrive from BaseHandler - these are 
	//	  classes for creating/passing of XML data
	internal class BaseHandler
	{
		/// <summary>
		/// Stays null until Init loads the file; readers must call Init first or they dereference
		/// null.
		/// </summary>
		protected XmlDocument document=null;
		protected String HANDLER_FILENAME = String.Empty;

		/// <summary>
		/// Returns true on every path that does not throw; a missing file raises
		/// FileNotFoundException instead of returning false.
		/// </summary>
		public bool Init()
		{
			bool bRetVal;
			// Loads only once; later calls keep the already parsed document, so changes to the
			// file on disk are not picked up.
			if(document == null)
			{
				// "NOTE: Don't check for "CurrentDomain.BaseDirectory" or "DomainDirectory", the location can be not the path
				string sLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
				System.IO.FileInfo f2=new System.IO.FileInfo(sLocation);
				// Resolved beside the executing assembly, not the working directory, so the file
				// must ship next to the DLL.
				System.IO.FileInfo file=new System.IO.FileInfo(f2.Directory.FullName+@"\"+HANDLER_FILENAME);
				if (!file.Exists) 
				{
					throw new System.IO.FileNotFoundException("exc_user_file_not_found", file.FullName);
				}
				// The XML file will be managed by the Node Handlers
				document = new System.Xml.XmlDocument();
				document.Load(file.FullName);
				bRetVal = true;
			}
			else
				bRetVal = true;

			return bRetVal;
		}
		/// <summary>
		/// Empty body: the null check in callers does not stop execution, and GetOemStrings goes on
		/// to use the null document.
		/// </summary>
		protected void ThrowNotInitedException(BaseHandler handler)
		{
		}

	}

	#region //////////////////////////////////////////////////////////////////
	// OemString, note this is always used "Read Only", i.e. it's not adapted to
	// provide UpdateXXX functions
	/// <summary>
	/// Retrieves Strings which identify Groups of OEMs
	/// </summary>
	internal class OemStringHandler : BaseHandler
	{
		private const string NODE_String = "OemString";

		// names of attributes
		private const string ATTR_NAME="name";

		public OemStringHandler()
		{
			// Relative path joined under the assembly folder, giving
			// <assemblyDir>\Conf\Support.xml.
			HANDLER_FILENAME = @"Conf\Support.xml";
		}

		public ArrayList GetOemStrings()
		{
			ArrayList arRetVal=null;

			if(document == null)
			{
				this.ThrowNotInitedException(this);
			}

			// Returns null, not an empty list, when the OemStrings node is absent; callers must
			// handle both.
			XmlNode node=document.SelectSingleNode("/Support/OemStrings");
			if(node != null)
			{
				arRetVal=new ArrayList();
				arRetVal=GetOemStrings(node,arRetVal);
			}

			return arRetVal;
		}
		private ArrayList GetOemStrings(XmlNode node, ArrayList result)
		{
			XmlNodeList nl=node.ChildNodes;//no error detection
			if(nl != null)
			{
				String sNodeName;
				String sAttribName;
				
				// Non-comment children with another name are silently ignored.
				foreach(XmlNode n in nl)
				{
					if (n.NodeType == XmlNodeType.Comment) 
					{
						// Comment tag, just skip it 
					}
					else if(NODE_String == n.Name)
					{
						sNodeName = n.Name;
						// Throws NullReferenceException if an OemString element lacks the name
						// attribute.
						sAttribName=n.Attributes[ATTR_NAME].Value;

						result.Add(sAttribName);
					}
				}
			}
			return result;
		}
	}
	#endregion //////////
}
