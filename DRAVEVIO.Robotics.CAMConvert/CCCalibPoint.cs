/*
 * Holds a named calibration point and its position, and hands both directions of its custom
 * serialization to SerializationHelper.
 */
using DRAVEVIO.Robotics.Math;
using System;
using System.Runtime.Serialization;

namespace DRAVEVIO.Robotics.CAMConvert
{
    [Serializable]
    public class CCCalibPoint : ISerializable
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private Vector3 _position;
        public Vector3 Position
        {
            get { return _position; }
            set { _position = value; }
        }
        /// <summary>
        /// Only the name is set here; Position keeps its default until assigned, for example by the
        /// editor's Apply.
        /// </summary>
        public CCCalibPoint(string name)
        {
            Name = name;
        }
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetObjectData(info, null, this);
        }
        protected CCCalibPoint(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetObjectData(info, null, this);
        }
    }
}
