// Stand-in for the host program: a connection to a robot controller (here always a virtual
// one). Logon, mode and motor state take effect at once.
using System;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.Controllers
{
    public enum Level
    {
        RealController,
        VC
    }

    public enum ControllerOperatingMode
    {
        Init,
        Auto,
        ManualReducedSpeed,
        ManualFullSpeed
    }

    public enum ControllerState
    {
        Init,
        MotorsOff,
        MotorsOn,
        GuardStop,
        EmergencyStop
    }

    public class Controller : IDisposable
    {
        private readonly VirtualControllerSystem _system;
        private bool _disposed;

        internal Controller(VirtualControllerSystem system)
        {
            _system = system;
        }

        public string Name
        {
            get { return _system.Name; }
        }

        public bool Connected
        {
            get { return VirtualControllerSystem.Find(_system.BaseDirectory.FullName) == _system; }
        }

        public Level RunLevel
        {
            get { return Level.VC; }
        }

        /// <summary>The user logged on through this connection, or null.</summary>
        public UserInfo CurrentUser { get; private set; }

        public void Logon(UserInfo user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }
            CurrentUser = user;
        }

        public ControllerOperatingMode OperatingMode
        {
            get { return _system.OperatingMode; }
        }

        /// <summary>The motor state. Motors go on only in automatic mode; any state may be set to MotorsOff.</summary>
        public ControllerState State
        {
            get { return _system.State; }
            set
            {
                RequireLogon();
                if (value == ControllerState.MotorsOn && _system.OperatingMode != ControllerOperatingMode.Auto)
                {
                    return;
                }
                _system.State = value;
            }
        }

        public Rapid Rapid
        {
            get
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException(nameof(Controller));
                }
                return _system.Rapid;
            }
        }

        /// <summary>Logs off and releases this connection; the controller itself runs on.</summary>
        public void Dispose()
        {
            CurrentUser = null;
            _disposed = true;
        }

        internal VirtualControllerSystem System
        {
            get { return _system; }
        }

        internal void RequireLogon()
        {
            if (CurrentUser == null)
            {
                throw new InvalidOperationException("Log on to the controller first.");
            }
        }
    }
}
