// Stand-in for the host program: the attachments of a station.
using System.Collections;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class AttachmentCollection : IEnumerable<Attachment>
    {
        private readonly List<Attachment> _attachments = new List<Attachment>();

        internal AttachmentCollection()
        {
        }

        public int Count
        {
            get { return _attachments.Count; }
        }

        public void Add(Attachment attachment)
        {
            _attachments.Add(attachment);
        }

        public IEnumerator<Attachment> GetEnumerator()
        {
            return _attachments.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
