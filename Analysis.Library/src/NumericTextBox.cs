/*
 * A text box that holds an integer clamped to a range, 0 to 100 by default. Keystrokes other than
 * digits, minus, period and backspace are dropped, and Enter parses the text into the stored
 * value. The stored value, clamped, is written back to Text whenever Min, Max or Value change and
 * when focus leaves. Text typed but not confirmed with Enter is therefore replaced by the last
 * stored value on leaving.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
namespace Analysis.Library
{
    /// <summary>
    /// ユーザー コントロールの概要の説明です。
    /// </summary>
    public class NumericTextBox : TextBox
    {
        private const int defaultMinValue = 0;
        private const int defaultMaxValue = 100;
        private const int defaultValue = 0;

        private int minValue;
        private int maxValue;
        private int textValue;

        private System.ComponentModel.Container components = null;

        public NumericTextBox(System.ComponentModel.IContainer container)
        {
            ///
            /// Windows.Forms クラス コンポーザ サポートに必要です。
            ///
            container.Add(this);

            InitializeComponent();

            Initialize();
        }

        public NumericTextBox()
        {
            ///
            /// Windows.Forms クラス コンポーザ サポートに必要です。
            ///
            InitializeComponent();

            Initialize();
        }

        /// <summary>
        /// A minimum above Max is ignored without error. Otherwise the current value is pulled up
        /// into range: Min = 10 with Value 0 gives Value 10.
        /// </summary>
        public int Min
        {
            get { return minValue; }

            set 
            {
                int num = value;

                if (num > maxValue)
                {
                    return;
                }

                minValue = num;

                setValue();
            }
        }

        /// <summary>
        /// Mirrors Min: a maximum below Min is ignored, and a larger current value is lowered to
        /// the new maximum.
        /// </summary>
        public int Max
        {
            get { return maxValue; }

            set 
            {
                int num = value;

                if (num < minValue)
                {
                    return;
                }

                maxValue = num;

                setValue();
            }
        }

        /// <summary>
        /// Values outside the range are clamped: Value = 200 with Max 100 stores and shows 100.
        /// </summary>
        public int Value
        {
            get { return textValue; }

            set 
            {
                textValue = value;

                setValue();
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                case (char)Keys.Back:
                case '-':
                // The period passes the filter, but Convert.ToInt32 rejects text such as "1.5", so
                // Enter then keeps the previous value.
                case '.':
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9': base.OnKeyPress(e); break;

                // Enter is not passed to the base handler; the text is parsed and clamped, then
                // selected for the next entry.
                case (char)Keys.Enter: enterKeyPress(); SelectAll(); break;

                default: e.Handled = true; break;
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.SelectAll();
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            setValue();
            base.OnLeave(e);
        }

        private void Initialize()
        {
            minValue = defaultMinValue;
            maxValue = defaultMaxValue;
            textValue = defaultValue;

            Text = textValue.ToString();
            Refresh();
        }

        /// <summary>
        /// A failed parse, such as empty text or "-" alone, leaves textValue unchanged, and
        /// setValue rewrites Text from it.
        /// </summary>
        private void enterKeyPress()
        {
            try
            {
                textValue = Convert.ToInt32(Text);
            }
            catch{}

            setValue();
        }

        /// <summary>
        /// Shared by every setter, Enter and Leave. It clamps textValue to minValue..maxValue and
        /// shows it, and never reads Text itself.
        /// </summary>
        private void setValue()
        {
            if (textValue > maxValue)
            {
                textValue = maxValue;
            }

            if (textValue < minValue)
            {
                textValue = minValue;
            }

            Text = textValue.ToString();
            Refresh();
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the managed path disposes components; the base class is always called.
            if (disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
