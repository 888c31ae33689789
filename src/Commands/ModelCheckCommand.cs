/*
 * Checks that a named model is installed and, for any model other than the meta model, that it can
 * be queried. First the meta model service is asked for the model record, with its entities and
 * their permissions. Then the security service is used to pick an entity set the current user may
 * read, and an empty query is sent to the model's data service. Each step prints its own error and
 * returns false, which Execute maps to the Failed exit code. Unexpected exceptions fall through to
 * Execute's catch.
 */
namespace WellaNor.Tools.Repoutil.Commands
{
    using System;
    using System.Data.Services.Client;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using WellaNor.Common.Parsing;
    using WellaNor.Repository;
    using WellaNor.Repository.RepositoryModel;
    using WellaNor.Repository.SecurityModel;

    /// <summary>
    /// Implements the model check command.
    /// </summary>
    internal static class ModelCheckCommand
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
                    IndexName = "Model-Check",
                    ExecuteCommand = Execute,
                    HelpMessage = RepoutilStrings.HelpCheckModel,
                    CommandLineArguments =
                    {
                        Arguments.Name(RepoutilStrings.HelpModelParameter, false, true),
                        Arguments.Verbose()
                    }
                };
            }
        }

        /// <summary>
        /// Validates a model against the domain model.
        /// </summary>
        /// <param name="parser">The command line parser.</param>
        /// <returns>An integer value (return code).</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                // With no name argument the meta model itself is checked, so running Model-Check
                // alone looks up a model called MetaModel.
                string modelName = parser.GetArgument(Arguments.NameIndex) ?? "MetaModel";
                Model model = null;

                if (!TryGetModel(modelName, out model))
                {
                    return (int)ExitCode.Failed;
                }

                // The meta model is only checked for presence. The query step, which needs entity
                // permissions and a data service, runs for every other model.
                if (modelName != "MetaModel" && !TryQueryModel(model))
                {
                    return (int)ExitCode.Failed;
                }

                Console.WriteLine(string.Format(CultureInfo.CurrentCulture, RepoutilStrings.SuccessfulValidation, modelName));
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

        /// <summary>
        /// Gets the model instance.
        /// </summary>
        /// <param name="modelName">The name of the model.</param>
        /// <param name="model">The related model.</param>
        /// <returns>True if the model was successfully retrieved.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static bool TryGetModel(string modelName, out Model model)
        {
            // The lookup always goes to the meta model service, whatever model name is given.
            RepositoryModelEntities metaModelContext = ModelContextFactory.CreateModelContext<RepositoryModelEntities>(ModelContextFactory.MetaModelUri);
            model = null;

            try
            {
                // Expand loads each entity's permissions together with the model, so TryQueryModel
                // can filter entities in memory without further requests. FirstOrDefault yields
                // null when no model has this name.
                model = metaModelContext.Models.Expand(m => m.Entities.First().EntityPermissions).Where(m => m.Name == modelName).FirstOrDefault();
            }
            catch (DataServiceQueryException queryException)
            {
                // Only data service query failures are handled here. They print the model-specific
                // error followed by the innermost exception message. Any other exception
                // propagates to Execute.
                Exception exception = queryException.GetBaseException();

                if (exception != null)
                {
                    Console.WriteLine(string.Format(CultureInfo.CurrentCulture, RepoutilStrings.RepositoryModelCheckError, modelName));
                    Console.WriteLine(exception.Message);
                }
                else
                {
                    Console.WriteLine(string.Format(CultureInfo.CurrentCulture, RepoutilStrings.RepositoryModelCheckError, modelName));
                    Console.WriteLine(queryException.Message);
                }

                return false;
            }

            // A query that succeeds but matches nothing means the model is not installed, and that
            // is reported apart from a service error.
            if (model == null)
            {
                Console.WriteLine(string.Format(CultureInfo.CurrentCulture, RepoutilStrings.ModelNotInstalled, modelName));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Attempts to query the contents of a model. The first found queriable entity set is queried. The check requires a user with at least View Entity task and Read or ReadWrite security permission.
        /// </summary>
        /// <param name="model">The model to inspect.</param>
        /// <returns>True if the model could be queried.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static bool TryQueryModel(Model model)
        {
            string modelName = model.Name;

            // The identity tasks are read into a list once, so the entity filter below can test
            // them repeatedly in memory.
            SecurityModelContext securityModelContext = ModelContextFactory.CreateModelContext<SecurityModelContext>(ModelContextFactory.SecurityModelUri);
            var currentUserTasks = securityModelContext.IdentityTasks.ToList();

            // An entity qualifies when one of its permissions is Read or ReadWrite and names a
            // task the current user holds. For example, a ReadWrite permission for task X passes
            // only if X is among the user's task definition names. The first qualifying entity in
            // model order is used.
            RepositoryEntity entity = model.Entities.Where(e => e.EntityPermissions.Any(p => (p.PermissionType == "Read" || p.PermissionType == "ReadWrite") && currentUserTasks.Any(t => t.TaskDefinitionName == p.TaskName))).FirstOrDefault();

            if (entity == null)
            {
                Console.WriteLine(RepoutilStrings.NoEntityAccess);
                return false;
            }

            // The data service address is derived from the model name. Requests carry the network
            // credentials of the account running the tool.
            DataServiceContext dataContext = new DataServiceContext(ModelContextFactory.GetModelDataUri(modelName));
            dataContext.Credentials = CredentialCache.DefaultNetworkCredentials;

            try
            {
                // The filter is always false, so a successful request returns no rows and only
                // proves the entity set can be reached and read. ToList forces the query to run.
                dataContext.CreateQuery<object>(entity.EntitySetName).Where(a => false).ToList();
            }
            catch (DataServiceQueryException queryException)
            {
                Exception exception = queryException.GetBaseException();

                if (exception != null)
                {
                    Console.WriteLine(string.Format(CultureInfo.CurrentCulture, RepoutilStrings.RepositoryModelCheckError, modelName));
                    Console.WriteLine(exception.Message);
                }
                else
                {
                    Console.WriteLine(string.Format(CultureInfo.CurrentCulture, RepoutilStrings.RepositoryModelCheckError, modelName));
                    Console.WriteLine(queryException.Message);
                }

                return false;
            }

            return true;
        }
    }
}
