using System;
using System.Timers;

namespace MainCtrl
{
    class OnTimeEvent : IDisposable
    {
        public delegate void TimerEventFunc(object sender, ElapsedEventArgs e);

        public TimeSpan AcqInterval { get; protected set; }
        public TimeSpan AcqTime { get; protected set; }

        protected System.Timers.Timer EventTimer;
        protected bool IsPassedFirstTick;

        //Action
        public Action OnComplete { set; get; }

        internal OnTimeEvent()
        {
        }

        internal OnTimeEvent(TimeSpan acqInterval)
        {
        }

        public OnTimeEvent(TimeSpan acqInterval, TimeSpan acqTime)
        {
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="acqInterval"></param>
        /// <param name="acqTime"></param>
        public OnTimeEvent( TimeSpan acqInterval, TimeSpan acqTime, TimerEventFunc func )
        {
            this.AcqInterval = acqInterval;
            this.AcqTime = acqTime;

            DateTime baseTime = DateTime.Today + acqTime;
            TimeSpan interval = baseTime - DateTime.Now;

            if( interval < TimeSpan.Zero )
            {
                interval += new TimeSpan( 24, 0, 0 );
            }

            double intervalTime = interval.TotalMilliseconds;

            this.EventTimer = new System.Timers.Timer( intervalTime );
            this.EventTimer.Elapsed += new ElapsedEventHandler( func );
        }

        /// <summary>
        /// Event Start
        /// </summary>
        public void Start()
        {
            this.EventTimer.Start();
        }

        /// <summary>
        /// Event Stop
        /// </summary>
        public void Stop()
        {
            this.EventTimer.Stop();
        }

        /// <summary>
        /// Dispose method
        /// </summary>
        public void Dispose()
        {
            this.EventTimer.Stop();
            this.EventTimer.Dispose();
        }

        /// <summary>
        /// 一致を確認する
        /// </summary>
        /// <param name="acqInterval"></param>
        /// <param name="acqTime"></param>
        /// <returns></returns>
        public bool IsMatchConditions(TimeSpan acqInterval, TimeSpan acqTime)
        {
            return acqInterval.Equals(this.AcqInterval) && acqTime.Equals(this.AcqTime);
        }

        protected bool IsMatchConditions(int acqInterval, string acqTime)
        {

            if (this.AcqInterval.Days == 1 && acqInterval == 24 || acqInterval == this.AcqInterval.Hours)
            {
                // 文字列を時、分に分割
                int hour;
                int minute;

                if( !TimerEventUtility.SplitTimeString(acqTime, out hour, out minute) )
                {
                    return false;
                }

                if(hour != this.AcqTime.Hours || minute != this.AcqTime.Minutes)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        protected void UpdateInterval()
        {
            if( !IsPassedFirstTick )
            {
                IsPassedFirstTick = true;
                if( AcqInterval.TotalMilliseconds == 0 )
                {
                    return;
                }

                this.EventTimer.Interval = AcqInterval.TotalMilliseconds;
            }
        }

        public virtual bool ManualCallEvent()
        {   
            return false;
        }

        public virtual bool CallShutdownFunction()
        {
            return false;
        }
    }
}
