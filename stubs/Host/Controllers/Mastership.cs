// Stand-in for the host program: write access to a controller domain, held until disposed.
using System;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.Controllers
{
    public sealed class Mastership : IDisposable
    {
        private Rapid _rapid;

        private Mastership(Rapid rapid)
        {
            _rapid = rapid;
        }

        /// <summary>Takes mastership of the RAPID domain; it fails while another holder has it.</summary>
        public static Mastership Request(Rapid rapid)
        {
            if (rapid.IsMaster)
            {
                throw new InvalidOperationException("Mastership of RAPID is held already.");
            }
            rapid.IsMaster = true;
            return new Mastership(rapid);
        }

        public void Dispose()
        {
            if (_rapid != null)
            {
                _rapid.IsMaster = false;
                _rapid = null;
            }
        }
    }
}
