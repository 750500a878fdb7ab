// Stand-in for the host program: a RAPID work object. The user frame lies on the flange of the
// task's robot when the robot holds the work object, else on the flange of the mechanical unit
// named by UserFrameMechanicalUnit, else in the world; the object frame lies in the user frame.
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsWorkObject : RsDataDeclaration
    {
        public RsWorkObject()
        {
            UserFrame = new Transform(this, UserFrameParent);
            ObjectFrame = new Transform(this, () => UserFrame.GlobalMatrix);
            UserFrameProgrammed = true;
        }

        /// <summary>True when the robot holds the work object (the tool is then stationary).</summary>
        public bool RobotHold { get; set; }

        /// <summary>True when the user frame is fixed; false when a mechanical unit moves it.</summary>
        public bool UserFrameProgrammed { get; set; }

        /// <summary>The name of the mechanical unit that moves the user frame, or null.</summary>
        public string UserFrameMechanicalUnit { get; set; }

        public Transform UserFrame { get; }

        public Transform ObjectFrame { get; }

        private Matrix4 UserFrameParent()
        {
            if (Task == null)
            {
                return Matrix4.Identity;
            }
            if (RobotHold && Task.Mechanism != null)
            {
                return Task.Mechanism.GetFlangeMatrix();
            }
            if (string.IsNullOrEmpty(UserFrameMechanicalUnit))
            {
                return Matrix4.Identity;
            }
            foreach (RsMechanicalUnit unit in RsIrc5Controller.FindMechanicalUnitsByTask(Task))
            {
                if (unit.Name == UserFrameMechanicalUnit)
                {
                    return unit.Mechanism.GetFlangeMatrix();
                }
            }
            return Matrix4.Identity;
        }
    }
}
