/*
 * Bundles an image volume with its header and an IndexSearch built from the image count, the
 * header's slice step and an accuracy value. The IndexSearch is rebuilt whenever Accuracy changes.
 */
using System;
using System.Windows.Forms;

namespace Analysis.Library
{
    /// <summary>
    /// 座標の基準データクラス
    /// </summary>
    public class BaseData
    {
        private D3ImageData imageData;											//画像データ
        private HeaderInformation headerInformation;							//ヘッダ情報
        private IndexSearch slicePosition; 										//スライス位置情報
        private Int32 accuracy;													//測定の精度
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="imagedata">画像データ</param>
        /// <param name="headerinformation">ヘッダ情報</param>
        public BaseData(D3ImageData imagedata, HeaderInformation headerinformation)
        {
            this.imageData = imagedata;
            this.headerInformation = headerinformation;
            // Accuracy starts at 1000 and must be set before the IndexSearch below is built,
            // because that constructor receives it.
            this.accuracy = 1000;
            // Reading D2ImageNumber and Data.SliceStep here means a null image or header throws
            // inside this constructor.
            this.slicePosition = new IndexSearch(
                this.imageData.D2ImageNumber,
                this.headerInformation.Data.SliceStep,
                accuracy);
        }

        #region プロパティ
        /// <summary>
        /// プロパティ：ImageData
        /// </summary>
        public D3ImageData ImageData
        {
            get
            {
                return (this.imageData);
            }
        }

        /// <summary>
        /// プロパティ：Information
        /// </summary>
        public HeaderInformation Information
        {
            get
            {
                return (this.headerInformation);
            }
        }

        /// <summary>
        /// プロパティ：SlicePosition
        /// </summary>
        public IndexSearch SlicePosition
        {
            get
            {
                return (this.slicePosition);
            }
        }

        /// <summary>
        /// プロパティ：Accuracy
        /// </summary>
        public Int32 Accuracy
        {
            get { return this.accuracy; }
            set
            {
                this.accuracy = value;
                // Assigning Accuracy replaces SlicePosition with a new IndexSearch; any reference
                // taken from SlicePosition before the change still points to the old one.
                this.slicePosition = new IndexSearch(imageData.D2ImageNumber,
                                                        this.headerInformation.Data.SliceStep,
                                                        this.accuracy);
            }
        }
        #endregion
    }
}
