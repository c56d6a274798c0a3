using Xunit;

namespace Quadaria.Tests
{
    public class GeometryTests
    {
        [Fact]
        public void Placeholder() { Assert.True(true); }
    }
}
