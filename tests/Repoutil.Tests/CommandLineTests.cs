/*
 * Each case runs repoutil with a refused command line and passes only when it exits with 1 and
 * prints the expected text and "Command failed.".
 */
namespace Repoutil.Tests
{
    using Xunit;

    public class CommandLineTests
    {
        /// <summary>
        /// No arguments prints the command list, and "/?" shows argument syntax. Lowercase
        /// "skill-install" still reaches argument checking, and "/Value:" counts as no value. /User
        /// without /Password breaks a dependency.
        /// </summary>
        [Theory]
        [InlineData("Agent-Install ", new string[0])]
        [InlineData("/Name:value ", new[] { "Skill-Install", "/?" })]
        [InlineData("The argument Name is missing.", new[] { "Skill-Install" })]
        [InlineData("Unknown command 'Frobnicate'.", new[] { "Frobnicate" })]
        [InlineData("Unknown argument 'Colour'", new[] { "skill-install", "/Name:a", "/Colour:red" })]
        [InlineData("The argument Value needs a value", new[] { "Property-SetValue", "/Name:a", "/Value:" })]
        [InlineData("The argument SqlServer is missing.", new[] { "Model-Install", "/FileName:a.dll", "/SecurityConfigFile:s.xml", "/SqlDatabase:d" })]
        [InlineData("The argument User needs the argument Password as well.", new[] { "Assembly-SqlInstall", "/FileName:x.dll", "/SqlServer:s", "/SqlDatabase:d", "/User:sa" })]
        public void RefusedCommandLinesSayWhyAndFail(string expected, string[] args)
        {
            Repo.Fails(expected, args);
        }
    }
}
