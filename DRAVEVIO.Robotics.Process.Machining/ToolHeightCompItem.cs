/*
 * A numbered tool-height compensation entry with a value and an optional comment, which can be
 * filled from the first three cells of a Windows Forms grid row.
 */
using System;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable]
    public class ToolHeightCompItem
    {
        public int Number { get; set; }
        public double Value { get; set; }
        public string Comment { get; set; }

        //Creates an empty tool-height item
        public ToolHeightCompItem()
        {
        }

        //Creates a tool-height item by specifying the register number, tool height and the comment.
        public ToolHeightCompItem(int number, double value, string comment)
        {
            Number = number;
            Value = value;
            Comment = comment;
        }

        /// <summary>
        /// Leaves the comment as an empty string.
        /// </summary>
        public ToolHeightCompItem(int number, double value)
            : this(number, value, string.Empty)
        {
        }

        /// <summary>
        /// Cell 0 is parsed as the number and cell 1 as the value. Either one throws if it is empty
        /// or not numeric, and double.Parse uses the current culture's decimal separator.
        /// </summary>
        public void SetData(DataGridViewRow row)
        {
            Number = int.Parse(row.Cells[0].Value.ToString());
            Value = double.Parse(row.Cells[1].Value.ToString());
            // An empty comment cell becomes an empty string, so Comment is never null after this
            // call.
            if (row.Cells[2].Value != null)
            {
                Comment = row.Cells[2].Value.ToString();
            }
            else
            {
                Comment = string.Empty;
            }
        }
    }
}
