// Stand-in for the host program: the base class of an add-in that the host loads.
namespace DRAVEVIO.Robotics.RobotStudio
{
    /// <summary>
    /// The host creates each subclass found in an add-in assembly, calls OnLoad once, and
    /// CanActivate/OnActivate when the add-in is opened and CanDeactivate/OnDeactivate when it is
    /// closed. The base lets every step pass.
    /// </summary>
    public abstract class HostedAddInBase
    {
        public virtual void OnLoad()
        {
        }

        public virtual bool CanActivate(out string reason)
        {
            reason = string.Empty;
            return true;
        }

        public virtual bool OnActivate()
        {
            return true;
        }

        public virtual bool CanDeactivate(out string reason)
        {
            reason = string.Empty;
            return true;
        }

        public virtual bool OnDeactivate()
        {
            return true;
        }
    }
}
