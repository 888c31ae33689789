/*
 * Sets the value of a global property. Execute reads a property name, a value and a repository
 * root URI from the parser and hands all three to GlobalPropertyHelper.SetValue. Success or
 * failure is reported through the exit code, and a failure also prints the exception.
 */
namespace WellaNor.Tools.Repoutil.Commands
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using WellaNor.Common.Parsing;
    using WellaNor.Repository;
    using WellaNor.Repository.Core;

    /// <summary>
    /// Command for changing value of global property.
    /// </summary>
    internal static class GlobalPropertySetValue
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
                    IndexName = "Property-SetValue",
                    HelpMessage = RepoutilStrings.HelpPropertySetValue,
                    ExecuteCommand = Execute,
                    CommandLineArguments =
                    {
                        Arguments.Name(RepoutilStrings.HelpPropertyNameArgument, true, true),
                        Arguments.Value(RepoutilStrings.HelpPropertyValueArgument, true),
                        Arguments.RepositoryRootUri(),
                        Arguments.Verbose()
                    }
                };
            }
        }

        /// <summary>
        /// Sets the value of a Global Property.
        /// </summary>
        /// <param name="parser">The command line parser.</param>
        /// <returns>Integer success value since this is being invoked by command line.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                string name = parser.GetArgument(Arguments.NameIndex);
                // The value is forwarded as the raw string from the command line; this method does
                // no parsing or trimming of it.
                string value = parser.GetArgument(Arguments.ValueIndex);
                string repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                GlobalPropertyHelper.SetValue(name, value, repositoryRootUri);
            }
            catch (Exception ex)
            {
                // Any failure, from reading arguments or from SetValue, lands here. Verbose output
                // prints the full exception with its type and stack trace. Without the switch only
                // the message appears, so the user sees one short line plus the Failed exit code.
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
            
            // Success means SetValue returned without throwing; nothing is printed on this path.
            return (int)ExitCode.Success;
        }
    }
}
