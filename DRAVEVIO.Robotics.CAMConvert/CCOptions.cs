/*
 * The add-in's options, edited on the pages of the Options dialog and kept in
 * UICAMConverterSettings. Import: whether operations with fewer than MinPoints targets are merged
 * with their neighbour, and the G43 tool height compensation table the G-code parser reads.
 * Speed: the system speed data of the controller (SpeedList) and the user's own speed data
 * (CustomSpeedList), which the export and the simulation program declare and which UpdateSpeed
 * gives to the instructions whose TCP speed they match. Path editor: whether target positions are
 * shown absolute (0) or relative (1). Target configuration: the height, in mm, of the layer in
 * which the external axis preview is drawn.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert
{
    [Serializable]
    public class CCOptions
    {
        /// <summary>
        /// TCP speeds in mm/s of the controller's predefined speed data v5 ... v7000; each has the
        /// default reorientation and external axis speeds of Speedinfo.
        /// </summary>
        private static readonly double[] SystemSpeeds = { 5, 10, 20, 30, 40, 50, 60, 80, 100, 150, 200, 300, 400, 500, 600, 800, 1000, 1500, 2000, 2500, 3000, 4000, 5000, 6000, 7000 };

        private List<ToolHeightCompItem> _toolHeightCompList = new List<ToolHeightCompItem>();
        private List<Speedinfo> _speedList = new List<Speedinfo>();
        private List<Speedinfo> _customSpeedList = new List<Speedinfo>();

        public CCOptions()
        {
            MinPoints = 100;
            foreach (double tcp in SystemSpeeds)
            {
                Speedinfo speed = new Speedinfo("v" + tcp, tcp, 500);
                speed.isSystem = true;
                _speedList.Add(speed);
            }
        }

        public bool MergeOperationEnabled { get; set; }

        /// <summary>
        /// 100 at first, the least value the import page accepts.
        /// </summary>
        public int MinPoints { get; set; }

        public List<ToolHeightCompItem> ToolHeightCompList
        {
            get { return _toolHeightCompList; }
        }

        public List<Speedinfo> SpeedList
        {
            get { return _speedList; }
        }

        /// <summary>
        /// The list itself is handed to the program generator, which declares its entries and adds
        /// the speeds it makes for the feeds of the path.
        /// </summary>
        public List<Speedinfo> CustomSpeedList
        {
            get { return _customSpeedList; }
        }

        public int PositionMethod { get; set; }

        public double ExAxisPreviewHeight { get; set; }

        /// <summary>
        /// Gives each instruction of a newly converted path the first of the user's speed data
        /// whose TCP speed equals the instruction's speed, so the export writes that name instead
        /// of a generated one; instructions without such a speed keep their speed info. The match
        /// is on the TCP speed alone, whatever the station of the conversion settings.
        /// </summary>
        public void UpdateSpeed(List<RobotInstructionNode> path, PathConvertSettings settings)
        {
            if (path == null)
            {
                return;
            }
            foreach (RobotInstructionNode node in path)
            {
                Speedinfo speed = _customSpeedList.Find(item => item.TCP.AlmostEquals(node.Speed));
                if (speed != null)
                {
                    node.SpeedInfo = speed;
                }
            }
        }
    }
}
