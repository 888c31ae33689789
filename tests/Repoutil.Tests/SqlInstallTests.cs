/*
 * Compiles a small assembly, installs it through a stub TDS server on port 18433 that writes each
 * received batch into a StringWriter, then checks the CREATE ASSEMBLY batch and the repository's
 * assembly list.
 */
namespace Repoutil.Tests
{
    using System.IO;
    using WellaNor.Stubs.SqlServer;
    using Xunit;

    public class SqlInstallTests
    {
        [Fact]
        public void AssemblyGoesToTheRepositoryAndIntoTheSqlDatabase()
        {
            string name = Repo.Unique("Clr"), file = Repo.Compile(name + ".dll", "public class Clr { }");
            var batches = new StringWriter();
            using (TdsServer.Start(18433, batches))
            {
                Repo.Ok("Assembly-SqlInstall", "/FileName:" + file, "/SqlServer:127.0.0.1,18433", "/SqlDatabase:db", "/User:sa", "/Password:pw");
            }

            Assert.Contains("CREATE ASSEMBLY [" + name + "] FROM 0x4D5A", batches.ToString());
            // Trim drops trailing whitespace, so the output must end with the SAFE permission
            // clause.
            Assert.EndsWith(" WITH PERMISSION_SET = SAFE", batches.ToString().Trim());
            Assert.Contains(name + ".dll", Repo.Ok("Assembly-List"));
        }
    }
}
