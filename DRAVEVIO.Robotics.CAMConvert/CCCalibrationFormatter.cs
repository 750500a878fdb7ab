/*
 * Turns a calibration collection into the text of a RAPID module and writes it to a file. Each
 * point yields two CONST robtarget declarations, its position and a companion at the origin named
 * with a _c suffix. Each calibration yields a PROC calling CalibWOBJ with the work object and both
 * point lists. Format fills the CalibrationTemplate resource with these, and ToFile saves the
 * result.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class CCCalibrationFormatter
    {
        public CCCalibrationCollection CalibrationCollection { get; set; }

        public CCCalibrationFormatter(CCCalibrationCollection calibrationCollection)
        {
            CalibrationCollection = calibrationCollection;
        }
        public string Format(CCCalibPoint calibPoint)
        {
            // Orientation is the identity quaternion, configuration zero and the six external axes
            // 9E9; the position is in metres and RAPID takes mm, so a point P1 at (0.01, 0.02,
            // 0.03) gives CONST robtarget P1:=[[10,20,30],...].
            return String.Format(CultureInfo.InvariantCulture, "CONST robtarget {0}:=[[{1},{2},{3}],[1,0,0,0],[0,0,0,0],[9E9,9E9,9E9,9E9,9E9,9E9]];",
                calibPoint.Name, calibPoint.Position.x * 1000, calibPoint.Position.y * 1000, calibPoint.Position.z * 1000);
        }

        public string FormatC(CCCalibPoint calibPoint)
        {
            return String.Format("CONST robtarget {0}_c:=[[0,0,0],[1,0,0,0],[0,0,0,0],[9E9,9E9,9E9,9E9,9E9,9E9]];",
                                 calibPoint.Name);
        }

        public string FormatDeclaration(CCCalibration calibration)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in calibration.CalibPoints)
            {
                sb.Append("\t" + Format(item) + "\n");
                sb.Append("\t" + FormatC(item) + "\n");
            }
            return sb.ToString();
        }

        public string FormatProc(CCCalibration calibration)
        {
            // For calibration Cal1 on work object wobj1 with points A and B this gives PROC Cal1()
            // calling CalibWOBJ wobj1,A,B,A_c,B_c; so all positions come before all companions.
            return
                String.Format("\tPROC {0}()\n\t\tCalibWOBJ {1},{2},{3};\n\tENDPROC\n", calibration.Name, calibration.WorkObject.Name,
                              String.Join(",", calibration.CalibPoints.Select(item => item.Name)),
                              String.Join(",", calibration.CalibPoints.Select(item => item.Name + "_c")));
        }

        public string Format()
        {
            string template = DRAVEVIO.Robotics.CAMConvert.Properties.Resources.CalibrationTemplate;

            StringBuilder declares = new StringBuilder();
            StringBuilder procedures = new StringBuilder("\n");

            foreach (var item in CalibrationCollection.Calibrations)
            {
                declares.Append(FormatDeclaration(item));
                declares.Append("\n");
                procedures.Append(FormatProc(item));
                procedures.Append("\n");
            }

            // The markers are a backslash followed by {0} or {1}, not String.Format placeholders,
            // so other braces in the template stay as they are.
            template = template.Replace("\\{0}", declares.ToString());
            template = template.Replace("\\{1}", procedures.ToString());

            return template;
        }
        public bool ToFile(ExportSettings settings)
        {
            bool ret = false;

            string tempPath = settings.exportUserDefinedAtts.ModuleName + "\\";
            // With ModuleName M1 the file is M1_CalibData.mod in a folder M1 under the export
            // folder. That folder is not created here, so if it is missing the write fails, a
            // warning is logged and false is returned.
            string filename = Path.GetFullPath(settings.exportBaseAtts._fileFord + "\\" + tempPath + settings.exportUserDefinedAtts.ModuleName + "_CalibData.mod");
            StreamWriter sw = null;

            try
            {
                sw = new StreamWriter(filename);
                sw.Write(Format());
                ret = true;
            }
            catch (Exception ex)
            {
                Logger.AddMessage(new LogMessage("Save CalibData Failed! " + ex.ToString(), LogMessageSeverity.Warning));
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }

            return ret;
        }
    }
}
