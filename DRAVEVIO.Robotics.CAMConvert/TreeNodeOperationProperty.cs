/*
 * Browser node for an operation's property entry; it adds no behaviour and hands the name, image
 * index and operation to TreeNodeCAM.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.CAMConvert.Resources;
using DRAVEVIO.Robotics.CAMConvert.GraphicsArm;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class TreeNodeOperationProperty : TreeNodeCAM
    {

        public TreeNodeOperationProperty(string name, int imgindex, Operation opr)
            : base(name, imgindex, opr)
        {
        }
    }
}
