/*
 * Moves a robot and up to two external axes to given joint values, redraws the graphics, and
 * reports whether any part of the collision set's first group touches any part of its second
 * group. The constructor checks its inputs and clears earlier collision results. JumpWithCheck
 * runs JumpTo and then Check, and Dispose clears the results again. StartAutoCheck and
 * EndAutoCheck switch the global CollisionDetector.AutoCheck flag, which affects every caller and
 * not just this instance.
 */
using System;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    public class RobotCollisionDetector
    {
        private Mechanism _robot;
        private CollisionSet _cs;
        /// <summary>
        /// Read by position in ExternalJustJumpTo, so it must hold at least two entries; either
        /// entry may be null to leave that axis alone.
        /// </summary>
        private RsMechanicalUnit[] _externalAxis;

        public RobotCollisionDetector(Mechanism mech, RsMechanicalUnit[] exAxisList, CollisionSet cs)
        {
            // Only a robot mechanism is accepted. Null entries in exAxisList are skipped, but
            // every other entry must be an external axis.
            if (mech.MechanismType != MechanismType.Robot)
            {
                throw new ArgumentException("RobotCollisionDetector requires a robot as argument!");
            }
            _robot = mech;
            if (exAxisList.Length > 0)
            {

                foreach (RsMechanicalUnit ext in exAxisList)
                {
                    if (ext != null)
                    {
                        if (ext.Mechanism.MechanismType != MechanismType.ExternalAxis)
                        {
                            throw new ArgumentException(
                                "RobotCollisionDetector requires a externalAxis as argument!");
                        }
                    }
                }
            }
            _externalAxis = exAxisList;
            // The set must already belong to a project; SimulationGlobal.GetStationCollisionSet
            // ensures this by adding it to the active station.
            if (cs.ContainingProject == null)
            {
                throw new ArgumentException(
                    "RobotCollisionDetector requires a CollisionSet added into station!");
            }
            _cs = cs;
            // Clears results left over from earlier checks on this set.
            CollisionDetector.ResetCollisions(_cs);
        }

        /// <summary>
        /// Start auto checking
        /// </summary>
        public void StartAutoCheck()
        {
            CollisionDetector.AutoCheck = true;
        }

        /// <summary>
        /// end auto checking
        /// </summary>
        public void EndAutoCheck()
        {
            CollisionDetector.AutoCheck = false;
        }

        /// <summary>
        /// move the robot and external axes to the given positions
        /// </summary>
        public void JumpTo(double[] robotjoints, double[] exterjoints)
        {
            RobotJustJumpTo(robotjoints);
            ExternalJustJumpTo(exterjoints);
            // Both mechanisms are set first and the graphics are redrawn once afterwards, so the
            // view shows the robot and the axes at the same step.
            DRAVEVIO.Robotics.RobotStudio.Stations.Forms.GraphicControl.UpdateAll();
        }

        private void RobotJustJumpTo(double[] joints)
        {
            // Only the first six values are used, so the array needs at least six entries; they
            // are passed to SetJointValues without conversion.
            double[] angs = new double[6] { joints[0], joints[1], joints[2], joints[3], joints[4], joints[5] };
            _robot.SetJointValues(angs, false);
        }

        private void ExternalJustJumpTo(double[] joints)
        {
            RsMechanicalUnit positioner = _externalAxis[0];
            if (positioner != null)
            {
                // The first logical axis number minus 7 selects the entry in joints; for example,
                // logical axis 8 reads joints[1]. That value is converted from degrees to radians
                // and written into the mechanism's first joint, and its other joints keep their
                // current values.
                int positionerJointIndex = positioner.GetLogicalAxis()[0] - 7;
                double[] positionerJoints = positioner.Mechanism.GetJointValues();
                positionerJoints[0] = joints[positionerJointIndex] * System.Math.PI / 180;
                positioner.Mechanism.SetJointValues(positionerJoints, false);
            }
            RsMechanicalUnit track = _externalAxis[1];
            if (track != null)
            {
                int trackJointIndex = track.GetLogicalAxis()[0] - 7;
                double[] trackJoints = track.Mechanism.GetJointValues();
                // This axis takes its value divided by 1000, so 250 becomes 0.25, with no angle
                // conversion.
                trackJoints[0] = joints[trackJointIndex] / 1000;
                track.Mechanism.SetJointValues(trackJoints, false);
            }
        }
        public bool Check()
        {
            try
            {
                foreach (GraphicComponent componentA in _cs.FirstGroup)
                {
                    foreach (GraphicComponent componentB in _cs.SecondGroup)
                    {
                        // Every pair across the two groups is tested with a zero distance margin,
                        // and the first collision found ends the search.
                        if (CollisionDetector.CheckCollision(componentA, componentB, 0.0)
                            == CollisionType.Collision)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// move to the given positions and check for collision
        /// </summary>
        public bool JumpWithCheck(double[] robotjoints, double[] exterjoints)
        {
            JumpTo(robotjoints, exterjoints);
            return Check();
        }

        /// <summary>
        /// reset the collisions of the collision set
        /// </summary>
        public void Dispose()
        {
            CollisionDetector.ResetCollisions(_cs);
        }
    }
}
