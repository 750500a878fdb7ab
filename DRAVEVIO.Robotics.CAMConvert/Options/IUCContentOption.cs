/*
 * A page of the options dialog. The dialog creates the page with the shared options object and,
 * when OK is pressed, asks the page it shows to write its values back.
 */
namespace DRAVEVIO.Robotics.CAMConvert.Options
{
    public interface IUCContentOption
    {
        /// <summary>
        /// Writes the page's values into options.
        /// </summary>
        void Save(CCOptions options);
    }
}
