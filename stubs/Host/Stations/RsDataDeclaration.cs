// Stand-in for the host program: a RAPID data declaration of a task (tool data, work object,
// robot target). Every declaration is global in its task.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public abstract class RsDataDeclaration : ProjectObject
    {
        /// <summary>The task holding the declaration, or null while it is not in one.</summary>
        internal RsTask Task
        {
            get { return Parent as RsTask; }
        }
    }
}
