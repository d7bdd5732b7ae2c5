/*
 * Keeps the list of scheduled host discoveries, mirrors it in an XML file in the workspace
 * directory, and registers each entry with the scheduler. On workspace load,
 * HostScheduledJobsLoadUnload makes the list read the file and schedule every saved entry.
 * AddScheduledJob adds and schedules new entries, but they reach the disk only when
 * SaveScheduledDiscoveries is called. Deleting removes the scheduler job and the list entry, then
 * rewrites the file. Each job carries its DiscoveryParam in the job data under "discovery-param",
 * and the job id stored in that DiscoveryParam links the list entry to its scheduler job.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using Fenvevo.Host.Services.HostDiscovery;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.Scheduler;
using log4net;

namespace Fenvevo.Host.Applications.HostDiscoveryApp
{
    public class ScheduledDiscoveryJobs
    {
        private List<DiscoveryParam> scheduledDiscoveries = new List<DiscoveryParam>();
        private const String HOST_AUTO_DISCOVERY_FILE_NAME = "host-auto-discovery.xml";
        private ILog logger = LogManager.GetLogger("fenvevo.log");

        /// <summary>
        /// Returns the live list, so changes made by callers affect what is saved next.
        /// </summary>
        public List<DiscoveryParam> ScheduledDiscoveryList
        {
            get { return scheduledDiscoveries; }
        }

        /// <summary>
        /// Any failure, including a bad index, is logged and swallowed. If the scheduler call
        /// fails, the list and the file stay unchanged.
        /// </summary>
        public void DeleteScheduledDiscovery(int index)
        {
            try
            {
                SchedulerManagerFactory.GetSchedulerManager().DeleteJob(scheduledDiscoveries[index].JobId);
                scheduledDiscoveries.RemoveAt(index);
                this.SaveScheduledDiscoveries();
            }

            catch (Exception e)
            {
                logger.Warn("Host ScheduledDiscoveryJob failed to delete scheduled job...", e);
            }
        }
       
        /// <summary>
        /// FileMode.Create replaces any earlier file, so the file holds exactly the current list.
        /// </summary>
        public void SaveScheduledDiscoveries()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<DiscoveryParam>),
                new Type[] { typeof(DiscoveryParam), typeof(List<String>)});
            String filename = Configuration.WorkspaceDirectory + "\\" + HOST_AUTO_DISCOVERY_FILE_NAME;

            Stream stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);
            try
            {
                serializer.Serialize(stream, scheduledDiscoveries);
            }
            finally
            {
                if (stream != null) stream.Dispose();
            }
        }

        /// <summary>
        /// A missing file leaves the current list alone. Otherwise the list is replaced by the
        /// file's content and each entry is scheduled again. Read errors reach the caller, and the
        /// stream is closed either way.
        /// </summary>
        public void LoadScheduledDiscoveries()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<DiscoveryParam>),
                new Type[] { typeof(DiscoveryParam), typeof(List<String>) });
            String filename = Configuration.WorkspaceDirectory + "\\" + HOST_AUTO_DISCOVERY_FILE_NAME;
            if (!File.Exists(filename)) return;

            Stream stream = File.OpenRead(filename);
            try
            {
                scheduledDiscoveries = (List<DiscoveryParam>)serializer.Deserialize(stream);

                foreach (DiscoveryParam param in scheduledDiscoveries)
                {
                    ScheduleJob(param);
                }
            }
            finally
            {
                if (stream != null) stream.Dispose();
            }
        }    

        public void AddScheduledJob(DiscoveryParam param)
        {
            // Entries without a schedule are ignored.
            if (param == null || param.Schedule == null) return;

            scheduledDiscoveries.Add(param);
            ScheduleJob(param);
        }

        private void ScheduleJob(DiscoveryParam param)
        {
            if (param == null || param.Schedule == null) return;

            System.Collections.Hashtable data = new System.Collections.Hashtable();
            data.Add("discovery-param", param);

            CronSchedule cs = new CronSchedule(param.Schedule);
            try
            {
                // A new id is made from the current tick count. It stays in param, so saving after
                // this keeps the same id for the next load.
                if (param.JobId == null)
                {
                    param.JobId = "HostAutoDiscovery : " + DateTime.Now.Ticks;
                }

                SchedulerManagerFactory.GetSchedulerManager().ScheduleCronJob(param.JobId, typeof(DiscoveryJob), data, cs);
            }

            catch (Exception e)
            {
                logger.Warn("Host ScheduledDiscoveryJob failed to schedule job...", e);
            }
        }

        /// <summary>
        /// Removes the old job first and then schedules again under the same id, so a changed
        /// schedule replaces the job rather than adding a second one. A failed delete is logged,
        /// and scheduling still goes ahead.
        /// </summary>
        public void ReScheduleJob(DiscoveryParam param)
        {
            if (param == null || param.Schedule == null) return;

            System.Collections.Hashtable data = new System.Collections.Hashtable();
            data.Add("discovery-param", param);

            CronSchedule cs = new CronSchedule(param.Schedule);
            
            try
            {
                SchedulerManagerFactory.GetSchedulerManager().DeleteJob(param.JobId);
            }
            catch (Exception e)
            {
                logger.Warn("ScheduledDiscoveryJobs.ReScheduleJob() Host ScheduledDiscoveryJob failed to stop job...", e);
            }

            try
            {
                if (param.JobId == null)
                {
                    param.JobId = "HostAutoDiscovery : " + DateTime.Now.Ticks;
                }

                SchedulerManagerFactory.GetSchedulerManager().ScheduleCronJob(param.JobId, typeof(DiscoveryJob), data, cs);
            }

            catch (Exception e)
            {
                logger.Warn("ScheduledDiscoveryJobs.ReScheduleJob() Host ScheduledDiscoveryJob failed to schedule job...", e);
            }
        }
    }

    class HostScheduledJobsLoadUnload : Fenvevo.Core.Workspace.IWSLoadUnload
    {
        public void OnLoaded()
        {
            // Saved jobs are loaded only when the workbench form exists.
            if (Fenvevo.Core.Workbench.WorkbenchForm.Instance != null)
                DiscoveryController.Instance.ScheduledJobs.LoadScheduledDiscoveries();
        }

        public void OnUnload()
        {
        }

    }
}
