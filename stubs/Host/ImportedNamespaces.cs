// Stand-in for the host program: namespaces the add-in imports but takes no type from. A
// namespace exists for a compiler only when it holds a type, so each holds one internal marker.
namespace DRAVEVIO.Robotics.IRC5 { internal static class NamespaceMarker { } }
namespace DRAVEVIO.Robotics.RobotStudio.Permission { internal static class NamespaceMarker { } }
namespace DRAVEVIO.Robotics.RobotStudio.PermNames { internal static class NamespaceMarker { } }
namespace DRAVEVIO.Robotics.RobotStudio.Controllers { internal static class NamespaceMarker { } }
namespace DRAVEVIO.Robotics.RobotStudio.Controllers.RapidDomain { internal static class NamespaceMarker { } }
namespace DRAVEVIO.Robotics.Controllers.PC { internal static class NamespaceMarker { } }
namespace DRAVEVIO.Robotics.Controllers.ConfigurationDomain { internal static class NamespaceMarker { } }
namespace DRAVEVIO.Robotics.Controllers.MotionDomain { internal static class NamespaceMarker { } }
namespace DRAVEVIO.Robotics.Controllers.IOSystemDomain { internal static class NamespaceMarker { } }
namespace DRAVEVIO.Robotics.Controllers.DynamicsDomain { internal static class NamespaceMarker { } }
namespace DRAVEVIO.Robotics.Controllers.Messaging { internal static class NamespaceMarker { } }
namespace DRAVEVIO.Robotics.Controllers.FileSystemDomain { internal static class NamespaceMarker { } }
namespace RobotStudio.Services.Kinematics { internal static class NamespaceMarker { } }
namespace GUISupport { internal static class NamespaceMarker { } }
