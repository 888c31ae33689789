/*
 * Hooks the current application domain's AssemblyResolve event so that an assembly the runtime
 * cannot find is looked up first among the assemblies stored in the repository at the given URI,
 * and then among the assemblies already loaded. Initialize must run before the loads it should
 * serve, and each call adds one more handler.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using WellaNor.Repository;
using WellaNor.Repository.RepositoryModel;

namespace WellaNor.Tools.Repoutil
{
    internal class AssemblyResolver
    {
        public static void Initialize(string uri)
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                // Parse the assembly name.
                string assemblyName = args.Name.Contains(',') ? string.Format(CultureInfo.InvariantCulture, "{0},", args.Name.Split(',')[0].Trim()) : string.Format(CultureInfo.InvariantCulture, "{0},", args.Name);

                // First look in the repository.
                RepositoryModelEntities model = ModelContextFactory.CreateModelContext<RepositoryModelEntities>(ModelContextFactory.GetModelDataUri("MetaModel", uri));

                RepositoryAssembly repoAssembly = (from f in model.RepositoryAssemblies
                                                   where f.FullyQualifiedName.StartsWith(assemblyName)
                                                   select f).FirstOrDefault();

                if (repoAssembly != null)
                {
                    // An already loaded assembly with exactly the same full name is reused; the
                    // stored bytes are loaded only when there is none.
                    return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.FullName == repoAssembly.FullyQualifiedName) ?? Assembly.Load(repoAssembly.Content);
                }
                else
                {
                    // Maybe the assembly has been loaded from somewhere else (i.e. GAC).
                    if (AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName.StartsWith(assemblyName, StringComparison.OrdinalIgnoreCase)).Count() > 0)
                    {
                        return (from a in AppDomain.CurrentDomain.GetAssemblies()
                                where a.FullName.StartsWith(assemblyName, StringComparison.OrdinalIgnoreCase)
                                select a).FirstOrDefault();
                    }

                    return null;
                }
            };
        }
    }
}
