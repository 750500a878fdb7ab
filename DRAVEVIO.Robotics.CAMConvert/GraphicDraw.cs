/*
 * Draws and removes temporary preview graphics in the active station for a tool path: a point
 * cloud of its targets, small frame markers around the path centre, a circle with two half arcs,
 * dashed direction lines and free lines, circles and boxes. Target positions arrive in millimetres
 * and are scaled to metres, then placed relative to the active work object's global frame, which
 * targetlist supplies together with the path's mean point and a bounding radius. UpdataList has to
 * run before the drawing methods, because the centre and radius come from it. Every drawn item is
 * kept in a field or list so the matching delete method can remove it. The Points_Show and
 * LineShow flags make each redraw clear the previous graphics first, and RobotJump moves the robot
 * to a target's joint values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Drawing;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Process.Machining;
using System.Windows.Forms;
namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Instance returns one shared object created at type load; it owns one targetlist and every
    /// preview graphic it draws, so callers that draw and delete through it act on the same
    /// graphics.
    /// </summary>
    class GraphicDraw//关于预览图形的绘制类
    {
        public static GraphicDraw Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Frame markers drawn by the axis, follow and fixtool previews; DeletePrewviewAxisPoints
        /// deletes each one and empties the list.
        /// </summary>
        List<MatrixPointGraphic> _points = new List<MatrixPointGraphic>();
        /// <summary>
        /// Line graphics from DrawPrewviewDotLine, DrawLine, DrawCircle and DrawBox;
        /// DeletePrewviewDotLine removes all of them together.
        /// </summary>
        List<TemporaryGraphic> _graphics = new List<TemporaryGraphic>();
        /// <summary>
        /// Holds the current path targets plus their mean point and radius, refreshed by
        /// UpdataList.
        /// </summary>
        private targetlist list;
        /// <summary>
        /// Single point cloud handle, deleted before each redraw so that at most one cloud is shown
        /// through it.
        /// </summary>
        TemporaryGraphic tgPointCloud;
        TemporaryGraphic circle;
        TemporaryGraphic arcX;
        TemporaryGraphic arcY;
        static GraphicDraw instance = new GraphicDraw();
        /// <summary>
        /// True while markers, circle and arcs are shown; the draw methods test it to clear the old
        /// preview first.
        /// </summary>
        bool Points_Show = false;
        /// <summary>
        /// True while dashed lines are shown; DrawPrewviewDotLine tests it to clear the old lines
        /// before drawing.
        /// </summary>
        bool LineShow = false;
        public GraphicDraw()
        {
            list = new targetlist();
        }

        /// <summary>
        /// Passes the targets to targetlist, which keeps the reference and recomputes the midpoint
        /// and radius that every preview uses.
        /// </summary>
        public void UpdataList(List<TargetInfo> Targets)
        {
            this.list.UpdataList(Targets);
        }

        /// <summary>
        /// Scans all UI windows and returns the last one whose control is a graphics view, or null
        /// when none is open.
        /// </summary>
        private GraphicControl GetGraphicsControl()
        {
            GraphicControl control = null;
            foreach (Window window in UIEnvironment.Windows)
            {
                if (window.Control is GraphicControl)
                {
                    control = (GraphicControl)window.Control;
                }
            }
            return control;
        }

        /// <summary>
        /// Does nothing when there is no graphics view or it cannot take focus.
        /// </summary>
        private void SetViewCenter(Vector3 center)
        {
            GraphicControl control = GetGraphicsControl();
            if (control != null && control.CanFocus)
            {
                control.ViewCenter(center, 0.15f);
            }
        }

        /// <summary>
        /// Same lookup and focus check as SetViewCenter, then zooms by amount.
        /// </summary>
        private void SetViewZoom(float amount)
        {
            GraphicControl control = GetGraphicsControl();
            if (control != null && control.CanFocus)
            {
                control.Zoom(amount, 0.15f);
            }
        }

        /// <summary>
        /// The midpoint is in metres relative to the work object, so it is mapped through the work
        /// object's global frame into world coordinates before the view is centred on it; before
        /// any UpdataList it is the zero vector, which centres on the work object origin.
        /// </summary>
        public void SetProperViewForTargetSettings()
        {
            if (list == null) return;

            Vector3 center = list.midpoint.TransformPoint(list.origin, Matrix4.Identity);
            SetViewCenter(center);
        }

        /// <summary>
        /// Output keeps the order and count of the input, dividing each translation by 1000; for
        /// example (1500, -200, 50) becomes (1.5, -0.2, 0.05).
        /// </summary>
        private Vector3[] vecPoints(List<TargetInfo> arrPoints)
        {
            Vector3[] returnPoints = new Vector3[arrPoints.Count];
            for (int i = 0; i < arrPoints.Count; i++)
            {
                TargetInfo t = arrPoints[i];
                //0.001是了为了将毫米换算成米
                Vector3 point = new Vector3(t.Mat.Translation.x / 1000,
                                             t.Mat.Translation.y / 1000,
                                             t.Mat.Translation.z / 1000);
                returnPoints[i] = point;
            }
            return returnPoints;
        }

        /// <summary>
        /// 数控刀路轨迹预览,请不要把RobotTarget的目录放在这里，会报错的
        /// </summary>
        /// <param name="arrPoints">刀路头需要的目录点list</param>
        public void DrawPointCloud(List<TargetInfo> arrPoints)
        {
            // If no station is active this is null and the draw call below throws; the empty catch
            // absorbs that, so nothing is drawn.
            Station activeStation = Project.ActiveProject as Station;
            try
            {
                if (tgPointCloud != null)
                {
                    // Removes the previous cloud so that a redraw replaces it instead of stacking
                    // a second one.
                    tgPointCloud.Delete();
                }
                Vector3[] points = vecPoints(arrPoints);
                // Points are given relative to the work object's global frame, so the cloud sits
                // on the active work object.
                Matrix4 drawpoint = this.list.origin;
                tgPointCloud = activeStation.TemporaryGraphics.DrawPointCloud(drawpoint, points, System.Drawing.Color.MediumSlateBlue, 2);
            }
            catch { }
        }

        /// <summary>
        /// 刀路关闭函数
        /// </summary>
        public void DeletePointCloud()
        {
            // Clearing the handle after deleting means a second call, or the next DrawPointCloud,
            // does not delete the same graphic again.
            if (tgPointCloud != null)
            {
                tgPointCloud.Delete();
                tgPointCloud = null;
            }
        }

        /// <summary>
        /// 绘制示教坐标系以及周围的标志点3d显示
        /// </summary>
        public void DrawPrewviewAxisAboutZ(bool With_z, double With_angle)
        {
            // Builds a marker at the path centre and markers at distance radis along +X, -Y, -X,
            // +Y and, when With_z is true, +Z of the work object, each spun by With_angle degrees
            // about its own Z; then draws a red circle of radius radis in the centre frame and two
            // half arcs.
            Station activeStation = Project.ActiveProject as Station;
            // Needs UpdataList with at least one target, otherwise midpoint and radis carry
            // nothing useful; with no targets nothing is drawn.
            if (list==null||list.list == null || list.list.Count == 0)
                return;
            // Clears the earlier markers, circle and arcs so that calling again with a new angle
            // replaces the preview.
            if (Points_Show)
            {
                DeletePrewviewAxisPoints();
            }
            try
            {
                #region 先添加坐标原点
                Vector3 midPoint = list.midpoint;
                double radis = list.radis;
                Matrix4 wobjFrame = list.origin;
                // Path centre in world coordinates, as a homogeneous point with w = 1 so it can
                // serve as the translation column of a matrix.
                Vector4 center = new Vector4(midPoint.TransformPoint(wobjFrame, Matrix4.Identity), 1);
                Vector4 wobjAxisX = wobjFrame.x;
                Vector4 wobjAxisY = wobjFrame.y;
                Vector4 wobjAxisZ = wobjFrame.z;
                // Centre frame has the work object's axes and the path centre as origin; the
                // circle and arcs below are drawn in it too.
                Matrix4 origin = new Matrix4(wobjAxisX, wobjAxisY, wobjAxisZ, center);
                // Marker size is radis/11; for example radis 0.55 gives 0.05, so its arrows reach
                // 1.5 × 0.05 = 0.075 out from the marker origin.
                _points.Add(new MatrixPointGraphic(origin, radis / 11));
                #endregion
                #region 再添加X坐标点
                Vector4 centerForPosX = new Vector4(midPoint.TransformPoint(wobjFrame, Matrix4.Identity), 1);
                // This marker sits radis along the work object's +X from the centre, so it lies on
                // the circle.
                Vector4 posXPoint = centerForPosX + wobjFrame.x * radis;
                Vector4 posXAxisX;
                Vector4 posXAxisY;
                Vector4 posXAxisZ;
                if (With_z)
                {
                    posXAxisX = -wobjFrame.z;
                    posXAxisY = -wobjFrame.y;
                    posXAxisZ = -wobjFrame.x;
                }
                else
                {
                    posXAxisX = -wobjFrame.z;
                    posXAxisY = -wobjFrame.y;
                    posXAxisZ = -wobjFrame.x;
                }
                // Matrix columns become the marker's X, Y and Z axes, so this marker's Z is -X of
                // the work object, pointing back toward the centre.
                Matrix4 posXMarker = new Matrix4(posXAxisX, posXAxisY, posXAxisZ, posXPoint);
                // Spins the marker about its own Z through its origin; With_angle is in degrees,
                // so 90 becomes π/2 radians, and every marker gets the same spin.
                posXMarker.Rotate(posXMarker.Translation, new Vector3(posXMarker.z), With_angle * System.Math.PI / 180);
                _points.Add(new MatrixPointGraphic(posXMarker, radis / 11));

                Vector4 centerForNegY = new Vector4(midPoint.TransformPoint(wobjFrame, Matrix4.Identity), 1);
                // Marker at -Y with its Z along +Y, again facing the centre.
                Vector4 negYPoint = centerForNegY - wobjFrame.y * radis;
                Vector4 negYAxisX;
                Vector4 negYAxisY;
                Vector4 negYAxisZ;
                if (With_z)
                {
                    negYAxisX = wobjFrame.x;
                    negYAxisY = -wobjFrame.z;
                    negYAxisZ = wobjFrame.y;
                }
                else
                {
                    negYAxisX = -wobjFrame.z;
                    negYAxisY = -wobjFrame.x;
                    negYAxisZ = wobjFrame.y;
                }
                Matrix4 negYMarker = new Matrix4(negYAxisX, negYAxisY, negYAxisZ, negYPoint);
                negYMarker.Rotate(negYMarker.Translation, new Vector3(negYMarker.z), With_angle * System.Math.PI / 180);
                _points.Add(new MatrixPointGraphic(negYMarker, radis / 11));
                #endregion
                #region 再添加Y坐标点
                Vector4 centerForNegX = new Vector4(midPoint.TransformPoint(wobjFrame, Matrix4.Identity), 1);
                // Marker at -X with its Z along +X of the work object, facing the centre.
                Vector4 negXPoint = centerForNegX - wobjFrame.x * radis;
                Vector4 negXAxisX;
                Vector4 negXAxisY;
                Vector4 negXAxisZ;
                if (With_z)
                {
                    negXAxisX = wobjFrame.z;
                    negXAxisY = -wobjFrame.y;
                    negXAxisZ = wobjFrame.x;
                }
                else
                {
                    negXAxisX = -wobjFrame.z;
                    negXAxisY = wobjFrame.y;
                    negXAxisZ = wobjFrame.x;
                }
                Matrix4 negXMarker = new Matrix4(negXAxisX, negXAxisY, negXAxisZ, negXPoint);
                negXMarker.Rotate(negXMarker.Translation, new Vector3(negXMarker.z), With_angle * System.Math.PI / 180);
                _points.Add(new MatrixPointGraphic(negXMarker, radis / 11));
            
            Vector4 centerForPosY = new Vector4(midPoint.TransformPoint(wobjFrame, Matrix4.Identity), 1);
            // Marker at +Y with its Z along -Y, facing the centre.
            Vector4 posYPoint = centerForPosY + wobjFrame.y * radis;
            Vector4 posYAxisX;
            Vector4 posYAxisY;
            Vector4 posYAxisZ;
            if (With_z)
                {
                    posYAxisX = wobjFrame.x;
                    posYAxisY = wobjFrame.z;
                    posYAxisZ = -wobjFrame.y;
                }
                else
                {
                    posYAxisX = wobjFrame.x;
                    posYAxisY = wobjFrame.z;
                    posYAxisZ = -wobjFrame.y;
                }
                Matrix4 posYMarker = new Matrix4(posYAxisX, posYAxisY, posYAxisZ, posYPoint);
                posYMarker.Rotate(posYMarker.Translation, new Vector3(posYMarker.z), With_angle * System.Math.PI / 180);
                _points.Add(new MatrixPointGraphic(posYMarker, radis / 11));
            
                #endregion
                Vector4 centerForPosZ = new Vector4(midPoint.TransformPoint(wobjFrame, Matrix4.Identity), 1);
                // Marker above the centre along +Z with its Z along -Z, pointing back down; its
                // matrix is always built but it is added only when With_z is true.
                Vector4 posZPoint = centerForPosZ + wobjFrame.z * radis * 1;

                Vector4 posZAxisX = wobjFrame.x;
                Vector4 dravevio = -wobjFrame.y;
                Vector4 posZAxisZ = -wobjFrame.z;
                Matrix4 posZMarker = new Matrix4(posZAxisX, dravevio, posZAxisZ, posZPoint);
                posZMarker.Rotate(posZMarker.Translation, new Vector3(posZMarker.z), With_angle * System.Math.PI / 180);
                if (With_z)
                {
                    _points.Add(new MatrixPointGraphic(posZMarker, radis / 11));

                }
                //添加中轴
                circle = activeStation.TemporaryGraphics.DrawCircle(origin, list.radis, 1, System.Drawing.Color.Red);
                #region 绘制关节转动轨迹
                // The first arc frame takes -X, Z and Y of the centre frame as its axes, so its
                // half arc from 0 to π of radius radis lies in the work object's X–Z plane; the
                // second takes -Y, Z and -X and lies in the Y–Z plane.
                Matrix4 arcMatrix = new Matrix4(-origin.x, origin.z, origin.y, origin.t);
                this.arcX = activeStation.TemporaryGraphics.DrawArc(arcMatrix, list.radis, 0, System.Math.PI, 1, System.Drawing.Color.Blue);
                arcMatrix = new Matrix4(-origin.y, origin.z, -origin.x, origin.t);
                this.arcY = activeStation.TemporaryGraphics.DrawArc(arcMatrix, list.radis, 0, System.Math.PI, 1, System.Drawing.Color.Green);
                #endregion
                // Marks the preview as shown so that the next axis, follow or fixtool draw clears
                // it first.
                Points_Show = true;
            }
            catch { }
        }

        /// <summary>
        /// 绘制示教点跟随示教坐标系
        /// </summary>
        public void DrawPrewviewFollow(double With_angle)
        {
            // Same precondition as the axis preview: needs a non-empty target list from
            // UpdataList.
            if (list == null || list.list == null || list.list.Count <= 0)
                return;
            if (Points_Show)
            {
                DeletePrewviewAxisPoints();
            }
            int i = 0;
            Matrix4 wobjFrame = this.list.origin;
            // Steps through every tenth target; for example 25 targets get markers at indexes 0,
            // 10 and 20.
            for (i = 0; i < list.list.Count; i += 10)
            {
                TargetInfo target = this.list.list[i];
                // Divides the whole vector by 1000 to turn millimetres into metres, as vecPoints
                // does.
                Vector3 _pos = target.Mat.Translation/1000;
                // Keeps the target's own orientation columns and maps only its position from the
                // work object frame into world coordinates.
                Matrix4 _mat = new Matrix4(target.Mat.x, target.Mat.y, target.Mat.z, new Vector4(_pos.TransformPoint(wobjFrame, Matrix4.Identity), 1));
                _mat.Rotate(_mat.Translation, new Vector3(_mat.z), With_angle * System.Math.PI / 180);

                // Fixed marker size of 0.01, whatever the value of radis.
                this._points.Add(new MatrixPointGraphic(_mat, 0.01));
            }
            Points_Show = true;
        }

        /// <summary>
        /// 绘制示教点为行切刀具定制
        /// </summary>
        public void DrawPrewviewFixtool(double With_angle)
        {
            // Marks only the first target, with marker size 0.1, built the same way as each marker
            // in DrawPrewviewFollow.
            if (list == null || list.list == null || list.list.Count <= 0)
                return;
            if (Points_Show)
            {
                DeletePrewviewAxisPoints();
            }
            Matrix4 wobjFrame = this.list.origin;
            TargetInfo target = this.list.list[0];
            Vector3 _pos = this.list.list[0].Mat.Translation / 1000;
            Matrix4 _mat = new Matrix4(target.Mat.x, target.Mat.y, target.Mat.z, new Vector4(_pos.TransformPoint(wobjFrame, Matrix4.Identity), 1));
            _mat.Rotate(_mat.Translation, new Vector3(_mat.z), With_angle * System.Math.PI / 180);
            this._points.Add(new MatrixPointGraphic(_mat, 0.1));
            Points_Show = true;
        }

        /// <summary>
        /// 删除预览的标志点、圆和圆弧
        /// </summary>
        public void DeletePrewviewAxisPoints()
        {
            // Deletes the circle, both arcs and every marker, then empties the list so the same
            // markers are not deleted twice through _points.
            if (this.circle != null)
            {
                this.circle.Delete();
            }
            if (this.arcX != null)
            {
                this.arcX.Delete();
            }
            if (this.arcY != null)
            {
                this.arcY.Delete();
            }
            foreach (MatrixPointGraphic item in this._points)
            {
                item.DeleteMatrix();
            }
            _points.Clear();
            Points_Show = false;
        }


        /// <summary>
        /// 强制轴方向绘制
        /// </summary>
        public void DrawPrewviewDotLine(Matrix4 start, Vector3 direction, double length)
        {
            // Draws length / 0.1 steps spaced 0.1 apart along direction from start, each with one
            // dash from 0 to 0.01 and another from 0.04 to 0.07 into the step; for example step 3
            // gives dashes at 0.30–0.31 and 0.34–0.37.
            if (LineShow)
            {
                DeletePrewviewDotLine();
            }
            Station activeStation = Project.ActiveProject as Station;

            int i;
            double number = length / 0.1;
            for (i = 0; i < number; i++)
            {
                // Dividing by direction.Length() turns direction into a unit vector, so any
                // nonzero length works; a zero vector makes the division by zero.
                Vector3 pos = start.Translation + direction * (0.1 * i / direction.Length());
                TemporaryGraphic tg = activeStation.TemporaryGraphics.DrawLine(pos,
                    pos + direction * (0.1 * 0.1 / direction.Length()),
                    2,
                    System.Drawing.Color.Red);
                _graphics.Add(tg);

                tg = activeStation.TemporaryGraphics.DrawLine(pos + direction * (0.1 * 0.4 / direction.Length()),
                    pos + direction * (0.1 * 0.7 / direction.Length())
                   , 2,
                   System.Drawing.Color.Red);
                _graphics.Add(tg);
            }
            LineShow = true;
            // Centres the view on the line's start point after drawing.
            SetViewCenter(start.Translation);
        }

        /// <summary>
        /// 强制轴方向删除
        /// </summary>
        public void DeletePrewviewDotLine()
        {
            // Also deletes graphics added by DrawLine, DrawCircle and DrawBox, because they share
            // _graphics.
            if (this._graphics != null)
            {
                foreach (TemporaryGraphic tg in this._graphics)
                {
                    tg.Delete();
                }
                this._graphics.Clear();
                LineShow = false;
            }
        }
        /// <summary>
        /// These graphics do not set LineShow; DeletePrewviewDotLine removes them, or a dashed-line
        /// redraw while LineShow is already true.
        /// </summary>
        public void DrawLine(Vector3 start, Vector3 end, double width, Color color)
        {
            TemporaryGraphic tg = Station.ActiveStation.TemporaryGraphics.DrawLine(start, end, width, color);
            _graphics.Add(tg);
        }

        public void DrawCircle(Matrix4 center, double radius, double width, Color color)
        {
            // Rebuilds the frame from its translation and quaternion, so only position and
            // rotation reach the circle.
            center = new Matrix4(center.Translation, center.Quaternion);
            TemporaryGraphic tg = Station.ActiveStation.TemporaryGraphics.DrawCircle(center, radius, width, color);
            _graphics.Add(tg);
        }

        public void DrawBox(Matrix4 center, Vector3 size, Color color)
        {
            // Moves the frame by minus half the size along its own axes; for example a 0.2 × 0.1 ×
            // 0.4 box shifts by (-0.1, -0.05, -0.2), so the box ends up centred on the given
            // frame.
            center.TranslateLocal(-size / 2);
            TemporaryGraphic tg = Station.ActiveStation.TemporaryGraphics.DrawBox(center, size, color);
            _graphics.Add(tg);
        }
    }
    /// <summary>
    /// Copies the first six joint values of the target and applies them to the robot held by the
    /// shared CAMConvertMainDatas instance. When the target is unreachable or invalid a message is
    /// logged first, and the joints are still applied. It returns false only if a step throws, for
    /// example when the target has fewer than six joints.
    /// </summary>
    class RobotJump
    {
        /// <summary>
        /// 机器人TIP模拟
        /// </summary>
        /// <param name="rt"></param>
        /// <returns></returns>
        public static bool RobotJumpTo(RobotTarget rt)
        {
            try
            {
                double[] joints = new double[6];
                for (int i = 0; i < 6; i++)
                {
                    joints[i] = rt.Joints[i];
                }
                if (rt.ErrorType == DRAVEVIO.Robotics.Process.Motion.MotionErrorType.Unreachable || rt.ErrorType == DRAVEVIO.Robotics.Process.Motion.MotionErrorType.Invalid)
                {
                    Logger.AddMessage("Invalid Config: " + rt.ErrorType.ToString());
                }
                // Reads the robot through CAMConvertMainDatas.Instance, so the robot group and its
                // configuration must be set before this call.
                CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.Robot.SetJointValues(joints, false);
                return true;
            }        
            catch
            {
                return false;
            }
        }
    }

    #region 坐标系3d显示
    /// <summary>
    /// Draws one frame marker: a half-transparent blue sphere of radius size × 0.1, and red, green
    /// and blue arrows for X, Y and Z that each run from size × 1.5 along their axis back to the
    /// origin. A station must be active when the marker is built, and DeleteMatrix deletes all four
    /// graphics together.
    /// </summary>
    class MatrixPointGraphic
    {
        TemporaryGraphic point;
        TemporaryGraphic X_arrow;
        TemporaryGraphic Y_arrow;
        TemporaryGraphic Z_arrow;
        /// <summary>
        /// 将点显示到几何体上
        /// </summary>
        /// <param name="matrix">传出来的矩阵坐标</param>
        public MatrixPointGraphic(Matrix4 matrix, double size)
        {
            Station activeStation = Project.ActiveProject as Station;
            point = activeStation.TemporaryGraphics.DrawSphere(matrix.Translation, size * 0.1, Color.FromArgb(128, Color.Blue));
            X_arrow = activeStation.TemporaryGraphics.DrawArrow(matrix.Translation + new Vector3(matrix.x.x, matrix.x.y, matrix.x.z) * size * 1.5, matrix.Translation, size * 0.4, 4, Color.Red);
            Y_arrow = activeStation.TemporaryGraphics.DrawArrow(matrix.Translation + new Vector3(matrix.y.x, matrix.y.y, matrix.y.z) * size * 1.5, matrix.Translation, size * 0.4, 4, Color.Green);
            Z_arrow = activeStation.TemporaryGraphics.DrawArrow(matrix.Translation + new Vector3(matrix.z.x, matrix.z.y, matrix.z.z) * size * 1.5, matrix.Translation, size * 0.4, 4, Color.Blue);
        }

        public void DeleteMatrix()
        {
            point.Delete();
            X_arrow.Delete();
            Y_arrow.Delete();
            Z_arrow.Delete();
        }
    }

    /// <summary>
    /// Holds the current targets with their mean position and a radius, both in metres, plus the
    /// active work object frame; every preview placement reads from here.
    /// </summary>
    class targetlist
    {
        public List<TargetInfo> list;
        public Vector3 midpoint;
        /// <summary>
        /// Larger of the distances from the mean point to the minimum and to the maximum corner,
        /// never below 0.1.
        /// </summary>
        public double radis;

        /// <summary>
        /// Read again on every access from the active task's work object, so previews follow a
        /// change of work object without another UpdataList.
        /// </summary>
        public Matrix4 origin
        {
            get
            {
                Station activeStation = Project.ActiveProject as Station;
                return activeStation.ActiveTask.ActiveWorkObject.ObjectFrame.GlobalMatrix;
            }
        }
        /// <summary>
        /// 获取轨迹点的list，可以计算得到轨迹点的中间坐标和半径
        /// </summary>
        public void UpdataList(List<TargetInfo> Targets)
        {
            // Example: targets at x = 0 and 200 with y = z = 0 give midpoint (0.1, 0, 0), min (0,
            // 0, 0) and max (0.2, 0, 0); both distances are 0.1, so radis is 0.1. With an empty
            // list the list and a NaN midpoint are stored, then the min lookup throws, and the
            // catch leaves radis at its previous value.
            try
            {
                this.list = Targets;
                midpoint = GetMidPoint();
                Vector3 minpoint = GetMinPoint();
                Vector3 maxpoint = GetMaxPoint();
                Vector3 minToMid = midpoint - minpoint;
                Vector3 maxToMid = midpoint - maxpoint;
                double distToMin = minToMid.Length();
                double distToMax = maxToMid.Length();
                radis = distToMin > distToMax ? distToMin : distToMax;
                if (radis < 0.1)
                {
                    radis = 0.1;
                }
            }
            catch { }
        }

        /// <summary>
        /// 得到轨迹点的中间坐标
        /// </summary>
        /// <returns></returns>
        private Vector3 GetMidPoint()
        {
            // Averages each coordinate in millimetres and only then divides by 1000; for example x
            // values of 100, 200 and 600 average to 300, which becomes 0.3. With no targets each
            // division is 0/0 and gives NaN rather than throwing.
            double translationX = 0.0;
            double translationY = 0.0;
            double translationZ = 0.0;
            foreach (TargetInfo t in list)
            {
                translationX += t.Mat.Translation.x;
                translationY += t.Mat.Translation.y;
                translationZ += t.Mat.Translation.z;
            }
            translationX /= list.Count;
            translationY /= list.Count;
            translationZ /= list.Count;
            return new Vector3(translationX / 1000, translationY / 1000, translationZ / 1000);
        }

        /// <summary>
        /// 得到轨迹点X，Y，Z的最小值
        /// </summary>
        /// <returns></returns>
        private Vector3 GetMinPoint()
        {
            // Starts from the first target, so an empty list throws here; the result is the
            // per-coordinate minimum, which may mix coordinates of different targets.
            double translationX = list[0].Mat.Translation.x;
            double translationY = list[0].Mat.Translation.y;
            double translationZ = list[0].Mat.Translation.z;
            foreach (TargetInfo t in list)
            {
                if (translationX > t.Mat.Translation.x)
                    translationX = t.Mat.Translation.x;
                if (translationY > t.Mat.Translation.y)
                    translationY = t.Mat.Translation.y;
                if (translationZ > t.Mat.Translation.z)
                    translationZ = t.Mat.Translation.z;
            }
            return new Vector3(translationX / 1000, translationY / 1000, translationZ / 1000);
        }

        /// <summary>
        /// 得到轨迹点X，Y，Z的最大值
        /// </summary>
        /// <returns></returns>
        private Vector3 GetMaxPoint()
        {
            // Same scan as GetMinPoint with the comparisons reversed, giving the per-coordinate
            // maximum in metres.
            double translationX = list[0].Mat.Translation.x;
            double translationY = list[0].Mat.Translation.y;
            double translationZ = list[0].Mat.Translation.z;
            foreach (TargetInfo t in list)
            {
                if (translationX < t.Mat.Translation.x)
                    translationX = t.Mat.Translation.x;
                if (translationY < t.Mat.Translation.y)
                    translationY = t.Mat.Translation.y;
                if (translationZ < t.Mat.Translation.z)
                    translationZ = t.Mat.Translation.z;
            }
            return new Vector3(translationX / 1000, translationY / 1000, translationZ / 1000);
        }
    }

    #endregion
}
