/*
 * Runs a worker thread beside a System.Threading.Timer. The thread runs Execute once, while the
 * timer calls TimerEventCallBack every Interval milliseconds on pool threads. A shared state field
 * moves from Unknown to Run when the worker begins and to Finished when it ends. Timer ticks do
 * nothing until Run, and the first tick after Finished calls Finalize and resets the state to
 * Unknown. Run calls Initialize, starts the timer and then starts the thread; Abort stops the
 * timer and aborts the worker.
 */
namespace Analysis.Library
{
    using System;
    using System.Threading;

    /// <summary>
    /// タイマイベント制御が可能なクラスです。
    /// </summary>
    public class TimerEventThread
    {
        #region newクラス定義
        //[スペシャル ファンクション]********************************************//

        /// <summary>
        /// スレッド状態の管理列挙型です。
        /// </summary>
        private enum ThreadStateType : byte{Unknown=0, Run, Finished};

		/// <summary>
		/// 既定のタイマイベント間隔[ms]を取得します。
		/// </summary>
        public const int defaultInterval = 100;

        /// <summary>
        /// 既定のタイマイベント間隔[ms]を使用して
        /// タイマイベント制御クラスを初期化します。
        /// </summary>
        public TimerEventThread():this(defaultInterval)
        {}

        /// <summary>
        /// 指定されたタイマイベント間隔[ms]を使用して
        /// タイマイベント制御クラスを初期化します。
        /// </summary>
        /// <param name="timerinterval">
        /// タイマイベント間隔[ms]</param>
        public TimerEventThread(int timerinterval)
        {
            // The worker thread is created once here, so Run can start it only once per instance;
            // a Thread cannot be restarted.
            thread              = new Thread(new ThreadStart(this.execute));
            interval            = timerinterval;
            timerAliveFlag      = false;
            state               = ThreadStateType.Unknown;
        }

        #endregion

        #region defプロパティ定義
        //[プロパティ インターフェース]******************************************//

		/// <summary>
		/// スレッド名を取得、設定します。
		/// </summary>
		public string Name
		{
			get
			{
				return thread.Name;
			}
			set
			{
				thread.Name = value;
			}
		}

		/// <summary>
		/// グラフィック描画のタイマイベント間隔[ms]を取得、制御します。
		/// </summary>
		public int Interval
		{
			get
			{
				return interval;
			}
			set
			{
				// Zero or negative values are ignored. A new value changes the sleep at the end of
				// each tick at once, but the timer period only on the next Run.
				if(value > 0)
				{
					interval = value;
				}
			}
		}

		/// <summary>
		/// 描画タイマが生存し、動作中かどうかを取得します。
		/// </summary>
		public bool IsAliveTimer
		{
			get
			{
				return timerAliveFlag;
			}
		}

		/// <summary>
		/// スレッドメソッドの実行制御中かどうかを取得します。
		/// </summary>
		public bool IsProcessing
		{
			get
			{
                // True while Execute runs. After it returns, the state stays Finished until a
                // timer tick resets it.
                return state == ThreadStateType.Run;
			}
		}

        #endregion

        #region def操作定義
        //[メソッド インターフェース]********************************************//

		/// <summary>
		/// スレッドを生成後、描画タイマを起動します。
		/// </summary>
		public void Run()
		{
			// By default Initialize calls Abort, clearing any earlier timer before a new one is
			// made.
			this.Initialize();

			TimerCallback e = new TimerCallback(this.timerCallBack);
			// Set before the timer exists so its first tick, due immediately, is not dropped.
			// Those ticks still return early until the worker sets the state to Run.
			timerAliveFlag = true;
            if(timer != null)
            {
				lock (timer)
				{
					timer = new Timer(e, null, 0, interval);
				}
			}
			else
			{
				timer = new Timer(e, null, 0, interval);
			}
			this.Start();
		}

		/// <summary>
		/// スレッドを停止し、描画タイマを停止します。
		/// </summary>
		public void Abort()
		{
            if (timer != null)
			{
				lock (timer)
				{
					timerAliveFlag = false;
					// Disables further ticks before the timer is disposed.
					timer.Change(-1, -1);
					this.TimerFree();
				}
			}

            if (thread != null && thread.IsAlive)
			{
				this.Exit();
			}
		}

		/// <summary>
		/// スレッドの終了を待ちます。
		/// </summary>
		public void WaitUntilOver()
		{
			if(thread != null)
			{
				thread.Join();
			}
		}

		#region メソッドのオーバーライドより提供される機能
		/// <summary>
		/// スレッドの初期化処理を行います。
		/// </summary>
		protected virtual void Initialize()
		{
            this.Abort();
		}

		/// <summary>
		/// スレッドの実行処理制御用です。
		/// デリゲートによるAbortにより、スレッド強制終了時は関係ありません
		/// </summary>
        private void execute()
        {
            this.state = ThreadStateType.Run;
            this.Execute();

            this.state = ThreadStateType.Finished;
			return;
        }

		/// <summary>
		/// スレッド実行処理です。
		/// </summary>
		protected virtual void Execute()
		{
		}

		/// <summary>
		/// タイマ呼び出しコールバック処理です。
		/// </summary>
		protected virtual void TimerEventCallBack()
		{
		}

		/// <summary>
		/// スレッド状態がRunから変更されたときの終了処理です。
		/// </summary>
		protected virtual void Finalize()
		{
		}
	
		/// <summary>
		/// タイマイベントコールバック関数です。
		/// </summary>
		/// <param name="o">追加引数オブジェクト</param>
		private void timerCallBack(object o)
		{
            int endTicount;
            int realInterval;

            if (!this.timerAliveFlag)
			{
				return;
			}

			// The tick that first sees Finished resets the state, calls Finalize and still runs
			// TimerEventCallBack once more. Later ticks return early because the state is Unknown.
			if(this.state == ThreadStateType.Finished)
			{
				this.state = ThreadStateType.Unknown;
				this.Finalize();
			}
            else if (this.state == ThreadStateType.Unknown)
			{
				return;
			}

			int tempIntervalTick = System.Environment.TickCount;

			// Holding the lock through the sleep keeps ticks from overlapping. A callback taking
			// 30 ms with Interval 100 sleeps 70 ms, and a tick arriving meanwhile waits for the
			// lock.
			lock(this)
            {
				if(this.timer == null)
				{
					return;
				}

				this.TimerEventCallBack();

                endTicount = System.Environment.TickCount;
                realInterval = endTicount - tempIntervalTick;
            
                if(realInterval < 0)          
                    realInterval = (int)((double)Int32.MaxValue - (double)tempIntervalTick + (double)endTicount);

                int sleepInterval = this.interval - realInterval;

                if(sleepInterval < 0)
                    sleepInterval = 0;

				// Skips the sleep when the timer was freed during the callback.
				if(this.timer != null)
                    Thread.Sleep(sleepInterval);

			}
		}
		#endregion

		/// <summary>
		/// 描画タイマを開放します。
		/// </summary>
		protected void TimerFree()
		{
			// Nulling the field makes ticks already queued return inside the lock without calling
			// TimerEventCallBack.
			if(timer != null)
			{
				lock (timer)
				{
					timer.Dispose();
					timer = null;
				}
			}
		}

		/// <summary>
		/// スレッドを開始します。
		/// </summary>
        protected void Start()
        {
            // Spins until the thread has left the Unstarted state, then waits a millisecond.
            thread.Start();
            while (!thread.IsAlive && (thread.ThreadState & ThreadState.Unstarted) != 0);

            Thread.Sleep(1);
        }

		/// <summary>
		/// スレッドを終了します。
		/// </summary>
		protected void Exit()
		{
            // Aborts the worker and blocks the caller in Join until the thread has ended.
            if(thread != null && (thread.ThreadState != ThreadState.Aborted))
			{
				thread.Abort();
				thread.Join();
            }
        }
        #endregion

        #region フィールド
        //[内部フィールド アクセス インターフェース]***************************//
		/// <summary>
		/// シミュレーションスレッド
		/// </summary>
		private Thread thread;
		/// <summary>
		/// グラフィック描画タイマイベント定義
		/// </summary>
		private Timer timer;
		/// <summary>
		/// グラフィック描画タイマイベント間隔[ms]
		/// </summary>
        private int interval;
		/// <summary>
		/// 描画タイマの生存確認用フラグ
		/// </summary>
		private bool timerAliveFlag;
		/// <summary>
		/// スレッド状態
		/// </summary>
        private ThreadStateType state;
        #endregion
    }
}
