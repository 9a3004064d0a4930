using log4net;
using System;
using System.Threading;
using System.Reflection;

namespace DVRServiceHostApp
{
    public class BvmsServiceBase
    {
        protected string serviceName;

        public BvmsServiceBase(string ServiceName)
        {
            serviceName = ServiceName;

            // This event handler catches all unhandled exceptions of
            // AppDomain.CurrentDomain
            AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionHandler;
        }

        public void Start()
        {
            var thrd = new Thread(ServiceThreadProc);
            // As a background thread it does not keep the process alive; once the foreground
            // threads end, it is stopped without running OnShutdown.
            thrd.IsBackground = true;
            thrd.Name = "ServiceThread";
            thrd.Start();
        }

        // This IS thread Method running the DVR_Service 
        private void ServiceThreadProc()
        {
            AppDomain theDVRServiceHostThread_AppDomain = AppDomain.CurrentDomain;

            try
            {
                OnStartup();
                theDVRServiceHostThread_AppDomain.SetData("ServiceState", "Running");

                // The loop polls the AppDomain slot "RunService" every 500 ms; the host must set
                // it to true before this thread starts, since an unset slot returns null and the
                // cast throws, which the catch below swallows and the state goes straight to
                // Stopped.
                while ((bool)theDVRServiceHostThread_AppDomain.GetData("RunService"))
                {
                    Thread.Sleep(500);
                }
                theDVRServiceHostThread_AppDomain.SetData("ServiceState", "Stopping");

                OnShutdown();
            }
            catch (Exception ex)
            {
                Program.logger.Error(serviceName, ex);
            }
            finally
            {
                // Runs on every exit path, so the host always sees Stopped, even when startup or
                // shutdown threw.
                theDVRServiceHostThread_AppDomain.SetData("ServiceState", "Stopped");
            }
        }


        protected void OnStartup()
        {
            try
            {
                OnBeforeLoadPlugins();
                OnPluginsLoaded();
            }
            catch (Exception ex)
            {
                Program.logger.Error(serviceName, ex);
                // Rethrowing makes the thread skip the Running state and the polling loop;
                // ServiceThreadProc catches it and ends in Stopped.
                throw ex;
            }
        }

        protected void OnShutdown()
        {
            try
            {
                OnBeforeUnloadPlugins();
                OnPluginsUnloaded();
            }
            catch (Exception ex)
            {
                // Shutdown errors are logged but not rethrown, so the thread still reaches the
                // Stopped state normally.
                Program.logger.Error(serviceName, ex);
            }
        }

        protected virtual void OnBeforeLoadPlugins() { }
        protected virtual void OnPluginsLoaded() { }

        protected virtual void OnBeforeUnloadPlugins() { }
        protected virtual void OnPluginsUnloaded() { }

        private void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            // Log the exception to the Logging Framework
            if (e.ExceptionObject is Exception) {
                Program.logger.Fatal("Unhandled exception caught by AppDomain Unhandled Exception handler", 
                    (e.ExceptionObject as Exception));
            }
            else {
                Program.logger.FatalFormat("Unhandled exception caught by AppDomain Unhandled Exception handler: {0}",
                    e.ExceptionObject);
            }
            if (e.ExceptionObject is Exception)
            {
                Exception ex = e.ExceptionObject as Exception;
                Program.logger.FatalFormat("Unhandled exception caught by AppDomain Unhandled Exception handler: {0}",ex.ToString());
            }
            else
            {
                Program.logger.FatalFormat("Unhandled exception caught by AppDomain Unhandled Exception handler: {0}", e.ExceptionObject.ToString());
            }
            Program.logger.InfoFormat("Now terminating {0}", serviceName);

            // Signal to the Service Host Service Thread to shutdown.
            AppDomain.CurrentDomain.SetData("RunService", false);

        }
    }

    class DvrService : BvmsServiceBase
    {
        private Ixdalin.DVR.DVRService.DVR theDvrInstance = Ixdalin.DVR.DVRService.DVR.Instance;

        public DvrService()
            : base("DVRService")
        {
        }

        protected override void OnPluginsLoaded()
        {
            try
            {
                // Fetched again here so the field holds the instance current at startup, after
                // OnShutdown may have set it to null.
                theDvrInstance = Ixdalin.DVR.DVRService.DVR.Instance;

                Ixdalin.DVR.DVRService.DVRServices.StartConfigurationService();

                string sInf = "DvrService was started ";
                Version theVersion = theDvrInstance.Version;
                // A null Version still logs the start message, just without a number.
                if (theVersion != null)
                {
                    sInf += theVersion.ToString();
                }
                WriteLine(sInf);
                WriteLine("DVRServiceHostApp: wait for the incoming calls...");
            }
            catch (Exception e)
            {
                Program.logger.Error(e);
                System.Console.WriteLine(e);
            }
        }

        protected override void OnPluginsUnloaded()
        {
            WriteLine("DvrService is stopping.");

            // Disposing the DVR stops its connection thread, so no reconnect can start the WCF
            // services again after they are closed here.
            theDvrInstance.Dispose();
            Ixdalin.DVR.DVRService.DVRServices.Stop();
            Ixdalin.DVR.DVRService.DVRServices.StopConfigurationService();

            // Decrement references
            theDvrInstance = null;
        }
        private void WriteLine(string text)
        {
            Program.logger.Info(text);
            System.Console.WriteLine(text);
        }
    }


    class Program
    {
        // Gets the logger instance
        public static readonly ILog logger = LogManager.GetLogger
            (MethodInfo.GetCurrentMethod().DeclaringType);

        // And the main method of the application runs here.
        [MTAThread]
        static void Main(string[] args)
        {
            // log4net reads its setup from the log4net section of the host's config file.
            log4net.Config.XmlConfigurator.Configure();

            try
            {
                DvrService theDvrService = new DvrService();
                // The service thread polls this slot, so it is set before the thread starts.
                AppDomain.CurrentDomain.SetData("RunService", true);
                // Start returns right after launching the thread, so Main waits for a line on
                // standard input (or its end), then stops the service and waits until it has.
                theDvrService.Start();
                System.Console.ReadLine();
                AppDomain.CurrentDomain.SetData("RunService", false);
                while ((string)AppDomain.CurrentDomain.GetData("ServiceState") != "Stopped")
                {
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                // Keeps the console open after a startup failure until a line is entered.
                System.Console.ReadLine();
            }

        }
    }
}
