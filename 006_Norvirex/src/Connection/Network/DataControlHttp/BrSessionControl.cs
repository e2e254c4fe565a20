/*
 * Polls one session in the background. The constructor starts a lowest-priority thread that waits
 * on mLockObj, fetches through the serio control, and passes events carrying this session id to
 * the registered listeners. It counts open jobs to switch between a 15-second idle interval and a
 * 2-second interval. The mode setters and Shutdown change the interval and pulse the lock so the
 * loop re-reads it, and a negative interval ends the loop. An HTTP 404, or a wrapped WebException
 * with a non-success status, marks the session expired, reports it and shuts down.
 */
using System;
using System.Net;
using System.Threading;
using Norvirex.DataControl;

namespace Norvirex.Connection.Network.DataControlHttp
{
    internal class BrSessionControl
    {
        private const int INVALID = -1;
        /// <summary>
        /// A negative interval means stop: the mode setters refuse to leave it, and the task loop
        /// exits on any value of zero or less.
        /// </summary>
        private const int PERIODIC_TIME_SHUTDOWN = -1;
        private const int PERIODIC_TIME_IDLE = 15 * 1000;
        private const int PERIODIC_TIME_IOJOB = 2 * 1000;
        private const int SAFETY_WAIT_MAX = 10 * 1000;            

        private object mLockObj = new object();

        private IBrSerioControl mSerioControl;
        private IBrSerioEventListener mSerioEventListener;
        private IBrSerioEventListenerEx mSerioEventListenerEx;

        private int mPeriodicTime = PERIODIC_TIME_IDLE;
        private long mLastExecutedTime = DateTime.Now.Ticks;
        /// <summary>
        /// Counts fetched events dropped because their session id differs from this session's id;
        /// it is only incremented.
        /// </summary>
        private int mIgnorePktCnt = 0;
        /// <summary>
        /// Net count of jobs, received minus done; it is reset to zero whenever it is not positive,
        /// so an extra done event cannot leave it negative.
        /// </summary>
        private int mJobs = 0;

        protected bool SessionExpired { get; private set; }
        public int SessionId { get; private set; }

        public BrSessionControl(IBrSerioControl serioControl, int sessionId,
                                    IBrSerioEventListener listener)
        {
            if (serioControl == null)
            {
                throw new System.ArgumentNullException("mSerioControl=null");
            }

            this.SessionId = sessionId;

            mSerioControl = serioControl;
            mSerioEventListener = listener;

            // The thread starts inside the constructor, so polling is already running when the
            // caller gets the object.
            Thread task = new Thread(SessionControlTask)
            {
                Name = (this.GetType()).Name + "<sid:" + SessionId.ToString() + ">",
                Priority = System.Threading.ThreadPriority.Lowest
            };

            task.Start();
        }
        public void setIdleMode()
        {
            if (this.mPeriodicTime < 0)
            {
                return;
            }

            // An unchanged mode returns before the flag is set, since every interrupt makes the
            // loop skip a fetch and wait a full interval again.
            if (this.mPeriodicTime == PERIODIC_TIME_IDLE)
            {
                return;
            }

            this.mPeriodicTime = PERIODIC_TIME_IDLE;

            lock (this.mLockObj)
            {
                this.InterruptedFlag = true;
                Monitor.PulseAll(mLockObj);
            }
        }
        public void setIoJobMode()
        {
            if (this.mPeriodicTime < 0)
            {
                return;
            }

            if (this.mPeriodicTime == PERIODIC_TIME_IOJOB)
            {
                return;
            }

            this.mPeriodicTime = PERIODIC_TIME_IOJOB;

            lock (this.mLockObj)
            {
                this.InterruptedFlag = true;
                Monitor.PulseAll(mLockObj);
            }
        }
        public void Shutdown()
        {
            // Shutdown has no guard, so it overrides either mode; after the interrupted wait the
            // loop reads -1 and exits.
            this.mPeriodicTime = PERIODIC_TIME_SHUTDOWN;

            lock (this.mLockObj)
            {
                this.InterruptedFlag = true;
                Monitor.PulseAll(mLockObj);
            }
        }

        public void setOnSerioEventListener(IBrSerioEventListener listener)
        {
            lock (this.mLockObj)
            {
                this.mSerioEventListener = listener;
            }
        }

        public void setOnSerioEventListener(IBrSerioEventListenerEx listener)
        {
            lock (this.mLockObj)
            {
                this.mSerioEventListenerEx = listener;
            }
        }

        /// <summary>
        /// Listeners run while mLockObj is held, so a slow listener also delays mode changes,
        /// Shutdown and the loop's wait.
        /// </summary>
        private void CallOnSerioEvent(BrSerioEventException e)
        {
            lock (this.mLockObj)
            {
                if (this.mSerioEventListener != null)
                {
                    this.mSerioEventListener.onSerioEvent(e);
                }
            }
        }

        private void CallOnSerioEvent(BrSerioEvent e)
        {
            lock (this.mLockObj)
            {
                if (this.mSerioEventListenerEx != null)
                {
                    this.mSerioEventListenerEx.onSerioEvent(e);
                }
            }
        }

        /// <summary>
        /// Set by the mode setters and Shutdown, it tells the loop its wait ended for a
        /// reconfiguration, so that cycle skips the fetch. When set from the polling thread itself,
        /// it stays set through the next wait.
        /// </summary>
        private bool InterruptedFlag = false;

        public void SessionControlTask()
        {
            while (true)
            {
                int sleepTime = this.mPeriodicTime;
                if (sleepTime <= 0)
                {
                    break;
                }

                lock (this.mLockObj)
                {
                    Monitor.Wait(mLockObj, sleepTime);
                    if (InterruptedFlag == true)
                    {
                        InterruptedFlag = false;
                        continue;
                    }
                }

                // The fetch runs outside the lock, so listeners can be registered and modes
                // changed during the HTTP round trip.
                DoExecuteFetch();

                this.mLastExecutedTime = DateTime.Now.Ticks;
            }
        }

        private void DoExecuteFetch()
        {
            try
            {
                var task = this.mSerioControl.ExecuteFetch();

                // Blocking here keeps fetches one at a time; a task failure surfaces wrapped, and
                // the general catch unwraps it.
                task.Wait();

                BrSerioEvent e = task.Result;
                if (e == null)
                {
                    return;
                }

                if (e.getSessionId() != this.SessionId)
                {
                    ++this.mIgnorePktCnt;
                    return;
                }

                CallOnSerioEvent(e);

                foreach (var ee in e.getReceivedEventList())
                {
                    CallOnSerioEvent(ee);
                }
                if (e.getJobReceivedEvent() != null)
                {
                    ++this.mJobs;
                }
                if (e.getJobDoneEvent() != null)
                { 
                    --this.mJobs;
                }

                // For example, one job-received event gives mJobs 1 and 2-second polling; a later
                // job-done event brings it to 0 and back to 15 seconds.
                if (this.mJobs > 0)
                {
                    setIoJobMode();
                }
                else
                {
                    this.mJobs = 0;
                    setIdleMode();
                }
            }
            catch (WebException ex)
            {
                // Only 404 is read as the session being gone; other statuses are ignored and
                // polling continues at the current interval.
                using (WebResponse response = ex.Response)
                {
                    if (BrPhoenixControlImpl.GetStatusCode(response) == HttpStatusCode.NotFound)
                    {
                        this.SessionExpired = true;
                        this.CallOnSerioEvent(new BrSessionExpiredEvent(this.mSerioControl.getSessionId()));
                        Shutdown();
                        return;
                    }
                    else
                    {
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Task.Wait wraps failures, so the WebException is the inner one; any exception
                // without an inner WebException is ignored.
                WebException wex = ex.InnerException as WebException;
                if (wex != null)
                {
                    if (wex.Status != WebExceptionStatus.Success)
                    {
                        this.SessionExpired = true;
                        this.CallOnSerioEvent(new BrSessionExpiredEvent(this.mSerioControl.getSessionId()));
                        Shutdown();
                        return;
                    }
                }
                else
                {
                    string str = ex.Message;
                    return;
                }
            }
            finally
            {
                lock (this.mLockObj)
                {
                    // This pulse after every fetch attempt wakes callers blocked in
                    // DispatchWhenFetchIntervalComming.
                    Monitor.PulseAll(mLockObj);
                }
            }
        }

        public void DispatchWhenFetchIntervalComming()
        {
            DateTime nowTime = DateTime.Now;
            // The elapsed milliseconds since the last completed fetch; in idle mode, 16,000
            // against 15,000 makes the caller wait, while 3,000 returns at once.
            long diff = (nowTime.Ticks - this.mLastExecutedTime) / TimeSpan.TicksPerMillisecond;
            if (diff < this.mPeriodicTime)
            {
                return;
            }

            lock (this.mLockObj)
            {
                Monitor.Wait(mLockObj, SAFETY_WAIT_MAX);
            }
        }
    }
}
