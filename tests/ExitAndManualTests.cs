using System.IO;
using System.Text;
using System.Windows.Forms;
using Analysis.Control;
using Analysis.Library;
using AnalysisApplication;
using Xunit;

namespace Analysis.Tests
{
	/// <summary>
	/// Leaving the program through Form_Analysis_Closing and JudgeEnd, and the manual that
	/// ヘルプ ▸ 操作説明 opens.
	/// </summary>
	public class ExitAndManualTests
	{
		[Fact]
		public void ClosingWithEverySavedMaskClosesAtOnce()
		{
			Form_Analysis form = Panel.Start();
			AnalysisControl control = Panel.Of(form);
			Panel.Enter(control, Series.Make(3, 16, new CoordinateF(1, 1, 1), 1));
			Reflect.Get<ListView>(control, "listView_Image").Items[0].Selected = true;
			Reflect.Call(control, "button_NewMask_Click", control, System.EventArgs.Empty);
			// JudgeEnd asks only about a mask that is not saved; a new mask starts saved.
			Assert.True(((MaskDataPack)Panel.Analysis(control).MaskData[0].Data).IsSaved);
			form.Close();
			Assert.True(form.IsDisposed);
			Assert.False(form.Visible);
		}

		[Fact]
		public void BuildPutsTheManualBesideTheProgram()
		{
			string path = Path.Combine(Path.GetDirectoryName(typeof(Form_Analysis).Assembly.Location), "OperationManual.pdf");
			byte[] head = new byte[4];
			using (FileStream file = File.OpenRead(path)) file.Read(head, 0, 4);
			Assert.Equal("%PDF", Encoding.ASCII.GetString(head));
		}
	}
}
