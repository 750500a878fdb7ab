// Stand-in for the host program: a RAPID move instruction of a path procedure; Name is the
// instruction (MoveL, MoveJ, MoveC, ...), the point arguments name robot targets.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsMoveInstruction : ProjectObject
    {
        private readonly RsInstructionArgument _toPoint;
        private readonly RsInstructionArgument _cirPoint;
        private readonly RsInstructionArgument _viaPoint;

        /// <param name="instructionName">MoveL, MoveJ, MoveC, ...</param>
        /// <param name="toPoint">The robot target moved to.</param>
        /// <param name="cirPoint">The circle point of a circular move, or null.</param>
        /// <param name="viaPoint">The via point, or null.</param>
        public RsMoveInstruction(string instructionName, string toPoint, string cirPoint = null, string viaPoint = null)
        {
            Name = instructionName;
            _toPoint = new RsInstructionArgument("ToPoint", toPoint);
            _cirPoint = cirPoint == null ? null : new RsInstructionArgument("CirPoint", cirPoint);
            _viaPoint = viaPoint == null ? null : new RsInstructionArgument("ViaPoint", viaPoint);
        }

        public RsInstructionArgument GetToPointArgument()
        {
            return _toPoint;
        }

        public RsInstructionArgument GetCirPointArgument()
        {
            return _cirPoint;
        }

        public RsInstructionArgument GetViaPointArgument()
        {
            return _viaPoint;
        }
    }
}
