/*
 * Drives the volume panel as a user would: it enters a 3-slice series, adds two square masks
 * straight to the analysis, then picks base and comparison rows, presses the analyse button and
 * reads the results from the panel's labels. Each step calls the panel's own private handler
 * through Reflect.
 */
using System;
using System.Windows.Forms;
using Analysis.Control;
using Analysis.Library;
using AnalysisApplication;
using Xunit;

namespace Analysis.Tests
{
	public class VolumeTests
	{
		/// <summary>
		/// Setting SelectedIndex in code does not raise SelectionChangeCommitted, so the handler is
		/// called by name, as a user pick would.
		/// </summary>
		static void choose(VolumeAnalysisControl volume, string combobox, int row)
		{
			Reflect.Get<ComboBox>(volume, combobox).SelectedIndex = row;
			Reflect.Call(volume, combobox + "_SelectionChangeCommitted", volume, EventArgs.Empty);
		}

		static string text(VolumeAnalysisControl volume, string label)
		{
			return Reflect.Get<Label>(volume, label).Text;
		}

		[Fact]
		public void VolumePanelMeasuresAndComparesMasksInMillilitres()
		{
			using (Form_Analysis form = Panel.Start())
			{
				AnalysisControl control = Panel.Of(form);
				Analysis.Control.Analysis analysis = Panel.Analysis(control);
				// Pixels 0.5 mm, slices 2 mm apart, the step in pixel widths as the DICOM reader stores it.
				Panel.Enter(control, Series.Make(3, 16, new CoordinateF(0.5f, 0.5f, 0), 4));
				Parameter parameter = analysis.ImageData[0].Parameter;
				// 3 x 10 x 10 voxels = 150 mm3 and 3 x 5 x 5 voxels = 37.5 mm3.
				analysis.AddMask(Series.Square(3, 16, 0, 0, 10), parameter);
				analysis.AddMask(Series.Square(3, 16, 0, 0, 5), parameter);
				VolumeAnalysisControl volume = Reflect.Get<VolumeAnalysisControl>(control, "volumeAnalysisControl");
				// The masks bypassed the panel, so its mask lists are refreshed before rows are
				// chosen.
				volume.RefreshMask();

				choose(volume, "comboBox_Base", 0);
				Reflect.Call(volume, "button_Analysis_Click", volume, EventArgs.Empty);
				// 150 mm3 / 1000 = 0.15 ml.
				Assert.Equal("0.15", text(volume, "label_Volume"));

				Reflect.Get<RadioButton>(volume, "radioButton_Difference").Checked = true;
				// Checked is set in code, so the click handler is called as a user's click would.
				Reflect.Call(volume, "radioButton_Measurement_Click", volume, EventArgs.Empty);
				choose(volume, "comboBox_Comparison", 1);
				Reflect.Call(volume, "button_Analysis_Click", volume, EventArgs.Empty);
				// (150 - 37.5) / 1000 = 0.1125 ml, 75 % of the base.
				Assert.Equal(new[] { "0.15", "0.11", "75.00" }, new[] { text(volume, "label_Volume"), text(volume, "label_VolumeComparison"), text(volume, "label_Percent") });
			}
		}
	}
}
