/*
 * Holds one move's motion type and up to two edit points. SimPathProcedure fills Target1 from the
 * circular point and Target2 from the to point.
 */
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;


namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// Move instruction for simulation whose targets can be set
    /// </summary>
    public class SimMoveInstruction
    {
        public MotionType MotionType;
        public EditPoint Target1;
        public EditPoint Target2;
        public SimMoveInstruction(MotionType motionType)
        {
            MotionType = motionType;
        }
    }
}
