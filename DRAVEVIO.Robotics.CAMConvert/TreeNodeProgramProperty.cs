/*
 * Browser node for a program group's property entry; it adds nothing to TreeNodeCAM and only hands
 * the name, image index and program group to the base.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.CAMConvert.Resources;
using DRAVEVIO.Robotics.CAMConvert.GraphicsArm;
using DRAVEVIO.Robotics.CAMConvert.Graphics;



namespace DRAVEVIO.Robotics.CAMConvert
{
    public class TreeNodeProgramProperty : TreeNodeCAM
    {
        public TreeNodeProgramProperty(string name, int imgindex, ProgramGroup prg)
            : base(name, imgindex, prg)
        {
        }
    }
}
