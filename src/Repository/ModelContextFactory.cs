namespace WellaNor.Repository
{
    using System;
    using System.Configuration;
    using System.Data.Services.Client;
    using System.Net;

    /// <summary>
    /// Creates the data service contexts of the repository's models, one service per model at root + ModelName.svc.
    /// </summary>
    public static class ModelContextFactory
    {
        /// <summary>
        /// Gets the URI of MetaModel.svc on the default root.
        /// </summary>
        public static Uri MetaModelUri
        {
            get { return GetModelDataUri("MetaModel"); }
        }

        /// <summary>
        /// Gets the URI of SecurityModel.svc on the default root.
        /// </summary>
        public static Uri SecurityModelUri
        {
            get { return GetModelDataUri("SecurityModel"); }
        }

        public static Uri GetModelDataUri(string modelName)
        {
            return GetModelDataUri(modelName, null);
        }

        /// <summary>
        /// Gets the URI of a model's data service.
        /// </summary>
        /// <param name="modelName">The model's name.</param>
        /// <param name="repositoryRootUri">The repository root; null or empty for the repositoryRootUri setting.</param>
        /// <returns>The root followed by ModelName.svc.</returns>
        public static Uri GetModelDataUri(string modelName, string repositoryRootUri)
        {
            string root = string.IsNullOrEmpty(repositoryRootUri) ? ConfigurationManager.AppSettings["repositoryRootUri"] : repositoryRootUri;
            if (string.IsNullOrEmpty(root))
            {
                throw new InvalidOperationException("No repository root URI: give /RepositoryRootUri: or set repositoryRootUri in repoutil.exe.config.");
            }

            return new Uri(new Uri(root.EndsWith("/", StringComparison.Ordinal) ? root : root + "/"), modelName + ".svc");
        }

        /// <summary>
        /// Creates the context T for a model's data service.
        /// </summary>
        public static T CreateModelContext<T>(Uri uri) where T : DataServiceContext
        {
            T context = (T)Activator.CreateInstance(typeof(T), uri);
            context.Credentials = CredentialCache.DefaultCredentials;
            return context;
        }

        /// <summary>
        /// Runs a change or query against MetaModel.svc; a failed request is reported by its cause (for example a refused connection).
        /// </summary>
        public static T CallMetaModel<T>(string repositoryRootUri, Func<RepositoryModel.RepositoryModelEntities, T> action)
        {
            try
            {
                return action(CreateModelContext<RepositoryModel.RepositoryModelEntities>(GetModelDataUri("MetaModel", repositoryRootUri)));
            }
            catch (InvalidOperationException ex) when (ex is DataServiceQueryException || ex is DataServiceRequestException)
            {
                throw new InvalidOperationException(ex.GetBaseException().Message, ex);
            }
        }

        public static void CallMetaModel(string repositoryRootUri, Action<RepositoryModel.RepositoryModelEntities> action)
        {
            CallMetaModel(repositoryRootUri, context => { action(context); return 0; });
        }
    }
}
