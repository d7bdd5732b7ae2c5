using System;
using System.Collections.Generic;

namespace Fenvevo.Core.Extension
{
    /// <summary>
    /// Life cycle of an add-in: the workbench sets Owner, calls Initialize then Start at start-up,
    /// and Stop at exit.
    /// </summary>
    public interface IActivator
    {
        object Owner { get; set; }

        event EventHandler OwnerChanged;

        void Initialize(Dictionary<string, string[]> args);

        void Start(Dictionary<string, string[]> args);

        void Stop(Dictionary<string, string[]> args);
    }
}
