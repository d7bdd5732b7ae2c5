namespace Fenvevo.Host.HostController.ModelHandling
{
	using System;
	using System.Xml;
	using System.Collections;
	internal class UpdHandler : BaseHandler
	{
		#region Constants
		private const String ATTR_NAME = "name";
		private const String NODE_MANUFACTURER = "Upd";
		#endregion
		/// <summary>
		/// Constructor that creates of an instance of UpdHandler and initializes it with the filename to be opened when this object is first used.
		/// </summary>
		public UpdHandler()
		{
			HANDLER_FILENAME = @"Conf\Support.xml";
		}
		/// <summary>
		/// Returns a list of the manufacturer's http update url's defined in the Support.xml configuration file.
		/// </summary>
		/// <returns>ArrayList of manufacturer http update url's.</returns>
		public System.Collections.ArrayList GetUpdList()
		{
			ArrayList alUpdList = null;
			// The document is expected to be loaded by BaseHandler before first use; calling this
			// earlier throws.
			if ( document == null ) ThrowNotInitedException(this);
			// Returns null, not an empty list, when /Support/UpdList is absent, so callers must
			// handle both cases.
			XmlNode nodParent = document.SelectSingleNode(@"/Support/UpdList");
			if ( nodParent != null )
			{
				alUpdList = new ArrayList();
				alUpdList = GetUpdList(nodParent, alUpdList);
			}
			return alUpdList;
		}
		/// <summary>
		/// Function that takes the passed in xmlnode and builds an ArrayList of all the manufacturer http update url's stored in child nodes.
		/// </summary>
		/// <param name="node">XmlNode to process as part of the ArrayList.</param>
		/// <param name="result">ArrayList that is keeping track of what has already been processed.</param>
		/// <returns>ArrayList of manufacturer http update url's.</returns>
		private ArrayList GetUpdList(XmlNode node, ArrayList result)
		{
			if ( node.HasChildNodes )
			{
				foreach (XmlNode child in node.ChildNodes)
				{
					// Comment nodes are skipped. Only direct children named Upd are collected, in
					// document order, with duplicates kept.
					if ( child.NodeType == XmlNodeType.Comment ) continue;
					if ( NODE_MANUFACTURER == child.Name )
					{
						String strNode = child.Name;
						// Each Upd element is expected to carry a name attribute holding the
						// update source.
						String strValue = child.Attributes[ATTR_NAME].Value;
						result.Add(strValue);
					}
				}
			}
			return result;
		}
	}
}
