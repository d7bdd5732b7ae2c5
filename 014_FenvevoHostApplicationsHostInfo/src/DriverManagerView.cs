/*
 * Hosts the driver list inside the host-information workbench. On construction it registers itself
 * with HostInfoManager, which reads its selections before a poll and restores them afterwards.
 * Selecting the view redraws it and then raises a driver update event. Whether "remove from view"
 * is enabled is left to a condition evaluator.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Data;
using log4net;
using ICSharpCode.Core;

using Fenvevo.Core.Workbench;
using Fenvevo.Core.Services;
using Fenvevo.Core.Services.Exceptions;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Host.Data.HostInfoData;
using Fenvevo.Host.Applications.HostInfo.Gui;
using Fenvevo.Host.Applications.HostInfo.Resources;

namespace Fenvevo.Host.Applications.HostInfo
{
    public class DriverManagerView : DefaultHostManagerView
    {
        internal static ILog logger = LogManager.GetLogger("fenvevo.log");

        public DriverManagerView()
            : base()
        {
            // This registration is what lets HostInfoManager save and restore the driver
            // selection. The most recently built view replaces any earlier one.
            HostInfoManager.Instance.DriverView = this;            
        }

        protected override void CreateContentView()
        {
            this.control = new DriverViewControl();            
        }

        /// <summary>
        /// Manual and default modes share the Host image. Only the dynamic mode uses a separate
        /// icon.
        /// </summary>
        public override Image ManualViewImage
        {
            get
            {
                return ImageResource.Host;
            }
        }

        public override Image DynamicViewImage
        {
            get
            {
                return ImageResource.Dynamic_Host;
            }
        }

        public override Image DefaultViewImage
        {
            get
            {
                return ImageResource.Host;
            }
        }

        /// <summary>
        /// The base selection runs first, then the control is redrawn with the same properties
        /// before the update event goes out.
        /// </summary>
        public override void Select(Properties quickViewProperties)
        {
            base.Select(quickViewProperties);
            control.ShowView(quickViewProperties);            
            // fire the event again so that the view is update with the current selection
            EventManagerFactory.GetEventManager().FireAsynchronizedEvent("HOST_UPDATE_DRIVER", this, new GlobalEventArgs("HOST_UPDATE_DRIVER"));
        }

        /// <summary>
        /// The evaluator is called with a null caller and an empty property set. Any exception is
        /// logged at debug level and leaves the command disabled.
        /// </summary>
        public override bool IsRemoveFromViewEnabled
        {
            get 
            {
                bool showEnabled;

                try
                {
                    DriverRemoveFromViewConditionEvaluator eval = new DriverRemoveFromViewConditionEvaluator();
                    showEnabled = eval.IsValid(null, new Condition("Host_RemoveFromView", new Properties()));
                }
                catch (Exception ex)
                {
                    logger.Debug("DriverManagerView.IsRemoveFromViewEnabled",ex);
                    showEnabled = false;
                }
                return showEnabled; 
            }
        }
    }
}
