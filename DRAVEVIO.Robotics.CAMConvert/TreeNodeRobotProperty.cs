/*
 * Groups the robot-wide settings nodes under one parent; adds no behavior beyond the TreeNodeCAM
 * base.
 */
namespace DRAVEVIO.Robotics.CAMConvert
{
	/// <summary>
	/// This class of node is the parent node for all kinds of configures for exportiong robot programs
	/// </summary>
	public class TreeNodeRobotProperty:TreeNodeCAM
	{
		
		public TreeNodeRobotProperty(string name,int imgindex) : base(name,imgindex)
		{
			
		}
		
	}
}
