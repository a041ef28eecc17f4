/*
 * Base type for timer-driven events. It holds an acquisition interval, a time of day and a
 * System.Timers.Timer that derived classes create and attach handlers to. The four-argument
 * constructor makes the first tick fire at the next occurrence of AcqTime. UpdateInterval then
 * switches the timer to the regular interval once the first tick has passed. IsMatchConditions
 * compares a requested schedule with the stored one.
 */
using MainCtrl;
using System;
using System.Timers;

namespace PerformanceMonitor
{
    class OnTimeEvent : IDisposable
    {
        public delegate void TimerEventFunc(object sender, ElapsedEventArgs e);

        public TimeSpan AcqInterval { get; protected set; }
        public TimeSpan AcqTime { get; protected set; }

        protected System.Timers.Timer EventTimer;
        protected bool IsPassedFirstTick;

        internal OnTimeEvent()
        {
        }

        internal OnTimeEvent(TimeSpan acqInterval)
        {
        }

        public OnTimeEvent(TimeSpan acqInterval, TimeSpan acqTime)
        {
        }

        public OnTimeEvent(TimeSpan acqInterval, TimeSpan acqTime, TimerEventFunc func)
        {
            AcqInterval = acqInterval;
            AcqTime = acqTime;

            // Example: with AcqTime 02:30 at 14:00, leftTime is -11:30, and adding 24 hours gives
            // 12:30 until the next 02:30.
            TimeSpan leftTime = DateTime.Today + acqTime - DateTime.Now;
            if (leftTime < TimeSpan.Zero)
                leftTime += new TimeSpan(24, 0, 0);

            // AutoReset defaults to true, so the timer keeps repeating at this first delay until
            // UpdateInterval replaces it.
            double firstMs = leftTime.TotalMilliseconds;
            EventTimer = new System.Timers.Timer(firstMs);
            EventTimer.Elapsed += new ElapsedEventHandler(func);
        }

        public void Start()
        {
            this.EventTimer.Start();
        }

        public void Stop()
        {
            this.EventTimer.Stop();
        }

        public void Dispose()
        {
            this.EventTimer.Stop();
            this.EventTimer.Dispose();
        }

        public bool IsMatchConditions(TimeSpan acqInterval, TimeSpan acqTime)
        {
            if (!acqInterval.Equals(this.AcqInterval)) return false;
            if (!acqTime.Equals(this.AcqTime)) return false;

            return true;
        }

        protected bool IsMatchConditions(int acqInterval, string acqTime)
        {
            // A one-day interval has Hours 0, so 24 is accepted for it. Other values are compared
            // with the Hours component only, so a 25-hour interval matches 1.
            if (this.AcqInterval.Days == 1 && acqInterval == 24)
            {
            }
            else if (acqInterval != this.AcqInterval.Hours) return false;

            // acqTime is read as "hour:minute", and seconds in AcqTime are ignored.
            if (!TimerEventUtility.SplitTimeString(acqTime, out int iHour, out int iMinute)) return false;
            if (iHour != this.AcqTime.Hours || iMinute != this.AcqTime.Minutes) return false;

            return true;
        }

        protected void UpdateInterval()
        {
            // The flag is set before the zero check. A zero interval therefore keeps the first
            // delay as the repeat interval, and later calls do nothing.
            if (!IsPassedFirstTick)
            {
                IsPassedFirstTick = true;
                if (AcqInterval.TotalMilliseconds == 0) return;

                this.EventTimer.Interval = AcqInterval.TotalMilliseconds;
            }
        }

        /// <summary>
        /// The base returns false. Derived events override these to report whether the call ran.
        /// </summary>
        public virtual bool ManualCallEvent() => false;
        public virtual bool CallShutdownFunction() => false;
    }
}
