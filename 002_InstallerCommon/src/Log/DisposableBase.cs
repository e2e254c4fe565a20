using System;

namespace Installer.Common.Log
{
    /// <summary>
    /// 共通の基底クラス
    /// </summary>
    public abstract class DisposableBase : IDisposable
    {
        #region "IDisposableの実装"

        /// <summary>
        /// インスタンスの後始末をする
        /// </summary>
        public void Dispose()
        {
            //Disposeメソッドは1回だけ呼び出すこと
            this.Dispose(true);
            //GCに、このオブジェクトに対するファイナライザを呼び出さないように要求する
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースを解放する
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// デストラクタ（C#ではファイナライザという）
        /// 終了処理が行われていなかった場合の破棄処理を行います。
        /// </summary>
        ~DisposableBase()
        {
            // Disposeメソッドは多重呼び出しされることがあるので注意が必要
            this.Dispose(false);
        }

        #endregion
    }
}
