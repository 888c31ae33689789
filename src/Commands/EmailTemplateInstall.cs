/*
 * Defines the EmailTemplate-Install subcommand, which installs email templates described by a
 * configuration file from a template path. Execute reads the two values and hands them to
 * EmailHelpers.InstallFromConfig. Any exception is printed, fully with the verbose flag or as its
 * message otherwise, and yields the failed exit code.
 */
using System;
using WellaNor.Common.Parsing;
using WellaNor.Tools.Common;

namespace WellaNor.Tools.Repoutil.Commands
{
    internal static class EmailTemplateInstall
    {
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                // Each read of the property builds a new command.
                CommandLineSubCommand command = new CommandLineSubCommand()
                {
                    IndexName = "EmailTemplate-Install",
                    HelpMessage = RepoutilStrings.HelpEmailTemplateInstall,
                    ExecuteCommand = new Func<CommandLineParser, int>(Execute)
                };

                // Unlike the other commands here, this one adds no repository URI argument, so
                // Execute has none to read.
                command.CommandLineArguments.Add(Arguments.EmailTemplateConfigFile(RepoutilStrings.HelpEmailTemplateConfigFile, true));
                command.CommandLineArguments.Add(Arguments.EmailTemplatePath(RepoutilStrings.HelpEmailTemplatePath, true));
                command.CommandLineArguments.Add(Arguments.Verbose());

                return command;
            }
        }

        /// <summary>
        /// Implements the email template install command.
        /// </summary>
        /// <param name="parser">The parser.</param>
        /// <returns>Zero if the command succeeded, non-zero otherwise.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                string emailTemplateConfig = parser.GetArgument(Arguments.EmailTemplateConfigFileIndex);
                string emailTemplatePath = parser.GetArgument(Arguments.EmailTemplatePathIndex);

                // The third argument is a fixed literal rather than a value read from the command
                // line.
                EmailHelpers.InstallFromConfig(emailTemplateConfig, emailTemplatePath, "");
            }
            catch (Exception e)
            {
                // Verbose prints the whole exception with its stack trace; otherwise only the
                // message is printed.
                if (parser.IsArgumentSet(Arguments.VerboseIndex))
                {
                    Console.WriteLine(e);
                }
                else
                {
                    Console.WriteLine(e.Message);
                }

                return (int)ExitCode.Failed;
            }

            return (int)ExitCode.Success;
        }
    }
}
