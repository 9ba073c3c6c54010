using Elvezo;
using Xunit;

namespace Foundation.Tests
{
    public class TimeValueTests
    {
        [Fact]
        public void Smoke() { Assert.True(true); }
    }
}
