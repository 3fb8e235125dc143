/*
 * Exposes the program's embedded bitmaps as static, read-only properties of a class that cannot be
 * instantiated. Each bitmap is loaded once from an assembly resource into a private static field,
 * and the matching property hands out that single shared object. Almost every getter first calls
 * MakeTransparent with white on the stored bitmap and then returns it, so the conversion is
 * applied to the shared instance itself on every read. ToolEntryImage and
 * CoordinateSystemUnificationImage skip that call and return their bitmaps as loaded.
 */
using System.Drawing;
namespace SurgicalSystem
{
	/// <summary>
	/// This resource class is used in order to access the images.
	/// </summary>
	public class MyImages
	{
		/// <summary>
		/// Private so the class serves only as a static resource holder.
		/// </summary>
		private MyImages() {}

		/// <summary>
		/// Every private bitmap below is created by a static field initializer, in the order
		/// written and no later than the first access to the class, so reading any single property
		/// loads all the images. The Bitmap(Type, string) constructor resolves the name relative to
		/// the namespace of MyImages, and a missing resource makes the whole class fail with a
		/// TypeInitializationException.
		/// </summary>
		private static readonly Bitmap backgroundImage = new Bitmap(typeof(MyImages), "ImageResource.Background.bmp");
		/// <summary>
		/// Returns the shared background bitmap; callers receive the same object each time, so any
		/// change one of them makes to it is seen by every other user.
		/// </summary>
		public static Bitmap BackgroundImage
		{
			get
			{
				// MakeTransparent matches the exact colour white only: a pixel of (255, 255, 255)
				// becomes fully transparent, while one of (254, 255, 255) keeps its colour and
				// stays opaque. The call alters the stored bitmap itself and is repeated on every
				// read.
				backgroundImage.MakeTransparent(Color.White);
				return backgroundImage;
			}
		}

		/// <summary>
		/// The resource name carries a 2 suffix that the property name lacks; the same holds for
		/// the rotation, jump rope and single touch images.
		/// </summary>
		private static readonly Bitmap arrowImage = new Bitmap(typeof(MyImages), "ImageResource.Arrow2.bmp");
		public static Bitmap ArrowImage
		{
			get
			{
				// Reads from several places all receive and modify the same Bitmap, so the
				// property allocates nothing new but still repeats the pixel conversion on each
				// call.
				arrowImage.MakeTransparent(Color.White);
				return arrowImage;
			}
		}

		private static readonly Bitmap contrastImage = new Bitmap(typeof(MyImages), "ImageResource.Contrast.bmp");
		public static Bitmap ContrastImage
		{
			get
			{
				// Like every transparent getter here, this mutates the one cached bitmap before
				// handing it out, rather than returning a converted copy.
				contrastImage.MakeTransparent(Color.White);
				return contrastImage;
			}
		}

		private static readonly Bitmap translationImage = new Bitmap(typeof(MyImages), "ImageResource.Translation.bmp");
		public static Bitmap TranslationImage
		{
			get
			{
				translationImage.MakeTransparent(Color.White);
				return translationImage;
			}
		}

		private static readonly Bitmap originImage = new Bitmap(typeof(MyImages), "ImageResource.Origin.bmp");
		public static Bitmap OriginImage
		{
			get
			{
				originImage.MakeTransparent(Color.White);
				return originImage;
			}
		}

		private static readonly Bitmap rotationImage = new Bitmap(typeof(MyImages), "ImageResource.Rotation2.bmp");
		public static Bitmap RotationImage
		{
			get
			{
				rotationImage.MakeTransparent(Color.White);
				return rotationImage;
			}
		}

		/// <summary>
		/// To add an image, pair a private static readonly field loaded by resource name with a
		/// property, and include the MakeTransparent call only if white pixels should not be drawn.
		/// </summary>
		private static readonly Bitmap zoomImage = new Bitmap(typeof(MyImages), "ImageResource.Zoom.bmp");
		public static Bitmap ZoomImage
		{
			get
			{
				zoomImage.MakeTransparent(Color.White);
				return zoomImage;
			}
		}

		private static readonly Bitmap jumpRopeImage = new Bitmap(typeof(MyImages), "ImageResource.JumpRope2.bmp");
		public static Bitmap JumpRopeImage
		{
			get
			{
				jumpRopeImage.MakeTransparent(Color.White);
				return jumpRopeImage;
			}
		}

		/// <summary>
		/// ProcessingImage, ResetImage, UndoImage and UpdateImage each wrap their own resource, and
		/// none shares a bitmap with another property.
		/// </summary>
		private static readonly Bitmap processingImage = new Bitmap(typeof(MyImages), "ImageResource.Processing.bmp");
		public static Bitmap ProcessingImage
		{
			get
			{
				processingImage.MakeTransparent(Color.White);
				return processingImage;
			}
		}

		private static readonly Bitmap resetImage = new Bitmap(typeof(MyImages), "ImageResource.Reset.bmp");
		public static Bitmap ResetImage
		{
			get
			{
				resetImage.MakeTransparent(Color.White);
				return resetImage;
			}
		}

		private static readonly Bitmap undoImage = new Bitmap(typeof(MyImages), "ImageResource.Undo.bmp");
		public static Bitmap UndoImage
		{
			get
			{
				undoImage.MakeTransparent(Color.White);
				return undoImage;
			}
		}

		private static readonly Bitmap updateImage = new Bitmap(typeof(MyImages), "ImageResource.Update.bmp");
		public static Bitmap UpdateImage
		{
			get
			{
				updateImage.MakeTransparent(Color.White);
				return updateImage;
			}
		}

		/// <summary>
		/// The four drive images (CD, MO, FD, HD) follow the same pattern as the rest: loaded once,
		/// with white made transparent on each read.
		/// </summary>
		private static readonly Bitmap cdDriveImage = new Bitmap(typeof(MyImages), "ImageResource.CDDrive.bmp");
		public static Bitmap CDDriveImage
		{
			get
			{
				cdDriveImage.MakeTransparent(Color.White);
				return cdDriveImage;
			}
		}

		private static readonly Bitmap moDriveImage = new Bitmap(typeof(MyImages), "ImageResource.MODrive.bmp");
		public static Bitmap MODriveImage
		{
			get
			{
				moDriveImage.MakeTransparent(Color.White);
				return moDriveImage;
			}
		}

		private static readonly Bitmap fdDriveImage = new Bitmap(typeof(MyImages), "ImageResource.FDDrive.bmp");
		public static Bitmap FDDriveImage
		{
			get
			{
				fdDriveImage.MakeTransparent(Color.White);
				return fdDriveImage;
			}
		}

		private static readonly Bitmap hdDriveImage = new Bitmap(typeof(MyImages), "ImageResource.HDDrive.bmp");
		public static Bitmap HDDriveImage
		{
			get
			{
				hdDriveImage.MakeTransparent(Color.White);
				return hdDriveImage;
			}
		}

		private static readonly Bitmap closeImage = new Bitmap(typeof(MyImages), "ImageResource.Close.bmp");
		public static Bitmap CloseImage
		{
			get
			{
				closeImage.MakeTransparent(Color.White);
				return closeImage;
			}
		}

		/// <summary>
		/// CloseFolderImage and OpenFolderImage come from two separate resources, so they are two
		/// independent shared bitmaps.
		/// </summary>
		private static readonly Bitmap closeFolderImage = new Bitmap(typeof(MyImages), "ImageResource.CloseFolder.bmp");
		public static Bitmap CloseFolderImage
		{
			get
			{
				closeFolderImage.MakeTransparent(Color.White);
				return closeFolderImage;
			}
		}

		private static readonly Bitmap openFolderImage = new Bitmap(typeof(MyImages), "ImageResource.OpenFolder.bmp");
		public static Bitmap OpenFolderImage
		{
			get
			{
				openFolderImage.MakeTransparent(Color.White);
				return openFolderImage;
			}
		}

		private static readonly Bitmap mouseImage = new Bitmap(typeof(MyImages), "ImageResource.Mouse.bmp");
		public static Bitmap MouseImage
		{
			get
			{
				mouseImage.MakeTransparent(Color.White);
				return mouseImage;
			}
		}

		private static readonly Bitmap singleTouchImage = new Bitmap(typeof(MyImages), "ImageResource.SingleTouch2.bmp");
		public static Bitmap SingleTouchImage
		{
			get
			{
				singleTouchImage.MakeTransparent(Color.White);
				return singleTouchImage;
			}
		}

		private static readonly Bitmap decorationImage = new Bitmap(typeof(MyImages), "ImageResource.Decoration.bmp");
		public static Bitmap DecorationImage
		{
			get
			{
				decorationImage.MakeTransparent(Color.White);
				return decorationImage;
			}
		}

		private static readonly Bitmap checkImage = new Bitmap(typeof(MyImages), "ImageResource.Check.bmp");
		public static Bitmap CheckImage
		{
			get
			{
				checkImage.MakeTransparent(Color.White);
				return checkImage;
			}
		}

		private static readonly Bitmap radioCheckImage = new Bitmap(typeof(MyImages), "ImageResource.RadioCheck.bmp");
		public static Bitmap RadioCheckImage
		{
			get
			{
				radioCheckImage.MakeTransparent(Color.White);
				return radioCheckImage;
			}
		}

		/// <summary>
		/// These fields are static and this class never disposes them, so each bitmap stays in
		/// memory for the lifetime of the process once loaded.
		/// </summary>
		private static readonly Bitmap commentImage = new Bitmap(typeof(MyImages), "ImageResource.Comment.bmp");
		public static Bitmap CommentImage
		{
			get
			{
				commentImage.MakeTransparent(Color.White);
				return commentImage;
			}
		}

		private static readonly Bitmap rulerImage = new Bitmap(typeof(MyImages), "ImageResource.Ruler.bmp");
		public static Bitmap RulerImage
		{
			get
			{
				rulerImage.MakeTransparent(Color.White);
				return rulerImage;
			}
		}

		private static readonly Bitmap messageImage = new Bitmap(typeof(MyImages), "ImageResource.Message.bmp");
		public static Bitmap MessageImage
		{
			get
			{
				messageImage.MakeTransparent(Color.White);
				return messageImage;
			}
		}

		/// <summary>
		/// SectionImage loads Section.bmp and is made transparent on read like its neighbours.
		/// </summary>
		private static readonly Bitmap sectionImage = new Bitmap(typeof(MyImages), "ImageResource.Section.bmp");
		public static Bitmap SectionImage
		{
			get
			{
				sectionImage.MakeTransparent(Color.White);
				return sectionImage;
			}
		}

		private static readonly Bitmap nonSectionImage = new Bitmap(typeof(MyImages), "ImageResource.NonSection.bmp");
		public static Bitmap NonSectionImage
		{
			get
			{
				nonSectionImage.MakeTransparent(Color.White);
				return nonSectionImage;
			}
		}

		/// <summary>
		/// The axial, sagittal and coronal section images each have their own field and resource,
		/// alongside the generic SectionImage and NonSectionImage.
		/// </summary>
		private static readonly Bitmap axialSectionImage = new Bitmap(typeof(MyImages), "ImageResource.AxialSection.bmp");
		public static Bitmap AxialSectionImage
		{
			get
			{
				axialSectionImage.MakeTransparent(Color.White);
				return axialSectionImage;
			}
		}

		private static readonly Bitmap sagittalSectionImage = new Bitmap(typeof(MyImages), "ImageResource.SagittalSection.bmp");
		public static Bitmap SagittalSectionImage
		{
			get
			{
				sagittalSectionImage.MakeTransparent(Color.White);
				return sagittalSectionImage;
			}
		}

		private static readonly Bitmap coronalSectionImage = new Bitmap(typeof(MyImages), "ImageResource.CoronalSection.bmp");
		public static Bitmap CoronalSectionImage
		{
			get
			{
				coronalSectionImage.MakeTransparent(Color.White);
				return coronalSectionImage;
			}
		}

		private static readonly Bitmap bitmapSaveImage = new Bitmap(typeof(MyImages), "ImageResource.BitmapSave.bmp");
		public static Bitmap BitmapSaveImage
		{
			get
			{
				bitmapSaveImage.MakeTransparent(Color.White);
				return bitmapSaveImage;
			}
		}

		private static readonly Bitmap eraserImage = new Bitmap(typeof(MyImages), "ImageResource.Eraser.bmp");
		public static Bitmap EraserImage
		{
			get
			{
				eraserImage.MakeTransparent(Color.White);
				return eraserImage;
			}
		}

		/// <summary>
		/// The three layout images load LayoutEqual.bmp, LayoutMain1Sub3.bmp and LayoutMain.bmp
		/// respectively.
		/// </summary>
		private static readonly Bitmap layoutEqualImage = new Bitmap(typeof(MyImages), "ImageResource.LayoutEqual.bmp");
		public static Bitmap LayoutEqualImage
		{
			get
			{
				layoutEqualImage.MakeTransparent(Color.White);
				return layoutEqualImage;
			}
		}

		private static readonly Bitmap layoutMain1Sub3Image = new Bitmap(typeof(MyImages), "ImageResource.LayoutMain1Sub3.bmp");
		public static Bitmap LayoutMain1Sub3Image
		{
			get
			{
				layoutMain1Sub3Image.MakeTransparent(Color.White);
				return layoutMain1Sub3Image;
			}
		}

		private static readonly Bitmap layoutMainImage = new Bitmap(typeof(MyImages), "ImageResource.LayoutMain.bmp");
		public static Bitmap LayoutMainImage
		{
			get
			{
				layoutMainImage.MakeTransparent(Color.White);
				return layoutMainImage;
			}
		}

		/// <summary>
		/// The measurement tool images (position, distance, planimetry) are loaded eagerly with the
		/// rest, even if those tools are never opened.
		/// </summary>
		private static readonly Bitmap positionMeasurementImage = new Bitmap(typeof(MyImages), "ImageResource.PositionMeasurement.bmp");
		public static Bitmap PositionMeasurementImage
		{
			get
			{
				positionMeasurementImage.MakeTransparent(Color.White);
				return positionMeasurementImage;
			}
		}

		private static readonly Bitmap distanceMeasurementImage = new Bitmap(typeof(MyImages), "ImageResource.DistanceMeasurement.bmp");
		public static Bitmap DistanceMeasurementImage
		{
			get
			{
				distanceMeasurementImage.MakeTransparent(Color.White);
				return distanceMeasurementImage;
			}
		}

		private static readonly Bitmap planimetryImage = new Bitmap(typeof(MyImages), "ImageResource.Planimetry.bmp");
		public static Bitmap PlanimetryImage
		{
			get
			{
				planimetryImage.MakeTransparent(Color.White);
				return planimetryImage;
			}
		}

		private static readonly Bitmap snakesImage = new Bitmap(typeof(MyImages), "ImageResource.Snakes.bmp");
		public static Bitmap SnakesImage
		{
			get
			{
				snakesImage.MakeTransparent(Color.White);
				return snakesImage;
			}
		}

		private static readonly Bitmap toolEntryImage = new Bitmap(typeof(MyImages), "ImageResource.ToolEntry.bmp");
		/// <summary>
		/// Unlike most getters, this one returns the bitmap as loaded without calling
		/// MakeTransparent, so its white pixels stay opaque when drawn.
		/// </summary>
		public static Bitmap ToolEntryImage
		{
			get
			{
				return toolEntryImage;
			}
		}

		private static readonly Bitmap extractionImage = new Bitmap(typeof(MyImages), "ImageResource.Extraction.bmp");
		public static Bitmap ExtractionImage
		{
			get
			{
				extractionImage.MakeTransparent(Color.White);
				return extractionImage;
			}
		}

		/// <summary>
		/// The field noImage holds the bitmap loaded from No.bmp; despite the name, it is an
		/// ordinary image rather than a null or empty placeholder.
		/// </summary>
		private static readonly Bitmap noImage = new Bitmap(typeof(MyImages), "ImageResource.No.bmp");
		public static Bitmap NoImage
		{
			get
			{
				noImage.MakeTransparent(Color.White);
				return noImage;
			}
		}

		/// <summary>
		/// MRIImage, PolarisImage and RVSImage keep the short resource names MRI.bmp, Polaris.bmp
		/// and RVS.bmp as they stand.
		/// </summary>
		private static readonly Bitmap mriImage = new Bitmap(typeof(MyImages), "ImageResource.MRI.bmp");
		public static Bitmap MRIImage
		{
			get
			{
				mriImage.MakeTransparent(Color.White);
				return mriImage;
			}
		}

		private static readonly Bitmap polarisImage = new Bitmap(typeof(MyImages), "ImageResource.Polaris.bmp");
		public static Bitmap PolarisImage
		{
			get
			{
				polarisImage.MakeTransparent(Color.White);
				return polarisImage;
			}
		}

		private static readonly Bitmap rvsImage = new Bitmap(typeof(MyImages), "ImageResource.RVS.bmp");
		public static Bitmap RVSImage
		{
			get
			{
				rvsImage.MakeTransparent(Color.White);
				return rvsImage;
			}
		}

		private static readonly Bitmap thumbnailImage = new Bitmap(typeof(MyImages), "ImageResource.Thumbnail.bmp");
		public static Bitmap ThumbnailImage
		{
			get
			{
				thumbnailImage.MakeTransparent(Color.White);
				return thumbnailImage;
			}
		}

		private static readonly Bitmap folderExplorerImage = new Bitmap(typeof(MyImages), "ImageResource.FolderExplorer.bmp");
		public static Bitmap FolderExplorerImage
		{
			get
			{
				folderExplorerImage.MakeTransparent(Color.White);
				return folderExplorerImage;
			}
		}

		private static readonly Bitmap imageInformationImage = new Bitmap(typeof(MyImages), "ImageResource.ImageInformation.bmp");
		public static Bitmap ImageInformationImage
		{
			get
			{
				imageInformationImage.MakeTransparent(Color.White);
				return imageInformationImage;
			}
		}

		private static readonly Bitmap dataEditImage = new Bitmap(typeof(MyImages), "ImageResource.DataEdit.bmp");
		public static Bitmap DataEditImage
		{
			get
			{
				dataEditImage.MakeTransparent(Color.White);
				return dataEditImage;
			}
		}

		/// <summary>
		/// Returns the shared cine bitmap after making its white pixels transparent; repeated reads
		/// repeat the conversion on the same object.
		/// </summary>
		private static readonly Bitmap cineImage = new Bitmap(typeof(MyImages), "ImageResource.Cine.bmp");
		public static Bitmap CineImage
		{
			get
			{
				cineImage.MakeTransparent(Color.White);
				return cineImage;
			}
		}

		private static readonly Bitmap tomographyImage = new Bitmap(typeof(MyImages), "ImageResource.Tomography.bmp");
		public static Bitmap TomographyImage
		{
			get
			{
				tomographyImage.MakeTransparent(Color.White);
				return tomographyImage;
			}
		}

		/// <summary>
		/// The histogram, baseline and following images are loaded by the same static
		/// initialization as the rest, so their loading cost is paid when the class is first
		/// touched.
		/// </summary>
		private static readonly Bitmap histogramImage = new Bitmap(typeof(MyImages), "ImageResource.Histogram.bmp");
		public static Bitmap HistogramImage
		{
			get
			{
				histogramImage.MakeTransparent(Color.White);
				return histogramImage;
			}
		}

		private static readonly Bitmap baselineImage = new Bitmap(typeof(MyImages), "ImageResource.Baseline.bmp");
		public static Bitmap BaselineImage
		{
			get
			{
				baselineImage.MakeTransparent(Color.White);
				return baselineImage;
			}
		}

		private static readonly Bitmap coordinateSystemUnificationImage = new Bitmap(typeof(MyImages), "ImageResource.CoordinateSystemUnification.bmp");
		/// <summary>
		/// Like ToolEntryImage, this getter skips MakeTransparent and returns the bitmap untouched,
		/// so white areas remain visible.
		/// </summary>
		public static Bitmap CoordinateSystemUnificationImage
		{
			get
			{
				return coordinateSystemUnificationImage;
			}
		}

		/// <summary>
		/// The last image in the class follows the usual pattern of making white transparent on the
		/// shared bitmap before returning it.
		/// </summary>
		private static readonly Bitmap protractorImage = new Bitmap(typeof(MyImages), "ImageResource.Protractor.bmp");
		public static Bitmap ProtractorImage
		{
			get
			{
				protractorImage.MakeTransparent(Color.White);
				return protractorImage;
			}
		}
	}
}
