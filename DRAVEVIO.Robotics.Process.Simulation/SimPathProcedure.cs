/*
 * Holds a named path as a list of simulation move instructions. The constructor that takes an
 * RsPathProcedure reads each instruction's motion type, plus the name and transform of its
 * circular and to points, from the active task. SimOperationData.AddInPoints then numbers and
 * stores these points.
 */
using System.Collections.Generic;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;


namespace DRAVEVIO.Robotics.Process.Simulation
{
    public class SimPathProcedure
    {
        public string Name = string.Empty;
        public List<SimMoveInstruction> Instructions = new List<SimMoveInstruction>();
        public int MinValidNameIndex { get; set; }

        public SimPathProcedure(string name)
        {
            Name = name;
            MinValidNameIndex = 1;
        }

        /// <summary>
        /// The SimPath based on the normal path
        /// </summary>
        /// <param name="path">normal path</param>
        public SimPathProcedure(RsPathProcedure path)
            : this(path.Name)
        {
            // Only move instructions are converted; any other instruction in the path is skipped.
            foreach (var item in path.Instructions)
            {
                RsMoveInstruction instruction = item as RsMoveInstruction;
                if (instruction == null)
                    continue;
                RsTask activeTask = Station.ActiveStation.ActiveTask;
                // The motion type comes from the instruction's description in the active task,
                // looked up by instruction name.
                RsMoveInstructionDescription des = (RsMoveInstructionDescription)activeTask.InstructionDescriptions[instruction.Name];

                SimMoveInstruction simInstruction = new SimMoveInstruction(des.MotionType);

                if (SimulationGlobal.HasCircPoint(instruction))
                {
                    // A named point must resolve to a target; if the lookup returns null, reading
                    // its Name throws.
                    RsTarget tgcirc = SimulationGlobal.CircPoint(instruction);
                    simInstruction.Target1 = new EditPoint();
                    simInstruction.Target1.Name = tgcirc.Name;
                    simInstruction.Target1.MatInWobj0 = tgcirc.Transform.Matrix;
                }
                if (SimulationGlobal.HasToPoint(instruction))
                {
                    RsTarget tgto = SimulationGlobal.ToPoint(instruction);
                    simInstruction.Target2 = new EditPoint();
                    simInstruction.Target2.Name = tgto.Name;
                    simInstruction.Target2.MatInWobj0 = tgto.Transform.Matrix;
                }
                Instructions.Add(simInstruction);
            }
        }
    }
}
