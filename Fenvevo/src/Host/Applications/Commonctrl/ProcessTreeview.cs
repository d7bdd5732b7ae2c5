using System.Windows.Forms;

namespace Fenvevo.Host.Applications.Commonctrl
{
    /// <summary>
    /// The tree of a progress window: one node per item worked on, its results added under it with
    /// the status images of the given list.
    /// </summary>
    public class ProcessTreeview : TreeView
    {
        public ProcessTreeview()
        {
        }

        public ProcessTreeview(ImageList imageList)
        {
            ImageList = imageList;
        }
    }
}
