/*
 * Holds tool data with default values and writes it as one robot-program declaration of the form
 * PERS tooldata Name := [hold,[position,rotation],[mass,centre of gravity,axes of
 * moment,ix,iy,iz]]. Vector and quaternion parts are formatted by ExportHelper.
 */
namespace DRAVEVIO.Robotics.Process.Machining
{
    using System.Globalization;
    using DRAVEVIO.Robotics.Math;

    public class MachToolDataInfo
    {
        public string Name;
        public bool RobotHold;
        public Vector3 ToolFramePos;
        public Quaternion ToolFrameRotate;
        public double Mass;
        public Vector3 CenterOfGravity;
        public Quaternion AxesOfMoment;
        public Vector3 Inertia;

        /// <summary>
        /// Defaults give a robot-held tool with a set frame offset and rotation, a mass and centre
        /// of gravity, identity axes of moment and zero inertia.
        /// </summary>
        public MachToolDataInfo()
        {
            this.RobotHold = true;
            this.ToolFramePos = new Vector3(70, 0, 200);
            this.ToolFrameRotate = new Quaternion(0, 0.7853981633974483, 0);
            this.Mass = 3;
            this.CenterOfGravity = new Vector3(20, 0, 70);
            this.AxesOfMoment = Quaternion.Identity;
            this.Inertia = Vector3.ZeroVector;
        }

        public override string ToString()
        {
            string strTmp = "PERS tooldata " + this.Name + " := ";
            strTmp += "[";
            // bool.ToString gives True or False, and ToUpper turns that into TRUE or FALSE.
            strTmp += this.RobotHold.ToString().ToUpper() + ",";
            strTmp += "[" + ExportHelper.GetStringFromVector3(this.ToolFramePos);
            strTmp += "," + ExportHelper.GetStringFromQuaternion(this.ToolFrameRotate) + "],";
            strTmp += "[";
            strTmp += this.Mass.ToString(CultureInfo.InvariantCulture) + ",";
            strTmp += ExportHelper.GetStringFromVector3(this.CenterOfGravity) + ",";
            strTmp += ExportHelper.GetStringFromQuaternion(this.AxesOfMoment) + ",";
            // Inertia is written as three bare numbers rather than through the vector formatter.
            strTmp += this.Inertia.x.ToString(CultureInfo.InvariantCulture) + ",";
            strTmp += this.Inertia.y.ToString(CultureInfo.InvariantCulture) + ",";
            strTmp += this.Inertia.z.ToString(CultureInfo.InvariantCulture);
            strTmp += "]";
            strTmp += "]";
            return strTmp;
        }
    }
}
