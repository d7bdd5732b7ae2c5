using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using Fenvevo.Account.Controllers.AccountController;
using Fenvevo.Account.Controllers.AccountController.Exceptions;
using Fenvevo.Core.Adaptors;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Applications.CommonDeviceProperties.GuiCheckLogin;
using Fenvevo.Device.Controllers.DeviceController;
using Fenvevo.Device.Data.DeviceInfoData;
using Fenvevo.Device.Services.DeviceConnection;
using log4net;

namespace Fenvevo.Device.Applications.CommonMultiSet.Copiers
{
    /// <summary>A copier that can add its settings to a device's or replace them.</summary>
    public interface IAddableSettingsCopier
    {
        bool DeletePreviousSettings { get; set; }
    }

    /// <summary>A copier whose values a CSV file's columns can be mapped onto.</summary>
    public interface IMapper
    {
        string CustomTitle1 { get; }
        string CustomTitle2 { get; }
        Type GetValueType { get; }
        List<string> InvisibleProperties { get; }
        List<string> RequiredProperties { get; }
        List<MappedFieldChecker> mappedFieldCheckerList { get; }
        List<List<string>> GetMappedContent(List<List<string>> mappedList);
    }

    /// <summary>A check of a mapped column's values.</summary>
    public class MappedFieldChecker
    {
    }

    /// <summary>The copier's source (device or file) could not be read.</summary>
    public class SourceCommunicationException : Exception
    {
    }

    /// <summary>
    /// The copiers' helpers: the log, the progress window's columns and lines, the administrator
    /// login of a destination device, and the checksum and schema of template files.
    /// </summary>
    public static class CoperUtilites
    {
        const string ChecksumInstruction = "checksum";
        static readonly ILog logger = LogManager.GetLogger("fenvevo.log");

        public static void WriteDebugLog(string message)
        {
            logger.Debug(message);
        }

        public static void WriteErrorLog(string message)
        {
            logger.Error(message);
        }

        public static void WriteLog(string message)
        {
            logger.Info(message);
        }

        public static void WriteLog(string message, Exception ex)
        {
            logger.Info(message, ex);
        }

        /// <summary>Columns of the lines about devices: device, action, result, details.</summary>
        public static void SetProgressStandardColumns(LoadingWindow window)
        {
            window.SetColumns(new[] { "col_device", "col_action", "col_result", "col_details" }.Select(LocalizeManager.GetLocalized).ToArray());
        }

        /// <summary>Columns of the lines about files: file, action, result, details.</summary>
        public static void SetProgressFileColumns(LoadingWindow window)
        {
            window.SetColumns(new[] { "col_file", "col_action", "col_result", "col_details" }.Select(LocalizeManager.GetLocalized).ToArray());
        }

        /// <summary>The device's name, address and model.</summary>
        public static string GetDeviceInformation(string deviceId)
        {
            return string.Format("{0} ({1}, {2})", GetShortDeviceInformation(deviceId),
                DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DbUtility.DevicesDBFields.IP_ADDRESS),
                DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DbUtility.DevicesDBFields.MODEL_NAME));
        }

        /// <summary>The device's name, else its id.</summary>
        public static string GetShortDeviceInformation(string deviceId)
        {
            return (string)DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DbUtility.DevicesDBFields.DISPLAY_NAME) ?? deviceId;
        }

        /// <summary>A line of the progress window: the device (or file), action, result and details.</summary>
        public static void AddExtendedMessage(IProgressSender sender, string id, string action, string result, string detail, ProgressSenderIconList icon, bool isFile = false)
        {
            sender.SendMessage(string.Join("\t", isFile ? Path.GetFileName(id) : GetShortDeviceInformation(id), action, result, detail), icon);
        }

        /// <summary>
        /// Whether the device takes its login at the level (administrator: its security lock opens
        /// with it); a refused login asks the user for another one, which the device table keeps.
        /// A device that does not answer, or a login the user does not give, is reported.
        /// </summary>
        public static bool CheckLoginWithStandardDeviceColumns(IProgressSender sender, string deviceId, LoginLevel level)
        {
            while (true)
            {
                try
                {
                    AdaptorParams adaptorParams = DeviceConnection.Instance.GetPrimaryConnection(deviceId).GetAdaptorParams();
                    IAccountController controller = AccountController.GetController(adaptorParams,
                        (string)DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DbUtility.DevicesDBFields.MODEL_NAME), deviceId);
                    if (controller.UnlockSecurity())
                    {
                        controller.LockSecurity();
                        return true;
                    }
                }
                catch (Exception e) when (!(e is AccountControllerException) || e.Message != "AUTHENTICATION_ERROR")
                {
                    WriteErrorLog("MultiSet: login check of " + deviceId + ": " + e.Message);
                    AddExtendedMessage(sender, deviceId, LocalizeManager.GetLocalized("connectingToDevice"), LocalizeManager.GetLocalized("Failed"),
                        LocalizeManager.GetLocalized("deviceStatusErrorConnectionFailed"), ProgressSenderIconList.ic_error);
                    sender.OpenDetails();
                    return false;
                }
                catch (AccountControllerException)
                {
                }
                string[] login = null;
                MethodInvoker ask = delegate
                {
                    using (LoginDialog dialog = new LoginDialog())
                    {
                        dialog.HeaderText = string.Format(LocalizeManager.GetLocalized("login_header"), GetDeviceInformation(deviceId));
                        if (dialog.ShowDialog(sender as IWin32Window) == DialogResult.OK)
                            login = new[] { dialog.Login, dialog.Password };
                    }
                };
                Control window = sender as Control;
                if (window != null && window.InvokeRequired)
                    window.Invoke(ask);
                else
                    ask();
                if (login == null)
                {
                    AddExtendedMessage(sender, deviceId, LocalizeManager.GetLocalized("connectingToDevice"), LocalizeManager.GetLocalized("Failed"),
                        LocalizeManager.GetLocalized("authenticationError"), ProgressSenderIconList.ic_error);
                    sender.OpenDetails();
                    return false;
                }
                DeviceInfoMemoryDB.SetProperties(deviceId, new Hashtable { { DeviceInfoMemoryDB.USER_NAME, login[0] }, { DeviceInfoMemoryDB.PASSWORD, login[1] } });
            }
        }

        /// <summary>Ends the XML file with the checksum of its root element (a processing instruction).</summary>
        public static void AddChecksum(string path)
        {
            XmlDocument document = Load(path);
            foreach (XmlProcessingInstruction old in document.ChildNodes.OfType<XmlProcessingInstruction>().Where(p => p.Name == ChecksumInstruction).ToList())
                document.RemoveChild(old);
            document.AppendChild(document.CreateProcessingInstruction(ChecksumInstruction, Checksum(document)));
            document.Save(path);
        }

        /// <summary>Reports and throws when the XML file lacks its checksum or it does not match (the file was changed).</summary>
        public static void CheckChecksum(string path, IProgressSender sender)
        {
            XmlDocument document = Load(path);
            XmlProcessingInstruction checksum = document.ChildNodes.OfType<XmlProcessingInstruction>().FirstOrDefault(p => p.Name == ChecksumInstruction);
            if (checksum == null || checksum.Data != Checksum(document))
            {
                AddExtendedMessage(sender, path, LocalizeManager.GetLocalized("valideteSourceFile"), LocalizeManager.GetLocalized("Failed"),
                    LocalizeManager.GetLocalized("wrongChecksum"), ProgressSenderIconList.ic_error, true);
                throw new XmlException("The checksum of " + path + " does not match");
            }
        }

        /// <summary>Whether the XML file is valid against the schema; what is not is reported.</summary>
        public static bool ValidateXml(string xmlPath, string xsdPath, IProgressSender sender)
        {
            List<string> errors = new List<string>();
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings { ValidationType = ValidationType.Schema, XmlResolver = null };
                settings.Schemas.Add(null, xsdPath);
                settings.ValidationEventHandler += delegate(object s, ValidationEventArgs e) { errors.Add(e.Message); };
                using (XmlReader reader = XmlReader.Create(xmlPath, settings))
                    while (reader.Read())
                    {
                    }
            }
            catch (Exception e)
            {
                errors.Add(e.Message);
            }
            foreach (string error in errors)
            {
                WriteErrorLog("MultiSet: " + xmlPath + " against " + xsdPath + ": " + error);
                AddExtendedMessage(sender, xmlPath, LocalizeManager.GetLocalized("valideteSourceFile"), LocalizeManager.GetLocalized("Failed"),
                    LocalizeManager.GetLocalized("fileHasWrongFormate") + " " + error, ProgressSenderIconList.ic_error, true);
            }
            if (errors.Count > 0)
                sender.SetHeaderText(LocalizeManager.GetLocalized("error"));
            return errors.Count == 0;
        }

        static XmlDocument Load(string path)
        {
            XmlDocument document = new XmlDocument { XmlResolver = null };
            document.Load(path);
            return document;
        }

        static string Checksum(XmlDocument document)
        {
            using (SHA256 sha = SHA256.Create())
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(document.DocumentElement.OuterXml))).Replace("-", "");
        }
    }
}
