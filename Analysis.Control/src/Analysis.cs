/*
 * Computes the volume of one stored mask through the native AnalysisProcessing.dll, on top of the
 * image and mask bookkeeping that AnalysisInformation provides. GetMaskVolume finds the mask by
 * its No and gathers its per-slice pointers, slice width, height and count. It takes the pixel
 * size and slice step from the mask's header parameters. It passes all of these to the native
 * routine and returns the volume that comes back, or 0 when no mask has that No.
 */
using System;
using Analysis.Library;

namespace Analysis.Control
{
    /// <summary> 医療画像解析を行う為のクラス </summary>
    public class Analysis : AnalysisInformation
    {
        [System.Runtime.InteropServices.DllImport("AnalysisProcessing.dll", EntryPoint = "E_CalculateMaskVolume", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern void CalculateMaskVolume(IntPtr[] maskdata, Int32 width, Int32 height, Int32 slice, float xpixelsize, float ypixelsize, float zpixelsize, float slicestep, out Int32 maskslice, out double maskvolume);
        [System.Runtime.InteropServices.DllImport("AnalysisProcessing.dll", EntryPoint = "E_CalculateMaskVolumeImprovedVersion", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern void CalculateMaskVolumeImprovedVersion(IntPtr[] maskdata, Int32 width, Int32 height, Int32 slice, float xpixelsize, float ypixelsize, float zpixelsize, float slicestep, out Int32 maskslice, out double maskvolume);

        public Analysis() : base()
        {

        }

        /// <summary>
        /// maskno is the mask's No, not its position in MaskData; the lookup goes through
        /// GetMaskDataInformation.
        /// </summary>
        public void GetMaskVolume( int maskno, out double volume )
        {
            volume = 0.0d;

            DataInformation datainfo = this.GetMaskDataInformation(maskno);
            // The cast assumes the mask list holds MaskDataPack entries; any other Data type
            // throws InvalidCastException here.
            MaskDataPack maskdata = datainfo != null ? (MaskDataPack)datainfo.Data : null;
            if (maskdata == null)
            {
                return;// マスクファイルが指定されていないと、何もしません。
            }

            IntPtr[] mask;
            Int32   sizeW, sizeH;

            Int32   SliceNumber     = maskdata.Mask.D2MaskNumber;
            sizeW                   = maskdata.Mask.MaskSize.Width;
            sizeH                   = maskdata.Mask.MaskSize.Height;
            mask                    = maskdata.Mask.HeadPointer();
            float                  xPixel, yPixel, zPixel;
            // The X, Y and Z pixel sizes and the slice step all come from the header that was
            // loaded or saved with the mask.
            CoordinateF coordinate  = datainfo.Parameter.Header.Data.PixelSize;
            xPixel                  = coordinate.X;
            yPixel                  = coordinate.Y;
            zPixel                  = coordinate.Z;

            Int32   Maskslice;
            float   SliceStep       = (float)datainfo.Parameter.Header.Data.SliceStep;
            double  MaskVolume;

            // The native call also fills the Maskslice output, which this method does not return;
            // only MaskVolume reaches the caller.
            CalculateMaskVolumeImprovedVersion(mask, sizeW, sizeH, SliceNumber, xPixel, yPixel, zPixel, SliceStep, out Maskslice, out MaskVolume);

            volume = MaskVolume;
        }
    }
}
