/*
 * Settings nodes held by one program group: those of an operation plus the tooling node, whose
 * name is the cutter tag read from the CNC file and whose status says whether a tool data is
 * mapped to it.
 */
using System;

namespace DRAVEVIO.Robotics.CAMConvert
{
    [Serializable]
    public class ProgramProperty : OperationProperty
    {
        public ToolNode Tooling;

        public ProgramProperty()
        {
            Tooling = new ToolNode();
        }
    }
}
