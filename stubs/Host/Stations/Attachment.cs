// Stand-in for the host program: one attachment of the station: the child object follows the
// parent object.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class Attachment
    {
        public Attachment(ProjectObject attachmentParent, ProjectObject attachmentChild)
        {
            AttachmentParent = attachmentParent;
            AttachmentChild = attachmentChild;
        }

        public ProjectObject AttachmentParent { get; }

        public ProjectObject AttachmentChild { get; }
    }
}
