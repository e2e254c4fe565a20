namespace Installer.Resources.Strings {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т ѝ.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX, а затем перезапустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Build.Tasks.StronglyTypedResourceBuilder", "15.1.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources_ru {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources_ru() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, используемый этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Installer.Resources.Strings.Resources.ru", typeof(Resources_ru).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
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
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Лицензия.
        /// </summary>
        public static string APPLI_LICENSE {
            get {
                return ResourceManager.GetString("APPLI_LICENSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не отправлять..
        /// </summary>
        public static string BOC_LOG_DISABLE_OPTION {
            get {
                return ResourceManager.GetString("BOC_LOG_DISABLE_OPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отправляя журналы, вы помогаете нам улучшить качество нашей продукции..
        /// </summary>
        public static string BOC_LOG_ENABLE_MESSAGE {
            get {
                return ResourceManager.GetString("BOC_LOG_ENABLE_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отправлять журналы..
        /// </summary>
        public static string BOC_LOG_ENABLE_OPTION {
            get {
                return ResourceManager.GetString("BOC_LOG_ENABLE_OPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на  В настоящее время вам разрешено уведомлять мне .
        /// </summary>
        public static string BOC_SETUP_AGREED {
            get {
                return ResourceManager.GetString("BOC_SETUP_AGREED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настроить.
        /// </summary>
        public static string BOC_SETUP_CUSTOMIZE {
            get {
                return ResourceManager.GetString("BOC_SETUP_CUSTOMIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В настоящее время вам разрешено уведомлять вас. Если вы хотите отменить уведомление, нажмите &quot;Настроить&quot; ниже..
        /// </summary>
        public static string BOC_SETUP_MESSAGE_AGREE {
            get {
                return ResourceManager.GetString("BOC_SETUP_MESSAGE_AGREE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на  В настоящее время вам не разрешено уведомлять мне .
        /// </summary>
        public static string BOC_SETUP_NOT_AGREE {
            get {
                return ResourceManager.GetString("BOC_SETUP_NOT_AGREE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Политика конфиденциальности.
        /// </summary>
        public static string BOC_SETUP_PP_LINK {
            get {
                return ResourceManager.GetString("BOC_SETUP_PP_LINK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на По умолчанию дисплей, может ли вам позволить уведомить, если значок доступен в Copier из клиента..
        /// </summary>
        public static string BOC_SETUP_TITLE {
            get {
                return ResourceManager.GetString("BOC_SETUP_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Назад.
        /// </summary>
        public static string BTN_BACK {
            get {
                return ResourceManager.GetString("BTN_BACK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отмена.
        /// </summary>
        public static string BTN_CANCEL {
            get {
                return ResourceManager.GetString("BTN_CANCEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Закрыть.
        /// </summary>
        public static string BTN_CLOSE {
            get {
                return ResourceManager.GetString("BTN_CLOSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подключиться к локальной сети.
        /// </summary>
        public static string BTN_LOCAL_NETWORK {
            get {
                return ResourceManager.GetString("BTN_LOCAL_NETWORK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Далее.
        /// </summary>
        public static string BTN_NEXT {
            get {
                return ResourceManager.GetString("BTN_NEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Хорошо.
        /// </summary>
        public static string BTN_OK {
            get {
                return ResourceManager.GetString("BTN_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Повторить.
        /// </summary>
        public static string BTN_RETRY {
            get {
                return ResourceManager.GetString("BTN_RETRY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пожалуйста, подтвердите в панели управления компьютера, может ли локальная сеть быть подключена к Интернету..
        /// </summary>
        public static string CHECK_UPDATE_SERVER_CONNECTION_GUIDANCE_MESSAGE {
            get {
                return ResourceManager.GetString("CHECK_UPDATE_SERVER_CONNECTION_GUIDANCE_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подключение.
        /// </summary>
        public static string CHOOES_DEVICE_VIEW_CONNECTION_COLUMN {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_CONNECTION_COLUMN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Если выбранное устройство не отображается в списке, проверьте часто задаваемые вопросы..
        /// </summary>
        public static string CHOOES_DEVICE_VIEW_ERROR_FOR_FAQ {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_ERROR_FOR_FAQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пожалуйста, подключите его с подключением к локальной сети..
        /// </summary>
        public static string CHOOES_DEVICE_VIEW_ERROR_LOCAL_NETWORK {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_ERROR_LOCAL_NETWORK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранное устройство, по-видимому, подключен к другой сети. Пожалуйста, подтвердите подключение устройства и попробуйте еще раз..
        /// </summary>
        public static string CHOOES_DEVICE_VIEW_ERROR_NETWORK {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_ERROR_NETWORK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка подключения.
        /// </summary>
        public static string CHOOES_DEVICE_VIEW_ERROR_TITLE {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_ERROR_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подключите его с использованием USB-кабеля..
        /// </summary>
        public static string CHOOES_DEVICE_VIEW_ERROR_USB {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_ERROR_USB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Адрес IP.
        /// </summary>
        public static string CHOOES_DEVICE_VIEW_IPADDRESS_COLUMN {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_IPADDRESS_COLUMN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Продукт.
        /// </summary>
        public static string CHOOES_DEVICE_VIEW_MODELNAME_COLUMN {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_MODELNAME_COLUMN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновление.
        /// </summary>
        public static string CHOOES_DEVICE_VIEW_REFRESH_TOOLTIP {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_REFRESH_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Поиск ....
        /// </summary>
        public static string CHOOES_DEVICE_VIEW_SEARCHING {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_SEARCHING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите устройство.
        /// </summary>
        public static string CHOOES_DEVICE_VIEW_TITLE {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Если устройство не отображается в списке, нажмите &quot;Беспроводная настройка&quot; и подключитесь к бренду, напечатанному на устройстве, или &quot;direct -xxx&quot; в беспроводной локальной сети, а затем повторите. Для получ:..
        /// </summary>
        public static string CHOOES_DEVICE_VIEW_WIFI_SETUP {
            get {
                return ResourceManager.GetString("CHOOES_DEVICE_VIEW_WIFI_SETUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на IPS.
        /// </summary>
        public static string COMPLETED_APP_NAME_IPS {
            get {
                return ResourceManager.GetString("COMPLETED_APP_NAME_IPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Mobile Connect.
        /// </summary>
        public static string COMPLETED_APP_NAME_MOBILE_CONNECT {
            get {
                return ResourceManager.GetString("COMPLETED_APP_NAME_MOBILE_CONNECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Установить %1  Если он не установлен и  начать здесь.
        /// </summary>
        public static string COMPLETED_MOBILEAPP_MESSAGE {
            get {
                return ResourceManager.GetString("COMPLETED_MOBILEAPP_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начните использовать %1 с ваших мобильных устройств.
        /// </summary>
        public static string COMPLETED_MOBILEAPP_TITLE {
            get {
                return ResourceManager.GetString("COMPLETED_MOBILEAPP_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пожалуйста, поделитесь подробностями вашего продукта с нами. Регистрация займет всего пару минут! (Весь текст с звездой (*) необходим.)  Не установить ..
        /// </summary>
        public static string COMPLETED_ONLINE_REGISTRATION_MESSAGE {
            get {
                return ResourceManager.GetString("COMPLETED_ONLINE_REGISTRATION_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на О регистрации продукта.
        /// </summary>
        public static string COMPLETED_ONLINE_REGISTRATION_TITLE {
            get {
                return ResourceManager.GetString("COMPLETED_ONLINE_REGISTRATION_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Установка завершена.
        /// </summary>
        public static string COMPLETED_TITLE {
            get {
                return ResourceManager.GetString("COMPLETED_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнено (* Проверьте QRG).
        /// </summary>
        public static string DEVICE_INIT_SETUP_FAILED {
            get {
                return ResourceManager.GetString("DEVICE_INIT_SETUP_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Этот ярлык не работал.  Если у вас есть этот браузер не открылся, откройте ссылку выше в браузере. Вы можете получить доступ к &apos;панели управления&apos;.  Вы также можете закрыть этот мастер и использовать программы на вашем компьютер..
        /// </summary>
        public static string DEVICE_INIT_SETUP_FAILED_MESSAGE {
            get {
                return ResourceManager.GetString("DEVICE_INIT_SETUP_FAILED_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перейдите на веб-сайт для завершения базовой настройки.
        /// </summary>
        public static string DEVICE_INIT_SETUP_LINK {
            get {
                return ResourceManager.GetString("DEVICE_INIT_SETUP_LINK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Убедитесь, что базовая настройка завершается на локальном пользовательском интерфейсе, прежде чем перейти к следующему шагу. Для получения информации о основной настройке, проверьте QRG..
        /// </summary>
        public static string DEVICE_INIT_SETUP_MESSAGE {
            get {
                return ResourceManager.GetString("DEVICE_INIT_SETUP_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Переходить к установке..
        /// </summary>
        public static string DEVICE_INIT_SETUP_NOTCONNECTED {
            get {
                return ResourceManager.GetString("DEVICE_INIT_SETUP_NOTCONNECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Убедитесь, что устройство включено и подключение к вашей сети, прежде чем выбрать &quot;Continue&quot;.  Если это не решит проблему, пожалуйста, прочитайте QRG..
        /// </summary>
        public static string DEVICE_INIT_SETUP_NOTCONNECTED_ERROR {
            get {
                return ResourceManager.GetString("DEVICE_INIT_SETUP_NOTCONNECTED_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Желательно проверить QRG (Краткое руководство) для выполнения основной настройки устройства..
        /// </summary>
        public static string DEVICE_INIT_SETUP_REVIEW_QSG {
            get {
                return ResourceManager.GetString("DEVICE_INIT_SETUP_REVIEW_QSG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Основная настройка устройства.
        /// </summary>
        public static string DEVICE_INIT_SETUP_TITLE {
            get {
                return ResourceManager.GetString("DEVICE_INIT_SETUP_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Установка и использование этого программного обеспечения означает, что вы приняли и согласились с условиями Лицензионного соглашения на компьютерное программное обеспечение (.
        /// </summary>
        public static string EULA_AGREEMENT_SENTENCE {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пожалуйста, устанавливайте и используйте это программное обеспечение..
        /// </summary>
        public static string EULA_AGREEMENT_SENTENCE_1 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 11. Запрет на продажу.
        /// </summary>
        public static string EULA_AGREEMENT_SENTENCE_10 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 12. Регистрация.
        /// </summary>
        public static string EULA_AGREEMENT_SENTENCE_11 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 13. Термин.
        /// </summary>
        public static string EULA_AGREEMENT_SENTENCE_12 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 14. Текущий продукт.
        /// </summary>
        public static string EULA_AGREEMENT_SENTENCE_13 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 15. Разное.
        /// </summary>
        public static string EULA_AGREEMENT_SENTENCE_14 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 16. Юрисдикция, закон.
        /// </summary>
        public static string EULA_AGREEMENT_SENTENCE_15 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 17. Переговоры.
        /// </summary>
        public static string EULA_AGREEMENT_SENTENCE_16 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 1. Лицензия.
        /// </summary>
        public static string EULA_AGREEMENT_SENTENCE_2 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 2. Прохождение.
        /// </summary>
        public static string EULA_AGREEMENT_SENTENCE_3 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 3. Обратная связь по проигрывателям.
        /// </summary>
        public static string EULA_AGREEMENT_SENTENCE_4 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 4. Копирка.
        /// </summary>
        public static string EULA_AGREEMENT_SENTENCE_5 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 5. Обратная инженерия и т ѝ..
        /// </summary>
        public static string EULA_AGREEMENT_SENTENCE_6 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 6. Экспорт.
        /// </summary>
        public static string EULA_AGREEMENT_SENTENCE_7 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 7. Отказ от гарантии.
        /// </summary>
        public static string EULA_AGREEMENT_SENTENCE_8 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 10. Исключающий.
        /// </summary>
        public static string EULA_AGREEMENT_SENTENCE_9 {
            get {
                return ResourceManager.GetString("EULA_AGREEMENT_SENTENCE_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Условия и положения действуют независимо от того, как скачать программное обеспечение. Продолжая скачать программное обеспечение, вы должны согласиться с Условиями и положениями. Если вы не согласны с Условиями и положениями, нажмите кнопку «Отмена».
        /// </summary>
        public static string EULA_INFORMATION_DESCRIPTION {
            get {
                return ResourceManager.GetString("EULA_INFORMATION_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Условия и положения.
        /// </summary>
        public static string EULA_INFORMATION_TITLE {
            get {
                return ResourceManager.GetString("EULA_INFORMATION_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось подключиться к серверу.
        /// </summary>
        public static string FAILED_TO_CONNECT_SERVER_VIEW_TITLE {
            get {
                return ResourceManager.GetString("FAILED_TO_CONNECT_SERVER_VIEW_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Название продукта указано на задней и нижней части принтера..
        /// </summary>
        public static string HOW_TO_FIND_MODEL_NAME_GUIDANCE_TEXT {
            get {
                return ResourceManager.GetString("HOW_TO_FIND_MODEL_NAME_GUIDANCE_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пожалуйста, проверьте, является ли локальная сеть, в которую было подключено устройство, подключена к внешней сети.
        ///.
        /// </summary>
        public static string ICC_DESCRIPTION {
            get {
                return ResourceManager.GetString("ICC_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Локальная сеть не имеет внешнего подключения к интернету.
        /// </summary>
        public static string ICC_SENTENCE {
            get {
                return ResourceManager.GetString("ICC_SENTENCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки локальной сети.
        /// </summary>
        public static string ICC_TITLE {
            get {
                return ResourceManager.GetString("ICC_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Продолжать.
        /// </summary>
        public static string ICCAGREE_BUTTON {
            get {
                return ResourceManager.GetString("ICCAGREE_BUTTON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скачать.
        /// </summary>
        public static string IPRINTSCAN_DOWNLOAD_BTN {
            get {
                return ResourceManager.GetString("IPRINTSCAN_DOWNLOAD_BTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на %1 предназначен для подключения исполнарительного устройства к смартофы и планшетам, чтобы использовать удобные функции с мобильных устройств. Выберите &apos;скачать&apos;, чтобы скачать последнюю версию %1..
        /// </summary>
        public static string IPRINTSCAN_MESSAGE {
            get {
                return ResourceManager.GetString("IPRINTSCAN_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скачать %1 для Byodandroi.
        /// </summary>
        public static string IPRINTSCAN_TITLE {
            get {
                return ResourceManager.GetString("IPRINTSCAN_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Лицензия.
        /// </summary>
        public static string LICENSE_TITLE {
            get {
                return ResourceManager.GetString("LICENSE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на О сейчас установщике.
        /// </summary>
        public static string MENU_ABOUT {
            get {
                return ResourceManager.GetString("MENU_ABOUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скрывать сейчас установщик.
        /// </summary>
        public static string MENU_HIDE {
            get {
                return ResourceManager.GetString("MENU_HIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скрыть остальные.
        /// </summary>
        public static string MENU_HIDEOHTERS {
            get {
                return ResourceManager.GetString("MENU_HIDEOHTERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выйдите из установщика сейчас.
        /// </summary>
        public static string MENU_QUIT {
            get {
                return ResourceManager.GetString("MENU_QUIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Показать все.
        /// </summary>
        public static string MENU_SHOWALL {
            get {
                return ResourceManager.GetString("MENU_SHOWALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Если название продукта, выбранного здесь, не соответствует фактическому продукту, проверьте правильность вашей страны в начальном экране и попробуйте еще раз..
        /// </summary>
        public static string MODEL_NAME_CONFIRMATION_LINK_FUNCTION {
            get {
                return ResourceManager.GetString("MODEL_NAME_CONFIRMATION_LINK_FUNCTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Согласна.
        /// </summary>
        public static string PP_AGREE_BUTTON {
            get {
                return ResourceManager.GetString("PP_AGREE_BUTTON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Все коммерческие программы, доступные на нашем сайте (&quot;программа&quot;) подлежит условиям пользовательского программного обеспечения и политики конфиденциальности (&quot;лицензия&quot;). Вы соглашаетесь с тем, что с выбором «Я согласен» и кликните по ссылке для у..
        /// </summary>
        public static string PP_AGREEMENT_SENTENCE_1 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 20. Вы предоставите ваши полные усилия для проверки наличия бесплатного обновления для устройства и установите последние обновления.
        /// </summary>
        public static string PP_AGREEMENT_SENTENCE_10 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 21. Вы можете использовать дополнительные услуги веб-маркетинга (например, отслеживание ваших правил использования, рекомендации продукта, информация о продвижении, бесплатную беседу) для того, чтобы предоставить вам оптимальный пользовательский опыт («WMS»), если вы скачиваете или приобретаете приложения без программы. WMS может уч..
        /// </summary>
        public static string PP_AGREEMENT_SENTENCE_11 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 1. Вы можете использовать программу, если вы соблюдаете условия лицензии. Если вы нажмете OK, это будет считаться в качестве согласия с условиями лицензии.
        /// </summary>
        public static string PP_AGREEMENT_SENTENCE_12 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 2. Вы можете скопировать программу для резервного копирования и установить программу на более чем одно устройство при условии, что вы следите за авторским правом программы. Вы можете не перераспределить копии программы.
        /// </summary>
        public static string PP_AGREEMENT_SENTENCE_13 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 3. Вы можете разрешить пользоваться программой самостоятельно, не распространя программу или монетизируя её. Однако, вы не можете сдавать программу в аренду, нести ответственность за нее или создавать сборку программ для конкретных устройств на основе настроек программы или обработанной информации. 
        ///Когда разрешено распространять, т..
        /// </summary>
        public static string PP_AGREEMENT_SENTENCE_14 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 4. Вы можете превратить и разработать программу в любом виде при условии, что вы уважаете авторские права программы. Вы можете распространять обработанную программу, к которой и на которую должна распространяться эта лицензия. 
        ///Иначе запрещено пользоваться торговыми знаками или логотипами продукта при распространении обработанной или развитой программы..
        /// </summary>
        public static string PP_AGREEMENT_SENTENCE_15 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 5. Производитель может использовать ваши программы, скопированные или обработанные как указано в статьях 1-4, если это не запрещено в явном виде в конкретных условиях, и только в той степени, в какой это разрешено их условиями.
        /// </summary>
        public static string PP_AGREEMENT_SENTENCE_16 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 6. ПРОИЗВОДИТЕЛЬ, ЕГО ПОСТАВЩИКИ И ДРУГИЕ ПРОВАЙДЕРЫ НЕ ДАЮТ НИКАКИХ ГАРАНТИЙ. ОНИ ОТКАЗЫВАЮТСЯ ОТ ЛЮБЫХ ТАКИХ ВЫРАЖЕННЫХ ИЛИ ПОДРАЗУМЕВАЕМЫХ ГАРАНТИЙ, ВКЛЮЧАЯ, НО НЕ ОГРАНИЧИВАЯСЬ ГАРАНТИЯМИ ТОВАРНОЙ ПРИГОДНОСТИ, ПРИГОДНОСТИ ДЛЯ ОПРЕДЕЛЕННОЙ ЦЕЛИ, ЗАКОННОСТИ, ОТСУТСТВИЕМ НАРУШЕНИЙ И НЕНАРУШЕНИЕМ ПРАВ СОБСТВЕННОСТИ ПОБ..
        /// </summary>
        public static string PP_AGREEMENT_SENTENCE_17 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_17", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 7. ПРОИЗВОДИТЕЛЬ, ЕГО ПОСТАВЩИКИ И ПРОВАЙДЕРЫ В СЛЕДСТВИИ НЕ НЕСУТ НИКАКИХ УБЫТКОВ, ОСОБЕННЫХ, СЛУЧАЙНЫХ, КОСВЕННЫХ, СОПУТСТВУЮЩИХ И ЛЮБЫХ ДРУГИХ УБЫТКОВ ИЗ-ЗА ИСПОЛЬЗОВАНИЯ ИЛИ НЕВОЗМОЖНОСТИ ИСПОЛЬЗОВАНИЯ ПРОГРАММЫ, ДАЖЕ В СЛУЧАЕ ОТВЕТСТВЕННОСТИ ПРОИЗВОДИТЕЛЯ ЗА ИСПОЛЬЗОВАНИЕ, ОТ ЛЮБОГО ПЕРЕХОДА  В ЛЮБОЙ ВАР..
        /// </summary>
        public static string PP_AGREEMENT_SENTENCE_18 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_18", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 8. Вы освобождаете производителя, его агентов, работников и подрядчиков от любых исков, претензий, обязательств и расходов, включая разумные гонорары адвокатов и расходы, связанные с упущением с вашей стороны. Вы не можете создавать программы, распространяемые по этой лицензии, распространять или делать их доступными через сеть, если распростран..
        /// </summary>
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
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 22. Вы можете скачивать или покупать прилагательные и не нести ответственности за любой вред или безопасность или надежность не авторизованных приложений, не относящихся к программе..
        /// </summary>
        public static string PP_AGREEMENT_SENTENCE_20 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 23. Вы будете использовать программы не для каких бы то ни было незаконных или неправомерных целей, иметь возможность получить доступ к любой информации, которой вы не позировали через веб-сайт или программу.
        /// </summary>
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
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Если есть какие-то незаконные использования, которые вы используете в конкретной стране, скачайте и используйте программное обеспечение. Вы согласны, что, отметив пункт «Я согласен» и его загрузку, вы соглашаетесь соблюдать условия Лицензии.. С выбором «Не согласен» вам запрещено использовать программы..
        /// </summary>
        public static string PP_AGREEMENT_SENTENCE_3 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 9. Производитель может разорвать условия этой лицензии в любое время без предварительного уведомления, когда вы будете нарушать любые из положений данной лицензии. Лицензия прекратится немедленно, когда это произойдет. При прекращении этого соглашения Вы немедленно прекращаете любое использование программ и уничтожаете все копии программы и всех ее компонентов..
        /// </summary>
        public static string PP_AGREEMENT_SENTENCE_4 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 10. Все права на программу, включая торговую марку, авторские права и любые патенты производителя и его эмитентов. Это лицензионное соглашение дает только ограниченные права на программу и последующие обновления, версии, примечания или модификации программы, за исключением тех случаев, когда стороны в явной..
        /// </summary>
        public static string PP_AGREEMENT_SENTENCE_5 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 11. Помимо кода открытого источника, распространяемого вместе с программой под соответствующей лицензией (именуемой в качестве Иные Лицензии), любые действия, которые в явной и окончательной форме не являются разрешенными по настоящему соглашению будут запрещены, включая, но не ограничиваясь следующим:
        ///Вы не можете пользоваться проведенным реинжинирингом, разбором, декомпиляцией или каким-либо дру..
        /// </summary>
        public static string PP_AGREEMENT_SENTENCE_6 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 12. Условия и Положения Условия и положения вступают в силу сразу после достижения взаимного соглашения, которое вступит в силу на следующую дату и действует до тех пор, пока не будет аннулировано. Производитель может аннулировать Условия и порядок, когда вы нарушаете какие-либо положения в Условиях и Положениях. После аннулирования эти условия и положения выходят из..
        /// </summary>
        public static string PP_AGREEMENT_SENTENCE_7 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 13. Термин Условия и положения применяются к скачиванию программного обеспечения..
        /// </summary>
        public static string PP_AGREEMENT_SENTENCE_8 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 20. Home.
        /// </summary>
        public static string PP_AGREEMENT_SENTENCE_9 {
            get {
                return ResourceManager.GetString("PP_AGREEMENT_SENTENCE_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удается выбрать название продукта портретным конечным пользователем. Если у вас есть базовые настройки, пожалуйста, выполните их..
        /// </summary>
        public static string SELECT_MODEL_NAME_DEFAULT_MESSAGE {
            get {
                return ResourceManager.GetString("SELECT_MODEL_NAME_DEFAULT_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбрать имя модели.
        /// </summary>
        public static string SELECT_MODEL_VIEW_TITLE {
            get {
                return ResourceManager.GetString("SELECT_MODEL_VIEW_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на %1 %2 не поддерживается..
        /// </summary>
        public static string UNSUPPORTED_OS_GUIDANCE_MESSAGE {
            get {
                return ResourceManager.GetString("UNSUPPORTED_OS_GUIDANCE_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неподдерживаемая ОС.
        /// </summary>
        public static string UNSUPPORTED_OS_VIEW_TITLE {
            get {
                return ResourceManager.GetString("UNSUPPORTED_OS_VIEW_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ваша страна или регион не поддерживается.
        /// </summary>
        public static string UNSUPPORTED_REGION_GUIDANCE_MESSAGE {
            get {
                return ResourceManager.GetString("UNSUPPORTED_REGION_GUIDANCE_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неподдерживаемый регион.
        /// </summary>
        public static string UNSUPPORTED_REGION_VIEW_TITLE {
            get {
                return ResourceManager.GetString("UNSUPPORTED_REGION_VIEW_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Продолжать.
        /// </summary>
        public static string USAGEINFORMATION_AGREE_BUTTON {
            get {
                return ResourceManager.GetString("USAGEINFORMATION_AGREE_BUTTON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Согласно Условиям обслуживания и Политике конфиденциальности, сбор, хранение и использование информации определяют, на каком языке, стране и способе приобретения вы получили программное обеспечение, и могут проводить следующие операции:
        ///].
        /// </summary>
        public static string USAGEINFORMATION_DESCRIPTION {
            get {
                return ResourceManager.GetString("USAGEINFORMATION_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Производитель может собирать информацию об использовании программы..
        /// </summary>
        public static string USAGEINFORMATION_TITLE {
            get {
                return ResourceManager.GetString("USAGEINFORMATION_TITLE", resourceCulture);
            }
        }
    }
}
