/*
 * The program browser as the add-in sees it: a tree that can be rebuilt from the robot group data.
 */
namespace DRAVEVIO.Robotics.CAMConvert
{
    public interface IPostTree
    {
        /// <summary>
        /// Rebuilds the tree from CAMConvertMainDatas.Instance.RobotGroupRoot.
        /// </summary>
        void UpdateTree();
    }
}
