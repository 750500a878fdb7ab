// Stand-in for the host program: the RAPID domain of a controller: its tasks, its execution
// status and who holds its mastership.
namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public enum ExecutionStatus
    {
        Stopped,
        Running
    }

    public class Rapid
    {
        private readonly VirtualControllerSystem _system;

        internal Rapid(VirtualControllerSystem system)
        {
            _system = system;
            ExecutionStatus = ExecutionStatus.Stopped;
        }

        public bool IsMaster { get; internal set; }

        public ExecutionStatus ExecutionStatus { get; internal set; }

        public Task[] GetTasks()
        {
            return (Task[])_system.Tasks.Clone();
        }

        internal void RequireMastership()
        {
            if (!IsMaster)
            {
                throw new System.InvalidOperationException("Request mastership of RAPID first.");
            }
        }
    }
}
