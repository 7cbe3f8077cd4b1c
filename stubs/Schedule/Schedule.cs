// Stand-in for the scheduling library that Home (RaldaLio) uses: only the members Home calls,
// written from those calls. Jobs fire on a timer thread; a job that throws raises Error.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Schedule
{
   public enum EventTimeBase { Daily }

   public interface IScheduledItem
   {
      /// <summary>The first event time after dtAfter.</summary>
      DateTime NextRunTime(DateTime dtAfter);
   }

   /// <summary>Once a day at the given time of day.</summary>
   public class ScheduledTime : IScheduledItem
   {
      protected TimeSpan m_tsOffset;

      public ScheduledTime(EventTimeBase eBase, TimeSpan tsOffset)
      {
         m_tsOffset = tsOffset;
      }

      public DateTime NextRunTime(DateTime dtAfter)
      {
         DateTime dt = dtAfter.Date + m_tsOffset;
         return dt > dtAfter ? dt : dt.AddDays(1);
      }
   }

   /// <summary>At dtStart, then every tsInterval.</summary>
   public class SimpleInterval : IScheduledItem
   {
      protected DateTime m_dtStart;
      protected TimeSpan m_tsInterval;

      public SimpleInterval(DateTime dtStart, TimeSpan tsInterval)
      {
         m_dtStart = dtStart;
         m_tsInterval = tsInterval;
      }

      public DateTime NextRunTime(DateTime dtAfter)
      {
         if (dtAfter < m_dtStart)
            return m_dtStart;
         long n = (dtAfter - m_dtStart).Ticks / m_tsInterval.Ticks + 1;
         return m_dtStart + TimeSpan.FromTicks(n * m_tsInterval.Ticks);
      }
   }

   public class ExceptionEventArgs : EventArgs
   {
      public Exception Error;

      public ExceptionEventArgs(Exception e)
      {
         Error = e;
      }
   }

   public delegate void ExceptionEventHandler(object sender, ExceptionEventArgs e);

   public class ScheduleTimer
   {
      protected class Job
      {
         public IScheduledItem Schedule;
         public Delegate Method;
         public object[] Params;
         public DateTime Next;
      }

      protected List<Job> m_jobs = new List<Job>();
      protected Timer m_timer;

      public event ExceptionEventHandler Error;

      public void AddJob(IScheduledItem schedule, Delegate f, params object[] args)
      {
         lock (m_jobs)
            m_jobs.Add(new Job { Schedule = schedule, Method = f, Params = args });
      }

      public void ClearJobs()
      {
         lock (m_jobs)
            m_jobs.Clear();
      }

      /// <summary>Plans each job's next time from now and arms the timer for the earliest.</summary>
      public void Start()
      {
         lock (m_jobs)
         {
            foreach (Job j in m_jobs)
               j.Next = j.Schedule.NextRunTime(DateTime.Now);
            Arm();
         }
      }

      protected void Arm()
      {
         if (m_timer == null)
            m_timer = new Timer(OnTimer);
         DateTime dtNext = DateTime.MaxValue;
         foreach (Job j in m_jobs)
            if (j.Next < dtNext)
               dtNext = j.Next;
         if (dtNext == DateTime.MaxValue)
            m_timer.Change(Timeout.Infinite, Timeout.Infinite);
         else
            m_timer.Change((long)Math.Max(0, (dtNext - DateTime.Now).TotalMilliseconds), Timeout.Infinite);
      }

      protected void OnTimer(object state)
      {
         List<Job> due = new List<Job>();
         lock (m_jobs)
         {
            DateTime dtNow = DateTime.Now;
            foreach (Job j in m_jobs)
               if (j.Next <= dtNow)
                  due.Add(j);
         }
         foreach (Job j in due)
         {
            DateTime dtEvent = j.Next;
            lock (m_jobs)
               j.Next = j.Schedule.NextRunTime(dtEvent > DateTime.Now ? dtEvent : DateTime.Now);
            Run(j, dtEvent);
         }
         lock (m_jobs)
            Arm();
      }

      /// <summary>
      /// Calls the job's delegate with its own arguments; a DateTime parameter they leave unbound
      /// receives the event time.
      /// </summary>
      protected void Run(Job j, DateTime dtEvent)
      {
         System.Reflection.ParameterInfo[] pars = j.Method.Method.GetParameters();
         object[] args = new object[pars.Length];
         int iArg = 0, iUnbound = pars.Length - j.Params.Length;
         for (int i = 0; i < pars.Length; i++)
         {
            if (iUnbound > 0 && pars[i].ParameterType == typeof(DateTime))
            {
               args[i] = dtEvent;
               iUnbound--;
            }
            else
               args[i] = j.Params[iArg++];
         }
         try
         {
            j.Method.DynamicInvoke(args);
         }
         catch (System.Reflection.TargetInvocationException e)
         {
            if (Error != null)
               Error(this, new ExceptionEventArgs(e.InnerException));
         }
      }
   }
}
