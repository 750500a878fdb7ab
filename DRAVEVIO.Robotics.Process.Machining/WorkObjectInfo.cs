/*
 * Holds work-object data with default values and writes it as one robot-program declaration: PERS
 * wobjdata Name := [hold,programmed,"unit",[user frame],[object frame]], with frame parts
 * formatted by ExportHelper.
 */
namespace DRAVEVIO.Robotics.Process.Machining
{
    using DRAVEVIO.Robotics.Math;

    public class WorkObjectInfo
    {
        public string Name;
        public bool RobotHold;
        public bool UserFrameProgrammed;
        public string MechanicalUnit;
        public Vector3 UserFramePos;
        public Quaternion UserFrameRotate;
        public Vector3 ObjectFramePos;
        public Quaternion ObjectFrameRotate;

        /// <summary>
        /// Defaults give a work object not held by the robot, with a programmed user frame offset
        /// from the origin, no mechanical unit and an identity object frame.
        /// </summary>
        public WorkObjectInfo()
        {
            this.RobotHold = false;
            this.UserFrameProgrammed = true;
            this.MechanicalUnit = string.Empty;
            this.UserFramePos = new Vector3(600, 0, 100);
            this.UserFrameRotate = Quaternion.Identity;
            this.ObjectFramePos = Vector3.ZeroVector;
            this.ObjectFrameRotate = Quaternion.Identity;
        }
        public override string ToString()
        {
            string strTmp = "PERS wobjdata " + this.Name + " := ";
            strTmp += "[";
            strTmp += this.RobotHold.ToString().ToUpper() + ",";
            strTmp += this.UserFrameProgrammed.ToString().ToUpper() + ",";
            // The unit name is wrapped in double quotes; the empty default writes two quotes with
            // nothing between.
            strTmp += "\"" + this.MechanicalUnit + "\",";
            strTmp += "[";
            strTmp += ExportHelper.GetStringFromVector3(this.UserFramePos) + ",";
            strTmp += ExportHelper.GetStringFromQuaternion(this.UserFrameRotate);
            strTmp += "],";
            strTmp += "[";
            strTmp += ExportHelper.GetStringFromVector3(this.ObjectFramePos) + ",";
            strTmp += ExportHelper.GetStringFromQuaternion(this.ObjectFrameRotate);
            strTmp += "]";
            strTmp += "]";
            return strTmp;
        }
    }
}
