/*
 * Keeps DICOMInformation entries in an ArrayList and calls a callback supplied by the caller after
 * each single Add. The 512 passed to the base constructor is only the initial capacity, which
 * ArrayList grows past as needed.
 */
using System.Windows.Forms;
using System.Collections;

namespace Analysis.Library
{
    /// <summary>
    /// DICOM情報をDataGrid形式で生成し、表示不可するクラスを定義します。
    /// DICOM情報を保持しておくこともできます。
    /// </summary>
    public class DICOMInformationList : ArrayList
    {
        /// <summary>
        /// DICOM情報リストの最大保持数です。
        /// </summary>
        private const int MaxListCapacity = 512; // DicomInforamtionの最大値

        /// <summary>
        /// DICOMInfoのListを更新するメソッドポインタです。
        /// </summary>
        private MethodInvoker update; // データのリストを更新するメソッドポインタ

        /// <summary>
        /// パラメタなしのコンストラクタです。
        /// DICOM情報リストの最大保持数を指定してリストを初期化します。
        /// </summary>
        public DICOMInformationList()
            : base(MaxListCapacity)
        {
        }
        /// <summary>
        /// 指定したDICOM情報をリストに入れる、パラメタ付のコンストラクタです。
        /// DICOM情報リストの最大保持数を指定してリストを初期化します。
        /// </summary>
        /// <param name="arraydicominformation">DICOM情報の配列</param>
        public DICOMInformationList(DICOMInformation[] arraydicominformation)
            : base(MaxListCapacity)
        {
            // update is still null during construction, so filling the list here runs no callback.
            this.AddRange(arraydicominformation);
        }

        /// <summary>
        /// プロパティです。listのデータを更新を呼びだすメソッド
        /// </summary>
        public MethodInvoker Update
        {
            // Setting replaces any earlier callback, and assigning null turns notification off.
            set { update = value; }
        }
        /// <summary>
        /// データを更新するメソッドの参照先を呼び出します。
        /// </summary>
        private void dataUpdate()
        {
            if (update != null)
            {
                // Runs synchronously on the thread that called Add.
                update.Invoke();
            }
        }
        /// <summary>
        /// DICOM情報をリストに追加させるメソッドです。
        /// </summary>
        /// <param name="value">DICOM情報</param>
        /// <returns>追加したインデックス</returns>
        public override int Add(object value)
        {
            int returnVar = base.Add(value);
            // The callback runs after base.Add, so it already sees the new item; the index from
            // base.Add is returned unchanged.
            dataUpdate();
            return returnVar;
        }
    }
}
