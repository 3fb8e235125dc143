/*
 * Holds the program's custom mouse cursors as static read-only fields of a class that cannot be
 * instantiated. Each cursor is built once from an icon embedded in the assembly, and every user
 * shares that one instance.
 */
using System.Windows.Forms;
namespace SurgicalSystem
{
	/// <summary>
	/// This resource class is used in order to access the cursors.
	/// </summary>
	public class MyCursors
	{
		/// <summary>
		/// The private constructor keeps the class a pure holder of static cursors, so no instances
		/// can be created.
		/// </summary>
		private MyCursors() {}
		
		/// <summary>
		/// The Cursor(Type, string) constructor looks the name up among the assembly's manifest
		/// resources, relative to the namespace of MyCursors. If any icon is missing, the static
		/// initializer throws and every later use of the class fails with a
		/// TypeInitializationException.
		/// </summary>
		public static readonly Cursor MyHourglass = new Cursor(typeof(MyCursors), "CursorResource.MyHourglass.ico");

		public static readonly Cursor MyArrow = new Cursor(typeof(MyCursors), "CursorResource.MyArrow.ico");
		public static readonly Cursor MyArrow_Move = new Cursor(typeof(MyCursors), "CursorResource.MyArrow_Move.ico");
		public static readonly Cursor MyArrow_NESW = new Cursor(typeof(MyCursors), "CursorResource.MyArrow_NESW.ico");
		public static readonly Cursor MyArrow_No = new Cursor(typeof(MyCursors), "CursorResource.MyArrow_No.ico");
		public static readonly Cursor MyArrow_NS = new Cursor(typeof(MyCursors), "CursorResource.MyArrow_NS.ico");
		public static readonly Cursor MyArrow_NWSE = new Cursor(typeof(MyCursors), "CursorResource.MyArrow_NWSE.ico");
		public static readonly Cursor MyArrow_WE = new Cursor(typeof(MyCursors), "CursorResource.MyArrow_WE.ico");

		public static readonly Cursor MyHand_Arrow = new Cursor(typeof(MyCursors), "CursorResource.MyHand_Arrow.ico");
		public static readonly Cursor MyHand_Cross = new Cursor(typeof(MyCursors), "CursorResource.MyHand_Cross.ico");
		public static readonly Cursor MyHand_IBeam = new Cursor(typeof(MyCursors), "CursorResource.MyHand_IBeam.ico");
		public static readonly Cursor MyHand_Move = new Cursor(typeof(MyCursors), "CursorResource.MyHand_Move.ico");
		public static readonly Cursor MyHand_NESW = new Cursor(typeof(MyCursors), "CursorResource.MyHand_NESW.ico");
		public static readonly Cursor MyHand_NoDrop = new Cursor(typeof(MyCursors), "CursorResource.MyHand_NoDrop.ico");
		public static readonly Cursor MyHand_NS = new Cursor(typeof(MyCursors), "CursorResource.MyHand_NS.ico");
		public static readonly Cursor MyHand_NWSE = new Cursor(typeof(MyCursors), "CursorResource.MyHand_NWSE.ico");
		public static readonly Cursor MyHand_WE = new Cursor(typeof(MyCursors), "CursorResource.MyHand_WE.ico");

		/// <summary>
		/// Here the field names differ from the resource names: MyZoom loads Zoom.ico and
		/// MyContrast loads MyMiniContrast.ico.
		/// </summary>
		public static readonly Cursor MyZoom = new Cursor(typeof(MyCursors), "CursorResource.Zoom.ico");
		public static readonly Cursor MyContrast = new Cursor(typeof(MyCursors), "CursorResource.MyMiniContrast.ico");
	}
}
