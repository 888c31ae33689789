/*
 * Defines the Assembly-SqlInstall subcommand, which installs an assembly file through a SQL server
 * and database given on the command line, together with a user, password and repository URI.
 * CommandDefinition builds the arguments, links server with catalog and user with password as
 * mutual dependencies, and binds Execute. Execute reads all six values and passes them to
 * AssemblyHelpers.InstallSqlAssembly. Any exception is printed and gives the failed exit code.
 */
using System;
using WellaNor.Common.Parsing;
using WellaNor.Tools.Common;

namespace WellaNor.Tools.Repoutil.Commands
{
    internal static class AssemblySqlInstallCommand
    {
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                CommandLineArgument serverArg = Arguments.SqlServer(RepoutilStrings.HelpServerArgument, true, true);
                CommandLineArgument catalogArg = Arguments.SqlDatabase(RepoutilStrings.HelpCatalogArgument, true, true);
                // Server and catalog each list the other in DependsOn, so the dependency runs in
                // both directions rather than from one to the other.
                serverArg.DependsOn.Add(catalogArg);
                catalogArg.DependsOn.Add(serverArg);

                CommandLineArgument userArg = Arguments.User(RepoutilStrings.HelpUserArgument, false, true);
                CommandLineArgument passArg = Arguments.Password(RepoutilStrings.HelpPasswordArgument, false, true);
                // User and password are linked the same way, each naming the other as a
                // dependency.
                userArg.DependsOn.Add(passArg);
                passArg.DependsOn.Add(userArg);

                // The arguments are created before the command so that the linked objects can be
                // added to it after their dependencies are set.
                CommandLineSubCommand command = new CommandLineSubCommand()
                {
                    IndexName = "Assembly-SqlInstall",
                    HelpMessage = RepoutilStrings.HelpInstallSqlAssembly,
                    ExecuteCommand = new Func<CommandLineParser, int>(Execute)
                };

                command.CommandLineArguments.Add(Arguments.FileName(RepoutilStrings.HelpAssemblyFileArgument, true, true));
                command.CommandLineArguments.Add(serverArg);
                command.CommandLineArguments.Add(catalogArg);
                command.CommandLineArguments.Add(userArg);
                command.CommandLineArguments.Add(passArg);
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }

        /// <summary>
        /// Implements the SQL assembly install command.
        /// </summary>
        /// <param name="parser">The parser.</param>
        /// <returns>Zero if the command succeeded, non-zero otherwise.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                string assemblyFile = parser.GetArgument(Arguments.FileNameIndex);
                string uri = parser.GetArgument(Arguments.RepositoryRootUriIndex);
                string server = parser.GetArgument(Arguments.SqlServerIndex);
                string catalog = parser.GetArgument(Arguments.SqlDatabaseIndex);
                string user = parser.GetArgument(Arguments.UserIndex);
                string password = parser.GetArgument(Arguments.PasswordIndex);

                // The user and password strings go through unchanged with the rest;
                // InstallSqlAssembly receives whatever the parser returns for them.
                AssemblyHelpers.InstallSqlAssembly(assemblyFile, server, catalog, user, password, uri);
            }
            catch (Exception e)
            {
                // Verbose prints the full exception; otherwise only the message is printed.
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
