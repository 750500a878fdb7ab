/*
 * Keeps the add-in's data with the station, so that it is saved into the station file and comes
 * back when the station is opened again. OnSave writes the root data (CAMConvertMainDatas: the
 * robot group with its programs, operations and settings, the tool setup and the five-axis
 * parameters) with the binary formatter, and the path data of the programs (RgData, which the
 * robot group does not serialize) through PathDataSerializer, each as a Base64 attribute of the
 * station. OnLoad reads both back, makes them the current data and rebuilds the links and station
 * objects that are not serialized: the robot configuration, the path data of each program and
 * operation, and the tool data of the tool setup, found again by name.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class StationSerializer
    {
        /// <summary>
        /// Attribute names under which the station keeps the two parts of the add-in's data.
        /// </summary>
        public const string MAINDATA_KEY = "CAMConvert.MainDatas";
        public const string PATHDATA_KEY = "CAMConvert.PathDatas";

        /// <summary>
        /// Stores the current data in the active station; without a station there is nothing to
        /// store it in.
        /// </summary>
        public void OnSave()
        {
            Station station = Station.ActiveStation;
            if (station == null)
            {
                return;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, CAMConvertMainDatas.Instance);
                station.Attributes[MAINDATA_KEY] = Convert.ToBase64String(stream.ToArray());
            }

            using (MemoryStream stream = new MemoryStream())
            {
                PathDataSerializer.Write(stream, CAMConvertMainDatas.Instance.RobotGroupRoot.RgData);
                station.Attributes[PATHDATA_KEY] = Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// Replaces the current data with the data stored in the active station. A station that
        /// holds no data of the add-in leaves the current data as it is. The robot group's
        /// settings are linked to the station objects again by Restore, and the path data is set
        /// through RgData, which hands each program and operation its entry.
        /// </summary>
        public void OnLoad()
        {
            Station station = Station.ActiveStation;
            string mainText;
            if (station == null || !station.Attributes.TryGetValue(MAINDATA_KEY, out mainText))
            {
                return;
            }

            CAMConvertMainDatas datas;
            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(mainText)))
            {
                datas = (CAMConvertMainDatas)new BinaryFormatter().Deserialize(stream);
            }

            RobotGroupData rgData = new RobotGroupData();
            string pathText;
            if (station.Attributes.TryGetValue(PATHDATA_KEY, out pathText))
            {
                using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(pathText)))
                {
                    rgData = PathDataSerializer.Read(stream);
                }
            }

            CAMConvertMainDatas.Instance = datas;
            datas.RobotGroupRoot.Restore();
            datas.RobotGroupRoot.RgData = rgData;

            RsTask task = station.ActiveTask;
            foreach (ToolMapping mapping in datas.ToolSetup.ToolMappingList)
            {
                mapping.ToolData = StationEntity.GetToolData(task, mapping.ToolDataName);
            }
            datas.ToolSetup.RobotGroup = rgData;
        }
    }
}
