/*
 * Bucket of consecutive point indices, from to to inclusive, drawn as one pixel column; error
 * holds their merged flags.
 */
namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// LinePoint, used for catching.
    /// </summary>
    public class LinePoint
    {
        /// <summary>
        /// from index
        /// </summary>
        public int from;
        /// <summary>
        /// to index
        /// </summary>
        public int to;
        /// <summary>
        /// error in this line
        /// </summary>
        public int error;

        /// <summary>
        /// LinePoint
        /// </summary>
        public LinePoint()
        {
            // -1 marks a bucket whose flags DrawLine has not yet stored.
            error = -1;
        }
    }
}
