// Stand-in for the host program: a controller user.
namespace DRAVEVIO.Robotics.Controllers
{
    public class UserInfo
    {
        public UserInfo(string name)
        {
            Name = name;
        }

        /// <summary>The user every controller knows.</summary>
        public static UserInfo DefaultUser { get; } = new UserInfo("Default User");

        public string Name { get; }
    }
}
