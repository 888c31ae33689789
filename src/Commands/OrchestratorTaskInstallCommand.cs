/*
 * Installs an orchestrator task. Execute reads a definition file path, a name, an optional
 * description, an execution interval and a repository root URI. It then passes the file's full
 * text and the parsed interval to OrchestratorTaskHelpers.Install.
 */
namespace WellaNor.Tools.Repoutil.Commands
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using WellaNor.Common.Parsing;
    using WellaNor.Tools.Common;

    /// <summary>
    /// Command to add an orchestrator task.
    /// </summary>
    internal static class OrchestratorTaskInstallCommand
    {
        /// <summary>
        /// Gets the command definition.
        /// </summary>
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                return new CommandLineSubCommand
                {
                    IndexName = "OrchestratorTask-Install",
                    HelpMessage = RepoutilStrings.HelpTaskInstall,
                    ExecuteCommand = Execute,
                    CommandLineArguments =
                    {
                        Arguments.FileName(RepoutilStrings.HelpTaskDefinitionArgument, true, true),
                        Arguments.Name(RepoutilStrings.HelpTaskNameArgument, true, true),
                        Arguments.Description(RepoutilStrings.HelpTaskDescriptionArgument, false, true),
                        Arguments.Interval(RepoutilStrings.HelpTaskExecutionIntervalArgument, true, true),
                        Arguments.RepositoryRootUri(),
                        Arguments.Verbose()
                    }
                };
            }
        }

        /// <summary>
        /// Adds a new file to the orchestrator tasks.
        /// </summary>
        /// <param name="parser">The command line parser.</param>
        /// <returns>Integer success value since this is being invoked by command line.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                string fileName = parser.GetArgument(Arguments.FileNameIndex);
                string name = parser.GetArgument(Arguments.NameIndex);
                // A missing description becomes an empty string, so Install is not given null for
                // it.
                string description = parser.GetArgument(Arguments.DescriptionIndex) ?? string.Empty;
                string interval = parser.GetArgument(Arguments.IntervalIndex);
                string repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);
                // The interval is parsed before the file is opened. Text such as 10s, or a number
                // beyond Int32 range, therefore fails with a parse error before any file access;
                // 300 becomes 300.
                int intInterval = int.Parse(interval, CultureInfo.InvariantCulture);

                // The reader is disposed when the block exits, after Install has finished with the
                // text. A missing or unreadable file throws here and is reported by the catch.
                using (StreamReader fileReader = new StreamReader(fileName))
                {
                    OrchestratorTaskHelpers.Install(name, fileReader.ReadToEnd(), description, intInterval, repositoryRootUri);
                }
            }
            catch (Exception ex)
            {
                // Parse, file and repository errors all end here. Verbose prints the full
                // exception; otherwise only its message is printed, followed by the Failed exit
                // code.
                if (parser.IsArgumentSet(Arguments.VerboseIndex))
                {
                    Console.WriteLine(ex);
                }
                else
                {
                    Console.WriteLine(ex.Message);
                }

                return (int)ExitCode.Failed;
            }
            
            return (int)ExitCode.Success;
        }
    }
}
