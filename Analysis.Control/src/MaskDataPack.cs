using Analysis.Library;

namespace Analysis.Control {
    /// <summary>
    /// A data pack that holds one mask volume and the value its voxels carry. A new pack counts
    /// as saved until an edit marks it changed.
    /// </summary>
    public class MaskDataPack : DataPack {
        private byte maskValue;
        private bool isSaved;

        public MaskDataPack(D3MaskData mask, byte maskvalue) {
            Data = mask;
            maskValue = maskvalue;
            isSaved = true;
        }

        public D3MaskData Mask {
            get { return (D3MaskData)Data; }
        }

        public byte MaskValue {
            get { return maskValue; }
        }

        public bool IsSaved {
            get { return isSaved; }
            set { isSaved = value; }
        }
    }
}
