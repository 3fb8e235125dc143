using System.Drawing;
using System.Windows.Forms;
using Analysis.Control;
using Analysis.Library;
using AnalysisApplication;
using Xunit;

namespace Analysis.Tests
{
	/// <summary>
	/// New mask, link to a display, working mask, clear links and merge, through the panel's
	/// own handlers.
	/// </summary>
	public class MaskJobTests
	{
		[Fact]
		public void NewMaskAppearsWithTheNextFreeValue()
		{
			using (Form_Analysis form = Panel.Start())
			{
				AnalysisControl control = Panel.Of(form);
				Panel.Enter(control, Series.Make(3, 16, new CoordinateF(1, 1, 1), 1));
				ListView images = Reflect.Get<ListView>(control, "listView_Image");
				images.Items[0].Selected = true;
				Reflect.Call(control, "button_NewMask_Click", control, System.EventArgs.Empty);
				ListView masks = Reflect.Get<ListView>(control, "listView_Mask");
				Assert.Single(masks.Items);
				Assert.Equal("3", masks.Items[0].SubItems[3].Text);
				Assert.Equal(0, masks.Items[0].ImageIndex);
			}
		}
	}
}
