/*
 * The pages of the CNC import wizard in the order it shows them: the file page, the five-axis
 * machine parameter page (only for five-axis code) and the check page that commits the import.
 */
namespace DRAVEVIO.Robotics.CAMConvert
{
    public enum e_PageType
    {
        PageImport,
        PageCampara,
        PageCheck
    }
}
