using Installer.Common.Log;

namespace Installer.Common.Services
{
    /// <summary>
    /// プラットフォーム固有の情報を提供するインターフェイスです。
    /// 
    /// 用途
    ///     端末無関係の情報や,実行環境によりその結果が変わってしまうような情報管理
    /// </summary>
    public interface IExecutionEnvironmentInfo
    {
        /// <summary>
        /// プラットフォーム固有の情報を取得します
        /// </summary>
        /// <returns>プラットフォーム固有の情報を返します</returns>
        PlatformInfo GetPlatformInfo();

        /// <summary>
        /// ユーザの情報を取得するインターフェイス
        /// </summary>
        /// <returns>ユーザの情報を返す</returns>
        UserInfo GetUserInfo();
    }
}
