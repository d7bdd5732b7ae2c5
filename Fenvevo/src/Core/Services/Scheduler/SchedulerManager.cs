using System;
using System.Collections;
using Quartz;
using Quartz.Impl;

namespace Fenvevo.Core.Services.Scheduler
{
    /// <summary>Runs jobs by name, at once or on a cron schedule, in the process's one scheduler.</summary>
    public interface ISchedulerManager
    {
        /// <summary>Runs the job once, now; its data are in its JobDataMap.</summary>
        void ScheduleImmediateJob(string jobName, Type jobType, Hashtable data);

        /// <summary>Runs the job at each time of the schedule (local time).</summary>
        void ScheduleCronJob(string jobName, Type jobType, Hashtable data, CronSchedule schedule);

        void DeleteJob(string jobName);

        /// <summary>The Quartz scheduler the jobs run in.</summary>
        IScheduler GetDefaultScheduler();

        /// <summary>Stops the scheduler and its jobs (the workbench's exit).</summary>
        void Shutdown();
    }

    public static class SchedulerManagerFactory
    {
        private static readonly ISchedulerManager manager = new QuartzSchedulerManager();

        public static ISchedulerManager GetSchedulerManager()
        {
            return manager;
        }
    }

    /// <summary>ISchedulerManager over Quartz's default scheduler, started on first use.</summary>
    class QuartzSchedulerManager : ISchedulerManager
    {
        private IScheduler scheduler;

        private IScheduler Scheduler
        {
            get
            {
                lock (this)
                {
                    if (scheduler == null)
                    {
                        scheduler = StdSchedulerFactory.GetDefaultScheduler().GetAwaiter().GetResult();
                        scheduler.Start().GetAwaiter().GetResult();
                    }
                    return scheduler;
                }
            }
        }

        public void ScheduleImmediateJob(string jobName, Type jobType, Hashtable data)
        {
            Schedule(jobName, jobType, data, TriggerBuilder.Create().StartNow());
        }

        public void ScheduleCronJob(string jobName, Type jobType, Hashtable data, CronSchedule schedule)
        {
            Schedule(jobName, jobType, data, TriggerBuilder.Create().WithCronSchedule(schedule.ToString()));
        }

        public void Shutdown()
        {
            lock (this)
            {
                if (scheduler != null)
                    scheduler.Shutdown(false).GetAwaiter().GetResult();
                scheduler = null;
            }
        }

        public void DeleteJob(string jobName)
        {
            Scheduler.DeleteJob(new JobKey(jobName)).GetAwaiter().GetResult();
        }

        public IScheduler GetDefaultScheduler()
        {
            return Scheduler;
        }

        private void Schedule(string jobName, Type jobType, Hashtable data, TriggerBuilder trigger)
        {
            IJobDetail job = JobBuilder.Create(jobType).WithIdentity(jobName).SetJobData(new JobDataMap((IDictionary)data)).Build();
            Scheduler.ScheduleJob(job, trigger.WithIdentity(jobName).Build()).GetAwaiter().GetResult();
        }
    }
}
