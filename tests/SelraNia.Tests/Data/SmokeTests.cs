using Xunit;

namespace SelraNia.Tests.Data
{
    public class SmokeTests
    {
        [Fact]
        public void Placeholder() { Assert.True(true); }
    }
}
