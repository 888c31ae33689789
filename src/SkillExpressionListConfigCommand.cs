/*
 * Prints every skill expression in the repository as a table of name, process order and expression
 * text. CommandDefinition declares only the repository root and verbose switch and assigns Execute
 * as the handler. Execute is private, so it is reached only through that delegate. It fetches the
 * expressions from SkillExpressionHelpers, writes a header framed by table bars and then one row
 * per expression. Any exception is reported on the console and yields the failed exit code.
 */
namespace WellaNor.Tools.Repoutil {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using WellaNor.Common.Parsing;
    using WellaNor.Repository.RepositoryModel;
    using WellaNor.Tools.Common;

    /// <summary>
    /// List all skill expressions in the repository.
    /// </summary>
    internal static class SkillExpressionListConfigCommand 
    {
        /// <summary>
        /// Gets the command definition for this command.
        /// </summary>
        /// <value>Defines this subcommand.</value>
        public static CommandLineSubCommand CommandDefinition {
            get 
            {
                CommandLineSubCommand command = new CommandLineSubCommand();
                command.IndexName = "SkillExpression-List";
                command.HelpMessage = RepoutilStrings.HelpSkillExpressionList;
                // Assigning the private Execute here is what makes it callable by the parser
                // through the descriptor.
                command.ExecuteCommand = Execute;
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }

        /// <summary>
        /// This command will list out all the current skill expressions.
        /// </summary>
        /// <param name="parser">The command line parser.</param>
        /// <returns>Returns the exit code. Zero if successful. One otherwise.</returns>
        [
            SuppressMessage(
                "Microsoft.Design",
                "CA1031:DoNotCatchGeneralExceptionTypes"),
        ]
        private static int Execute(CommandLineParser parser) {
            try {
                string repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);
                IEnumerable<WorkflowDefinitionSkillExpression> expressions = 
                    SkillExpressionHelpers.GetSkillExpressions(repositoryRootUri);

                Console.WriteLine(RepoutilStrings.TableBar);
                // The header widths of 43, 13 and 7 match the row padding below. The expression
                // column comes last, so a long expression simply extends its line, because
                // PadRight never truncates.
                Console.WriteLine(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        RepoutilStrings.TableThreeColumn,
                        RepoutilStrings.WorkflowDefinitionSkillExpressionName.PadRight(43),
                        RepoutilStrings.WorkflowDefinitionSkillExpressionProcessOrder.PadRight(13),
                        RepoutilStrings.WorkflowDefinitionSkillExpressionExpression.PadRight(7)));
                Console.WriteLine(RepoutilStrings.TableBar);

                // The loop runs inside the try, so a failure while enumerating stops the output
                // midway and still returns the failed code. With no expressions, only the header
                // and its two bars are printed.
                foreach (var expression in expressions) 
                {
                    Console.WriteLine(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            RepoutilStrings.TableThreeColumn,
                            expression.Name.PadRight(43),
                            expression.ProcessOrder.ToString(CultureInfo.InvariantCulture).PadRight(13),
                            expression.Expression.PadRight(7)));
                }
            }
            catch (Exception ex) 
            {
                // Verbose mode prints the whole exception, including its type and stack trace;
                // otherwise only its message is printed.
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
