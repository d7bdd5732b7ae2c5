using System.Windows.Forms;

namespace Fenvevo.Device.Applications.CommonDeviceProperties
{
    /// <summary>The icons of a progress message (the parts spell two of them in two ways).</summary>
    public enum ProgressSenderIconList
    {
        Done = 0,
        Cancel = 1,
        ic_error = 2,
        ic_success = 3,
        Error = ic_error,
        Success = ic_success
    }

    /// <summary>A worker routine run by a LoadingWindow.</summary>
    public delegate void ProgressRoutineDelegate(IProgressSender sender);

    /// <summary>A worker routine run by a LoadingWindow with the window's parameters.</summary>
    public delegate void ProgressRoutineDelegateParams(IProgressSender sender, object[] args);

    /// <summary>The worker thread's side of a LoadingWindow.</summary>
    public interface IProgressSender
    {
        object Result { get; set; }
        bool IsCanceled { get; }
        void CloseProgress();
        void ThreadFinished();
        void ThreadFinished(bool success);
        void IncrementProgress();
        void IncrementProgress(int step);
        /// <summary>Adds a line to the details list; tabs separate its columns.</summary>
        void SendMessage(string message, ProgressSenderIconList icon);
        void SendProgress(int value);
        void SetProgressMaximum(int max);
        void SetHeaderText(string text);
        void SetWindowCaption(string caption);
        void SetProgressType(ProgressBarStyle style);
        void OpenDetails();
    }
}
