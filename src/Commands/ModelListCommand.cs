/*
 * Lists the names of models found under a repository root as a one-column console table. Execute
 * fetches the models through ModelHelpers.GetModels and prints a header and one row per model
 * between bar lines. Any exception, including one raised while enumerating the models, is reported
 * and turns into a failure exit code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using WellaNor.Common.Parsing;
using WellaNor.Repository;
using WellaNor.Repository.RepositoryModel;
using WellaNor.Tools.Common;

namespace WellaNor.Tools.Repoutil.Commands
{
    /// <summary>
    /// Command to list the models currently installed in a Catalog
    /// </summary>
    static class ModelListCommand
    {
        /// <summary>
        /// The definition
        /// </summary>
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                return new CommandLineSubCommand
                {
                    IndexName = "Model-List",
                    HelpMessage = RepoutilStrings.HelpInstalledModels,
                    ExecuteCommand = Execute,
                    CommandLineArguments =
                    {
                        Arguments.RepositoryRootUri(),
                        Arguments.Verbose()
                    }
                };
            }
        }

        /// <summary>
        /// Executes the command
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int Execute(CommandLineParser parser)
        {
            IEnumerable<Model> models;

            try
            {
                var repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);
                // The result is an IEnumerable. Because the foreach below sits inside the same
                // try, errors raised during enumeration are caught as well.
                models = ModelHelpers.GetModels(repositoryRootUri);

                Console.WriteLine(RepoutilStrings.TableBar);
                // PadRight(66) widens the header to at least 66 characters so the table column
                // lines up. A longer string is left as is, not cut.
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, RepoutilStrings.TableOneColumn, RepoutilStrings.ModelNameHeader.PadRight(66)));
                Console.WriteLine(RepoutilStrings.TableBar);

                // An empty result prints only the header and the bars, and still counts as
                // success.
                foreach (var item in models)
                {
                    // Each model name is padded to the same 66-character width as the header.
                    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, RepoutilStrings.TableOneColumn, item.Name.PadRight(66)));
                }

                Console.WriteLine(RepoutilStrings.TableBar);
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
