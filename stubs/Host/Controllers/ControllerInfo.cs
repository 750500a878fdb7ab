// Stand-in for the host program: what a scan tells of one controller.
using System.IO;

namespace DRAVEVIO.Robotics.Controllers.Discovery
{
    public class ControllerInfo
    {
        internal ControllerInfo(string name, DirectoryInfo baseDirectory, bool isVirtual)
        {
            Name = name;
            BaseDirectory = baseDirectory;
            IsVirtual = isVirtual;
        }

        public string Name { get; }

        /// <summary>The folder of a virtual controller's system.</summary>
        public DirectoryInfo BaseDirectory { get; }

        public bool IsVirtual { get; }
    }
}
