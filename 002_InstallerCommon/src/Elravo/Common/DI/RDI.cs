/*
 * Keeps one Unity container in a lazily created singleton, so static calls can register and
 * resolve types from anywhere. Every static method first calls GetInstance, so the first call of
 * any kind creates the container and all later calls share it. A registration must be made before
 * any Resolve that depends on it.
 */
using Unity;
using Unity.Lifetime;

namespace Elravo.Common.DI
{
    /// <summary>
    /// インスタンスの登録、利用を行うコンテナ
    /// </summary>
    public class RDI
    {
        /// <summary>
        /// コンテナクラス
        /// </summary>
        public UnityContainer Container { get; private set; }

        private static RDI instance;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private RDI()
        {
            // The container is created only here, and its setter is private, so every caller works
            // with this same container.
            Container = new UnityContainer();
        }

        /// <summary>
        /// インスタンスを取得する
        /// </summary>
        /// <returns></returns>
        public static RDI GetInstance()
        {
            // On the first call instance is null, so a new RDI and its container are built and
            // stored. Every later call returns that same object.
            if (ReferenceEquals(instance, null) == true)
            {
                // インスタンスの作成
                instance = new RDI();
                return instance;
            }

            // コンテナを返却する
            return instance;
        }

        /// <summary>
        /// インスタンスを登録する
        /// </summary>
        /// <typeparam name="TInterface">インスタンスのインターフェース</typeparam>
        /// <typeparam name="TType">インスタンスの実態</typeparam>
        public static void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            // With no lifetime manager, Unity builds a new TType on each Resolve of TInterface.
            GetInstance().Container.RegisterType<TInterface, TType>();
        }

        /// <summary>
        /// インスタンスを登録する
        /// </summary>
        /// <typeparam name="TInterface"></typeparam>
        /// <typeparam name="TType"></typeparam>
        /// <param name="cclm"></param>
        public static void RegisterType<TInterface, TType>(ContainerControlledLifetimeManager cclm) where TInterface : class where TType : class, TInterface
        {
            // With a ContainerControlledLifetimeManager, Unity creates TType once and returns that
            // one object for all resolves.
            GetInstance().Container.RegisterType<TInterface, TType>(cclm);
        }

        /// <summary>
        /// インスタンスを登録する
        /// </summary>
        /// <typeparam name="TInterface">インスタンスのインターフェース</typeparam>
        /// <param name="instance">インスタンス</param>
        public static void RegisterInstance<TInterface>(TInterface instance) where TInterface : class
        {
            // The type parameter is inferred from the argument, so the object is registered under
            // TInterface and Resolve<TInterface> returns this exact object.
            GetInstance().Container.RegisterInstance(instance);
        }

        /// <summary>
        /// インスタンスが登録されているか
        /// </summary>
        /// <param name="type">判別するインスタンスのタイプ</param>
        /// <returns>インスタンスが登録されているならtrue</returns>
        public static bool IsRegistered(System.Type type)
        {
            return GetInstance().Container.IsRegistered(type);
        }

        /// <summary>
        /// インスタンスが登録されているか
        /// </summary>
        /// <typeparam name="TInterface">インスタンスのタイプ</typeparam>
        /// <returns>インスタンスが登録されているならtrue</returns>
        public static bool IsRegistered<TInterface>() where TInterface : class
        {
            return GetInstance().Container.IsRegistered<TInterface>();
        }

        /// <summary>
        /// 登録されているインスタンスを返す
        /// </summary>
        /// <typeparam name="TInterface">登録するインスタンス</typeparam>
        /// <returns>登録されているインスタンス</returns>
        public static TInterface Resolve<TInterface>() where TInterface : class
        {
            // Unity cannot build an unregistered interface and throws. A concrete class may still
            // be built without a registration.
            return GetInstance().Container.Resolve<TInterface>();
        }
    }
}
