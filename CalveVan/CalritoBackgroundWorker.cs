/*
 * Runs background operations one at a time per type argument T. Each worker's DoWork polls a
 * shared static list and waits, reporting progress 10 to 30, until every earlier listed worker is
 * idle and canceled or done. It then calls the overridable DoTheWork and reports 100, after which
 * RunWorkerCompleted raises AsyncOperationFinished. Static fields are shared only by workers with
 * the same T, and flag reads and writes go through LockObj.
 */
namespace CalveVan
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Class <c>CalritoBackgroundWorker</c> implements a backgroundWorker.
    /// </summary>
    public class CalritoBackgroundWorker<T> : BackgroundWorker
    {
        /// <summary>
        /// Unique per T, taken from instanceMax_, which only grows, so ids run 0, 1, 2 even after
        /// disposals; CheckForStart compares it to find this worker in the list.
        /// </summary>
        public readonly uint Instance;

        /// <summary>
        /// instanceCount_ tracks live workers and drops on Dispose, while instanceMax_ never drops,
        /// so Instance values are not reused.
        /// </summary>
        protected static uint instanceCount_ = 0;
        protected static uint instanceMax_ = 0;
        protected bool canceled_;
        protected bool done_;

        public static List<T> BackgroundWorkerList;

        public static object LockObj = new object();

        public bool IsCanceled
        {
            get
            {
                lock (LockObj)
                {
                    return (canceled_);
                }
            }
        }

        public bool IsDone
        {
            get
            {
                lock (LockObj)
                {
                    return (done_);
                }
            }
        }

        public event EventHandler AsyncOperationFinished;

        public CalritoBackgroundWorker()
            : base()
        {
            lock (LockObj)
            {
                instanceCount_++;
                Instance = instanceMax_++;
                if (BackgroundWorkerList == null)
                {
                    BackgroundWorkerList = new List<T>();
                }
            }
            DoWork += new DoWorkEventHandler(bw_DoWork);
            ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_Done);
            // Both flags must be true, or ReportProgress and CancelAsync throw
            // InvalidOperationException.
            WorkerSupportsCancellation = true;
            WorkerReportsProgress = true;        
        }

        protected override void Dispose(bool disposing)
        {
            lock (LockObj)
            {
                instanceCount_--;
            }
            base.Dispose(disposing);
        }

        #region public members

        #region Cancel()

        /// <summary>
        /// The DoWork loop polls IsCanceled rather than CancellationPending, so canceling ends only
        /// the wait; once DoTheWork has started, the default version runs to completion.
        /// </summary>
        public virtual void Cancel()
        {
            lock (LockObj)
            {
                canceled_ = true;
            }
            CancelAsync();
        }

        #endregion

        #region DoTheWork
        protected virtual bool DoTheWork()
        {
            // Placeholder work: reports 40, 50, 60, 70 and 80 with one-second pauses, about five
            // seconds in all.
            for (int i = 0; i < 5; i++)
            {
                ReportProgress(40 + (i * 10));
                System.Threading.Thread.Sleep(1000);
            }
            return true;
        }        

        #endregion

        #region event handler

        protected virtual void OnOperationFinished(object sender, EventArgs e)
        {
            EventHandler handler = AsyncOperationFinished;

            if (handler != null)
            {
                handler(this, new EventArgs());
            }

        }

        /// <summary>
        /// Runs when DoWork returns, even after a cancel or a swallowed exception, so IsDone
        /// becomes true in every case; the event is raised with this worker as sender.
        /// </summary>
        protected virtual void bw_Done(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (LockObj)
            {
                done_ = true;
            }

            OnOperationFinished(sender, new EventArgs());
        }

        protected virtual void bw_DoWork(object sender, DoWorkEventArgs e)
        {            
            int progress = 10;
            do
            {
                ReportProgress(progress++);
                // Cycles the waiting progress: after 30 is reported, progress becomes 31 and is
                // reset, so the reports go 10 to 30 and then start again at 10.
                if (progress > 30) progress = 10;
                if (CheckForStart())        // wait until no other worker busy, this was introduced after UI (GUI/CLI) had dependency to Thread.Sleep
                {
                    try
                    {
                        DoTheWork();      // contains update graphics -> UI dependency is given                                    
                        lock (LockObj)
                        {
                            done_ = true;
                        }
                    }
                    catch (BackgroundOperationException)
                    {
                    }
                                        
                    break;
                }
                // Polls about ten times a second until this worker may start or is canceled.
                System.Threading.Thread.Sleep(99);
            }
            while (!(IsCanceled || IsDone));
            ReportProgress(100);
        }

        protected virtual bool CheckForStart()
        {            
            lock (LockObj)
            {
                // Scans in list order: reaching this worker means all earlier workers are idle and
                // canceled or done; if this worker is not listed, the method returns false and the
                // caller keeps waiting.
                foreach (T element in BackgroundWorkerList)
                {
                    if (element != null)
                    {
                        CalritoBackgroundWorker<T> i = element as CalritoBackgroundWorker<T>;

                        if (i != null)
                        {
                            if (i.Instance == Instance)     // me
                            {
                                return true;
                            }
                            else if (i.IsBusy)
                            {
                                break;
                            }
                            else if (!(i.IsCanceled || i.IsDone ))
                            {
                                break;
                            }
                        }
                    }                    
                }
            }
            return false;
        }
        protected virtual void PresentBackgroundWorkerListContent()
        {            
            foreach (T element in BackgroundWorkerList)
            {
                if (element != null)
                {
                    CalritoBackgroundWorker<T> i = element as CalritoBackgroundWorker<T>;
                }
            }
        }

        protected virtual void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }        
        #endregion

        #endregion
    }
    
}
