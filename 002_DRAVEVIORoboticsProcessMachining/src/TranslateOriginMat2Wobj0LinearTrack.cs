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
            foreach (KeyMotionLine item in lines)
            {
                double num = System.Math.Min(item.StartPoint.Position.x, item.EndPoint.Position.x);
                double num2 = System.Math.Max(item.StartPoint.Position.x, item.EndPoint.Position.x);
                if (num < minX)
                {
                    minX = num;
                }
                if (num2 > maxX)
                {
                    maxX = num2;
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
                double num = this._interpolater.ReturnValve;
                if (targets.Count >= 2)
                {
                    List<Vector3> list;
                    // list holds one track-frame point per target, and each line's TargetIndex
                    // values index into it. Runs share end points, so every loop below covers
                    // indices from a run's start up to, but not including, its end; only the last
                    // target is added after the main loop.
                    List<KeyMotionLine> list2 = TranslateOriginMat2Wobj0LinearTrack.SimplifyPath(this._exAxisFrame, this._wobj0Frame, targets, 0.0, out list);
                    double num2;
                    double num3;
                    this.GetBoundInXOfLines(list2, out num2, out num3);
                    double num4 = num3 - num2;
                    double num5 = this._interpolater.LastTargetOffset - this._interpolater.FirstTargetOffset;
                    double item = 0.0;
                    if (list2.Count != 0)
                    {
                        // A single run covers every point, so each point takes the linear map.
                        // This loop already includes the last target, which is why it returns
                        // early.
                        if (list2.Count == 1)
                        {
                            for (int i = 0; i < list.Count; i++)
                            {
                                this._offsetList.Add(this._interpolater.FirstTargetOffset + ((num4 == 0.0) ? 0.0 : num5 * (list[i].x - num2) / num4));
                            }
                            return;
                        }
                        // keyMotionLine is the last long run seen, and list3 collects the short
                        // runs met since then. Meeting a new long run (keyMotionLine2) emits
                        // offsets for the previous long run and for the shorts between the two.
                        KeyMotionLine keyMotionLine = null;
                        List<KeyMotionLine> list3 = new List<KeyMotionLine>();
                        for (int j = 0; j < list2.Count; j++)
                        {
                            KeyMotionLine keyMotionLine2 = list2[j];
                            if (keyMotionLine2.LengthInX() <= num)
                            {
                                list3.Add(keyMotionLine2);
                            }
                            else
                            {
                                if (keyMotionLine != null)
                                {
                                    // No shorts between two long runs, so the previous run's
                                    // remaining points, from CurTargetIndex onward, take the
                                    // linear map.
                                    if (list3.Count == 0)
                                    {
                                        for (int k = keyMotionLine.CurTargetIndex; k < keyMotionLine.EndPoint.TargetIndex; k++)
                                        {
                                            this._offsetList.Add(this._interpolater.FirstTargetOffset + num5 * (list[k].x - num2) / num4);
                                        }
                                    }
                                    else
                                    {
                                        double num6;
                                        double num7;
                                        this.GetBoundInXOfLines(list3, out num6, out num7);
                                        double num8 = 0.0;
                                        foreach (KeyMotionLine item2 in list3)
                                        {
                                            num8 += item2.LengthInX();
                                        }
                                        // Both long runs go in the same X direction with shorts
                                        // between them. The shorts' X extent (num7 − num6) is
                                        // mapped to an offset span num9. The previous run is cut
                                        // where it enters that extent: at num6 for a positive run,
                                        // otherwise at num7.
                                        if (keyMotionLine.Direction == keyMotionLine2.Direction)
                                        {
                                            double num9 = num5 * (num7 - num6) / num4;
                                            double num10 = (keyMotionLine.Direction != MotionDir.Positive) ? num7 : num6;
                                            // SplitAtX sets SplitTargetIndex. Points before it
                                            // keep the linear map, and CurTargetIndex then moves
                                            // to it so those points are not emitted twice.
                                            keyMotionLine.SplitAtX(num10, list);
                                            for (int l = keyMotionLine.CurTargetIndex; l < keyMotionLine.SplitTargetIndex; l++)
                                            {
                                                this._offsetList.Add(this._interpolater.FirstTargetOffset + num5 * (list[l].x - num2) / num4);
                                            }
                                            keyMotionLine.CurTargetIndex = keyMotionLine.SplitTargetIndex;
                                            double num11 = 0.0;
                                            // item3 is the linear offset at the cut. The section
                                            // from the cut, through the shorts, to the next run's
                                            // cut at num7 starts from this value.
                                            double item3 = this._interpolater.FirstTargetOffset + num5 * (num10 - num2) / num4;
                                            // When the shorts span no X, every point of the
                                            // section holds item3.
                                            if (num9 == 0.0)
                                            {
                                                for (int m = keyMotionLine.CurTargetIndex; m < keyMotionLine.EndPoint.TargetIndex; m++)
                                                {
                                                    this._offsetList.Add(item3);
                                                }
                                                using (List<KeyMotionLine>.Enumerator enumerator2 = list3.GetEnumerator())
                                                {
                                                    while (enumerator2.MoveNext())
                                                    {
                                                        KeyMotionLine keyMotionLine3 = enumerator2.Current;
                                                        for (int n = keyMotionLine3.StartPoint.TargetIndex; n < keyMotionLine3.EndPoint.TargetIndex; n++)
                                                        {
                                                            this._offsetList.Add(item3);
                                                        }
                                                    }
                                                }
                                                keyMotionLine2.SplitAtX(num7, list);
                                                for (int num12 = keyMotionLine2.StartPoint.TargetIndex; num12 < keyMotionLine2.SplitTargetIndex; num12++)
                                                {
                                                    this._offsetList.Add(item3);
                                                }
                                            }
                                            else if (keyMotionLine.Direction == MotionDir.Positive)
                                            {
                                                // num13 is the total X distance travelled through
                                                // the section: the previous run past the cut, all
                                                // short lengths, and the next run from its start to
                                                // num7. The offset grows from item3 by num9 in
                                                // proportion to the distance covered so far (num11
                                                // plus progress within the current run). Example:
                                                // num13 = 400 and num9 = 80, with 100 travelled,
                                                // give item3 + 20.
                                                double num13 = System.Math.Abs(keyMotionLine.EndX - num10) + num8 + System.Math.Abs(num7 - keyMotionLine2.StartX);
                                                for (int num14 = keyMotionLine.CurTargetIndex; num14 < keyMotionLine.EndPoint.TargetIndex; num14++)
                                                {
                                                    this._offsetList.Add(item3 + num9 * System.Math.Abs(list[num14].x - num10) / num13);
                                                }
                                                num11 += System.Math.Abs(keyMotionLine.EndX - num10);
                                                foreach (KeyMotionLine item4 in list3)
                                                {
                                                    for (int num15 = item4.StartPoint.TargetIndex; num15 < item4.EndPoint.TargetIndex; num15++)
                                                    {
                                                        this._offsetList.Add(item3 + num9 * (num11 + System.Math.Abs(list[num15].x - item4.StartX)) / num13);
                                                    }
                                                    num11 += item4.LengthInX();
                                                }
                                                keyMotionLine2.SplitAtX(num7, list);
                                                for (int num16 = keyMotionLine2.StartPoint.TargetIndex; num16 < keyMotionLine2.SplitTargetIndex; num16++)
                                                {
                                                    this._offsetList.Add(item3 + num9 * (num11 + System.Math.Abs(list[num16].x - keyMotionLine2.StartX)) / num13);
                                                }
                                            }
                                            else if (keyMotionLine.Direction == MotionDir.Negative)
                                            {
                                                // The same distance-based blend for a negative run,
                                                // except that the offset falls from item3 by num9
                                                // and the distance into the next run is measured to
                                                // num6.
                                                double num17 = System.Math.Abs(keyMotionLine.EndX - num10) + num8 + System.Math.Abs(num6 - keyMotionLine2.StartX);
                                                for (int num18 = keyMotionLine.CurTargetIndex; num18 < keyMotionLine.EndPoint.TargetIndex; num18++)
                                                {
                                                    this._offsetList.Add(item3 - num9 * System.Math.Abs(list[num18].x - num10) / num17);
                                                }
                                                num11 += System.Math.Abs(keyMotionLine.EndX - num10);
                                                foreach (KeyMotionLine item5 in list3)
                                                {
                                                    for (int num19 = item5.StartPoint.TargetIndex; num19 < item5.EndPoint.TargetIndex; num19++)
                                                    {
                                                        this._offsetList.Add(item3 - num9 * (num11 + System.Math.Abs(list[num19].x - item5.StartX)) / num17);
                                                    }
                                                    num11 += item5.LengthInX();
                                                }
                                                keyMotionLine2.SplitAtX(num6, list);
                                                for (int num20 = keyMotionLine2.StartPoint.TargetIndex; num20 < keyMotionLine2.SplitTargetIndex; num20++)
                                                {
                                                    this._offsetList.Add(item3 - num9 * (num11 + System.Math.Abs(list[num20].x - keyMotionLine2.StartX)) / num17);
                                                }
                                            }
                                            // The next long run resumes after its cut. When it
                                            // later becomes keyMotionLine, its remaining points
                                            // take the linear map.
                                            keyMotionLine2.CurTargetIndex = keyMotionLine2.SplitTargetIndex;
                                        }
                                        else
                                        {
                                            // Long runs in opposite directions: the previous run's
                                            // remaining points take the linear map. The next run
                                            // is cut at num6 after a positive previous run, or at
                                            // num7 otherwise.
                                            for (int num21 = keyMotionLine.CurTargetIndex; num21 < keyMotionLine.EndPoint.TargetIndex; num21++)
                                            {
                                                this._offsetList.Add(this._interpolater.FirstTargetOffset + num5 * (list[num21].x - num2) / num4);
                                            }
                                            double num22 = 0.0;
                                            double num23 = (keyMotionLine.Direction != MotionDir.Positive) ? num7 : num6;
                                            keyMotionLine2.SplitAtX(num23, list);
                                            double num24 = num8 + System.Math.Abs(keyMotionLine2.StartX - num23);
                                            // num25 is the linear offset where the previous run
                                            // ends, and num26 is the offset span for the X gap
                                            // between that end and the cut. num24 is the distance
                                            // travelled through the shorts and along the next run
                                            // up to the cut.
                                            double num25 = this._interpolater.FirstTargetOffset + num5 * (keyMotionLine.EndX - num2) / num4;
                                            double num26 = num5 * System.Math.Abs(keyMotionLine.EndX - num23) / num4;
                                            // With no distance to travel, every point of the
                                            // section holds num25.
                                            if (num24 == 0.0)
                                            {
                                                foreach (KeyMotionLine item6 in list3)
                                                {
                                                    for (int num27 = item6.StartPoint.TargetIndex; num27 < item6.EndPoint.TargetIndex; num27++)
                                                    {
                                                        this._offsetList.Add(num25);
                                                    }
                                                }
                                                for (int num28 = keyMotionLine2.StartPoint.TargetIndex; num28 < keyMotionLine2.SplitTargetIndex; num28++)
                                                {
                                                    this._offsetList.Add(num25);
                                                }
                                            }
                                            else if (keyMotionLine.Direction == MotionDir.Positive)
                                            {
                                                // After a positive previous run the offset falls
                                                // from num25 by num26 as distance is covered. After
                                                // a negative one it rises by the same rule, in the
                                                // branch below.
                                                foreach (KeyMotionLine item7 in list3)
                                                {
                                                    for (int num29 = item7.StartPoint.TargetIndex; num29 < item7.EndPoint.TargetIndex; num29++)
                                                    {
                                                        this._offsetList.Add(num25 - num26 * (num22 + System.Math.Abs(list[num29].x - item7.StartX)) / num24);
                                                    }
                                                    num22 += item7.LengthInX();
                                                }
                                                for (int num30 = keyMotionLine2.StartPoint.TargetIndex; num30 < keyMotionLine2.SplitTargetIndex; num30++)
                                                {
                                                    this._offsetList.Add(num25 - num26 * (num22 + System.Math.Abs(list[num30].x - keyMotionLine2.StartX)) / num24);
                                                }
                                            }
                                            else
                                            {
                                                foreach (KeyMotionLine item8 in list3)
                                                {
                                                    for (int num31 = item8.StartPoint.TargetIndex; num31 < item8.EndPoint.TargetIndex; num31++)
                                                    {
                                                        this._offsetList.Add(num25 + num26 * (num22 + System.Math.Abs(list[num31].x - item8.StartX)) / num24);
                                                    }
                                                    num22 += item8.LengthInX();
                                                }
                                                for (int num32 = keyMotionLine2.StartPoint.TargetIndex; num32 < keyMotionLine2.SplitTargetIndex; num32++)
                                                {
                                                    this._offsetList.Add(num25 + num26 * (num22 + System.Math.Abs(list[num32].x - keyMotionLine2.StartX)) / num24);
                                                }
                                            }
                                            keyMotionLine2.CurTargetIndex = keyMotionLine2.SplitTargetIndex;
                                        }
                                    }
                                }
                                else if (list3.Count > 0)
                                {
                                    // Shorts at the start of the path, before any long run, all
                                    // hold the linear offset at the first long run's start.
                                    item = this._interpolater.FirstTargetOffset + num5 * (keyMotionLine2.StartX - num2) / num4;
                                    foreach (KeyMotionLine keyMotionLine4 in list3)
                                    {
                                        for (int num33 = keyMotionLine4.StartPoint.TargetIndex; num33 < keyMotionLine4.EndPoint.TargetIndex; num33++)
                                        {
                                            this._offsetList.Add(item);
                                        }
                                    }
                                }
                                // Shorts are cleared at every long run, so each group is blended
                                // only into the gap just before the long run that follows it.
                                list3.Clear();
                                keyMotionLine = keyMotionLine2;
                            }
                        }
                        // After the loop, the last long run still has points left to emit, and its
                        // end offset is kept for the final target.
                        item = 0.0;
                        if (keyMotionLine != null)
                        {
                            for (int num34 = keyMotionLine.CurTargetIndex; num34 < keyMotionLine.EndPoint.TargetIndex; num34++)
                            {
                                this._offsetList.Add(this._interpolater.FirstTargetOffset + num5 * (list[num34].x - num2) / num4);
                            }
                            item = this._interpolater.FirstTargetOffset + num5 * (keyMotionLine.EndX - num2) / num4;
                        }
                        // With no trailing shorts, the final target gets the last run's end
                        // offset, since it is the end point that the exclusive loops never emit.
                        // This gives exactly one offset per target.
                        if (list3.Count <= 0)
                        {
                            this._offsetList.Add(item);
                        }
                        else
                        {
                            // Trailing shorts: offsets run from the linear value at the first
                            // short's start to the value at the last short's end (span num35).
                            // They are spread by distance travelled over the total short length
                            // num37, and the final target gets item + num35.
                            item = this._interpolater.FirstTargetOffset + num5 * (list3[0].StartX - num2) / num4;
                            double num35 = num5 * (list3[list3.Count - 1].EndX - list3[0].StartX) / num4;
                            double num36 = 0.0;
                            double num37 = 0.0;
                            foreach (KeyMotionLine item9 in list3)
                            {
                                num37 += item9.LengthInX();
                            }
                            foreach (KeyMotionLine item10 in list3)
                            {
                                for (int num38 = item10.StartPoint.TargetIndex; num38 < item10.EndPoint.TargetIndex; num38++)
                                {
                                    this._offsetList.Add(item + ((num37 == 0.0) ? 0.0 : num35 * (num36 + System.Math.Abs(list[num38].x - item10.StartX)) / num37));
                                }
                                num36 += item10.LengthInX();
                            }
                            this._offsetList.Add(item + num35);
                            list3.Clear();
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
                double num = System.Math.Cos((double)axisVector.Angle(translation));
                target.ExAxisValues[this._trackIndex] = translation.Length() * num - this._interpolater.TrackOffset;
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
        /// Needs at least two targets, because it reads list[1]. Each target position is taken from
        /// wobj0 into the track frame with TransformPoint, and its z is overwritten with z minus
        /// the track frame's translation z. The converted points are returned through points.
        /// </summary>
        public static List<KeyMotionLine> SimplifyPath(Matrix4 trackFrame, Matrix4 wobj0Frame, List<TargetInfo> targets, double z, out List<Vector3> points)
        {
            List<Vector3> list = new List<Vector3>();
            foreach (TargetInfo target in targets)
            {
                Vector3 translation = target.MatInWobj0.Translation;
                translation = translation.TransformPoint(wobj0Frame, trackFrame);
                translation.z = z - trackFrame.Translation.z;
                list.Add(translation);
            }
            points = list;
            List<KeyMotionLine> list2 = new List<KeyMotionLine>();
            KeyMotionPoint keyMotionPoint = new KeyMotionPoint(list[0], 0);
            Vector3 position = list[1];
            // The direction test compares the step from the run's start to the previous point with
            // the step from the previous point to the current one. A change closes the run at the
            // previous point (index i − 1), which also starts the next run. Example: X values 0,
            // 10, 20, 15, 5 give the runs 0→20 (indices 0–2) and 20→5 (indices 2–4).
            for (int i = 2; i < list.Count; i++)
            {
                Vector3 vector = list[i];
                if (!TranslateOriginMat2Wobj0LinearTrack.IsPointsInSameDirection(keyMotionPoint.Position, position, vector))
                {
                    KeyMotionLine keyMotionLine = new KeyMotionLine(keyMotionPoint, new KeyMotionPoint(position, i - 1));
                    list2.Add(keyMotionLine);
                    keyMotionPoint = keyMotionLine.EndPoint;
                }
                position = vector;
            }
            // The final run always ends at the last point, so consecutive runs share end points
            // and together cover every target.
            list2.Add(new KeyMotionLine(keyMotionPoint, new KeyMotionPoint(position, list.Count - 1)));
            return list2;
        }
    }
}
