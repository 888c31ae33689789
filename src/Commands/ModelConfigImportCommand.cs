/*
 * Declares the Model-Config-Import subcommand and runs it. Execute reads the security config file
 * and the repository root from the parser and hands them to ModelHelpers.ImportModelConfig. Any
 * exception becomes a console message and a failure exit code. Verbose controls whether the full
 * exception or just its message is shown.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using WellaNor.Common.Parsing;
using WellaNor.Tools.Common;
using WellaNor.Tools.Repoutil;

namespace WellaNor.Tools.Repoutil.Commands
{
    /// <summary>
    /// Command to import a model's security configuration
    /// </summary>
    static class ModelConfigImportCommand
    {
        /// <summary>
        /// A fresh definition is built on each read. ExecuteCommand points the parser at Execute
        /// below.
        /// </summary>
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                return new CommandLineSubCommand
                {
                    IndexName = "Model-Config-Import",
                    HelpMessage = "Import the securty config for a specific model",
                    ExecuteCommand = Execute,
                    CommandLineArguments =
                    {
                        Arguments.SecurityConfigFile("File containing the xml security definition for the model",true,true),
                        Arguments.RepositoryRootUri(),
                        Arguments.Verbose()}
                };
            }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parser">The parser.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                // The config file value is passed on unchanged; any reading or parsing of it
                // happens inside ImportModelConfig.
                var configFile = parser.GetArgument(Arguments.SecurityConfigFileIndex);
                var repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                ModelHelpers.ImportModelConfig(configFile, repositoryRootUri);
            }
            catch (Exception ex)
            {
                // With Verbose set, the full exception text with stack trace is printed; otherwise
                // only the message.
                if (parser.IsArgumentSet(Arguments.VerboseIndex))
                {
                    Console.WriteLine(ex);
                }
                else
                {
                    Console.WriteLine(ex.Message);
                }
                // Returning here skips the success return, so the caller sees failure whenever the
                // import threw.
                return (int)ExitCode.Failed;
            }

            return (int)ExitCode.Success;
        }
    }
}
