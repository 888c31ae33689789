/*
 * Declares and runs the Workflow-Uninstall subcommand. Execute reads a workflow name and a
 * repository root and passes them to WorkflowHelpers.UninstallWorkflow. Any exception is printed,
 * in full with Verbose or as its message otherwise, and yields a failure exit code.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using WellaNor.Common.Parsing;
using WellaNor.Tools.Common;
using WellaNor.Tools.Repoutil;

namespace WellaNor.Tools.Repoutil.Commands
{
    /// <summary>
    /// Command to allow the uninstallation of an existing Workflow
    /// from the metamodel
    /// </summary>
    static class WorkflowUninstallCommand
    {
        /// <summary>
        /// A new definition is built on each read, with help texts taken from RepoutilStrings.
        /// </summary>
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                return new CommandLineSubCommand
                {
                    IndexName = "Workflow-Uninstall",
                    HelpMessage = RepoutilStrings.HelpUninstallWorkflow,
                    ExecuteCommand = Execute,
                    CommandLineArguments =
                    {
                        Arguments.Name(RepoutilStrings.HelpWorkflowNameArgument, true, true),
                        Arguments.RepositoryRootUri(),
                        Arguments.Verbose()
                    }
                };
            }
        }

        /// <summary>
        /// Execute returns Success only when UninstallWorkflow does not throw. Otherwise it returns
        /// Failed after printing the error.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                // The name comes from the Name argument, which this command declares with the
                // workflow help text.
                var name = parser.GetArgument(Arguments.NameIndex);
                var repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);
                WorkflowHelpers.UninstallWorkflow(name, repositoryRootUri);
            }
            catch (Exception ex)
            {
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
