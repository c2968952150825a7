using System.IO;
using Xunit;

namespace HyDrawVault.Tests
{
    public class JobTests : VaultTest
    {
        [Fact]
        public void Login_saves_the_choices_and_leaves_a_connection_open()
        {
            var conn = Login();
            Assert.NotNull(conn);
            var saved = new HyDrawVault_utility.utility();
            Assert.Equal("localhost", saved.ServerName);
        }
    }
}
