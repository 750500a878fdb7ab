/*
 * A word that a G-code rule takes along, e.g. the S word of a spindle code. When _UDEbehavior is
 * set, the word's value is kept under that behavior name for the export.
 */
namespace DRAVEVIO.Robotics.Process.Machining
{
    public class GcodeAtt
    {
        public string _keyWord = string.Empty;
        public string _UDEbehavior = string.Empty;

        public GcodeAtt(string keyWord, string udeBehavior)
        {
            _keyWord = keyWord;
            _UDEbehavior = udeBehavior;
        }
    }
}
