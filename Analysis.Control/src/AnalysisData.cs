/*
 * Holds one loaded image, its display state and a list of linked masks, and draws the current
 * slice into a bitmap with those masks laid over it. EntryImage must run first, since it sets the
 * image, threshold and bitmap that RefreshImage later reads. LinkMask and the remove methods only
 * change the list; the picture changes once RefreshImage runs, which ClearLinkMask and the
 * IsMaskVisible setter call. A working mask can be picked from the list by number and is dropped
 * when the image or links are cleared.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Analysis.Library;

namespace Analysis.Control {
    public class AnalysisData {
        private const int NonSelectIndex = -1;

        private DataInformation image;
        /// <summary>
        /// Newest links sit at index 0, and RefreshImage hands masks to the native call in this
        /// list order.
        /// </summary>
        private DataList linkMaskList;
        private Threshold threshold;
        private D2ImageBitmap bitmap;
        private int sliceNo;
        private bool maskVisibleFlg;
        private bool informationVisibleFlg;
        private DataInformation workingMask;

        /// <summary>
        /// Native routine called with masknumber source buffers and one destination buffer, all for
        /// a width by height slice; RefreshImage uses it to fill the bitmap's mask.
        /// </summary>
        [DllImport("AnalysisProcessing.dll", EntryPoint = "E_MakeOrderOfHighPriorityMask", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void MakeOrderOfHighPriorityMask(IntPtr[] maskdata, int masknumber, IntPtr mask, int width, int height);

        public AnalysisData() {
            image = null;
            linkMaskList = new DataList(5);
            threshold = null;
            sliceNo = 0;
            bitmap = null;
            maskVisibleFlg = true;
            informationVisibleFlg = true;
            workingMask = null;
        }

        public DataInformation Image {
            get { return image; }
        }

        public D2MaskData Mask {
            get {
                if (bitmap != null) {
                    return bitmap.Mask;
                }
                return null;
            }
        }

        public Threshold Threshold {
            get { return threshold; }
        }

        public bool IsMaskVisible {
            get { return maskVisibleFlg; }
            // Redraws only on a real change and only once a bitmap exists, so setting this before
            // EntryImage just stores the flag.
            set {
                if (maskVisibleFlg == value) {
                    return;
                }
                maskVisibleFlg = value;
                if (bitmap != null) {
                    RefreshImage();
                }
            }
        }

        public bool IsInformationVisible {
            get { return informationVisibleFlg; }
            set { informationVisibleFlg = value; }
        }

        public Bitmap Bitmap {
            get {
                if (bitmap != null) {
                    return ((MakingBitmap)bitmap).MakedBitmap;
                }
                return null;
            }
        }

        /// <summary>
        /// Setting the slice does not redraw; RefreshImage reads it on its next call, and
        /// EntryImage resets it to 0.
        /// </summary>
        public int SliceNo {
            get { return sliceNo; }
            set { sliceNo = value; }
        }

        public DataInformation WorkingMask {
            get { return workingMask; }
        }

        public DataList LinkMaskList {
            get { return linkMaskList; }
        }

        /// <summary>
        /// data.Data must be an ImageDataPack. Masks already linked are kept but not drawn until
        /// RefreshImage runs.
        /// </summary>
        public void EntryImage(DataInformation data) {
            image = data;
            ImageDataPack imagePack = (ImageDataPack)data.Data;
            threshold = imagePack.Image.Information.Data.MakeThreshold();
            sliceNo = 0;
            bitmap = new D2ImageBitmap(imagePack.Image.ImageData[sliceNo], threshold);
            bitmap.Refresh();
        }

        /// <summary>
        /// Links are unique by pack number: a mask whose No matches a linked one is ignored, even
        /// if it is a different object.
        /// </summary>
        public void LinkMask(DataInformation data) {
            MaskDataPack newPack = (MaskDataPack)data.Data;
            for (int i = 0; i < linkMaskList.Count; i++) {
                MaskDataPack linkedPack = (MaskDataPack)linkMaskList[i].Data;
                if (linkedPack.No == newPack.No) {
                    return;
                }
            }
            linkMaskList.Insert(0, data);
        }

        public void ClearImage() {
            image = null;
            // bitmap is cleared before ClearLinkMask so that call skips RefreshImage, which would
            // need an image.
            bitmap = null;
            CancelCurrentWorkingMask();
            ClearLinkMask();
        }

        public void ClearLinkMask() {
            linkMaskList.Clear();
            CancelCurrentWorkingMask();
            if (bitmap != null) {
                RefreshImage();
            }
        }

        /// <summary>
        /// Needs image and bitmap set, and every linked mask must have a slice at sliceNo. With
        /// three links and sliceNo 4, the native call gets the slice-4 buffers of links 0, 1 and 2
        /// in that order and writes into the bitmap's own mask; with the overlay hidden or no
        /// links, that mask is cleared instead.
        /// </summary>
        public void RefreshImage() {
            ImageDataPack imagePack = (ImageDataPack)image.Data;
            bitmap.ImageData = imagePack.Image.ImageData[sliceNo];
            if (maskVisibleFlg) {
                if (linkMaskList.Count != 0) {
                    int maskCount = linkMaskList.Count;
                    IntPtr destination = bitmap.Mask.HeadPointer;
                    Size imageSize = bitmap.ImageSize;
                    int width = imageSize.Width;
                    int height = imageSize.Height;
                    IntPtr[] sources = new IntPtr[maskCount];
                    for (int i = 0; i < maskCount; i++) {
                        D3MaskData mask = ((MaskDataPack)linkMaskList[i].Data).Mask;
                        sources[i] = mask[sliceNo].HeadPointer;
                    }
                    MakeOrderOfHighPriorityMask(sources, maskCount, destination, width, height);
                } else {
                    bitmap.Mask.Clear();
                }
            } else {
                bitmap.Mask.Clear();
            }
            bitmap.ImageThreshold = threshold;
            bitmap.Refresh();
        }

        public bool LinkedMaskList(D3MaskData maskdata) {
            for (int i = 0; i < linkMaskList.Count; i++) {
                MaskDataPack pack = (MaskDataPack)linkMaskList[i].Data;
                // Compared as object references, so only the very same mask instance counts.
                if ((object)pack.Mask == (object)maskdata) {
                    return true;
                }
            }
            return false;
        }

        public bool LinkedNoMaskList(int no) {
            for (int i = 0; i < linkMaskList.Count; i++) {
                MaskDataPack pack = (MaskDataPack)linkMaskList[i].Data;
                if (pack.No == no) {
                    return true;
                }
            }
            return false;
        }

        public void RemoveMaskList(D3MaskData maskdata) {
            for (int i = 0; i < linkMaskList.Count; i++) {
                MaskDataPack pack = (MaskDataPack)linkMaskList[i].Data;
                if ((object)pack.Mask == (object)maskdata) {
                    linkMaskList.RemoveAt(i);
                }
            }
        }

        public void RemoveMaskNoLinkMaskList(int maskno) {
            for (int i = 0; i < linkMaskList.Count; i++) {
                MaskDataPack pack = (MaskDataPack)linkMaskList[i].Data;
                if (pack.No == maskno) {
                    linkMaskList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// If no linked mask has this number, the current working mask is left as it was, not
        /// cleared.
        /// </summary>
        public void SetCurrentWorkingMask(int maskno) {
            for (int i = 0; i < linkMaskList.Count; i++) {
                MaskDataPack pack = (MaskDataPack)linkMaskList[i].Data;
                if (pack.No == maskno) {
                    workingMask = linkMaskList[i];
                    return;
                }
            }
        }

        public void CancelCurrentWorkingMask() {
            workingMask = null;
        }
    }
}
