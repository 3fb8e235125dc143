/*
 * Opens a headerless raw file of 16-bit pixels and asks the user for what the file cannot tell.
 * Read first shows a modal dialog that hosts an InputInformationControl. It then derives the slice
 * count from the file size and the entered image size, reads every slice, and byte-swaps the
 * volume if asked. The header is built from the entered FOV and slice step plus the data's own
 * maximum and minimum. If the dialog is not closed with OK or the data cannot be read, Read
 * returns false without assigning baseData.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using SurgicalSystem;

namespace Analysis.Library
{
    /// <summary>
    /// NonHeaderImageFile の概要の説明です。
    /// </summary>
    public class NonHeaderImageFile : ImageFile
    {
        /// <summary>
        /// The same control instance feeds the dialog and later supplies InputData to every make
        /// method, so its values are the ones entered when the dialog closed.
        /// </summary>
        private InputInformationControl inputControl;

        /// <summary>
        /// Assigned only by readData on success; Read stops before using it otherwise.
        /// </summary>
        private D3ImageData volumeData;

        public NonHeaderImageFile(string filename) : base(filename, FileInformation.FileTypes.NonHeader)
        {
            inputControl = new InputInformationControl();
        }

        /// <summary>
        /// 画像情報の取得
        /// </summary>
        /// <returns>真偽値</returns>
        public override bool Read()
        {
            if (getLackInformation() == false)
            {
                return false;
            }

            if (getImageData() == false)
            {
                return false;
            }

            // Swap runs before makeHeaderInformation, so the maximum and minimum recorded in the
            // header come from the swapped values.
            if (inputControl.InputData.Swap == InputInformation.Swaps.On)
            {
                volumeData.Swap();
            }

            HeaderInformation headerInformation = makeHeaderInformation();

            baseData = new BaseData(volumeData, headerInformation);

            return true;
        }

        private HeaderInformation makeHeaderInformation()
        {
            HeaderInformation hi;

            DataInformation di = makeDataInformation();
            PatientInformation pi = makePatientInformation();
            TomographyInformation ti = makeTomographyInformation();

            hi = new HeaderInformation(pi, di, ti);

            return hi;
        }

        private DataInformation makeDataInformation()
        {
            DataInformation di;

            int im = inputControl.InputData.ImageDataSize;
            int sn = volumeData.D2ImageNumber;

            short max;
            short min;

            volumeData.GetMaxMinValue(out max, out min);

            double ss = inputControl.InputData.SliceStep;

            CoordinateF ps;

            // The FOV is spread over the matrix size minus one: FOV 255 with a 256 matrix gives
            // 1.0 in both x and y, and z takes the slice step.
            float px = (float)(inputControl.InputData.FOV / (im - 1));

            ps = new CoordinateF(px, px, (float)ss);

            di = new DataInformation(im, sn, 1, max, min, ss, ps);

            return di;
        }

        private PatientInformation makePatientInformation()
        {
            PatientInformation pi = new PatientInformation();

            return pi;
        }

        private TomographyInformation makeTomographyInformation()
        {
            TomographyInformation ti;

            double fov = inputControl.InputData.FOV;

            ti = new TomographyInformation(fov);

            return ti;
        }

        /// <summary>
        /// 画像データの取得
        /// </summary>
        /// <returns>真偽値</returns>
        private bool getImageData()
        {
            InputInformation ii = inputControl.InputData;

            int imageNumber = ii.ImageDataSize;

            // Two bytes per pixel: a 512 matrix file of 5,242,880 bytes holds 2,621,440 values,
            // which makes 10 slices. Trailing bytes that do not fill a whole slice are dropped by
            // the integer division.
            int sliceData = (int)(FileSize / 2);

            int sliceNumber = sliceData / (imageNumber * imageNumber);

            if (readData(sliceNumber, imageNumber))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 画像データの読込
        /// </summary>
        /// <param name="slice">画像枚数</param>
        /// <param name="matrix">画像サイズ</param>
        /// <returns>真偽値</returns>
        private bool readData(int slice, int matrix)
        {
            FileStream fileStream = null;
            BinaryReader reader = null;

            D2ImageData[] volume;
            Size imageSize;

            bool flag = true;

            imageSize = new Size(matrix, matrix);

            volume = new D2ImageData[slice];

            try
            {
                fileStream = new FileStream(name, FileMode.Open, FileAccess.Read);

                reader = new BinaryReader(fileStream);

                for (int index = 0; index < slice; index++)
                {
                    short[] array = new short[matrix * matrix];

                    for (int i = 0; i < matrix * matrix; i++)
                    {
                        // BinaryReader reads little-endian values, so other byte orders depend on
                        // the Swap option applied in Read.
                        array[i] = reader.ReadInt16();
                    }

                    volume[index] = new D2ImageData(array, imageSize);
                }
            }
            catch (Exception)
            {
                // A file shorter than the computed slices ends in an exception here, which becomes
                // false and leaves volumeData as it was.
                flag = false;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }

            if (flag == true)
            {
                volumeData = new D3ImageData(volume, imageSize);
            }

            return flag;
        }

        /// <summary>
        /// True only when the dialog closed with OK.
        /// </summary>
        private bool getLackInformation()
        {
            DialogResult dr = showInputDialog();

            if (dr != DialogResult.OK)
            {
                return false;
            }

            return true;
        }

        private DialogResult showInputDialog()
        {
            // The form has no control box and is sized to the control plus two borders and the
            // caption, so the control fills its client area.
            Form form = new Form();

            form.ShowInTaskbar = false;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.ControlBox = false;
            form.Text = "画像情報入力";
            form.Size =
                new Size(
                SystemInformation.BorderSize.Width * 2 + inputControl.Size.Width,
                SystemInformation.BorderSize.Height * 2 + inputControl.Size.Height + SystemInformation.CaptionHeight);
            form.Controls.Add(inputControl);

            DialogResult flag = form.ShowDialog();

            return flag;
        }
    }
}
