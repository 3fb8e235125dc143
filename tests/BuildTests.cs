using Xunit;

namespace Analysis.Tests
{
	public class BuildTests
	{
		[Fact]
		public void LibraryLoads()
		{
			Assert.NotNull(typeof(Analysis.Library.D2MaskData).Assembly);
		}
	}
}
