/*
 * Wraps an OpenFileDialog whose filter list comes from the FileInformation.FileTypes flags given
 * at construction. dialogFilter runs once in the constructor. It appends one description|pattern
 * pair per set flag in a fixed order and records the same order in settingFilter. SelectedFileType
 * maps the dialog's 1-based FilterIndex to and from that array. FileName and ShowDialog pass
 * straight through to the dialog.
 */
using System.Windows.Forms;
using System.Collections;

namespace Analysis.Library
{
    /// <summary>
    /// DialogFileInformation の概要の説明です。
    /// </summary>
    public class DialogFileInformation
    {
        private OpenFileDialog dialog;
        private FileInformation.FileTypes fileType;
        /// <summary>
        /// File types of the filter entries in display order; element i belongs to dialog filter
        /// i+1.
        /// </summary>
        private FileInformation.FileTypes[] settingFilter;

        #region コンストラクタ
        //[スペシャル ファンクション]********************************************//

        public DialogFileInformation(FileInformation.FileTypes filetype)
        {
            fileType = filetype;
            dialog = new OpenFileDialog();
            // Building the filter also fills settingFilter, which SelectedFileType depends on.
            dialog.Filter = this.dialogFilter();
        }

        #endregion

        #region ファイルタイプ
        //[プロパティ インターフェース]******************************************//

        /// <summary>
        /// 選択したファイルタイプを取得 
        /// </summary>
        public FileInformation.FileTypes SelectedFileType
        {
            get
            {
                // FilterIndex counts from 1, so index 2 maps to settingFilter[1]. With no flags
                // set the array is empty and this read throws.
                return settingFilter[dialog.FilterIndex-1];
            }
            set
            {
                // Selects the first entry equal to the value. A combination of flags, or a type
                // not offered, never matches and leaves FilterIndex unchanged.
                FileInformation.FileTypes filetype = value;
                for(int i=0 ; i<settingFilter.Length ; i++)
                {
                    if(filetype == settingFilter[i])
                    {
                        dialog.FilterIndex = i+1;
                        return;
                    }
                }
            }
        }
        #endregion

        #region ファイル名
        //[プロパティ インターフェース]******************************************//

        /// <summary>
        /// 選択したファイルを取得 
        /// </summary>
        public string FileName
        {
            get
            {
                // Holds the dialog's current file name, which ShowDialog updates when the user
                // picks a file.
                return dialog.FileName;
            }
        }
        #endregion

        #region ダイアログフィルタ
        //[プライベート インターフェース]****************************************//

        private string dialogFilter()
        {
            // Each flag is tested on its own, so a combined fileType yields several entries. With
            // BMP and DICOM set, the filter is "…|*.bmp|…|*.*" and settingFilter is {BMP, DICOM}.
            string filter = "";
            ArrayList al = new ArrayList();

            if((fileType&FileInformation.FileTypes.BMP) == FileInformation.FileTypes.BMP)
            {
                filter += "ビットマップファイル(*.bmp)|*.bmp";
                al.Add(FileInformation.FileTypes.BMP);
            }
            if((fileType&FileInformation.FileTypes.FS) == FileInformation.FileTypes.FS)
            {
                // Adds a '|' only when text already exists, so the first pair has no leading
                // separator and every pair stays in description|pattern form.
                if(filter.Length > 0)
                {
                    if(filter[filter.Length-1] != '|')
                    {
                        filter += "|";
                    }
                }
                filter += "FSファイル(*.fs)|*.fs";
                al.Add(FileInformation.FileTypes.FS);
            }
            if((fileType&FileInformation.FileTypes.FSImage) == FileInformation.FileTypes.FSImage)
            {
                if(filter.Length > 0)
                {
                    if(filter[filter.Length-1] != '|')
                    {
                        filter += "|";
                    }
                }
                filter += "FS画像ファイル(*.dat)|*.dat";
                al.Add(FileInformation.FileTypes.FSImage);
            }
            if((fileType&FileInformation.FileTypes.DICOM) == FileInformation.FileTypes.DICOM)
            {
                if(filter.Length > 0)
                {
                    if(filter[filter.Length-1] != '|')
                    {
                        filter += "|";
                    }
                }
                filter += "DICOM画像ファイル(*.*)|*.*";
                al.Add(FileInformation.FileTypes.DICOM);
            }
            if((fileType&FileInformation.FileTypes.NonHeader) == FileInformation.FileTypes.NonHeader)
            {
                if(filter.Length > 0)
                {
                    if(filter[filter.Length-1] != '|')
                    {
                        filter += "|";
                    }
                }
                // NonHeader and InfImage both use *.img, so the pattern alone does not tell them
                // apart; SelectedFileType distinguishes them by position.
                filter += "ヘッダ無し画像ファイル(*.img)|*.img";
                al.Add(FileInformation.FileTypes.NonHeader);
            }
            if((fileType&FileInformation.FileTypes.Primitive) == FileInformation.FileTypes.Primitive)
            {
                if(filter.Length > 0)
                {
                    if(filter[filter.Length-1] != '|')
                    {
                        filter += "|";
                    }
                }
                filter += "プリミティブリストファイル(*.prm)|*.prm";
                al.Add(FileInformation.FileTypes.Primitive);
            }
            if((fileType&FileInformation.FileTypes.PolarisRigidBody) == FileInformation.FileTypes.PolarisRigidBody)
            {
                if(filter.Length > 0)
                {
                    if(filter[filter.Length-1] != '|')
                    {
                        filter += "|";
                    }
                }
                filter += "ポラリス剛体ファイル(*.rom)|*.rom";
                al.Add(FileInformation.FileTypes.PolarisRigidBody);
            }
            if((fileType&FileInformation.FileTypes.Edge) == FileInformation.FileTypes.Edge)
            {
                if(filter.Length > 0)
                {
                    if(filter[filter.Length-1] != '|')
                    {
                        filter += "|";
                    }
                }
                filter += "エッジファイル(*.edg)|*.edg";
                al.Add(FileInformation.FileTypes.Edge);
            }
            if((fileType&FileInformation.FileTypes.DistortionCorrection) == FileInformation.FileTypes.DistortionCorrection)
            {
                if(filter.Length > 0)
                {
                    if(filter[filter.Length-1] != '|')
                    {
                        filter += "|";
                    }
                }
                filter += "歪み補正ファイル(*.dst)|*.dst";
                al.Add(FileInformation.FileTypes.DistortionCorrection);
            }
            if((fileType&FileInformation.FileTypes.MaskData) == FileInformation.FileTypes.MaskData)
            {
                if(filter.Length > 0)
                {
                    if(filter[filter.Length-1] != '|')
                    {
                        filter += "|";
                    }
                }
                filter += "マスクデータファイル(*.mdat)|*.mdat";
                al.Add(FileInformation.FileTypes.MaskData);
            }
            if((fileType&FileInformation.FileTypes.Inf) == FileInformation.FileTypes.Inf)
            {
                if(filter.Length > 0)
                {
                    if(filter[filter.Length-1] != '|')
                    {
                        filter += "|";
                    }
                }
                filter += "Infファイル(*.inf)|*.inf";
                al.Add(FileInformation.FileTypes.Inf);
            }
            if((fileType&FileInformation.FileTypes.InfImage) == FileInformation.FileTypes.InfImage)
            {
                if(filter.Length > 0)
                {
                    if(filter[filter.Length-1] != '|')
                    {
                        filter += "|";
                    }
                }
                filter += "Inf画像ファイル(*.img)|*.img";
                al.Add(FileInformation.FileTypes.InfImage);
            }

            
            // Turns the collected types into a typed array in the same order as the filter
            // entries.
            settingFilter = (FileInformation.FileTypes[])al.ToArray(typeof(FileInformation.FileTypes));

            return filter;
        }
        #endregion

        #region ダイアログ表示
        public DialogResult ShowDialog()
        {
            // Blocks until the user closes the dialog. The result tells whether FileName and
            // FilterIndex reflect a choice.
            DialogResult dr = dialog.ShowDialog();
            
            return dr;
        }
        #endregion
    }
}
