/*
 * Holds the optimisation settings as one object with public fields only: a switch for each check,
 * and a minimum, a maximum and a flag for each of six joints and one positioner. The class is
 * marked serializable, so the framework's serializers can copy or store it whole.
 */
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.Controllers.PC;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// The class has no constructor or checks, so every field starts at false or 0. Nothing here
    /// ties a minimum to its maximum or a range to its flag.
    /// </summary>
    [System.Serializable]
    public class Optimize
    {
        public bool _Singularity;
        public bool _wristFlip;
        public bool _OverTravel;
        public bool _JointLimit;
        public bool _OutofReach;
        /// <summary>
        /// Each joint's Min, Max and flag come as a triple in the same order. Positioner1 repeats
        /// the triple for the one positioner.
        /// </summary>
        public double _Joint1Min;
        public double _Joint1Max;
        public bool _Joint1;
        public double _Joint2Min;
        public double _Joint2Max;
        public bool _Joint2;
        public double _Joint3Min;
        public double _Joint3Max;
        public bool _Joint3;
        public double _Joint4Min;
        public double _Joint4Max;
        public bool _Joint4;
        public double _Joint5Min;
        public double _Joint5Max;
        public bool _Joint5;
        public double _Joint6Min;
        public double _Joint6Max;
        public bool _Joint6;
        public double _Positioner1Min;
        public double _Positioner1Max;
        public bool _Positioner1;
    }
}
