namespace WellaNor.Tools.Repoutil.Commands
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using WellaNor.Common.Parsing;
    using WellaNor.Tools.Common;

    /// <summary>
    /// Command to add a new version of an orchestrator task.
    /// </summary>
    internal static class OrchestratorTaskNewVersionCommand
    {
        /// <summary>
        /// Gets the command definition.
        /// </summary>
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                // A new definition object is built on every read of this property, so callers
                // never get a shared instance.
                return new CommandLineSubCommand
                {
                    IndexName = "OrchestratorTask-NewVersion",
                    HelpMessage = RepoutilStrings.HelpTaskNewVersion,
                    ExecuteCommand = Execute,
                    CommandLineArguments =
                    {
                        Arguments.FileName(RepoutilStrings.HelpTaskDefinitionArgument, true, true),
                        Arguments.Name(RepoutilStrings.HelpTaskNameArgument, true, true),
                        Arguments.RepositoryRootUri(),
                        Arguments.Verbose()
                    }
                };
            }
        }

        /// <summary>
        /// Adds a new version of the specified orchestrator task to the repository.
        /// </summary>
        /// <param name="parser">The command line parser.</param>
        /// <returns>Integer success value since this is being invoked by command line.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                string name = parser.GetArgument(Arguments.NameIndex);
                string fileName = parser.GetArgument(Arguments.FileNameIndex);
                string repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                // The task definition file is read whole into a string. A missing or unreadable
                // file throws here and is reported as a failure before the helper is called.
                using (StreamReader fileReader = new StreamReader(fileName))
                {
                    // The reader stays open until the helper returns, and the using block closes
                    // it even when the helper throws.
                    OrchestratorTaskHelpers.AddNewWorkflowVersion(name, fileReader.ReadToEnd(), string.Empty, repositoryRootUri);
                }
            }
            catch (Exception ex)
            {
                // Verbose prints the full exception with its stack trace; otherwise only the
                // message is printed.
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
