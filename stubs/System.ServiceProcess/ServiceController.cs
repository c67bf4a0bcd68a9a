// Stand-in for the framework's System.ServiceProcess, which Mono does not implement; only the
// members the programs call. A service's state (Running or Stopped) is the text of the file
// services/<name> in the folder named by WIN32_STATE_DIR; a service with no file is running.
using System;
using System.IO;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4
    }

    public class ServiceController : IDisposable
    {
        public ServiceController() { }

        public ServiceController(string name)
        {
            ServiceName = name;
        }

        public string ServiceName { get; set; }

        public string MachineName { get; set; }

        private string StateFile =>
            Path.Combine(Environment.GetEnvironmentVariable("WIN32_STATE_DIR") ?? ".", "services", ServiceName);

        public ServiceControllerStatus Status =>
            File.Exists(StateFile) && File.ReadAllText(StateFile).Trim() == "Stopped" ? ServiceControllerStatus.Stopped : ServiceControllerStatus.Running;

        public void Stop() => SetStatus("Stopped");

        public void Start() => SetStatus("Running");

        private void SetStatus(string status)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(StateFile));
            File.WriteAllText(StateFile, status);
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus)
        {
            while (Status != desiredStatus)
                Thread.Sleep(100);
        }

        public void Dispose() { }
    }
}
