/*
 * Draws an operation's tool path in the graphics as a point cloud: one point per CNC target, in
 * metres, placed through the active work object's frame since the tool path is given in mm in
 * that work object. Attach ties the cloud to the work object so that it follows when the work
 * object moves; Show and Hide switch it, and Clear deletes it.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert.Graphics
{
    public class ToolPathPreview
    {
        private TemporaryGraphic _cloud;

        /// <summary>
        /// Replaces any cloud drawn before; an empty tool path draws nothing.
        /// </summary>
        public void DrawPointCloud(List<TargetInfo> toolPath)
        {
            Clear();
            if (toolPath == null || toolPath.Count == 0)
            {
                return;
            }
            Vector3[] points = new Vector3[toolPath.Count];
            for (int i = 0; i < toolPath.Count; i++)
            {
                points[i] = toolPath[i].Mat.Translation / 1000.0;
            }
            Station station = Station.ActiveStation;
            Matrix4 frame = station.ActiveTask.ActiveWorkObject.ObjectFrame.GlobalMatrix;
            _cloud = station.TemporaryGraphics.DrawPointCloud(frame, points, Color.MediumSlateBlue, 2);
        }

        public void Attach()
        {
            if (_cloud != null)
            {
                _cloud.Attach(Station.ActiveStation.ActiveTask.ActiveWorkObject);
            }
        }

        public void Show()
        {
            if (_cloud != null)
            {
                _cloud.Visible = true;
            }
        }

        public void Hide()
        {
            if (_cloud != null)
            {
                _cloud.Visible = false;
            }
        }

        public void Clear()
        {
            if (_cloud != null)
            {
                _cloud.Delete();
                _cloud = null;
            }
        }
    }
}
