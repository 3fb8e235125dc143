using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Analysis.Control;
using Analysis.Library;
using DataInformation = Analysis.Library.DataInformation;

namespace Analysis.Tests
{
	/// <summary>
	/// Reaches the private fields and handlers that the program's own events use.
	/// </summary>
	static class Reflect
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static T Get<T>(object target, string name)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, All);
				if (field != null) return (T)field.GetValue(target);
			}
			throw new MissingFieldException(target.GetType().Name, name);
		}

		public static void Set(object target, string name, object value)
		{
			target.GetType().GetField(name, All).SetValue(target, value);
		}

		public static object Call(object target, string name, params object[] args)
		{
			foreach (MethodInfo method in target.GetType().GetMethods(All))
			{
				if (method.Name == name && method.GetParameters().Length == args.Length)
				{
					try { return method.Invoke(target, args); }
					catch (TargetInvocationException e) { throw e.InnerException; }
				}
			}
			throw new MissingMethodException(target.GetType().Name, name);
		}
	}

	/// <summary>
	/// A small series held in memory: every voxel of slice s has the value s * 100.
	/// </summary>
	static class Series
	{
		public static BaseData Make(int slices, int matrix, CoordinateF pixelsize, double slicestep)
		{
			D2ImageData[] images = new D2ImageData[slices];
			for (int s = 0; s < slices; s++)
			{
				short[] data = new short[matrix * matrix];
				for (int i = 0; i < data.Length; i++) data[i] = (short)(s * 100);
				images[s] = new D2ImageData(data, new Size(matrix, matrix));
			}
			DataInformation info = new DataInformation(matrix, slices, 1, (short)((slices - 1) * 100), 0, slicestep, pixelsize);
			HeaderInformation header = new HeaderInformation(new PatientInformation(), info, new TomographyInformation());
			return new BaseData(new D3ImageData(images, new Size(matrix, matrix)), header);
		}

		/// <summary>A mask of the series' size with a square of value 1 from (x, y), side long, on each slice.</summary>
		public static D3MaskData Square(int slices, int matrix, int x, int y, int side)
		{
			D3MaskData mask = new D3MaskData(slices, new Size(matrix, matrix));
			for (int s = 0; s < slices; s++)
				for (int j = y; j < y + side; j++)
					for (int i = x; i < x + side; i++)
						mask[s][j * matrix + i] = 1;
			return mask;
		}
	}

	/// <summary>
	/// Drives the main panel as the user's drops do. Entering an image stops short of
	/// entryImage's prompt for a new mask, which a test cannot answer.
	/// </summary>
	static class Panel
	{
		/// <summary>Form_Analysis as Main makes it, shown, so that its lists take selections.</summary>
		public static AnalysisApplication.Form_Analysis Start()
		{
			AnalysisApplication.Form_Analysis form = new AnalysisApplication.Form_Analysis();
			form.Show();
			return form;
		}

		public static AnalysisControl Of(AnalysisApplication.Form_Analysis form)
		{
			return Reflect.Get<AnalysisControl>(form, "control");
		}

		public static Analysis.Control.Analysis Analysis(AnalysisControl control)
		{
			return Reflect.Get<Analysis.Control.Analysis>(control, "analysis");
		}

		/// <summary>What entryImage does before its prompt, for a series held in memory.</summary>
		public static void Enter(AnalysisControl control, BaseData data)
		{
			Parameter parameter = new Parameter();
			parameter.Header = data.Information;
			for (int i = 0; i < data.ImageData.D2ImageNumber; i++) parameter.Add(new DataParameter("slice" + i));
			Analysis(control).AddImage(data, parameter);
			Reflect.Call(control, "refreshImageListInformation");
			control.Enabled = true;
		}

		/// <summary>A row of the image or mask list dropped on picture box A or B.</summary>
		public static void Drop(AnalysisControl control, string picturebox, DataTypes type, int row)
		{
			Reflect.Set(control, "dropDataType", type);
			Reflect.Call(control, "pictureBox_DragDrop", Reflect.Get<PictureBox>(control, picturebox),
				new DragEventArgs(new DataObject(row.ToString()), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
		}
	}

	/// <summary>
	/// Form_Analysis with a series of the given size entered and shown on display A.
	/// </summary>
	public abstract class PanelTest : IDisposable
	{
		protected readonly AnalysisApplication.Form_Analysis form = Panel.Start();
		protected readonly AnalysisControl control;
		protected readonly Analysis.Control.Analysis analysis;

		protected PanelTest(int slices, int matrix)
		{
			control = Panel.Of(form);
			analysis = Panel.Analysis(control);
			Panel.Enter(control, Series.Make(slices, matrix, new CoordinateF(1, 1, 1), 1));
			Panel.Drop(control, "pictureBox_A", DataTypes.ImageData, 0);
		}

		public void Dispose()
		{
			form.Dispose();
		}

		/// <summary>マスクデータ新規作成... with the image row selected.</summary>
		protected D3MaskData newMask()
		{
			Reflect.Get<ListView>(control, "listView_Image").Items[0].Selected = true;
			Reflect.Call(control, "button_NewMask_Click", control, EventArgs.Empty);
			return ((MaskDataPack)analysis.MaskData[analysis.MaskData.Count - 1].Data).Mask;
		}

		/// <summary>The working mask picked on tab 画面Ａ, by its row among the linked masks.</summary>
		protected void pick(int row)
		{
			DisplayControl display = Reflect.Get<DisplayControl>(control, "displayControl_A");
			Reflect.Get<ComboBox>(display, "comboBox_WorkingMask").SelectedIndex = row;
			Reflect.Call(display, "comboBox_WorkingMask_SelectionChangeCommitted", display, EventArgs.Empty);
		}
	}
}
