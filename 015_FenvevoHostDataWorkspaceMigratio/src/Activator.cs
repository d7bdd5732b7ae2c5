using System;
using Fenvevo.Core.Extension;
using System.Collections.Generic;
using Fenvevo.Host.Common.PluginPoints;

namespace Fenvevo.Host.Data.WorkspaceMigration {
	/// <summary>
	/// Plugin class for extension to current product
	/// </summary>
	sealed class Activator : IActivator {
		#region Private Member Attributes
		/// <summary>
		/// Owner supplied by the host. This class only stores it.
		/// </summary>
		private object pOwner;
		#endregion
		#region Constructors
		/// <summary>
		/// The parameterless constructor leaves Owner null until it is set.
		/// </summary>
		public Activator () { }
		/// <summary>
		/// Construtor that initializes the plugin with given owner
		/// </summary>
		/// <param name="pOwner"></param>
		public Activator (object pOwner) {
			this.pOwner = pOwner;
		}
		#endregion
		#region IActivator Members

		/// <summary>
		/// Gets or Sets the owner of the current control
		/// </summary>
		public Object Owner {
			get { return pOwner; }
			// Setting Owner does not raise OwnerChanged. No code in this class ever raises that
			// event.
			set { pOwner = value; }
		}

		/// <summary>
		/// Event triggered when the ownerin changed
		/// </summary>
		public event EventHandler OwnerChanged;

		/// <summary>
		/// The function called upon startup. You can use this function if you want
		/// to do some plugin initialization on startup
		/// </summary> 
		/// <param name="args">Probably passed from the core application.</param> 
		public void Initialize (Dictionary<string, string[]> args) {
		}

		/// <summary>
		/// The function called upon termination.
		/// </summary> 
		/// <param name="args">Probably passed from the core application.</param> 
		public void Stop (Dictionary<string, string[]> args) {
		}

		/// <summary>
		/// The function called after Initialize.
		/// </summary> 
		/// <param name="args">Probably passed from the core application.</param> 
		public void Start (Dictionary<string, string[]> args) {
		}
		#endregion
	}

}
