/*
 * The tool setup of the robot group: one ToolMapping per cutter tag. UpdateRobotGroup applies the
 * mappings to the program groups of RobotGroup: each group gets the tool data mapped to its
 * cutter tag, and a tag with no mapping yet gets one, holding the group's current tool data.
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable]
    public class ToolSetup
    {
        public List<ToolMapping> ToolMappingList = new List<ToolMapping>();

        /// <summary>
        /// The path data the mappings apply to; the owner of both sets it.
        /// </summary>
        [NonSerialized]
        public RobotGroupData RobotGroup;

        public void UpdateRobotGroup()
        {
            if (RobotGroup == null)
            {
                return;
            }
            foreach (ProgramGroupData program in RobotGroup.PathCollectionList)
            {
                ToolMapping mapping = ToolMappingList.Find(m => m.CutterTag == program.CutterTag);
                if (mapping == null)
                {
                    mapping = new ToolMapping();
                    mapping.CutterTag = program.CutterTag;
                    mapping.ToolData = program.ToolData;
                    ToolMappingList.Add(mapping);
                }
                else if (mapping.ToolData != null)
                {
                    program.ToolData = mapping.ToolData;
                }
            }
        }
    }
}
