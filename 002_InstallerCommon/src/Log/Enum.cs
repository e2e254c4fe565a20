namespace Installer.Common.Log
{

    /// <summary>
    /// 画面遷移の操作
    /// </summary>
    public enum ScreenResult
    {
        /// <summary>
        /// The numbers are fixed explicitly, so adding or reordering members does not change the
        /// numeric value of existing ones.
        /// </summary>
        Next = 0,
        Back = 1,
        Close = 2,
        /// <summary>
        /// Canceボタン - ユーザが操作をキャンセルしたい時
        /// </summary>
        Cancel = 3,
        Quit = 4,
        BUTTON_CLICK = 5,
        NEXT_BUTTON_CLICK = 6,
        CloseWindow = 7,
        TemSetGenSettingClose = 8
    }

    /// <summary>
    /// インストールするドライバの結果
    /// </summary>
    public enum InstallationResult
    {
        /// <summary>
        /// インストール成功
        /// </summary>
        Success = 0,
        /// <summary>
        /// インストール失敗
        /// </summary>
        Fail = 1,
        Succeeded = 2,
        Failed = 3
    }

    /// <summary>
    /// ログイベントの結果
    /// </summary>
    public enum EventResult
    {
        /// <summary>
        /// This uses the same numbering as InstallationResult, with 0 for success and 1 for
        /// failure.
        /// </summary>
        Success = 0,
        Fail = 1,
        Sucess = 2,
        NORMAL = 3,
        Failed = 4,
        ERROR = 5,
        Open = 6,
        Error = 7
    }

    /// <summary>
    /// Wifiセットアップの実行結果
    /// </summary>
    public enum WifiSetupResult
    {
        /// <summary>
        ///  プロセスは正常に終了しました。ユーザがネットワーク上に接続されました
        /// </summary>
        Success,
        /// <summary>
        /// ユーザはCancelボタンを押しプロセスを中断しました
        /// </summary>
        Cancel,
        /// <summary>
        /// ユーザはBackボタンを押しプロセスを中断しました
        /// </summary>
        Back,
        Exit,
        Error,
        Completed
    }

    /// <summary>
    /// ログイベント
    /// </summary>
    public enum Event
    {
        /// <summary>
        /// These values are implicit and count up from 0 in declaration order. Inserting or
        /// removing a member shifts the number of every member after it, so add new events at the
        /// end.
        /// </summary>
        Select_Device_Ended,            // デバイス選択が終了した時の通知。（Okボタン後）
        Select_Server_Communicated,     // インストーラ/サーバ間の通信状態を通知するとき。（判定前）
        Select_XML_Read,                // Language_Option_List.xmlの読込み状態を通知するとき。（判定前）
        Search_Device_Ended,            // 「使用するデバイス」画面表示時に検出したデバイス数を通知します。（デバイス検出後）
        Wifisetup_Execution_Ended,      // Wi-Fiセットアップの実行が終了したとき。（終了後）
        Installer_Installation_Ended,   // インストール終了したとき。インストール最終画面表示ときと同時のタイミングで送信する。
        Initial_Judgement_Ended,        // 初期画面項目判定終了したとき。（項目判定後）
        Initial_QSG_Opened,             // ユーザがはじめにボタンをクリックしたとき。はじめに画面の遷移が終了した後
        Boclog_PP_Opened,               // ユーザが登録ボタンをクリックしたとき。（ブラウザ起動終了後）
        Boclog_Setting_set,             // ユーザがOKボタンでウインドウを閉じたとき。（ダイアログクローズ後）
        Faq_Opened,                     // ユーザがよくある質問のボタンクリック後
        Appstore_Opened,                // ユーザがモバイルアプリのボタンクリック後
        Online_Registration_opened,     // ユーザがオンライン登録のボタンクリック後
        Screen_Transitioned,            // ユーザが画面遷移完了時（Next, Backなど）
        Error_Occured                   // エラーが発生したとき
    }

    /// <summary>
    /// ログ内部のエラーコード
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// Codes are grouped by hundreds: 1xx for XML reading, 2xx for server communication and 3xx
        /// for failures to open a guide, site or store screen. Keep new codes in their group.
        /// </summary>
        XmlReadFailed = 100,        //XML読み込み失敗
        XmlFileNotExists = 101,     //Xmlが存在しない
        ServerCommunicationFailed = 200,    //サーバ（Windowsアップデート相当）との通信に失敗
        OpenQSGFailed = 300,        //クイックセットアップガイドを開けなかった
        OpenWebPPFailed = 301,      //BOCを開けなかった
        OpenFAQFailed = 302,        //FAQ画面を開けなかった
        OpenAppStoreFailed = 303,   //アプリケーションストア画面を開けなかった
        OpenBrotherOnlineFailed = 304,  //オンライン登録サイトを開けなかった
        ErrorCode101 = 102,
        BROWSER = 305,
        FAILED_TO_OPEN_QSG = 306,
        FAILED_TO_OPEN_ONLINE_REGISTRATION = 307,
        FailedOpenAppStoreException = 308,
    }

    /// <summary>
    /// WindowsサービスでWiFi実行時に使用するWindowsサービスの設定値
    /// </summary>
    public enum StartupType
    {
        /// <summary>
        /// The values are implicit, so Auto is 0 and Manual is 1.
        /// </summary>
        Auto,  // 自動
        Manual,  // 手動
        Refresh,
        NewDeviceDetected,
    }
}
