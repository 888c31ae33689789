/*
 * Declares and runs the Model-Install subcommand, which installs a model file together with its
 * security config into a database. The definition links arguments through DependsOn so they are
 * tied in pairs. Execute collects the values and falls back to app settings for missing SQL
 * credentials. It then calls ModelHelpers.InstallModel and prints a restart notice. Exceptions are
 * reported on the console and mapped to a failure exit code.
 */
using System;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using WellaNor.Common.Parsing;
using WellaNor.Tools.Common;
using WellaNor.Tools.Repoutil;

namespace WellaNor.Tools.Repoutil.Commands
{
    /// <summary>
    /// Command for add a model to the metamodel
    /// </summary>
    static class ModelInstallCommand
    {
        /// <summary>
        /// Declares the command line arguments for the install command
        /// </summary>
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                // The two trues are passed alike to every argument that the other commands mark
                // this way. The user and password arguments below pass false as the first flag
                // instead.
                var modelFileNameArgument = Arguments.FileName(RepoutilStrings.HelpFileArgument, true, true);
                var modelConfigFileNameArgument = Arguments.SecurityConfigFile(RepoutilStrings.HelpAuthorizationInfoArgument, true, true);
                // The security config argument lists the model file argument as a dependency.
                modelConfigFileNameArgument.DependsOn.Add(modelFileNameArgument);

                var databaseServerArgument = Arguments.SqlServer(string.Format(CultureInfo.InvariantCulture, RepoutilStrings.HelpServerArgument), true, true);
                var databaseNameArgument = Arguments.SqlDatabase(string.Format(CultureInfo.InvariantCulture, RepoutilStrings.HelpCatalogArgument), true, true);
                // The database name is tied to the server argument in the same way.
                databaseNameArgument.DependsOn.Add(databaseServerArgument);

                // The help text is formatted with the app setting key that Execute uses as a
                // fallback when this argument is absent.
                var userNameArgument = Arguments.User(string.Format(CultureInfo.InvariantCulture, RepoutilStrings.HelpUserArgument, "Default Sql User"), false, true);
                var passwordArgument = Arguments.Password(string.Format(CultureInfo.InvariantCulture, RepoutilStrings.HelpPasswordArgument, "Default Sql Password"), false, true);
                // User and password each list the other as a dependency, so the link runs in both
                // directions.
                passwordArgument.DependsOn.Add(userNameArgument);
                userNameArgument.DependsOn.Add(passwordArgument);

                return new CommandLineSubCommand
                {
                    IndexName = "Model-Install",
                    HelpMessage = RepoutilStrings.HelpInstallModel,
                    ExecuteCommand = Execute,
                    CommandLineArguments =
                    {
                        modelFileNameArgument,
                        modelConfigFileNameArgument,
                        databaseServerArgument,
                        databaseNameArgument,
                        userNameArgument,
                        passwordArgument,
                        Arguments.RepositoryRootUri(),
                        Arguments.Verbose()
                    }
                };
            }
        }

        /// <summary>
        /// Executes the add model command
        /// </summary>
        /// <param name="parser">Information about the command</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                var fileName = parser.GetArgument(Arguments.FileNameIndex);
                var configFile = parser.GetArgument(Arguments.SecurityConfigFileIndex);
                var server = parser.GetArgument(Arguments.SqlServerIndex);
                var database = parser.GetArgument(Arguments.SqlDatabaseIndex);
                // When the argument yields null, the value is read from the "Default Sql User" app
                // setting. If that key is missing too, AppSettings returns null and null is passed
                // on.
                var userName = parser.GetArgument(Arguments.UserIndex) ?? ConfigurationManager.AppSettings["Default Sql User"];
                // The password falls back the same way, to the "Default Sql Password" app setting.
                var password = parser.GetArgument(Arguments.PasswordIndex) ?? ConfigurationManager.AppSettings["Default Sql Password"];
                var repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                ModelHelpers.InstallModel(fileName, configFile, server, database, userName, password, repositoryRootUri);

                // This notice prints only after InstallModel returned without throwing.
                Console.WriteLine(RepoutilStrings.IISResetRestart);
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
