/*
 * Exposes the static SystemInfo readings through IExecutionEnvironmentInfo, the type that Setup
 * registers in the RDI container. GetUserInfo copies each field into a new UserInfo.
 */
using Installer.Common.Services;

namespace Elravo.Libraries.ExecutionEnvironment
{
    public class ExecutionEnvironmentInfo : IExecutionEnvironmentInfo
    {
        public ExecutionEnvironmentInfo()
        {
        }

        public PlatformInfo GetPlatformInfo()
        {
            return global::Elravo.Libraries.ExecutionEnvironment.SystemInfo.GetPlatformInfo();
        }

        public UserInfo GetUserInfo()
        {
            var sysUserInfo = global::Elravo.Libraries.ExecutionEnvironment.SystemInfo.GetUserInfo();
            return new UserInfo(sysUserInfo.UserName, sysUserInfo.Locale, sysUserInfo.Language, sysUserInfo.MachineName, sysUserInfo.Admin);
        }
    }
}
