/*
 * Builds the main window without showing it and reads private fields by reflection to check how
 * the panel is wired: it belongs to the form, starts disabled, each display control and the volume
 * panel sits on its own tab page, and the volume panel uses the panel's own Analysis instance.
 */
using System.Windows.Forms;
using Analysis.Control;
using AnalysisApplication;
using Xunit;

namespace Analysis.Tests
{
	public class MainWindowTests
	{
		[Fact]
		public void MainWindowHoldsThePanelWithItsDisplaysAndVolumePanel()
		{
			using (Form_Analysis form = new Form_Analysis())
			{
				AnalysisControl control = Reflect.Get<AnalysisControl>(form, "control");
				Assert.Same(form, control.Parent);
				// The panel stays disabled until an image is loaded.
				Assert.False(control.Enabled);
				Assert.Same(Reflect.Get<TabPage>(control, "tabPage_DisplayA"), Reflect.Get<DisplayControl>(control, "displayControl_A").Parent);
				Assert.Same(Reflect.Get<TabPage>(control, "tabPage_DisplayB"), Reflect.Get<DisplayControl>(control, "displayControl_B").Parent);
				VolumeAnalysisControl volume = Reflect.Get<VolumeAnalysisControl>(control, "volumeAnalysisControl");
				Assert.Same(Reflect.Get<TabPage>(control, "tabPage_Volume"), volume.Parent);
				Assert.Same(Reflect.Get<Analysis.Control.Analysis>(control, "analysis"), volume.Analysis);
			}
		}
	}
}
