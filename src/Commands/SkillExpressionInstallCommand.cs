/*
 * Registers the "SkillExpression-Install" subcommand and runs it. The definition property builds a
 * subcommand with config-file, repository-root and verbose arguments and sets ExecuteCommand to
 * Execute. Execute reads those argument values back by their indices and passes them to
 * SkillExpressionHelpers.InstallSkillExpressionConfig.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using WellaNor.Common.Parsing;
using WellaNor.Tools.Common;

namespace WellaNor.Tools.Repoutil.Commands
{
    internal static class SkillExpressionInstallCommand
    {
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                var command = new CommandLineSubCommand
                {
                    IndexName = "SkillExpression-Install",
                    HelpMessage = RepoutilStrings.HelpSkillExpressionInstall,
                    ExecuteCommand = Execute
                };

                command.CommandLineArguments.Add(Arguments.ExpressionConfigFile(RepoutilStrings.HelpWorkflowSkillExpressionConfigArgument, true, true));
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());

                command.CommandLineArguments.Add(Arguments.Verbose());

                return command;
            }
        }
#pragma warning disable CA1031 // Do not catch general exception types
        /// <summary>
        /// Returns Success only if the install call returns without throwing. Any exception is
        /// reported on the console and yields Failed, so the caller learns the outcome only from
        /// the exit code.
        /// </summary>
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                var file = parser.GetArgument(Arguments.ExpressionConfigFileIndex);
                var repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                SkillExpressionHelpers.InstallSkillExpressionConfig(file, repositoryRootUri);
            }
            catch (Exception ex)
            {
                // With verbose set, the whole exception text, stack trace included, is printed;
                // otherwise only its message is.
                if (parser.IsArgumentSet(Arguments.VerboseIndex))
                    Console.WriteLine(ex);
                else
                    Console.WriteLine(ex.Message);

                return (int)ExitCode.Failed;
            }

            return (int)ExitCode.Success;
        }
#pragma warning restore CA1031 // Do not catch general exception types
    }
}
