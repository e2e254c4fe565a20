namespace Installer.Resources.Strings {
    
    
    /// <summary>
    ///   지역화된 문자열 등을 찾기 위한 강력한 형식의 리소스 클래스입니다.
    /// </summary>
    // 이 클래스는 ResGen 또는 Visual Studio와 같은 도구를 통해 StronglyTypedResourceBuilder에서
    // 자동으로 생성되었습니다.
    // 멤버를 추가하거나 제거하려면 .ResX 파일을 편집한 다음 /str 옵션을 사용하여 ResGen을
    // 다시 실행하거나 VS 프로젝트를 다시 빌드하십시오.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Build.Tasks.StronglyTypedResourceBuilder", "15.1.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources_ko {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources_ko() {
        }
        
        /// <summary>
        ///   이 클래스에서 사용하는 캐시된 ResourceManager 인스턴스를 반환합니다.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Installer.Resources.Strings.Resources.ko", typeof(Resources_ko).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   이 강력한 형식의 리소스 클래스를 사용하여 모든 리소스 조회에 대한 현재 스레드의 CurrentUICulture
        ///   속성을 재정의합니다.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string APPLI_LICENSE {
            get {
                return ResourceManager.GetString("APPLI_LICENSE", resourceCulture);
            }
        }
        
        public static string BOC_LOG_DISABLE_OPTION {
            get {
                return ResourceManager.GetString("BOC_LOG_DISABLE_OPTION", resourceCulture);
            }
        }
        
        public static string BOC_LOG_ENABLE_MESSAGE {
            get {
                return ResourceManager.GetString("BOC_LOG_ENABLE_MESSAGE", resourceCulture);
            }
        }
        
        public static string BOC_LOG_ENABLE_OPTION {
            get {
                return ResourceManager.GetString("BOC_LOG_ENABLE_OPTION", resourceCulture);
            }
        }
        
        public static string BOC_SETUP_AGREED {
            get {
                return ResourceManager.GetString("BOC_SETUP_AGREED", resourceCulture);
            }
        }
        
        public static string BOC_SETUP_CUSTOMIZE {
            get {
                return ResourceManager.GetString("BOC_SETUP_CUSTOMIZE", resourceCulture);
            }
        }
        
        public static string BOC_SETUP_MESSAGE_AGREE {
            get {
                return ResourceManager.GetString("BOC_SETUP_MESSAGE_AGREE", resourceCulture);
            }
        }
        
        public static string BOC_SETUP_NOT_AGREE {
            get {
                return ResourceManager.GetString("BOC_SETUP_NOT_AGREE", resourceCulture);
            }
        }
        
        public static string BOC_SETUP_PP_LINK {
            get {
                return ResourceManager.GetString("BOC_SETUP_PP_LINK", resourceCulture);
            }
        }
        
        public static string BOC_SETUP_TITLE {
            get {
                return ResourceManager.GetString("BOC_SETUP_TITLE", resourceCulture);
            }
        }
        
        public static string BTN_BACK {
            get {
                return ResourceManager.GetString("BTN_BACK", resourceCulture);
            }
        }
        
        public static string BTN_CANCEL {
            get {
                return ResourceManager.GetString("BTN_CANCEL", resourceCulture);
            }
        }
        
        public static string BTN_CLOSE {
            get {
                return ResourceManager.GetString("BTN_CLOSE", resourceCulture);
            }
        }
        
        public static string BTN_LOCAL_NETWORK {
            get {
                return ResourceManager.GetString("BTN_LOCAL_NETWORK", resourceCulture);
            }
        }
        
        public static string BTN_NEXT {
            get {
                return ResourceManager.GetString("BTN_NEXT", resourceCulture);
            }
        }
        
        public static string BTN_OK {
            get {
                return ResourceManager.GetString("BTN_OK", resourceCulture);
            }
        }
        
        public static string BTN_RETRY {
            get {
                return ResourceManager.GetString("BTN_RETRY", resourceCulture);
            }
        }
        
        public static string CHECK_UPDATE_SERVER_CONNECTION_GUIDANCE_MESSAGE {
            get {
                return ResourceManager.GetString("CHECK_UPDATE_SERVER_CONNECTION_GUIDANCE_MESSAGE", resourceCulture);
            }
        }
        
        public static string CHOOES_DEVICE_VIEW_CONNECTION_COLUMN {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_CONNECTION_COLUMN", resourceCulture);
            }
        }
        
        public static string CHOOES_DEVICE_VIEW_ERROR_FOR_FAQ {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_ERROR_FOR_FAQ", resourceCulture);
            }
        }
        
        public static string CHOOES_DEVICE_VIEW_ERROR_LOCAL_NETWORK {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_ERROR_LOCAL_NETWORK", resourceCulture);
            }
        }
        
        public static string CHOOES_DEVICE_VIEW_ERROR_NETWORK {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_ERROR_NETWORK", resourceCulture);
            }
        }
        
        public static string CHOOES_DEVICE_VIEW_ERROR_TITLE {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_ERROR_TITLE", resourceCulture);
            }
        }
        
        public static string CHOOES_DEVICE_VIEW_ERROR_USB {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_ERROR_USB", resourceCulture);
            }
        }
        
        public static string CHOOES_DEVICE_VIEW_IPADDRESS_COLUMN {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_IPADDRESS_COLUMN", resourceCulture);
            }
        }
        
        public static string CHOOES_DEVICE_VIEW_MODELNAME_COLUMN {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_MODELNAME_COLUMN", resourceCulture);
            }
        }
        
        public static string CHOOES_DEVICE_VIEW_REFRESH_TOOLTIP {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_REFRESH_TOOLTIP", resourceCulture);
            }
        }
        
        public static string CHOOES_DEVICE_VIEW_SEARCHING {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_SEARCHING", resourceCulture);
            }
        }
        
        public static string CHOOES_DEVICE_VIEW_TITLE {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_TITLE", resourceCulture);
            }
        }
        
        public static string CHOOES_DEVICE_VIEW_WIFI_SETUP {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_WIFI_SETUP", resourceCulture);
            }
        }
        
        public static string COMPLETED_APP_NAME_IPS {
            get {
                return ResourceManager.GetString("COMPLETED_APP_NAME_IPS", resourceCulture);
            }
        }
        
        public static string COMPLETED_APP_NAME_MOBILE_CONNECT {
            get {
                return ResourceManager.GetString("COMPLETED_APP_NAME_MOBILE_CONNECT", resourceCulture);
            }
        }
        
        public static string COMPLETED_MOBILEAPP_MESSAGE {
            get {
                return ResourceManager.GetString("COMPLETED_MOBILEAPP_MESSAGE", resourceCulture);
            }
        }
        
        public static string COMPLETED_MOBILEAPP_TITLE {
            get {
                return ResourceManager.GetString("COMPLETED_MOBILEAPP_TITLE", resourceCulture);
            }
        }
        
        public static string COMPLETED_ONLINE_REGISTRATION_MESSAGE {
            get {
                return ResourceManager.GetString("COMPLETED_ONLINE_REGISTRATION_MESSAGE", resourceCulture);
            }
        }
        
        public static string COMPLETED_ONLINE_REGISTRATION_TITLE {
            get {
                return ResourceManager.GetString("COMPLETED_ONLINE_REGISTRATION_TITLE", resourceCulture);
            }
        }
        
        public static string COMPLETED_TITLE {
            get {
                return ResourceManager.GetString("COMPLETED_TITLE", resourceCulture);
            }
        }
        
        public static string DEVICE_INIT_SETUP_FAILED {
            get {
                return ResourceManager.GetString("DEVICE_INIT_SETUP_FAILED", resourceCulture);
            }
        }
        
        public static string DEVICE_INIT_SETUP_FAILED_MESSAGE {
            get {
                return ResourceManager.GetString("DEVICE_INIT_SETUP_FAILED_MESSAGE", resourceCulture);
            }
        }
        
        public static string DEVICE_INIT_SETUP_LINK {
            get {
                return ResourceManager.GetString("DEVICE_INIT_SETUP_LINK", resourceCulture);
            }
        }
        
        public static string DEVICE_INIT_SETUP_MESSAGE {
            get {
                return ResourceManager.GetString("DEVICE_INIT_SETUP_MESSAGE", resourceCulture);
            }
        }
        
        public static string DEVICE_INIT_SETUP_NOTCONNECTED {
            get {
                return ResourceManager.GetString("DEVICE_INIT_SETUP_NOTCONNECTED", resourceCulture);
            }
        }
        
        public static string DEVICE_INIT_SETUP_NOTCONNECTED_ERROR {
            get {
                return ResourceManager.GetString("DEVICE_INIT_SETUP_NOTCONNECTED_ERROR", resourceCulture);
            }
        }
        
        public static string DEVICE_INIT_SETUP_REVIEW_QSG {
            get {
                return ResourceManager.GetString("DEVICE_INIT_SETUP_REVIEW_QSG", resourceCulture);
            }
        }
        
        public static string DEVICE_INIT_SETUP_TITLE {
            get {
                return ResourceManager.GetString("DEVICE_INIT_SETUP_TITLE", resourceCulture);
            }
        }
        
        public static string EULA_AGREEMENT_SENTENCE {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE", resourceCulture);
            }
        }
        
        public static string EULA_AGREEMENT_SENTENCE_1 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_1", resourceCulture);
            }
        }
        
        public static string EULA_AGREEMENT_SENTENCE_10 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_10", resourceCulture);
            }
        }
        
        public static string EULA_AGREEMENT_SENTENCE_11 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_11", resourceCulture);
            }
        }
        
        public static string EULA_AGREEMENT_SENTENCE_12 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_12", resourceCulture);
            }
        }
        
        public static string EULA_AGREEMENT_SENTENCE_13 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_13", resourceCulture);
            }
        }
        
        public static string EULA_AGREEMENT_SENTENCE_14 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_14", resourceCulture);
            }
        }
        
        public static string EULA_AGREEMENT_SENTENCE_15 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_15", resourceCulture);
            }
        }
        
        public static string EULA_AGREEMENT_SENTENCE_16 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_16", resourceCulture);
            }
        }
        
        public static string EULA_AGREEMENT_SENTENCE_2 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_2", resourceCulture);
            }
        }
        
        public static string EULA_AGREEMENT_SENTENCE_3 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_3", resourceCulture);
            }
        }
        
        public static string EULA_AGREEMENT_SENTENCE_4 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_4", resourceCulture);
            }
        }
        
        public static string EULA_AGREEMENT_SENTENCE_5 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_5", resourceCulture);
            }
        }
        
        public static string EULA_AGREEMENT_SENTENCE_6 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_6", resourceCulture);
            }
        }
        
        public static string EULA_AGREEMENT_SENTENCE_7 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_7", resourceCulture);
            }
        }
        
        public static string EULA_AGREEMENT_SENTENCE_8 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_8", resourceCulture);
            }
        }
        
        public static string EULA_AGREEMENT_SENTENCE_9 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_9", resourceCulture);
            }
        }
        
        public static string EULA_INFORMATION_DESCRIPTION {
            get {
                return ResourceManager.GetString("EULA_INFORMATION_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string EULA_INFORMATION_TITLE {
            get {
                return ResourceManager.GetString("EULA_INFORMATION_TITLE", resourceCulture);
            }
        }
        
        public static string FAILED_TO_CONNECT_SERVER_VIEW_TITLE {
            get {
                return ResourceManager.GetString("FAILED_TO_CONNECT_SERVER_VIEW_TITLE", resourceCulture);
            }
        }
        
        public static string HOW_TO_FIND_MODEL_NAME_GUIDANCE_TEXT {
            get {
                return ResourceManager.GetString("HOW_TO_FIND_MODEL_NAME_GUIDANCE_TEXT", resourceCulture);
            }
        }
        
        public static string ICC_DESCRIPTION {
            get {
                return ResourceManager.GetString("ICC_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string ICC_SENTENCE {
            get {
                return ResourceManager.GetString("ICC_SENTENCE", resourceCulture);
            }
        }
        
        public static string ICC_TITLE {
            get {
                return ResourceManager.GetString("ICC_TITLE", resourceCulture);
            }
        }
        
        public static string ICCAGREE_BUTTON {
            get {
                return ResourceManager.GetString("ICCAGREE_BUTTON", resourceCulture);
            }
        }
        
        public static string IPRINTSCAN_DOWNLOAD_BTN {
            get {
                return ResourceManager.GetString("IPRINTSCAN_DOWNLOAD_BTN", resourceCulture);
            }
        }
        
        public static string IPRINTSCAN_MESSAGE {
            get {
                return ResourceManager.GetString("IPRINTSCAN_MESSAGE", resourceCulture);
            }
        }
        
        public static string IPRINTSCAN_TITLE {
            get {
                return ResourceManager.GetString("IPRINTSCAN_TITLE", resourceCulture);
            }
        }
        
        public static string LICENSE_TITLE {
            get {
                return ResourceManager.GetString("LICENSE_TITLE", resourceCulture);
            }
        }
        
        public static string MENU_ABOUT {
            get {
                return ResourceManager.GetString("MENU_ABOUT", resourceCulture);
            }
        }
        
        public static string MENU_HIDE {
            get {
                return ResourceManager.GetString("MENU_HIDE", resourceCulture);
            }
        }
        
        public static string MENU_HIDEOHTERS {
            get {
                return ResourceManager.GetString("MENU_HIDEOHTERS", resourceCulture);
            }
        }
        
        public static string MENU_QUIT {
            get {
                return ResourceManager.GetString("MENU_QUIT", resourceCulture);
            }
        }
        
        public static string MENU_SHOWALL {
            get {
                return ResourceManager.GetString("MENU_SHOWALL", resourceCulture);
            }
        }
        
        public static string MODEL_NAME_CONFIRMATION_LINK_FUNCTION {
            get {
                return ResourceManager.GetString("MODEL_NAME_CONFIRMATION_LINK_FUNCTION", resourceCulture);
            }
        }
        
        public static string PP_AGREE_BUTTON {
            get {
                return ResourceManager.GetString("PP_AGREE_BUTTON", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_1 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_1", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_10 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_10", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_11 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_11", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_12 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_12", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_13 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_13", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_14 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_14", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_15 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_15", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_16 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_16", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_17 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_17", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_18 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_18", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_19 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_19", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_2 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_2", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_20 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_20", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_21 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_21", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_22 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_22", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_23 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_23", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_3 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_3", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_4 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_4", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_5 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_5", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_6 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_6", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_7 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_7", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_8 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_8", resourceCulture);
            }
        }
        
        public static string PP_AGREEMENT_SENTENCE_9 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_9", resourceCulture);
            }
        }
        
        public static string SELECT_MODEL_NAME_DEFAULT_MESSAGE {
            get {
                return ResourceManager.GetString("SELECT_MODEL_NAME_DEFAULT_MESSAGE", resourceCulture);
            }
        }
        
        public static string SELECT_MODEL_VIEW_TITLE {
            get {
                return ResourceManager.GetString("SELECT_MODEL_VIEW_TITLE", resourceCulture);
            }
        }
        
        public static string UNSUPPORTED_OS_GUIDANCE_MESSAGE {
            get {
                return ResourceManager.GetString("UNSUPPORTED_OS_GUIDANCE_MESSAGE", resourceCulture);
            }
        }
        
        public static string UNSUPPORTED_OS_VIEW_TITLE {
            get {
                return ResourceManager.GetString("UNSUPPORTED_OS_VIEW_TITLE", resourceCulture);
            }
        }
        
        public static string UNSUPPORTED_REGION_GUIDANCE_MESSAGE {
            get {
                return ResourceManager.GetString("UNSUPPORTED_REGION_GUIDANCE_MESSAGE", resourceCulture);
            }
        }
        
        public static string UNSUPPORTED_REGION_VIEW_TITLE {
            get {
                return ResourceManager.GetString("UNSUPPORTED_REGION_VIEW_TITLE", resourceCulture);
            }
        }
        
        public static string USAGEINFORMATION_AGREE_BUTTON {
            get {
                return ResourceManager.GetString("USAGEINFORMATION_AGREE_BUTTON", resourceCulture);
            }
        }
        
        public static string USAGEINFORMATION_DESCRIPTION {
            get {
                return ResourceManager.GetString("USAGEINFORMATION_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string USAGEINFORMATION_TITLE {
            get {
                return ResourceManager.GetString("USAGEINFORMATION_TITLE", resourceCulture);
            }
        }
    }
}
