using System.Windows.Forms;

namespace Analysis.Library
{
    /// <summary>
    /// デリゲートイベント駆動機能付タイマイベント制御クラスです。
    /// </summary>
    public class DelegateTimerEventThread : TimerEventThread
    {
        #region newクラス定義
        //[スペシャル ファンクション]********************************************//

        /// <summary>
        /// 既定のタイマイベント間隔[ms]を使用して
        /// デリゲートイベント駆動機能付タイマイベント制御クラスを
        /// 初期化します。
        /// </summary>
        public DelegateTimerEventThread()
        {
        }

        /// <summary>
        /// 指定されたタイマイベント間隔[ms]を使用して
        /// デリゲートイベント駆動機能付タイマイベント制御クラスを
        /// 初期化します。
        /// </summary>
        /// <param name="timerinterval">
        /// タイマイベント間隔[ms]</param>
        public DelegateTimerEventThread(int timerinterval):base(timerinterval)
        {
        }

        #endregion

        #region defプロパティ定義
        //[プロパティ インターフェース]******************************************//

		/// <summary>
		/// スレッド終了時処理イベントを設定します。
		/// </summary>
		public MethodInvoker FinalizeEvent
		{
			// Write-only. Each assignment replaces the previous delegate.
			set{finalize = value;}
		}

		/// <summary>
		/// タイマイベントを設定します。
		/// </summary>
		public MethodInvoker TimerEvent
		{
			set{callback = value;}
		}

		/// <summary>
		/// スレッド初期処理を設定します。
		/// </summary>
		public MethodInvoker ThreadInitialize
		{
			set{initialize = value;}
		}

		/// <summary>
		/// スレッド実行処理を設定します。
		/// </summary>
		public MethodInvoker ThreadExecute
		{
			set{execute = value;}
		}
        #endregion

        #region def操作定義
        //[メソッド インターフェース]********************************************//

        #region delegateイベント
		/// <summary>
		/// スレッド実行処理です。
		/// </summary>
		protected override void Execute()
		{
			// Runs on the worker thread. When it returns, the next timer tick calls FinalizeEvent
			// on a pool thread, not the UI thread.
			if(execute != null)
			{
				execute();
			}
		}

		/// <summary>
		/// スレッドの初期化処理を行います。
		/// </summary>
		protected override void Initialize()
		{
			// Without an initialize delegate this returns before Abort, so an earlier timer is not
			// stopped here.
			if(initialize == null)
			{
				return;
			}
			this.Abort();
			initialize();
		}

		/// <summary>
		/// タイマイベントコールバック関数です。
		/// </summary>
		protected override void TimerEventCallBack()
		{
			if(callback == null)
			{
				return;
			}
			// Called inside the timer callback's lock, so a long callback delays every later tick.
			callback();
		}

		/// <summary>
		/// スレッド状態がRunから変更されたときの終了処理です。
		/// </summary>
		protected override void Finalize()
		{
			if(finalize == null)
			{
				return;
			}
			finalize();
		}
		#endregion
        #endregion

        #region フィールド
        //[内部フィールド アクセス デリゲート]***************************//
		/// <summary>
		/// スレッド実行終了時処理のデリゲート
		/// </summary>
		private MethodInvoker finalize;
		/// <summary>
		/// 描画処理タイマイベント呼出コールバック関数
		/// </summary>
		private MethodInvoker callback;
		/// <summary>
		/// 描画処理スレッド初期処理
		/// </summary>
		private MethodInvoker initialize;
		/// <summary>
		/// 描画処理スレッド実行処理
		/// </summary>
		private MethodInvoker execute;
        #endregion
    }
}
