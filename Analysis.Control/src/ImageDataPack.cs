using Analysis.Library;

namespace Analysis.Control {
    /// <summary>
    /// A data pack that holds one image series.
    /// </summary>
    public class ImageDataPack : DataPack {
        public ImageDataPack(BaseData image) {
            Data = image;
        }

        public BaseData Image {
            get { return (BaseData)Data; }
        }
    }
}
