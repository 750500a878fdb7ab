/*
 * Two small value types: StructKeyword holds one parsed key letter with its decimal value and
 * source index range, and ConfigurationResult tallies counts per motion error type and adds
 * tallies together with Merge.
 */
using System;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;


namespace DRAVEVIO.Robotics.Process.Machining
{
    #region StructKeyword
    /// <summary>
    /// parsing result structure
    /// </summary>
    public struct StructKeyword
    {
        public readonly static decimal INVALID_VALUE = 65535;
        public char Key;
        public decimal Decimal;
        /// <summary>
        /// The cast truncates toward zero, e.g. 2.9 gives 2 and -2.9 gives -2; a value beyond int
        /// range throws OverflowException.
        /// </summary>
        public int IntValue
        {
            get{return (int)Decimal;}
        }
        public double DoubleValue
        {
            get { return (double)Decimal; }
        }
        public int StartIndex;
        public int LastIndex;
        /// <summary>
        /// Builds a new IndexRangeData from the two indices on every read.
        /// </summary>
        public IndexRangeData IndexRange { get { return new IndexRangeData(StartIndex, LastIndex); } }
    }
    #endregion

    [Serializable]
    public struct ConfigurationResult
    {
        public int Count;

        public int OutsideReach;
        public int OutOfRange_Singularity;
        public int HasConfig;
        public int DynamicError;

        /// <summary>
        /// None and any unlisted error type both raise HasConfig, and unlisted types also raise
        /// DynamicError; out-of-range and singular errors share one counter. Because this is a
        /// struct, calling it on a copy, such as a list element, changes only that copy.
        /// </summary>
        public void SetError(MotionErrorType err)
        {
            switch (err)
            {
                case MotionErrorType.None:
                    ++this.HasConfig;
                    break;
                case MotionErrorType.OutsideReachError:
                    ++this.OutsideReach;
                    break;
                case MotionErrorType.OutofRangeError:
                case MotionErrorType.SingularError:
                    ++this.OutOfRange_Singularity;
                    break;
                default:
                    ++this.HasConfig;
                    ++this.DynamicError;
                    break;
            }
        }

        /// <summary>
        /// Count is left unchanged; only the error tallies are cleared.
        /// </summary>
        public void ResetError()
        {
            this.OutsideReach = 0;
            this.OutOfRange_Singularity = 0;
            this.HasConfig = 0;
            this.DynamicError = 0;
        }

        /// <summary>
        /// Adds every field, Count included, so merging tallies with counts 5 and 3 gives Count 8.
        /// </summary>
        public void Merge(ConfigurationResult result)
        {
            this.Count += result.Count;
            this.OutsideReach += result.OutsideReach;
            this.OutOfRange_Singularity += result.OutOfRange_Singularity;
            this.HasConfig += result.HasConfig;
            this.DynamicError += result.DynamicError;
        }
    }
}
