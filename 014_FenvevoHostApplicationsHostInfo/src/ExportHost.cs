/*
 * Builds XML or CSV exports of host data. The host exports take every host from HostInfoManager
 * and, for each one, its drivers and queues from HostDataManager. The view exports take the
 * DataTable of the active host manager view instead. AppendCsvLine does the CSV quoting for both
 * CSV paths, and Append writes each XML element with its attributes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using ICSharpCode.Core;
using Fenvevo.Core.Workbench;
using Fenvevo.Host.Data.HostInfoData;

namespace Fenvevo.Host.Applications.HostInfo
{
    /// <summary>
    /// Writes the workspace's hosts, with their drivers and queues, or the rows of the shown host
    /// view, to an XML or CSV file.
    /// </summary>
    public class ExportHost
    {
        public void StartExportHosts(string fileName)
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("Hosts");
            document.AppendChild(root);
            foreach (HostValue host in HostInfoManager.Instance.GetAllHosts())
            {
                // Attributes go to Append as name/value pairs, so their order here must stay
                // paired; drivers and queues become child elements of their host.
                XmlElement hostElement = Append(root, "Host", "HostName", host.HostName, "IpAddress", host.IpAddress,
                    "OsInfo", host.OsInfo, "BitType", host.BitType, "MacAddress", host.MacAddress,
                    "Memory", host.Memory.ToString(), "Status", host.Status);
                foreach (DriverValue driver in HostDataManager.Instance.GetDriversByHost(host.HostName))
                    Append(hostElement, "Driver", "DriverName", driver.DriverName, "DriverVersion", driver.DriverVersion);
                foreach (QueueValue queue in HostDataManager.Instance.GetQueuesByHost(host.HostName))
                    Append(hostElement, "Queue", "QueueName", queue.QueueName, "ShareName", queue.ShareName,
                        "DriverName", queue.DriverName);
            }
            document.Save(fileName);
        }

        public void StartExportHostsCsv(string fileName)
        {
            StringBuilder csv = new StringBuilder();
            // Each header key is looked up through ResourceService, so the column titles follow
            // the current language while the row values are written as they are.
            AppendCsvLine(csv, Array.ConvertAll(new string[] { "host_name", "ip_address", "os_info", "bit_type", "mac_address",
                "memory", "status", "installed_drivers", "print_queues" }, ResourceService.GetString));
            foreach (HostValue host in HostInfoManager.Instance.GetAllHosts())
            {
                List<string> drivers = HostDataManager.Instance.GetDriversByHost(host.HostName).ConvertAll(driver => driver.DriverName);
                List<string> queues = HostDataManager.Instance.GetQueuesByHost(host.HostName).ConvertAll(queue => queue.QueueName);
                // Drivers and queues are flattened into one cell each, joined with ';', e.g.
                // "DrvA;DrvB". The cell is quoted only if a name contains a comma, quote or line
                // break.
                AppendCsvLine(csv, new string[] { host.HostName, host.IpAddress, host.OsInfo, host.BitType, host.MacAddress,
                    host.Memory.ToString(), host.Status, string.Join(";", drivers.ToArray()), string.Join(";", queues.ToArray()) });
            }
            // Encoding.UTF8 writes a byte order mark before the text.
            File.WriteAllText(fileName, csv.ToString(), Encoding.UTF8);
        }

        public void ExportViewXml(string fileName)
        {
            DataSet view = new DataSet("View");
            // The DataSet named "View" gives the XML its root element, with one child element per
            // row of the view table.
            view.Tables.Add(GetViewTable());
            view.WriteXml(fileName);
        }

        public void ExportViewCsv(string fileName)
        {
            DataTable table = GetViewTable();
            StringBuilder csv = new StringBuilder();
            List<string> names = new List<string>();
            foreach (DataColumn column in table.Columns)
                names.Add(column.ColumnName);
            AppendCsvLine(csv, names.ToArray());
            foreach (DataRow row in table.Rows)
                AppendCsvLine(csv, Array.ConvertAll(row.ItemArray, value => value.ToString()));
            File.WriteAllText(fileName, csv.ToString(), Encoding.UTF8);
        }

        static DataTable GetViewTable()
        {
            DefaultHostManagerView view = WorkbenchForm.Instance.ActiveManagerView as DefaultHostManagerView;
            // Throws instead of exporting an empty file when the active manager view is not one of
            // the host module's views.
            if (view == null)
                throw new InvalidOperationException("No host view is shown.");
            return view.control.GetExportViewTable();
        }

        static XmlElement Append(XmlElement parent, string name, params string[] attributes)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            // Steps by two through the name/value pairs; a null value is written as an empty
            // attribute, not skipped.
            for (int i = 0; i < attributes.Length; i += 2)
                element.SetAttribute(attributes[i], attributes[i + 1] ?? string.Empty);
            parent.AppendChild(element);
            return element;
        }

        static void AppendCsvLine(StringBuilder csv, string[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                string value = values[i] ?? string.Empty;
                // Only fields with a comma, quote or line break are quoted, and quotes inside are
                // doubled: a"b becomes "a""b", while plain text stays unquoted. A null becomes an
                // empty field. Each line ends with CRLF.
                if (value.IndexOfAny(new char[] { ',', '"', '\n', '\r' }) >= 0)
                    value = "\"" + value.Replace("\"", "\"\"") + "\"";
                csv.Append(i > 0 ? "," : "").Append(value);
            }
            csv.Append("\r\n");
        }
    }
}
