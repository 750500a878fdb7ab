// Stand-in for the host program: the virtual controller's operator panel; it changes the
// operating mode at once.
using System;

namespace DRAVEVIO.Robotics.Controllers
{
    public class VirtualPanel : IDisposable
    {
        private Controller _controller;

        private VirtualPanel(Controller controller)
        {
            _controller = controller;
        }

        public static VirtualPanel Attach(Controller controller)
        {
            return new VirtualPanel(controller);
        }

        /// <summary>When true, mode changes are confirmed without asking.</summary>
        public bool AcknowledgeModeChanges { get; set; }

        /// <summary>
        /// Switches the mode. A change to automatic needs AcknowledgeModeChanges (nobody confirms
        /// it otherwise) and leaves the motors off.
        /// </summary>
        public void ChangeMode(ControllerOperatingMode mode, int timeoutMilliseconds)
        {
            if (_controller == null)
            {
                throw new ObjectDisposedException(nameof(VirtualPanel));
            }
            if (mode == ControllerOperatingMode.Auto && !AcknowledgeModeChanges)
            {
                throw new TimeoutException("The change to automatic mode was not acknowledged within " + timeoutMilliseconds + " ms.");
            }
            if (mode != _controller.System.OperatingMode)
            {
                _controller.System.OperatingMode = mode;
                _controller.System.State = ControllerState.MotorsOff;
            }
        }

        public void Dispose()
        {
            _controller = null;
        }
    }
}
