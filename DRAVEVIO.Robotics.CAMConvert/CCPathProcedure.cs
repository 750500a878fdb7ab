/*
 * Holds one station path procedure in a settable Path property.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class CCPathProcedure
    {
        public RsPathProcedure Path { get; set; }

        public CCPathProcedure(RsPathProcedure path)
        {
            Path = path;
        }
    }
}
