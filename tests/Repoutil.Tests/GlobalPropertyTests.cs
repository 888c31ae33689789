/*
 * Checks Property-SetValue: a second call with the same name updates the single row, and a root
 * with nothing listening fails with the connection's own message.
 */
namespace Repoutil.Tests
{
    using System.Linq;
    using Xunit;

    public class GlobalPropertyTests
    {
        [Fact]
        public void SetValueAddsThePropertyThenUpdatesIt()
        {
            string name = Repo.Unique("MaxRetries");
            Repo.Ok("Property-SetValue", "/Name:" + name, "/Value:3");
            Repo.Ok("Property-SetValue", "/Name:" + name, "/Value:5");

            var rows = Repo.Meta().GlobalProperties.Where(p => p.Name == name).ToList();
            Assert.Equal("5", Assert.Single(rows).Value);
        }

        [Fact]
        public void NothingListeningAtTheRootIsAPlainConnectionError()
        {
            // /RepositoryRootUri overrides the configured root and points at port 1 of the
            // loopback address, where the connection is refused.
            Repo.Fails("Connection refused", "Property-SetValue", "/Name:X", "/Value:1", "/RepositoryRootUri:http://127.0.0.1:1/");
        }
    }
}
