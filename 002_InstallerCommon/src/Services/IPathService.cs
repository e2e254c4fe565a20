namespace Installer.Common.Services
{
    /// <summary>
    /// プラットフォーム固有の情報を提供するインターフェイスです。
    /// 
    /// 用途
    ///     パスなど,端末によって異なる情報を管理
    /// </summary>
    public interface IPathService
    {
        /// <summary>
        /// ログフォルダ群を格納するユーザ一時ディレクトリのフルパスを取得する
        /// </summary>
        /// <returns>ユーザ一時ディレクトリのフルパスを返す</returns>
        string GetUserTempRootPath();

        /// <summary>
        /// BOCアプリ一時ファイルを格納するアプリケーションフォルダへのパスを取得する
        /// </summary>
        /// <returns></returns>
        string GetUserTempAppPath();

        /// <summary>
        /// ログフォルダのフルパスを取得する
        /// </summary>
        /// <returns>ログフォルダのフルパスを返す</returns>
        string GetLogFolderPath();

        /// <summary>
        /// 左記システムフォルダユーザデータ用フォルダのフルパスを取得する
        /// </summary>
        /// <returns>フルパスを返す</returns>
        string GetContainerDirectory();

        /// <summary>
        /// BFirstのログのフォルダパスを返す
        /// </summary>
        /// <returns></returns>
        string GetBfirstLogFolderPath();

        /// <summary>
        /// BFirstの設定を置く場所のパスを返す
        /// </summary>
        /// <returns></returns>
        string GetSettingFilePath();
    }
}
