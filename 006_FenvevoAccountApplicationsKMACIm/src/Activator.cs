#region using

using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;

using Fenvevo.Account.Applications.KMACImport.Resources;
using Fenvevo.Core.Extension;

using ICSharpCode.Core;

#endregion

namespace Fenvevo.Account.Applications.KMACImport
{
	/// <summary>
	/// Plug-in entry point; only Initialize does work, Start and Stop are left empty.
	/// </summary>
	public class Activator : IActivator
	{
		public event EventHandler OwnerChanged;
		private object pOwner;
		
		/// <summary>
		/// The parameterless constructor leaves Owner null until it is set through the property.
		/// </summary>
		public Activator()
		{
		}

		public Activator(object pOwner)
		{
			this.pOwner = pOwner;
		}
		
		/// <summary>
		/// Setting Owner does not raise OwnerChanged; nothing in this class raises that event.
		/// </summary>
		public object Owner
		{
			get{ return pOwner;}
			set{ pOwner = value;}
		}

		#region IActivator Members
        /// <summary>
        /// An applicaiton calls it when it start execution.
        /// </summary>
        /// <param name="args">list(name, args[]) of parameters</param>
		public void Start(Dictionary<string,string[]> args)
		{
		}
        /// <summary>
        /// An applicaiton calls it when it initializes.
        /// </summary>
        /// <param name="args">list(name, args[]) of parameters</param>
		public void Initialize(Dictionary<string,string[]> args)
		{
			// Registers this plug-in's neutral strings so that lookups such as
			// message_nonsupported_models resolve to them.
			ResourceManager lrm = new System.Resources.ResourceManager(typeof(StringResource));
			ResourceService.RegisterNeutralStrings(lrm);
		}
        /// <summary>
        /// An applicaiton calls it when the appl. is stoping.
        /// </summary>
        /// <param name="args">list(name, args[]) of parameters</param>
		public void Stop(Dictionary<string,string[]> args)
		{
		}
		#endregion

	}
}
