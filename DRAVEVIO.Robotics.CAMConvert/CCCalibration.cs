/*
 * Groups the calibration points of one work object under a RAPID procedure name. The work object
 * is not serialized; its name is captured when saving and looked up again in the active station's
 * active task when loading.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Machining;
using System;
using System.Runtime.Serialization;

namespace DRAVEVIO.Robotics.CAMConvert
{
    [Serializable]
    public class CCCalibration : ISerializable
    {
        private string _workObjectName;
        public string Name
        {
            get;
            set;
        }

        public CCCalibPoint[] CalibPoints { get; set; }

        [NonSerialized]
        private RsWorkObject _workObject;
        public RsWorkObject WorkObject
        {
            get { return _workObject; }
            set { _workObject = value; }
        }

        public CCCalibration(String name)
        {
            Name = name;
            // Five slots are allocated but left null until points are assigned.
            CalibPoints = new CCCalibPoint[5];
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            _workObjectName = WorkObject != null ? WorkObject.Name : null;

            SerializationHelper.GetObjectData(info, null, this);
        }

        protected CCCalibration(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetObjectData(info, null, this);

            WorkObject = StationEntity.GetWorkObject(Station.ActiveStation.ActiveTask, _workObjectName);
            // If the active task has no work object with the saved name, its active work object is
            // used instead.
            if (WorkObject == null)
            {
                WorkObject = Station.ActiveStation.ActiveTask.ActiveWorkObject;
            }
        }
    }
}
