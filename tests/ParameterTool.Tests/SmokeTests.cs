using Xunit;
namespace ParameterTool.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Form1Starts()
        {
            using (var f = new Form1())
                Assert.Equal(12, f.cbBaudrate.Items.Count);
        }
    }
}
