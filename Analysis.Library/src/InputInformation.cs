/*
 * Plain holder for input settings (matrix size, FOV, slice step, byte swap, slice order), starting
 * at 512, 240, 1.5, swap off and head to feet.
 */
namespace Analysis.Library
{
	/// <summary>
	/// ASCIIフォーマット専用 InpuInformationクラスの概要の説明です。
	/// </summary>
	public class InputInformation
	{
		public InputInformation()
		{
			dataSize = DataSizes.Size512;
			fov = 240;
			sliceStep = 1.5;
			swap = Swaps.Off;
			dataOrder = DataOrders.HeadToFeet;
		}


		/// <summary>
		/// Each value equals the matrix width, which ImageDataSize returns as an int.
		/// </summary>
		public enum DataSizes
		{
			Size256 = 256,
			Size512 = 512
		}


		public enum Swaps
		{
			Off = 0,
			On = 1
		}


		public enum DataOrders
		{
			HeadToFeet = 0,
			FeetToHead = 1
		}

		private DataSizes dataSize;
		private double fov;
		private double sliceStep;
		private Swaps swap;
		private DataOrders dataOrder;


		public DataSizes DataSize
		{
			get
			{
				return dataSize;
			}

			set
			{
				dataSize = value;
			}
		}

		public double FOV
		{
			get
			{
				return fov;
			}

			set
			{
				fov = value;
			}
		}

		public double SliceStep
		{
			get
			{
				return sliceStep;
			}

			set
			{
				sliceStep = value;
			}
		}

		public Swaps Swap
		{
			get
			{
				return swap;
			}

			set
			{
				swap = value;
			}
		}

		public DataOrders DataOrder
		{
			get
			{
				return dataOrder;
			}

			set
			{
				dataOrder = value;
			}
		}

		/// <summary>
		/// Casting the enum yields 256 or 512 directly; any other number cast into DataSizes passes
		/// through unchanged.
		/// </summary>
		public int ImageDataSize
		{
			get
			{
				return (int)dataSize;
			}
		}
	}
}
