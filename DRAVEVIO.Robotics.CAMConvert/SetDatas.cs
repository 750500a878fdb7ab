/*
 * Hands the solvability data of the rotary table page to the tool axis polygon: the angle step
 * in degrees between samples, the solvable share of the targets at each sample and the number of
 * valid targets at each sample.
 */
namespace DRAVEVIO.Robotics.CAMConvert
{
    public delegate void SetDatas(double step, double[] data, int[] validCount);
}
