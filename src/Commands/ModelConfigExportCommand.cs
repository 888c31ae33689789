/*
 * Declares the Model-Config-Export subcommand and runs it. The definition ties the index name,
 * help text and four arguments to Execute. Execute reads the model name, output file and
 * repository root from the parser and passes them to ModelHelpers.ExportModelConfig. Any exception
 * is turned into a console message and a failure exit code.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using WellaNor.Common.Parsing;
using WellaNor.Tools.Common;

namespace WellaNor.Tools.Repoutil.Commands
{
    /// <summary>
    /// Command to export a model's security configuration
    /// </summary>
    static class ModelConfigExportCommand
    {
        /// <summary>
        /// A new definition object is built on each read. Program adds it to the parser, and the
        /// parser's ExecuteSubCommand reaches Execute through the ExecuteCommand delegate.
        /// </summary>
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                return new CommandLineSubCommand
                {
                    IndexName = "Model-Config-Export",
                    ExecuteCommand = Execute,
                    HelpMessage = "Export the securty config for a specific model",
                    CommandLineArguments =
                    {
                       Arguments.Name("Name of model security fconfiguration to export.",true,true),
                       Arguments.OutputFile("Output location.",true,true),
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
                // The three values are read by index constants, so they must match the arguments
                // declared in the definition above.
                var modelName = parser.GetArgument(Arguments.NameIndex);
                var outputFile = parser.GetArgument(Arguments.OutputFileIndex);
                var repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                ModelHelpers.ExportModelConfig(modelName, outputFile, repositoryRootUri);
            }
            catch (Exception ex)
            {
                // With Verbose set, the whole exception is printed through its ToString, including
                // type and stack trace. Otherwise only its message is printed.
                if (parser.IsArgumentSet(Arguments.VerboseIndex))
                {
                    Console.WriteLine(ex);
                }
                else
                {
                    Console.WriteLine(ex.Message);
                }
                // Failure returns from inside the catch, so the success return below is reached
                // only when the export did not throw.
                return (int)ExitCode.Failed;
            }
            return (int)ExitCode.Success;
        }
    }
}
