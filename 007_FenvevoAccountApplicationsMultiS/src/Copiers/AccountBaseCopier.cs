using System.Collections.Generic;

namespace Fenvevo.Account.Applications.MultiSet.Copiers
{
    /// <summary>
    /// A multi-set copier of account data: read from a source device or template file, viewed
    /// and edited, then copied to destination devices and/or a file (MultiSetCommand runs it).
    /// </summary>
    public abstract class AccountBaseCopier
    {
        public abstract string Name { get; }

        /// <summary>Key of the common string table holding the open dialog's filter of template files.</summary>
        public abstract string SourceFileFilter { get; }

        /// <summary>The save dialog's filter of the files it writes.</summary>
        public abstract string DestinationFileFilter { get; }

        public abstract bool IsSupportedBySource { get; }

        public abstract bool IsSupportedByDestination { get; }

        public virtual bool isDataChanged { get; set; }

        public abstract bool IsSupportedAsSourceDevice(string deviceId);

        public abstract void ViewAndEdit();

        /// <summary>Reads the device's data; throws SourceCommunicationException when it can't.</summary>
        public abstract void SetSourceDevice(string deviceId);

        /// <summary>Reads a template file; throws SourceCommunicationException when it can't.</summary>
        public abstract void SetSourceFile(string fileName);

        public abstract bool IsCorrectFileType(string fileName);

        /// <summary>The model name of the destination devices.</summary>
        public abstract void SetDestinationType(string modelName);

        public abstract void ClearDestinationDevices();

        public abstract void AddDestinationDevice(string deviceId);

        public abstract void SetDestinationDevices(IEnumerable<string> deviceIds);

        public abstract void SetDestinationFile(string fileName);

        public abstract void Copy();

        public abstract void PreCopy();
    }
}
