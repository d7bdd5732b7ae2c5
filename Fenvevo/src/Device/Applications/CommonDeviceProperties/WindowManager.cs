/*
 * Keeps one process-wide registry of open dialog forms, keyed by a type name plus an id, so
 * callers can find a dialog that is already open, limit how many forms of one type are open, and
 * centre a dialog over its owner. Nothing here watches the forms, so an entry stays until
 * RemoveDialogWindow is called.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Fenvevo.Core.Workbench;

namespace Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager
{
    /// <summary>The registry of the workbench's modeless dialogs, by key.</summary>
    public interface IWindowManager
    {
        string GenerateKey(Type type, string id);
        Form GetDialogWindow(string key);
        void SetDialogWindow(string key, Form form);
        void RemoveDialogWindow(string key);
        bool IsMaximumWindowsOpened(Type type);
        void CenterFormTo(Form form, Form owner);
    }

    public class WindowManager : IWindowManager
    {
        /// <summary>How many dialogs of one type may be open at once.</summary>
        public const int MaximumWindows = 10;

        static readonly WindowManager instance = new WindowManager();
        readonly Dictionary<string, Form> dialogs = new Dictionary<string, Form>();

        public static IWindowManager Instance()
        {
            return instance;
        }

        /// <summary>Gives a dialog the workbench's icon.</summary>
        public static void SetFormIcon(Form form)
        {
            if (WorkbenchForm.Instance != null)
                form.Icon = WorkbenchForm.Instance.Icon;
        }

        public string GenerateKey(Type type, string id)
        {
            // E.g. a type named A.B with id 7 gives A.B|7, and a null id gives A.B|.
            return type.FullName + "|" + id;
        }

        public Form GetDialogWindow(string key)
        {
            Form form;
            return dialogs.TryGetValue(key, out form) ? form : null;
        }

        public void SetDialogWindow(string key, Form form)
        {
            // A second form under the same key replaces the first entry.
            dialogs[key] = form;
        }

        public void RemoveDialogWindow(string key)
        {
            dialogs.Remove(key);
        }

        public bool IsMaximumWindowsOpened(Type type)
        {
            int count = 0;
            foreach (Form form in dialogs.Values)
                if (form.GetType() == type)
                    count++;
            return count >= MaximumWindows;
        }

        public void CenterFormTo(Form form, Form owner)
        {
            form.StartPosition = FormStartPosition.Manual;
            // E.g. an owner at Left 100 and Width 800 with a form 400 wide gives Left 300; a form
            // larger than its owner starts above or left of it.
            form.Location = new Point(owner.Left + (owner.Width - form.Width) / 2, owner.Top + (owner.Height - form.Height) / 2);
        }
    }
}
