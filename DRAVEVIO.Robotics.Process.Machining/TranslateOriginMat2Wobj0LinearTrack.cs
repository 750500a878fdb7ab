/*
 * Sets the linear track's external-axis value on each machining target, in one of three modes
 * chosen by the LinearTrackInterpolater. FIXED uses a constant value. DISTANCE projects the
 * target position onto the track frame's Y axis. XOFFSET maps the path's X extent onto the range
 * between the first and last target offsets. The constructor captures the wobj0 and track base
 * frames and the track's slot in each target's external-axis array. For XOFFSET, Prepare must run
 * on the full target list before Translate: it uses SimplifyPath to split the path into runs of
 * steady X direction and fills OffsetList with one value per target, which Translate reads by
 * target index. Runs whose X length is at most ReturnValve are short runs; they get offsets that
 * change with the distance travelled rather than with X.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class TranslateOriginMat2Wobj0LinearTrack : ITranslateoriginMat2Wobj0
    {
        /// <summary>
        /// Null when the constructor was given no axis unit, or an interpolater that is not a
        /// LinearTrackInterpolater, because of the as cast. Every mode check in Prepare and
        /// Translate dereferences it.
        /// </summary>
        private LinearTrackInterpolater _interpolater;

        private AngleContinuityInOperation _angleHelper;

        /// <summary>
        /// One track value per target, in target order. Prepare fills it in XOFFSET mode, or a
        /// caller can assign it.
        /// </summary>
        private List<double> _offsetList;

        /// <summary>
        /// Index into TargetInfo.ExAxisValues that Translate writes.
        /// </summary>
        private int _trackIndex;

        private double _robotOffsetOnTrack;

        /// <summary>
        /// Holds the inverse of the frame passed to SetRobotBaseFrame.
        /// </summary>
        private Matrix4 _robBaseFrame = Matrix4.Identity;

        private Matrix4 _wobj0Frame = Matrix4.Identity;

        private Matrix4 _exAxisFrame = Matrix4.Identity;

        public TranslateOriginMat2Wobj0LinearTrack()
        {
        }

        /// <summary>
        /// With a null axis unit nothing is set: both frames stay identity and the interpolater
        /// stays null. Each frame goes through MatM2MM only when it is not NaN, so a NaN frame is
        /// kept as read.
        /// </summary>
        public TranslateOriginMat2Wobj0LinearTrack(RsWorkObject wobj0, RsMechanicalUnit rsExAxis, ExAxisInterpolater interpolater)
        {
            if (rsExAxis != null)
            {
                this._wobj0Frame = wobj0.ObjectFrame.GlobalMatrix;
                if (!this._wobj0Frame.IsNaN)
                {
                    TargetInfoHelper.MatM2MM(ref this._wobj0Frame);
                }
                this._exAxisFrame = rsExAxis.BaseFrame.GlobalMatrix;
                if (!this._exAxisFrame.IsNaN)
                {
                    TargetInfoHelper.MatM2MM(ref this._exAxisFrame);
                }
                this._interpolater = (interpolater as LinearTrackInterpolater);
                this._angleHelper = new AngleContinuityInOperation(0.0);
                double[] jointValues = rsExAxis.Mechanism.GetJointValues();
                this._robotOffsetOnTrack = jointValues[0] * 1000.0;
                // Example: a first logical axis of 8 gives track index 1, so Translate writes
                // ExAxisValues[1].
                this._trackIndex = rsExAxis.GetLogicalAxis()[0] - 7;
            }
        }

        public LinearTrackInterpolater Interpolator
        {
            get
            {
                return this._interpolater;
            }
            set
            {
                this._interpolater = value;
            }
        }

        public List<double> OffsetList
        {
            get
            {
                return this._offsetList;
            }
            set
            {
                this._offsetList = value;
            }
        }

        public void GetBoundInXOfLines(List<KeyMotionLine> lines, out double minX, out double maxX)
        {
            minX = lines[0].StartPoint.Position.x;
            maxX = lines[0].EndPoint.Position.x;
            foreach (KeyMotionLine line in lines)
            {
                double lineMinX = System.Math.Min(line.StartPoint.Position.x, line.EndPoint.Position.x);
                double lineMaxX = System.Math.Max(line.StartPoint.Position.x, line.EndPoint.Position.x);
                if (lineMinX < minX)
                {
                    minX = lineMinX;
                }
                if (lineMaxX > maxX)
                {
                    maxX = lineMaxX;
                }
            }
        }

        /// <summary>
        /// Only XOFFSET mode does anything here. The base rule maps X linearly: offset =
        /// FirstTargetOffset + (LastTargetOffset − FirstTargetOffset)·(x − minX)/(maxX − minX).
        /// Example: X from 0 to 1000 with offsets 100 and 600 maps x = 250 to 100 + 500·250/1000 =
        /// 225. With one target the list holds FirstTargetOffset alone, and with none it stays
        /// empty.
        /// </summary>
        public void Prepare(List<TargetInfo> targets)
        {
            if (this._interpolater.Mode == LinearTrackInterpolationMode.XOFFSET)
            {
                this._offsetList = new List<double>();
                // Threshold on a run's X length. Runs at or below it are collected as short runs
                // and blended by the branches below instead of taking the linear map.
                double shortRunMaxX = this._interpolater.ReturnValve;
                if (targets.Count >= 2)
                {
                    List<Vector3> trackPoints;
                    // trackPoints holds one track-frame point per target, and each line's TargetIndex
                    // values index into it. Runs share end points, so every loop below covers
                    // indices from a run's start up to, but not including, its end; only the last
                    // target is added after the main loop.
                    List<KeyMotionLine> runs = TranslateOriginMat2Wobj0LinearTrack.SimplifyPath(this._exAxisFrame, this._wobj0Frame, targets, 0.0, out trackPoints);
                    double minX;
                    double maxX;
                    this.GetBoundInXOfLines(runs, out minX, out maxX);
                    double spanX = maxX - minX;
                    double offsetSpan = this._interpolater.LastTargetOffset - this._interpolater.FirstTargetOffset;
                    double baseOffset = 0.0;
                    if (runs.Count != 0)
                    {
                        // A single run covers every point, so each point takes the linear map.
                        // This loop already includes the last target, which is why it returns
                        // early.
                        if (runs.Count == 1)
                        {
                            for (int i = 0; i < trackPoints.Count; i++)
                            {
                                this._offsetList.Add(this._interpolater.FirstTargetOffset + ((spanX == 0.0) ? 0.0 : offsetSpan * (trackPoints[i].x - minX) / spanX));
                            }
                            return;
                        }
                        // lastLongRun is the last long run seen, and shortRuns collects the short
                        // runs met since then. Meeting a new long run (run) emits
                        // offsets for the previous long run and for the shorts between the two.
                        KeyMotionLine lastLongRun = null;
                        List<KeyMotionLine> shortRuns = new List<KeyMotionLine>();
                        for (int j = 0; j < runs.Count; j++)
                        {
                            KeyMotionLine run = runs[j];
                            if (run.LengthInX() <= shortRunMaxX)
                            {
                                shortRuns.Add(run);
                            }
                            else
                            {
                                if (lastLongRun != null)
                                {
                                    // No shorts between two long runs, so the previous run's
                                    // remaining points, from CurTargetIndex onward, take the
                                    // linear map.
                                    if (shortRuns.Count == 0)
                                    {
                                        for (int targetIndex = lastLongRun.CurTargetIndex; targetIndex < lastLongRun.EndPoint.TargetIndex; targetIndex++)
                                        {
                                            this._offsetList.Add(this._interpolater.FirstTargetOffset + offsetSpan * (trackPoints[targetIndex].x - minX) / spanX);
                                        }
                                    }
                                    else
                                    {
                                        double shortsMinX;
                                        double shortsMaxX;
                                        this.GetBoundInXOfLines(shortRuns, out shortsMinX, out shortsMaxX);
                                        double shortsLength = 0.0;
                                        foreach (KeyMotionLine shortRun in shortRuns)
                                        {
                                            shortsLength += shortRun.LengthInX();
                                        }
                                        // Both long runs go in the same X direction with shorts
                                        // between them. The shorts' X extent (shortsMaxX − shortsMinX) is
                                        // mapped to an offset span sectionOffsetSpan. The previous run is cut
                                        // where it enters that extent: at shortsMinX for a positive run,
                                        // otherwise at shortsMaxX.
                                        if (lastLongRun.Direction == run.Direction)
                                        {
                                            double sectionOffsetSpan = offsetSpan * (shortsMaxX - shortsMinX) / spanX;
                                            double cutX = (lastLongRun.Direction != MotionDir.Positive) ? shortsMaxX : shortsMinX;
                                            // SplitAtX sets SplitTargetIndex. Points before it
                                            // keep the linear map, and CurTargetIndex then moves
                                            // to it so those points are not emitted twice.
                                            lastLongRun.SplitAtX(cutX, trackPoints);
                                            for (int targetIndex = lastLongRun.CurTargetIndex; targetIndex < lastLongRun.SplitTargetIndex; targetIndex++)
                                            {
                                                this._offsetList.Add(this._interpolater.FirstTargetOffset + offsetSpan * (trackPoints[targetIndex].x - minX) / spanX);
                                            }
                                            lastLongRun.CurTargetIndex = lastLongRun.SplitTargetIndex;
                                            double travelled = 0.0;
                                            // cutOffset is the linear offset at the cut. The section
                                            // from the cut, through the shorts, to the next run's
                                            // cut at shortsMaxX starts from this value.
                                            double cutOffset = this._interpolater.FirstTargetOffset + offsetSpan * (cutX - minX) / spanX;
                                            // When the shorts span no X, every point of the
                                            // section holds cutOffset.
                                            if (sectionOffsetSpan == 0.0)
                                            {
                                                for (int targetIndex = lastLongRun.CurTargetIndex; targetIndex < lastLongRun.EndPoint.TargetIndex; targetIndex++)
                                                {
                                                    this._offsetList.Add(cutOffset);
                                                }
                                                using (List<KeyMotionLine>.Enumerator enumerator2 = shortRuns.GetEnumerator())
                                                {
                                                    while (enumerator2.MoveNext())
                                                    {
                                                        KeyMotionLine shortRun = enumerator2.Current;
                                                        for (int targetIndex = shortRun.StartPoint.TargetIndex; targetIndex < shortRun.EndPoint.TargetIndex; targetIndex++)
                                                        {
                                                            this._offsetList.Add(cutOffset);
                                                        }
                                                    }
                                                }
                                                run.SplitAtX(shortsMaxX, trackPoints);
                                                for (int targetIndex = run.StartPoint.TargetIndex; targetIndex < run.SplitTargetIndex; targetIndex++)
                                                {
                                                    this._offsetList.Add(cutOffset);
                                                }
                                            }
                                            else if (lastLongRun.Direction == MotionDir.Positive)
                                            {
                                                // sectionLength is the total X distance travelled through
                                                // the section: the previous run past the cut, all
                                                // short lengths, and the next run from its start to
                                                // shortsMaxX. The offset grows from cutOffset by sectionOffsetSpan in
                                                // proportion to the distance covered so far (travelled
                                                // plus progress within the current run). Example:
                                                // sectionLength = 400 and sectionOffsetSpan = 80, with 100 travelled,
                                                // give cutOffset + 20.
                                                double sectionLength = System.Math.Abs(lastLongRun.EndX - cutX) + shortsLength + System.Math.Abs(shortsMaxX - run.StartX);
                                                for (int targetIndex = lastLongRun.CurTargetIndex; targetIndex < lastLongRun.EndPoint.TargetIndex; targetIndex++)
                                                {
                                                    this._offsetList.Add(cutOffset + sectionOffsetSpan * System.Math.Abs(trackPoints[targetIndex].x - cutX) / sectionLength);
                                                }
                                                travelled += System.Math.Abs(lastLongRun.EndX - cutX);
                                                foreach (KeyMotionLine shortRun in shortRuns)
                                                {
                                                    for (int targetIndex = shortRun.StartPoint.TargetIndex; targetIndex < shortRun.EndPoint.TargetIndex; targetIndex++)
                                                    {
                                                        this._offsetList.Add(cutOffset + sectionOffsetSpan * (travelled + System.Math.Abs(trackPoints[targetIndex].x - shortRun.StartX)) / sectionLength);
                                                    }
                                                    travelled += shortRun.LengthInX();
                                                }
                                                run.SplitAtX(shortsMaxX, trackPoints);
                                                for (int targetIndex = run.StartPoint.TargetIndex; targetIndex < run.SplitTargetIndex; targetIndex++)
                                                {
                                                    this._offsetList.Add(cutOffset + sectionOffsetSpan * (travelled + System.Math.Abs(trackPoints[targetIndex].x - run.StartX)) / sectionLength);
                                                }
                                            }
                                            else if (lastLongRun.Direction == MotionDir.Negative)
                                            {
                                                // The same distance-based blend for a negative run,
                                                // except that the offset falls from cutOffset by sectionOffsetSpan
                                                // and the distance into the next run is measured to
                                                // shortsMinX.
                                                double sectionLength = System.Math.Abs(lastLongRun.EndX - cutX) + shortsLength + System.Math.Abs(shortsMinX - run.StartX);
                                                for (int targetIndex = lastLongRun.CurTargetIndex; targetIndex < lastLongRun.EndPoint.TargetIndex; targetIndex++)
                                                {
                                                    this._offsetList.Add(cutOffset - sectionOffsetSpan * System.Math.Abs(trackPoints[targetIndex].x - cutX) / sectionLength);
                                                }
                                                travelled += System.Math.Abs(lastLongRun.EndX - cutX);
                                                foreach (KeyMotionLine shortRun in shortRuns)
                                                {
                                                    for (int targetIndex = shortRun.StartPoint.TargetIndex; targetIndex < shortRun.EndPoint.TargetIndex; targetIndex++)
                                                    {
                                                        this._offsetList.Add(cutOffset - sectionOffsetSpan * (travelled + System.Math.Abs(trackPoints[targetIndex].x - shortRun.StartX)) / sectionLength);
                                                    }
                                                    travelled += shortRun.LengthInX();
                                                }
                                                run.SplitAtX(shortsMinX, trackPoints);
                                                for (int targetIndex = run.StartPoint.TargetIndex; targetIndex < run.SplitTargetIndex; targetIndex++)
                                                {
                                                    this._offsetList.Add(cutOffset - sectionOffsetSpan * (travelled + System.Math.Abs(trackPoints[targetIndex].x - run.StartX)) / sectionLength);
                                                }
                                            }
                                            // The next long run resumes after its cut. When it
                                            // later becomes lastLongRun, its remaining points
                                            // take the linear map.
                                            run.CurTargetIndex = run.SplitTargetIndex;
                                        }
                                        else
                                        {
                                            // Long runs in opposite directions: the previous run's
                                            // remaining points take the linear map. The next run
                                            // is cut at shortsMinX after a positive previous run, or at
                                            // shortsMaxX otherwise.
                                            for (int targetIndex = lastLongRun.CurTargetIndex; targetIndex < lastLongRun.EndPoint.TargetIndex; targetIndex++)
                                            {
                                                this._offsetList.Add(this._interpolater.FirstTargetOffset + offsetSpan * (trackPoints[targetIndex].x - minX) / spanX);
                                            }
                                            double travelled = 0.0;
                                            double cutX = (lastLongRun.Direction != MotionDir.Positive) ? shortsMaxX : shortsMinX;
                                            run.SplitAtX(cutX, trackPoints);
                                            double sectionLength = shortsLength + System.Math.Abs(run.StartX - cutX);
                                            // endOffset is the linear offset where the previous run
                                            // ends, and sectionOffsetSpan is the offset span for the X gap
                                            // between that end and the cut. sectionLength is the distance
                                            // travelled through the shorts and along the next run
                                            // up to the cut.
                                            double endOffset = this._interpolater.FirstTargetOffset + offsetSpan * (lastLongRun.EndX - minX) / spanX;
                                            double sectionOffsetSpan = offsetSpan * System.Math.Abs(lastLongRun.EndX - cutX) / spanX;
                                            // With no distance to travel, every point of the
                                            // section holds endOffset.
                                            if (sectionLength == 0.0)
                                            {
                                                foreach (KeyMotionLine shortRun in shortRuns)
                                                {
                                                    for (int targetIndex = shortRun.StartPoint.TargetIndex; targetIndex < shortRun.EndPoint.TargetIndex; targetIndex++)
                                                    {
                                                        this._offsetList.Add(endOffset);
                                                    }
                                                }
                                                for (int targetIndex = run.StartPoint.TargetIndex; targetIndex < run.SplitTargetIndex; targetIndex++)
                                                {
                                                    this._offsetList.Add(endOffset);
                                                }
                                            }
                                            else if (lastLongRun.Direction == MotionDir.Positive)
                                            {
                                                // After a positive previous run the offset falls
                                                // from endOffset by sectionOffsetSpan as distance is covered. After
                                                // a negative one it rises by the same rule, in the
                                                // branch below.
                                                foreach (KeyMotionLine shortRun in shortRuns)
                                                {
                                                    for (int targetIndex = shortRun.StartPoint.TargetIndex; targetIndex < shortRun.EndPoint.TargetIndex; targetIndex++)
                                                    {
                                                        this._offsetList.Add(endOffset - sectionOffsetSpan * (travelled + System.Math.Abs(trackPoints[targetIndex].x - shortRun.StartX)) / sectionLength);
                                                    }
                                                    travelled += shortRun.LengthInX();
                                                }
                                                for (int targetIndex = run.StartPoint.TargetIndex; targetIndex < run.SplitTargetIndex; targetIndex++)
                                                {
                                                    this._offsetList.Add(endOffset - sectionOffsetSpan * (travelled + System.Math.Abs(trackPoints[targetIndex].x - run.StartX)) / sectionLength);
                                                }
                                            }
                                            else
                                            {
                                                foreach (KeyMotionLine shortRun in shortRuns)
                                                {
                                                    for (int targetIndex = shortRun.StartPoint.TargetIndex; targetIndex < shortRun.EndPoint.TargetIndex; targetIndex++)
                                                    {
                                                        this._offsetList.Add(endOffset + sectionOffsetSpan * (travelled + System.Math.Abs(trackPoints[targetIndex].x - shortRun.StartX)) / sectionLength);
                                                    }
                                                    travelled += shortRun.LengthInX();
                                                }
                                                for (int targetIndex = run.StartPoint.TargetIndex; targetIndex < run.SplitTargetIndex; targetIndex++)
                                                {
                                                    this._offsetList.Add(endOffset + sectionOffsetSpan * (travelled + System.Math.Abs(trackPoints[targetIndex].x - run.StartX)) / sectionLength);
                                                }
                                            }
                                            run.CurTargetIndex = run.SplitTargetIndex;
                                        }
                                    }
                                }
                                else if (shortRuns.Count > 0)
                                {
                                    // Shorts at the start of the path, before any long run, all
                                    // hold the linear offset at the first long run's start.
                                    baseOffset = this._interpolater.FirstTargetOffset + offsetSpan * (run.StartX - minX) / spanX;
                                    foreach (KeyMotionLine shortRun in shortRuns)
                                    {
                                        for (int targetIndex = shortRun.StartPoint.TargetIndex; targetIndex < shortRun.EndPoint.TargetIndex; targetIndex++)
                                        {
                                            this._offsetList.Add(baseOffset);
                                        }
                                    }
                                }
                                // Shorts are cleared at every long run, so each group is blended
                                // only into the gap just before the long run that follows it.
                                shortRuns.Clear();
                                lastLongRun = run;
                            }
                        }
                        // After the loop, the last long run still has points left to emit, and its
                        // end offset is kept for the final target.
                        baseOffset = 0.0;
                        if (lastLongRun != null)
                        {
                            for (int targetIndex = lastLongRun.CurTargetIndex; targetIndex < lastLongRun.EndPoint.TargetIndex; targetIndex++)
                            {
                                this._offsetList.Add(this._interpolater.FirstTargetOffset + offsetSpan * (trackPoints[targetIndex].x - minX) / spanX);
                            }
                            baseOffset = this._interpolater.FirstTargetOffset + offsetSpan * (lastLongRun.EndX - minX) / spanX;
                        }
                        // With no trailing shorts, the final target gets the last run's end
                        // offset, since it is the end point that the exclusive loops never emit.
                        // This gives exactly one offset per target.
                        if (shortRuns.Count <= 0)
                        {
                            this._offsetList.Add(baseOffset);
                        }
                        else
                        {
                            // Trailing shorts: offsets run from the linear value at the first
                            // short's start to the value at the last short's end (span trailingOffsetSpan).
                            // They are spread by distance travelled over the total short length
                            // shortsLength, and the final target gets baseOffset + trailingOffsetSpan.
                            baseOffset = this._interpolater.FirstTargetOffset + offsetSpan * (shortRuns[0].StartX - minX) / spanX;
                            double trailingOffsetSpan = offsetSpan * (shortRuns[shortRuns.Count - 1].EndX - shortRuns[0].StartX) / spanX;
                            double travelled = 0.0;
                            double shortsLength = 0.0;
                            foreach (KeyMotionLine shortRun in shortRuns)
                            {
                                shortsLength += shortRun.LengthInX();
                            }
                            foreach (KeyMotionLine shortRun in shortRuns)
                            {
                                for (int targetIndex = shortRun.StartPoint.TargetIndex; targetIndex < shortRun.EndPoint.TargetIndex; targetIndex++)
                                {
                                    this._offsetList.Add(baseOffset + ((shortsLength == 0.0) ? 0.0 : trailingOffsetSpan * (travelled + System.Math.Abs(trackPoints[targetIndex].x - shortRun.StartX)) / shortsLength));
                                }
                                travelled += shortRun.LengthInX();
                            }
                            this._offsetList.Add(baseOffset + trailingOffsetSpan);
                            shortRuns.Clear();
                        }
                    }
                }
                else if (targets.Count == 1)
                {
                    this._offsetList.Add(this._interpolater.FirstTargetOffset);
                }
            }
        }

        /// <summary>
        /// FIXED writes TrackOffset as it is. DISTANCE multiplies the length of the target's
        /// position relative to wobj0 by the cosine of its angle to the track frame's Y axis, then
        /// subtracts TrackOffset. Example: position (300, 400, 0) with Y axis (0, 1, 0) gives
        /// 500·0.8 = 400, minus TrackOffset. XOFFSET reads OffsetList at targetIndex, so Prepare
        /// must have run on the same target list.
        /// </summary>
        public void Translate(TargetInfo target, int targetIndex)
        {
            if (this._interpolater.Mode == LinearTrackInterpolationMode.FIXED)
            {
                target.ExAxisValues[this._trackIndex] = this._interpolater.TrackOffset;
            }
            else if (this._interpolater.Mode == LinearTrackInterpolationMode.DISTANCE)
            {
                Vector3 translation = target.MatInWobj0.Translation;
                Vector3 axisVector = this._exAxisFrame.GetAxisVector(Axis.Y);
                double cosAngle = System.Math.Cos(axisVector.Angle(translation));
                target.ExAxisValues[this._trackIndex] = translation.Length() * cosAngle - this._interpolater.TrackOffset;
            }
            else if (this._interpolater.Mode == LinearTrackInterpolationMode.XOFFSET)
            {
                target.ExAxisValues[this._trackIndex] = this._offsetList[targetIndex];
            }
        }

        /// <summary>
        /// The inverse is taken first, and MatM2MM is applied to the inverted matrix.
        /// </summary>
        public void SetRobotBaseFrame(Matrix4 MatRobotBaseFrame)
        {
            this._robBaseFrame = MatRobotBaseFrame.Inverse();
            TargetInfoHelper.MatM2MM(ref this._robBaseFrame);
        }

        /// <summary>
        /// True when the X steps p0→p1 and p1→p2 are both positive, both negative, or both exactly
        /// zero. A zero step next to a non-zero one counts as a change of direction.
        /// </summary>
        private static bool IsPointsInSameDirection(Vector3 p0, Vector3 p1, Vector3 p2)
        {
            return (p1.x - p0.x > 0.0 && p2.x - p1.x > 0.0) || (p1.x - p0.x < 0.0 && p2.x - p1.x < 0.0) || (p1.x - p0.x == 0.0 && p2.x - p1.x == 0.0);
        }

        /// <summary>
        /// Needs at least two targets, because it reads trackPoints[1]. Each target position is taken from
        /// wobj0 into the track frame with TransformPoint, and its z is overwritten with z minus
        /// the track frame's translation z. The converted points are returned through points.
        /// </summary>
        public static List<KeyMotionLine> SimplifyPath(Matrix4 trackFrame, Matrix4 wobj0Frame, List<TargetInfo> targets, double z, out List<Vector3> points)
        {
            List<Vector3> trackPoints = new List<Vector3>();
            foreach (TargetInfo target in targets)
            {
                Vector3 translation = target.MatInWobj0.Translation;
                translation = translation.TransformPoint(wobj0Frame, trackFrame);
                translation.z = z - trackFrame.Translation.z;
                trackPoints.Add(translation);
            }
            points = trackPoints;
            List<KeyMotionLine> runs = new List<KeyMotionLine>();
            KeyMotionPoint runStart = new KeyMotionPoint(trackPoints[0], 0);
            Vector3 previous = trackPoints[1];
            // The direction test compares the step from the run's start to the previous point with
            // the step from the previous point to the current one. A change closes the run at the
            // previous point (index i − 1), which also starts the next run. Example: X values 0,
            // 10, 20, 15, 5 give the runs 0→20 (indices 0–2) and 20→5 (indices 2–4).
            for (int i = 2; i < trackPoints.Count; i++)
            {
                Vector3 current = trackPoints[i];
                if (!TranslateOriginMat2Wobj0LinearTrack.IsPointsInSameDirection(runStart.Position, previous, current))
                {
                    KeyMotionLine run = new KeyMotionLine(runStart, new KeyMotionPoint(previous, i - 1));
                    runs.Add(run);
                    runStart = run.EndPoint;
                }
                previous = current;
            }
            // The final run always ends at the last point, so consecutive runs share end points
            // and together cover every target.
            runs.Add(new KeyMotionLine(runStart, new KeyMotionPoint(previous, trackPoints.Count - 1)));
            return runs;
        }
    }
}
