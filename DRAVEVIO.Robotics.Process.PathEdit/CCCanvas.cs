/*
 * Keeps a list of every temporary graphic it draws in the active station, so that they can be
 * hidden, attached to a work object or deleted together. Each Draw method asks the station's
 * temporary graphics collection for one shape and records it, and Clear and Remove delete the
 * shapes again. Arcs and circles through three points are placed on a frame built from the fitted
 * circle's centre and normal. Arc angles are measured around that frame's X axis.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Math;
using System.Drawing;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
	public class CCCanvas
	{
		/// <summary>
		/// Taken from the active project with an as-cast, so it is null when that project is not a
		/// Station. Clear, Remove and most Draw methods go through it.
		/// </summary>
		private Station _station;
        private List<TemporaryGraphic> _tgList;
        private bool _visible;

		public CCCanvas()
		{
			_station = Project.ActiveProject as Station;
            _tgList = new List<TemporaryGraphic>();

            Visible = true;
		}

        public bool Visible
        {
            get { return _visible; }
            set
            {
                // Graphics are updated only when the flag actually changes, so setting the same
                // value again does nothing.
                if (_visible != value)
                {
                    _visible = value;
                    foreach (TemporaryGraphic tg in _tgList)
                    {
                        tg.Visible = _visible;
                    }
                }
            }
        }

        /// <summary>
        /// Clear all the temporary graphics in the list
        /// </summary>
        public void Clear()
        {
            foreach (TemporaryGraphic tg in _tgList)
            {
                _station.TemporaryGraphics.Remove(tg);
                tg.Delete();
            }
			// The station is refreshed once, after all removals, and not once per graphic. The
			// list is emptied only afterwards because the loop above iterates it.
			_station.TemporaryGraphics.Update();
            _tgList.Clear();
        }
		
        /// <summary>
        /// Remove a specific temporary graphic
        /// </summary>
        /// <param name="tg">The one to be removed</param>
        public void Remove(TemporaryGraphic tg)
        {
            _station.TemporaryGraphics.Remove(tg);
            tg.Delete();
            _tgList.Remove(tg);
        }

		public void Attach(RsWorkObject wobj)
		{
			// Only graphics already in the list are attached; shapes drawn after this call are
			// not.
			foreach (TemporaryGraphic tg in _tgList)
			{
				tg.Attach(wobj);
			}
		}
		/// <summary>
        /// Draw a line between two points
        /// </summary>
        public void DrawLine(Vector3 start, Vector3 end, double width, Color color)
        {
            TemporaryGraphic tg = _station.TemporaryGraphics.DrawLine(start, end, width, color);
            _tgList.Add(tg);
        }

        /// <summary>
        /// Draw a circle by radius
        /// </summary>
        public void DrawCircle(Matrix4 center, double radius, double width, Color color)
        {
            // Rebuilding the matrix from its translation and quaternion keeps only position and
            // rotation and drops any scale in the given frame.
            center = new Matrix4(center.Translation, center.Quaternion);
            TemporaryGraphic tg = Station.ActiveStation.TemporaryGraphics.DrawCircle(center, radius, width, color);
            _tgList.Add(tg);
        }

        public void DrawBox(Matrix4 center, Vector3 size, Color color)
        {
            // Shifts the origin back by half the size along the frame's own axes, so a box drawn
            // from that origin is centred on the given frame. For a size of (0.2, 0.1, 0.4) the
            // origin moves by (-0.1, -0.05, -0.2) locally.
            center.TranslateLocal(-size / 2);
            TemporaryGraphic tg = Station.ActiveStation.TemporaryGraphics.DrawBox(center, size, color);
            _tgList.Add(tg);
        }

        public void DrawArrow(Vector3 start, Vector3 end, double tipLength, double width, Color color)
        {
             TemporaryGraphic tg = _station.TemporaryGraphics.DrawArrow(end, start, tipLength, width, color); 
            _tgList.Add(tg);
        }

        public void DrawArc(Vector3 p1, Vector3 p2, Vector3 p3, double width, Color color)
        {
            double r = -1;
            Vector3 c = new Vector3();
            Vector3 n = new Vector3();
            // Nothing is drawn when the three-point fit returns false.
            if (MathFunctions.ThreePointCircle(p1, p2, p3, ref r, ref c, ref n))
            {
                Vector3 dx = p1 - c;
                Vector3 dy = n.Cross(dx);
                dx.Normalize();
                dy.Normalize();
                n.Normalize();

                // Builds a frame at the circle centre. Its X axis points from p1 toward the centre
                // and its Z axis is opposite to the fitted normal. All arc angles below are
                // measured in this frame.
                Matrix4 mat = new Matrix4(-dx, dy, -n, c);
                double angle1 = GetPointAngleRelativeXAxis(mat, p1);
                double angle2 = GetPointAngleRelativeXAxis(mat, p2);
                double angle3 = GetPointAngleRelativeXAxis(mat, p3);
                double angleStart = System.Math.Min(angle1, angle3);
                double angleEnd = System.Math.Max(angle1, angle3);
                // If the middle point's angle lies outside the range between the end points, the
                // arc passes through angle 0 and is drawn as two pieces. For example, angles of
                // 300°, 10° and 60° for p1, p2 and p3 give a start of 60° and an end of 300°, so
                // 300°–360° and 0°–60° are drawn.
                if (angle2 > angleEnd || angle2 < angleStart)
                {
                    TemporaryGraphic tg = _station.TemporaryGraphics.DrawArc(mat, r, angleEnd, 2 * System.Math.PI, width, color);
                    _tgList.Add(tg);
                    tg = _station.TemporaryGraphics.DrawArc(mat, r, 0, angleStart, width, color);
                    _tgList.Add(tg);
                }
                else
                {
                    TemporaryGraphic tg = _station.TemporaryGraphics.DrawArc(mat, r, angleStart, angleEnd, width, color);
                    _tgList.Add(tg);
                }
            }
        }

        public TemporaryGraphic DrawFrame(RobotTarget target, bool bFirst)
        {
            Matrix4 mat = target.MatInWobj0;
            // TargetInfoHelper.MatMM2M takes the matrix by ref, so its result replaces mat before
            // drawing.
            TargetInfoHelper.MatMM2M(ref mat);
            // The first selected target gets a frame twice the size of the others (0.03 against
            // 0.015).
            TemporaryGraphic tg = _station.TemporaryGraphics.DrawFrame(mat, bFirst ? 0.03 : 0.015, 2);
            _tgList.Add(tg);
            return tg;
        }

        protected double GetPointAngleRelativeXAxis(Matrix4 mat, Vector3 point)
        {
            Vector3 sx = point.Subtract(mat.Translation);
            sx.Normalize();
            // Converts the unit direction from the frame origin into the frame's local axes, so
            // the angle is taken against the frame's own X axis.
            Vector3 vxLocal = sx.TransformVector(Matrix4.Identity, mat);
            double angle = vxLocal.Angle(new Vector3(1, 0, 0));
            // The angle between two vectors only spans 0 to π, so points below the local X axis
            // are mirrored to give the full 0 to 2π. A local direction of (0, -1, 0) gives π/2,
            // which then becomes 3π/2.
            if (vxLocal.y < 0)
            {
                angle = 2 * System.Math.PI - angle;
            }
            return angle;
        }

        public TemporaryGraphic DrawCircle(Vector3 p1, Vector3 p2, Vector3 p3, Color color)
        {
            double r = 0;
            Vector3 c = new Vector3(), n = new Vector3();
            MathFunctions.ThreePointCircle(p1, p2, p3, ref r, ref c, ref n);
            Vector3 dx = p1 - c;
            Vector3 dy = n.Cross(dx);
            dx.Normalize();
            dy.Normalize();
            n.Normalize();
            Matrix4 mat = new Matrix4(-dx, dy, -n, c);
            // This graphic is not added to the list, so Clear, Visible and Attach never affect it;
            // the caller owns the returned graphic.
            return _station.TemporaryGraphics.DrawCircle(mat, r, 2, color);
        }
	}
	
}
