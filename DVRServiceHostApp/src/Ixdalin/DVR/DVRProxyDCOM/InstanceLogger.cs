/*
 * Counts and logs the lifetime of objects of type T through a shared log4net logger named after T.
 * Each instance takes a sequential id when created and counts as running until disposed. Both
 * counters are static and so are kept separately for each T. Messages written through the level
 * methods are prefixed with the instance name and id.
 */
using System;
using System.Runtime.InteropServices;


namespace Ixdalin.DVR.DVRProxyDCOM
{
    [ComVisible(false)]
public class InstanceLogger<T> : IDisposable
    {
        /// <summary>
        /// Only ever incremented, so ids start at 1 and are not reused after disposal.
        /// </summary>
        private static int totalInstances = 0;
        private static int runningInstances = 0;
        /// <summary>
        /// Guards both counters; logging happens after the lock is released, using the values
        /// captured inside it.
        /// </summary>
        private static readonly object sync = new object();
        private int instanceId = 0;
        private string instanceName = null;
        private bool disposed = false;
        private static Type type = typeof(T);
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(type);

        public InstanceLogger()
        {
            Initialize();
        }

        public InstanceLogger(string instanceName)
        {
            this.instanceName = instanceName;
            Initialize();
        }

        public string InstanceName
        {
            get
            {
                if (instanceName != null)
                {
                    return instanceName;
                }
                // Falls back to T's type name, so unnamed instances of one T differ only by id.
                return type.Name;
            }
            set
            {
                instanceName = value;
            }
        }

        public int InstanceId
        {
            get
            {
                return instanceId;
            }
        }

        private void Initialize()
        {
            int running;
            lock (sync)
            {
                // For the third instance of T with two others still undisposed, the debug line
                // reads Name[3/3]: create instance.
                instanceId = ++totalInstances;
                running = ++runningInstances;
            }
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("{0}[{1}/{2}]: create instance", InstanceName, InstanceId, running);
            }
        }

        public log4net.ILog Instance
        {
            get
            {
                return logger;
            }
        }

        public void Debug(string message)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug(Format(message));
            }
        }

        public void Info(string message)
        {
            if (logger.IsInfoEnabled)
            {
                logger.Info(Format(message));
            }
        }

        public void Warn(string message)
        {
            if (logger.IsWarnEnabled)
            {
                logger.Warn(Format(message));
            }
        }

        public void Error(string message)
        {
            if (logger.IsErrorEnabled)
            {
                logger.Error(Format(message));
            }
        }

        public void Fatal(string message)
        {
            if (logger.IsFatalEnabled)
            {
                logger.Fatal(Format(message));
            }
        }

        private string Format(string message)
        {
            // Produces, for example, Name[3]: message, without the running count shown in the
            // create and dispose lines.
            return string.Format("{0}: {1}", this.ToString(), message);
        }

        public override string ToString()
        {
            return string.Format("{0}[{1}]", InstanceName, InstanceId);
        }

        public void Dispose()
        {
            int running;
            lock (sync)
            {   // this should not happen but maybe somebody is implemeting his own Dispose...
                // The disposed flag makes repeated Dispose calls count once; the clamp keeps the
                // running count from going below zero.
                if (!disposed)
                {
                    if (--runningInstances < 0)
                    {
                        runningInstances = 0;
                    }
                    disposed = true;
                }
                running = runningInstances;
            }
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("{0}[{1}/{2}]: dispose instance", InstanceName, InstanceId, running);
            }
        }
    }
}
