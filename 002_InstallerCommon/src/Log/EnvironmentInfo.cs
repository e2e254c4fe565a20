namespace Installer.Common.Log
{
    /// <summary>
    /// ユーザの情報
    /// </summary>
    public struct UserInfo
    {
        /// <summary>
        /// ユーザID
        /// </summary>
        public string UserID;
    }

    /// <summary>
    /// プラットフォームの環境を表現した構造体
    /// </summary>
    public struct PlatformInfo
    {
        /// <summary>
        /// オペレーティングシステム
        /// </summary>
        public string OS;

        /// <summary>
        /// デバイス(Product-Serial)
        /// いわゆるデバイスIDのこと
        /// なぜ、ここにデバイスのことがあるのかというと、ドライバがデバイスに依存するから。
        /// </summary>
        public string DeviceId;
    }
}
