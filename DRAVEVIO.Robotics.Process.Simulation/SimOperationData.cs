/*
 * Keeps the data for a machining simulation: the edit points shown to the user, grouped into one
 * PathNode per path, and the ordered list of simulation targets built from them. AddInPoints
 * numbers and stores each instruction's points and makes one target per point.
 * InterpolationInpoints then walks the target list and inserts extra targets along linear and
 * circular moves, so the list grows while it is being walked. RebuildInPoints discards those
 * inserted targets by making one target per shown point again, and Clear empties everything.
 */
using System;
using System.Collections.Generic;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// all the simulation data
    /// </summary>
    public class SimOperationData
    {
        /// <summary>
        /// Ordered targets that the simulation walks. After interpolation it also holds the
        /// inserted targets, which have IsInterpolated set to true.
        /// </summary>
        public List<SimTarget> InPoints;
        public List<EditPoint> ShowPoints;
        public List<PathNode> PathNodes;
        public int CurrentIndex;

        /// <summary>
        /// Running number over all paths. AddInPoints never resets it, so totalIndex stays unique
        /// until ResetCount or Clear is called.
        /// </summary>
        private int _pointCount;
        /// <summary>
        /// Number given to the next path; it rises by one after each path is added.
        /// </summary>
        private int _pathcount;

        /// <summary>
        /// Passed as the position and orientation limits to every Interpolater built in
        /// Interpolate.
        /// </summary>
        public double MaxDistPos = 0.02;
        public double MaxDistOri = 0.02;

        public SimOperationData()
        {
            ResetCount();
            InPoints = new List<SimTarget>();
            ShowPoints = new List<EditPoint>();
            PathNodes = new List<PathNode>();
        }


        /// <summary>
        /// Clear all data
        /// </summary>
        public void Clear()
        {
            ResetCount();
            InPoints.Clear();
            ShowPoints.Clear();
            // Each node's Points list is emptied too, so a PathNode still held elsewhere no longer
            // lists the old points.
            foreach (PathNode node in PathNodes)
            {
                node.Points.Clear();
            }
            PathNodes.Clear();
        }

        /// <summary>
        /// Reset point and path coutn
        /// </summary>
        public void ResetCount()
        {
            _pointCount = 0;
            _pathcount = 0;
        }


        /// <summary>
        /// transform the initial type
        /// </summary>
        /// <param name="type">initial type</param>
        /// <returns>end type</returns>
        public static ErrorType initErrorType(MotionErrorType type)
        {
            // None maps to NotReady rather than None, so a point with no stored motion error
            // starts out as not ready. Values not listed map to Other.
            ErrorType errorType = ErrorType.NotReady;
            switch (type)
            {
                case MotionErrorType.None:
                    errorType = ErrorType.NotReady;
                    break;
                case MotionErrorType.OutsideReach://wrong robot type or the target is too far
                    errorType = ErrorType.OutsideReach;
                    break;
                case MotionErrorType.OutOfRange://the external and robot not in the range
                    errorType = ErrorType.OutOfRange;
                    break;
                case MotionErrorType.Singularity://it is in the singularity, eg the axis6 and 4 are in a line
                    errorType = ErrorType.Singularity;
                    break;
                case MotionErrorType.WristFlip://the singularity,but change the axis6 and axis4
                    errorType = ErrorType.WristFlip;
                    break;
                case MotionErrorType.LargeJointChange://The axis angle is changed widly into outside range
                    errorType = ErrorType.LargeJointChange;
                    break;
                case MotionErrorType.Collision:
                    errorType = ErrorType.Collision;
                    break;
                default:
                    errorType = ErrorType.Other;
                    break;
            }
            return errorType;
        }

        /// <summary>
        /// The to flag matters only for circular moves: the circular point gets Circular and the
        /// end point gets CircularTo. Unknown motion types fall back to Linear.
        /// </summary>
        private SimMoveType TransType(MotionType type, bool to)
        {
            switch (type)
            {
                case MotionType.Joint:
                    return SimMoveType.Joint;
                case MotionType.Linear:
                    return SimMoveType.Linear;
                case MotionType.Circular:
                    if (to)
                    {
                        return SimMoveType.CircularTo;
                    }
                    else
                    {
                        return SimMoveType.Circular;
                    }
                default:
                    return SimMoveType.Linear;
            }
        }

        private void AddInPoints(SimMoveInstruction ins, PathNode node, ref int index)
        {
            // Target1 is handled before Target2, so a circular move lists its circular point
            // directly ahead of its end point, which is the order Interpolate relies on.
            if (ins.Target1 != null)
            {
                EditPoint point1 = ins.Target1;
                point1.pathindex = _pathcount;
                // pathindex is the path number, totalIndex counts across all paths, and pointindex
                // counts within this path. For example, if the first path has three points, the
                // second path's two points get pathindex 1, pointindex 0 and 1, and totalIndex 3
                // and 4.
                point1.totalIndex = _pointCount++;
                point1.pointindex = index++;
                point1.mError = initErrorType(point1.Intype);
                point1.motionType = TransType(ins.MotionType, false);
                AddTarget(point1);
                ShowPoints.Add(point1);
                node.Points.Add(point1);
            }
            if (ins.Target2 != null)
            {
                EditPoint point2 = ins.Target2;
                point2.pathindex = _pathcount;
                point2.totalIndex = _pointCount++;
                point2.pointindex = index++;
                point2.mError = initErrorType(point2.Intype);
                point2.motionType = TransType(ins.MotionType, true);
                AddTarget(point2);
                ShowPoints.Add(point2);
                node.Points.Add(point2);
            }
        }

        /// <summary>
        /// add a new path
        /// </summary>
        /// <param name="path">the wished add path</param>
        public void AddInPoints(SimPathProcedure path)
        {
            PathNode node = new PathNode();
            node.Title = path.Name;
            int index = 0;
            foreach (SimMoveInstruction ins in path.Instructions)
            {
                AddInPoints(ins, node, ref index);
            }
            // The path number is raised only after all of its instructions are handled, so every
            // point in this path shares one pathindex.
            _pathcount++;
            PathNodes.Add(node);
        }

        /// <summary>
        /// Handles one target and returns the index of the next target to handle. Index 0 has no
        /// earlier target and is skipped. A target that is already flagged, which includes every
        /// inserted target, is passed over. The target before index supplies the start pose.
        /// </summary>
        public int Interpolate(int index)
        {
            if (index == 0)
            {
                return 1;
            }
            if (InPoints[index].InterpolateFlag == true)
            {
                return index += 1;
            }

            InPoints[index].InterpolateFlag = true;

            Matrix4 matFrom = InPoints[index - 1].EditPoint.MatInWobj0;

            if (InPoints[index].motionType == SimMoveType.Circular)
            {
                // A circular point is interpolated only when the next target is its end point;
                // otherwise it is left unchanged.
                if (index != InPoints.Count - 1 && InPoints[index + 1].motionType == SimMoveType.CircularTo)
                {
                    Matrix4 matCirc = InPoints[index].EditPoint.MatInWobj0;
                    Matrix4 matTo = InPoints[index + 1].EditPoint.MatInWobj0;
                    Interpolater poses =
                       new Interpolater(matFrom, matCirc, matTo, MaxDistPos, MaxDistOri);

                    EditPoint cir = InPoints[index].EditPoint;
                    SimTarget cirTarget = InPoints[index];

                    // With three or more poses, the circular point's own target is removed and
                    // index moves back by one, so the new targets are inserted where it stood.
                    // Trace: [P0, C, T] with five poses becomes [P0, I1, I2, I3, T], and the
                    // method returns 4, the index of T.
                    if (poses.Count >= 3)
                    {
                        InPoints.Remove(InPoints[index]);
                        index -= 1;
                    }

                    // The inserted target nearest to the circular point's position becomes that
                    // point's OpPoint and is marked as not interpolated, so the point stays linked
                    // to a target.
                    int cICIndex = GetCircularPointIndexInInterpolation(poses, cir.MatInWobj0);
                    for (int i = 1; i < poses.Count - 1; i++)
                    {
                        Matrix4 mat = poses[i];
                        // Every inserted target on the arc refers back to the circular edit point.
                        EditPoint edit = cir;
                        SimTarget sim = InsertTarget(mat, cirTarget, edit, index + i);
                        if (i == cICIndex)
                        {
                            edit.OpPoint = sim;
                            sim.IsInterpolated = false;
                        }
                    }
                    index += (poses.Count - 2);
                }
                else
                {
                    index += 1;
                    return index;
                }

            }
            else if (InPoints[index].motionType == SimMoveType.Linear)
            {
                Matrix4 matTo = InPoints[index].EditPoint.MatInWobj0;
                Interpolater poses =
                    new Interpolater(matFrom, matTo, MaxDistPos, MaxDistOri);

                // Only poses[1] to poses[Count - 2] become targets, and they are inserted ahead of
                // the linear target. Trace: [P0, L] with four poses becomes [P0, I1, I2, L], and
                // the method returns 4, which is past L.
                for (int i = 1; i < poses.Count - 1; i++)
                {
                    Matrix4 mat = poses[i];
                    InsertTarget(mat, InPoints[index], InPoints[index].EditPoint, index + i - 1);
                }
                index += (poses.Count - 2);
            }
            index += 1;
            return index;
        }

        public void InterpolationInpoints()
        {
            // The loop re-reads InPoints.Count on every pass because Interpolate inserts targets
            // as it goes.
            for (int index = 1; index < InPoints.Count; index = Interpolate(index)) ;
        }

        private int GetCircularPointIndexInInterpolation(Interpolater poses, Matrix4 circ)
        {
            List<double> distances = new List<double>();
            foreach (Matrix4 mat in poses)
            {
                double distance = (mat.Translation - circ.Translation).Length();
                distances.Add(distance);
            }
            // If every distance exceeds 100, minDistance stays 100, IndexOf returns -1, and no
            // inserted target is picked. When distances tie, the first pose wins.
            double minDistance = 100;
            foreach (double distance in distances)
            {
                if (distance < minDistance)
                {
                    minDistance = distance;
                }
            }
            return distances.IndexOf(minDistance);
        }

        public void DeleteInterpolatedPoints(EditPoint point)
        {
            // Walks backwards so that removing a target does not shift the targets still to be
            // visited.
            for (int i = InPoints.Count - 1; i >= 0; i--)
            {
                SimTarget target = InPoints[i];
                if (target.EditPoint == point && target.IsInterpolated == true)
                {
                    InPoints.Remove(target);
                }
            }
        }

        /// <summary>
        /// Rebuild inpoints for simulation
        /// </summary>
        public void RebuildInPoints()
        {
            // Drops all targets, inserted ones included, and makes one fresh target per shown
            // point in order. Each point's OpPoint then refers to its new target.
            InPoints.Clear();
            foreach (EditPoint point in ShowPoints)
            {
                AddTarget(point);
            }
        }

        private SimTarget AddTarget(EditPoint point)
        {
            SimTarget target = new SimTarget(point.motionType, point);
            target.CurrMatrix = point.MatInWobj0;
            target.ErrorType = point.Intype;
            target.Joints = point.Joints;
            target.ExAngles = point.ExAngles;
            target.ExFlags = point.ExFlags;
            target.IsInterpolated = false;
            point.OpPoint = target;
            InPoints.Add(target);
            return target;
        }

        /// <summary>
        /// Unlike AddTarget, this also clears InterpolateFlag and places the target at the given
        /// index.
        /// </summary>
        private SimTarget InsertTarget(EditPoint point, int index)
        {
            SimTarget target = new SimTarget(point.motionType, point);
            target.CurrMatrix = point.MatInWobj0;
            target.ErrorType = point.Intype;
            target.Joints = point.Joints;
            target.ExAngles = point.ExAngles;
            target.ExFlags = point.ExFlags;
            target.InterpolateFlag = false;
            target.IsInterpolated = false;
            point.OpPoint = target;
            InPoints.Insert(index, target);
            return target;
        }

        private SimTarget InsertTarget(Matrix4 mat, SimTarget topoint, EditPoint edit, int index)
        {
            // The new target keeps the given matrix and takes only the external angles from the
            // edit point, with no joints or error type. Both flags are set, so Interpolate passes
            // over it.
            SimTarget target = new SimTarget(topoint.motionType, edit);
            target.CurrMatrix = mat;
            target.InterpolateFlag = true;
            target.IsInterpolated = true;
            target.ExAngles = edit.ExAngles;
            InPoints.Insert(index, target);
            return target;
        }
    }
}
