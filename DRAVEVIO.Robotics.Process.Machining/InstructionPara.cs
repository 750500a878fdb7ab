/*
 * One placeholder of an export instruction template. _paraStr is the text replaced in the
 * template. For a generator placeholder (%ModuleName, %Target1_x, %Speed, ...) _behavior is its
 * name without the "%"; for a user-defined placeholder, written %{name}, _behavior is the UDE
 * behavior whose value fills it ("value" is the UDE's own value).
 */
namespace DRAVEVIO.Robotics.Process.Machining
{
    public class InstructionPara
    {
        public string _paraStr = string.Empty;
        public string _behavior = string.Empty;

        public InstructionPara(string paraStr, string behavior)
        {
            _paraStr = paraStr;
            _behavior = behavior;
        }
    }
}
