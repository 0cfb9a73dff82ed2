using System.Collections;
using Caching.Refresh;
using net.xhfz.common;
using Xunit;

namespace Tests
{
    public class CacheRefresherTests
    {
        [Fact]
        public void CountsTheRefreshesOfEachKey()
        {
            CacheRefresher.RefreshEntries("first");
            CacheRefresher.RefreshEntries("second");
            CacheRefresher.RefreshEntries("first");
            CacheRefresher.RefreshEntries("first");

            Assert.Equal(3, CacheRefresher.CountEntries("first"));
            Assert.Equal(1, CacheRefresher.CountEntries("second"));
            Assert.Equal(0, CacheRefresher.CountEntries("unknown"));
            // The stored time may be one getCurTime step behind the check, hence the lower bound.
            Assert.InRange((int)((Hashtable)CacheRefresher.Timestamps)["first"], DateUtil.getCurTime() - 1, DateUtil.getCurTime());
        }
    }
}
