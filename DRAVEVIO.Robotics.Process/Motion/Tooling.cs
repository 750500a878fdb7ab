/*
 * The tool as the inverse kinematics uses it: its name and the pose of its tool centre point. A
 * robot-held tool's frame is relative to the robot's flange; a stationary tool's frame (the robot
 * then holds the work object) is in the world. Metres and radians, as the host gives them.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Motion
{
    public class Tooling
    {
        public Tooling(RsToolData toolData)
        {
            this.Name = toolData.Name;
            this.RobotHold = toolData.RobotHold;
            this.Frame = toolData.Frame.Matrix;
        }

        public string Name { get; private set; }

        public bool RobotHold { get; private set; }

        public Matrix4 Frame { get; private set; }
    }
}
