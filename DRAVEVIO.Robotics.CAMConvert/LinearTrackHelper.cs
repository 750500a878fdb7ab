/*
 * Computes the outline a set of machining targets traces along a linear track and picks evenly
 * spaced points on it. GetEnvelopLine moves every target into the track frame, flattens it to one
 * height, sorts the points along track x and thins them into a polyline. SplitPolylineEqually then
 * cuts that polyline into five points at equal x steps, and both lists are mapped back into
 * station coordinates. SplitLineEqually divides a straight segment into equal parts.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class LinearTrackHelper
    {
        public static List<Vector3> GetEnvelopLine(Matrix4 trackFrame, List<TargetInfo> targets,
            double planeZ, out List<Vector3> keyPoints)
        {
            //convert targets to track frame, and cal envelop line
            List<Vector3> envelopLine = new List<Vector3>();
            Matrix4 wobjMat = Station.ActiveStation.ActiveTask.ActiveWorkObject.ObjectFrame.GlobalMatrix;
            List<Vector3> trackTargets = new List<Vector3>();
            foreach (TargetInfo target in targets)
            {
                // The translation is divided by 1000 before the work-object-to-track transform,
                // and z is overwritten with planeZ so that every point lies in one plane.
                Vector3 tracktarget = target.Mat.Translation / 1000.0;
                tracktarget = tracktarget.TransformPoint(wobjMat, trackFrame);
                tracktarget.z = planeZ;
                trackTargets.Add(tracktarget);
            }
            //sorted by x
            trackTargets.Sort(delegate(Vector3 v1, Vector3 v2)
            {
                int result = v1.x.CompareTo(v2.x);
                if (result == 0)
                {
                    result = v1.y.CompareTo(v2.y);
                }
                return result;
            }
            );
            //cal polyline
            envelopLine.Add(trackTargets[0]);
            // targets must be non-empty, since the first sorted point is read directly. A point is
            // kept only if its x differs by more than 0.01 from the last kept point: for x = 0,
            // 0.005, 0.02, 0.025, 0.05 the line keeps 0, 0.02 and 0.05.
            Vector3 keyPoint = trackTargets[0];
            for (int i = 1; i < trackTargets.Count; i++)
            {
                Vector3 target = trackTargets[i];
                if (System.Math.Abs(target.x - keyPoint.x) > 0.01)
                {
                    envelopLine.Add(target);
                    keyPoint = target;
                }
            }

            //split
            keyPoints = SplitPolylineEqually(envelopLine,5);

            for (int i = 0; i < keyPoints.Count; i++)
            {
                keyPoints[i] = keyPoints[i].TransformPoint(trackFrame, Matrix4.Identity);
            }
            //transform to station points.
            for (int i = 0; i < envelopLine.Count; i++)
            {
                envelopLine[i] = envelopLine[i].TransformPoint(trackFrame, Matrix4.Identity);
            }
            return envelopLine;
        }

        public static List<Vector3> SplitPolylineEqually(List<Vector3> envelopLine,int partNumber)
        {
            List<Vector3> result = new List<Vector3>();
            Vector3 start = envelopLine[0];
            Vector3 end = envelopLine[envelopLine.Count - 1];
            // With partNumber 5 the x span is cut into four equal steps, so start x 0 and end x 4
            // give cuts at x 1, 2 and 3 between the two end points. The second branch handles
            // polylines whose x decreases.
            double partLenght = (end.x - start.x) / (partNumber -1);
            result.Add(start);

            double cutDistance = partLenght;
            //X direction move positive or negtive
            if (partLenght > 0)
            {
                for (int i = 1; i < partNumber - 1; i++)
                {
                    //find what Segment the point will be cuted.
                    for (int j = 1; j < envelopLine.Count; j++)
                    {
                        Vector3 segmentStart = envelopLine[j - 1];
                        Vector3 segmentEnd = envelopLine[j];

                        if (segmentStart.x - start.x < cutDistance && segmentEnd.x - start.x >= cutDistance)
                        {
                            Vector3 diff = segmentEnd - segmentStart;
                            // The cut point is interpolated by x: a segment from x 0.5 to 1.5 with
                            // a cut at 1 gives factor 0.5, the segment's midpoint. A cut that falls
                            // exactly on a vertex is taken from the segment that ends there.
                            result.Add(segmentStart + (diff) * ((start.x + cutDistance - segmentStart.x) / diff.x));
                            //move to next cutDistance
                            cutDistance += partLenght;
                            break;
                        }
                    }
                }
            }
            else
            {
                for (int i = 1; i < partNumber - 1; i++)
                {
                    //find what Segment the point will be cuted.
                    for (int j = 1; j < envelopLine.Count; j++)
                    {
                        Vector3 segmentStart = envelopLine[j - 1];
                        Vector3 segmentEnd = envelopLine[j];

                        if (segmentStart.x - start.x > cutDistance && segmentEnd.x - start.x <= cutDistance)
                        {
                            Vector3 diff = segmentEnd - segmentStart;
                            result.Add(segmentStart + (diff) * ((start.x + cutDistance - segmentStart.x) / diff.x));
                            //move to next cutDistance
                            cutDistance += partLenght;
                            break;
                        }
                    }
                }
            }


            result.Add(end);
            return result;
        }

        public static List<Vector3> SplitLineEqually(Vector3 first, Vector3 end,int partNumber)
        {
            List<Vector3> result = new List<Vector3>();
            Vector3 diff = end - first;
            double diffDistance = diff.Length();
            // Returns partNumber + 1 points; with partNumber 4 the interior points sit at
            // fractions 0.25, 0.5 and 0.75 of the way. If first equals end, the fraction is 0/0
            // and the interior points come out NaN.
            double step = diffDistance / partNumber;

            result.Add(first);
            for (int i = 1; i < partNumber; i++)
            {
                result.Add(first + diff * ((i*step)/diffDistance));
            }

            result.Add(end);
            return result;
        }
    }
}
