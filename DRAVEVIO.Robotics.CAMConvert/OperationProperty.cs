/*
 * Settings nodes held by one operation: the robot configuration, shared with its robot group, and
 * the operation's own target configuration, which starts out inheriting its program's settings.
 */
using System;

namespace DRAVEVIO.Robotics.CAMConvert
{
    [Serializable]
    public class OperationProperty : Investor
    {
        public Robot_Config RobotConfig;
        public Target_Config TargetconfigSettings;

        public OperationProperty()
        {
            RobotConfig = new Robot_Config();
            TargetconfigSettings = new Target_Config();
        }
    }
}
