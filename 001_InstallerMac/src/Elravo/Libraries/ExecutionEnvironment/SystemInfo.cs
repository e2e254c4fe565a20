/*
 * Gathers platform and user details for ExecutionEnvironmentInfo. These come from Environment,
 * NSProcessInfo and the cultures that AppDelegate set at startup.
 */
using System;
using System.Globalization;

using Installer.Common.Services;
using System.Collections.Generic;
using Foundation;

namespace Elravo.Libraries.ExecutionEnvironment
{
    /// <summary>
    /// システム情報
    /// </summary>
    public static class SystemInfo
    {
        /// <summary>
        /// プラットフォーム情報取得
        /// </summary>
        /// <returns>プラットフォーム情報</returns>
        public static PlatformInfo GetPlatformInfo()
        {
            // 参考：https://learn.microsoft.com/ja-jp/dotnet/api/system.environment.osversion.platform?view=net-8.0
            var os = $"{PlatformID.MacOSX} {NSProcessInfo.ProcessInfo?.OperatingSystemVersionString}";
            // Major and minor come from Environment.OSVersion, not from the NSProcessInfo text in
            // os.
            var major = Environment.OSVersion.Version.Major.ToString();
            var minor = Environment.OSVersion.Version.Minor.ToString();
            var os_build = "";
            var misc = "";
            // A single fixed entry. The build and misc fields stay empty.
            var hwid = new List<string> { "00000000" };

            return new PlatformInfo(os, major, minor, os_build, misc, hwid);
        }

        /// <summary>
        /// ユーザ情報取得
        /// </summary>
        public static UserInfo GetUserInfo()
        {
            // ユーザ名
            var username = Environment.UserName;

            // 現在のカルチャ名
            var osLanguage = CultureInfo.CurrentCulture.ToString();

            // 現在のUIカルチャ名
            var osLocale = CultureInfo.CurrentUICulture.ToString();

            // 管理者権限の有無
            var osAdmin = true;

            // コンピュータ名
            var machine_name = Environment.MachineName;

            // CurrentUICulture fills the second argument and CurrentCulture the third. For a
            // Norwegian Bokmål locale, AppDelegate leaves these as no-NO and nb-NO.
            return new UserInfo(username, osLocale, osLanguage, machine_name, osAdmin);
        }
    }
}
