/*
 * Writes the path data of the robot group (RobotGroupData: programs, operations, tool paths and
 * robot paths) to a stream and reads it back, for StationSerializer. The tool path targets are
 * written field by field (matrices as their sixteen values, mm), the robot paths and the CNC codes
 * with protobuf through their own contracts. A program's tool data is a station object: its name
 * is written, and reading looks it up in the active task again.
 */
using System.Collections.Generic;
using System.IO;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using ProtoBuf;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// The byte layout has no version mark: Write and Read must list the same fields in the same
    /// order, and any change to one needs the same change to the other.
    /// </summary>
    public static class PathDataSerializer
    {
        public static void Write(Stream stream, RobotGroupData data)
        {
            // The writer is not disposed, because disposing a BinaryWriter closes its stream,
            // which stays open for the caller.
            BinaryWriter writer = new BinaryWriter(stream);
            // Counts are written as Int32 ahead of each list, and Read loops exactly that many
            // times.
            writer.Write(data.PathCollectionList.Count);
            foreach (ProgramGroupData program in data.PathCollectionList)
            {
                // BinaryWriter.Write(string) throws on null, so null strings are written as empty
                // and come back as empty strings, not null.
                writer.Write(program.ProgName ?? string.Empty);
                writer.Write(program.FileName ?? string.Empty);
                writer.Write(program.CutterTag ?? string.Empty);
                // Only the tool data's name is stored, so whether a program gets its tool back
                // depends on the active task at load time.
                writer.Write(program.ToolData != null ? program.ToolData.Name : string.Empty);
                writer.Write(program.OperationDataList.Count);
                foreach (OperationData operation in program.OperationDataList)
                {
                    WriteOperation(writer, operation);
                }
            }
            // Flushing before returning hands every byte to the stream before the caller writes or
            // reads further.
            writer.Flush();
        }

        public static RobotGroupData Read(Stream stream)
        {
            // protobuf-net reads a length-prefixed list only once its serializer is prepared, which
            // writing does; a load that comes first, as on a restart, prepares them here.
            Serializer.PrepareSerializer<List<RobotInstructionNode>>();
            Serializer.PrepareSerializer<List<UDE>>();
            Serializer.PrepareSerializer<List<UDEAtt>>();
            // Like the writer, the reader is left undisposed so the stream stays open.
            BinaryReader reader = new BinaryReader(stream);
            RobotGroupData data = new RobotGroupData();
            int programCount = reader.ReadInt32();
            for (int p = 0; p < programCount; p++)
            {
                ProgramGroupData program = new ProgramGroupData();
                program.ProgName = reader.ReadString();
                program.FileName = reader.ReadString();
                program.CutterTag = reader.ReadString();
                // A program whose tool data is not found loads with null tool data, and
                // ProgramGroup.CheckTool then fails for it.
                program.ToolData = FindToolData(reader.ReadString());
                int operationCount = reader.ReadInt32();
                for (int o = 0; o < operationCount; o++)
                {
                    program.OperationDataList.Add(ReadOperation(reader));
                }
                data.PathCollectionList.Add(program);
            }
            return data;
        }

        /// <summary>
        /// The tool data of that name in the active task, or null.
        /// </summary>
        private static RsToolData FindToolData(string name)
        {
            Station station = Station.ActiveStation;
            // With no active station or task, every program loads without tool data.
            if (station == null || station.ActiveTask == null)
            {
                return null;
            }
            return StationEntity.GetToolData(station.ActiveTask, name);
        }

        #region Operation
        private static void WriteOperation(BinaryWriter writer, OperationData operation)
        {
            writer.Write(operation.OperationName ?? string.Empty);
            writer.Write(operation.ToolPath.Count);
            foreach (TargetInfo target in operation.ToolPath)
            {
                WriteTarget(writer, target);
            }
            // Angles and flags are written as pairs by index, so ExFlags needs at least as many
            // entries as ExAngles.
            writer.Write(operation.ExAngles.Count);
            for (int i = 0; i < operation.ExAngles.Count; i++)
            {
                writer.Write(operation.ExAngles[i]);
                writer.Write(operation.ExFlags[i]);
            }
            writer.Flush();
            // Without the preceding flush, the protobuf bytes could reach the stream ahead of
            // those the writer still holds. The Base128 length prefix lets Read take exactly this
            // message and stop at the next operation's first byte.
            Serializer.SerializeWithLengthPrefix(writer.BaseStream, operation.RobotPath, PrefixStyle.Base128);
        }

        private static OperationData ReadOperation(BinaryReader reader)
        {
            OperationData operation = new OperationData();
            operation.OperationName = reader.ReadString();
            int targetCount = reader.ReadInt32();
            for (int i = 0; i < targetCount; i++)
            {
                operation.ToolPath.Add(ReadTarget(reader));
            }
            int axisCount = reader.ReadInt32();
            // Cleared so the lists hold exactly the axisCount pairs read, whatever the new
            // OperationData starts with.
            operation.ExAngles.Clear();
            operation.ExFlags.Clear();
            for (int i = 0; i < axisCount; i++)
            {
                operation.ExAngles.Add(reader.ReadDouble());
                operation.ExFlags.Add(reader.ReadBoolean());
            }
            // Reads one length-prefixed message and leaves the stream where the next operation
            // starts.
            operation.RobotPath = Serializer.DeserializeWithLengthPrefix<List<RobotInstructionNode>>(reader.BaseStream, PrefixStyle.Base128);
            return operation;
        }
        #endregion

        #region Target
        private static void WriteTarget(BinaryWriter writer, TargetInfo target)
        {
            WriteMatrix(writer, target.Mat);
            WriteMatrix(writer, target.MatInWobj0);
            WriteMatrix(writer, target.MatInActiveWobj);
            // The array length goes first so ReadTarget can size the array; an empty array writes
            // just 0.
            writer.Write(target.ExAxisValues.Length);
            foreach (double value in target.ExAxisValues)
            {
                writer.Write(value);
            }
            // Enums are stored as their int values, so reordering or renumbering e_MotionType or
            // MotionErrorType changes what stored targets mean.
            writer.Write((int)target.Type);
            // ReadTarget takes this value back with ReadSingle, as four bytes.
            writer.Write(target.Federate);
            writer.Write((int)target.ErrorType);
            writer.Flush();
            // The two lists are written as separate length-prefixed messages, read back in the
            // same order.
            Serializer.SerializeWithLengthPrefix(writer.BaseStream, target.UDElist, PrefixStyle.Base128);
            Serializer.SerializeWithLengthPrefix(writer.BaseStream, target.UDEAttList, PrefixStyle.Base128);
        }

        private static TargetInfo ReadTarget(BinaryReader reader)
        {
            TargetInfo target = new TargetInfo();
            target.Mat = ReadMatrix(reader);
            target.MatInWobj0 = ReadMatrix(reader);
            target.MatInActiveWobj = ReadMatrix(reader);
            target.ExAxisValues = new double[reader.ReadInt32()];
            for (int i = 0; i < target.ExAxisValues.Length; i++)
            {
                target.ExAxisValues[i] = reader.ReadDouble();
            }
            target.Type = (e_MotionType)reader.ReadInt32();
            target.Federate = reader.ReadSingle();
            target.ErrorType = (MotionErrorType)reader.ReadInt32();
            // Where deserialization yields null, the target gets an empty list instead.
            target.UDElist = Serializer.DeserializeWithLengthPrefix<List<UDE>>(reader.BaseStream, PrefixStyle.Base128) ?? new List<UDE>();
            target.UDEAttList = Serializer.DeserializeWithLengthPrefix<List<UDEAtt>>(reader.BaseStream, PrefixStyle.Base128) ?? new List<UDEAtt>();
            return target;
        }

        private static void WriteMatrix(BinaryWriter writer, Matrix4 m)
        {
            // Each matrix is its columns x, y, z, t with four doubles each: 16 values, 128 bytes.
            foreach (Vector4 column in new Vector4[] { m.x, m.y, m.z, m.t })
            {
                writer.Write(column.x);
                writer.Write(column.y);
                writer.Write(column.z);
                writer.Write(column.w);
            }
        }

        private static Matrix4 ReadMatrix(BinaryReader reader)
        {
            Vector4[] columns = new Vector4[4];
            for (int i = 0; i < 4; i++)
            {
                // C# evaluates arguments left to right, so the four reads fill x, y, z, w in the
                // order WriteMatrix wrote them.
                columns[i] = new Vector4(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
            }
            // Columns are rebuilt in the written order x, y, z, t.
            return new Matrix4(columns[0], columns[1], columns[2], columns[3]);
        }
        #endregion
    }
}
