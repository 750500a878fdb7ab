// Stand-in for the host program: finds the controllers that run; here, the virtual controllers
// in memory.
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Controllers.Discovery
{
    [Flags]
    public enum NetworkScannerSearchCriterias
    {
        Real = 1,
        Virtual = 2,
        All = Real | Virtual
    }

    public class NetworkScanner
    {
        private readonly List<ControllerInfo> _found = new List<ControllerInfo>();

        /// <summary>Looks for the running controllers again.</summary>
        public void Scan()
        {
            _found.Clear();
            foreach (VirtualControllerSystem system in VirtualControllerSystem.All)
            {
                _found.Add(new ControllerInfo(system.Name, system.BaseDirectory, true));
            }
        }

        /// <summary>The controllers the last scan found that meet the criteria.</summary>
        public ControllerInfo[] GetControllers(NetworkScannerSearchCriterias criterias)
        {
            return _found.FindAll(info => (criterias & (info.IsVirtual ? NetworkScannerSearchCriterias.Virtual : NetworkScannerSearchCriterias.Real)) != 0).ToArray();
        }
    }
}
