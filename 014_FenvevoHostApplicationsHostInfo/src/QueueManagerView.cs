/*
 * Holds the print queue tab of the host module. Its constructor registers the view with
 * HostInfoManager, and it creates a QueueViewControl as its content. Selecting the view shows the
 * chosen quick view and then fires HOST_UPDATE_QUEUE asynchronously.
 */
using System.Drawing;
using ICSharpCode.Core;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Host.Applications.HostInfo.Gui;
using Fenvevo.Host.Applications.HostInfo.Resources;

namespace Fenvevo.Host.Applications.HostInfo
{
    /// <summary>
    /// Print queue tab of the host module. Building it registers it as HostInfoManager.QueueView.
    /// </summary>
    public class QueueManagerView : DefaultHostManagerView
    {
        public QueueManagerView()
            : base()
        {
            // The newest instance built replaces any earlier one as HostInfoManager.QueueView.
            HostInfoManager.Instance.QueueView = this;
        }

        protected override void CreateContentView()
        {
            this.control = new QueueViewControl();
        }

        public override Image ManualViewImage
        {
            get { return ImageResource.Host; }
        }

        public override Image DynamicViewImage
        {
            get { return ImageResource.Dynamic_Host; }
        }

        public override Image DefaultViewImage
        {
            get { return ImageResource.Host; }
        }

        public override void Select(Properties quickViewProperties)
        {
            base.Select(quickViewProperties);
            // The control is filled first, and the queue update event follows without waiting for
            // its handlers.
            control.ShowView(quickViewProperties);
            EventManagerFactory.GetEventManager().FireAsynchronizedEvent("HOST_UPDATE_QUEUE", this, new GlobalEventArgs("HOST_UPDATE_QUEUE"));
        }

        public override bool IsRemoveFromViewEnabled
        {
            // A new evaluator is built on every read, with an empty property set and no caller
            // object.
            get { return new QueueRemoveFromViewConditionEvaluator().IsValid(null, new Condition("Host_RemoveFromView", new Properties())); }
        }
    }
}
