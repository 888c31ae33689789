/*
 * Keeps assembly files in the repository's RepositoryAssemblies set, keyed by file name, and can
 * also create an assembly in a SQL Server database. Each repository operation runs inside a
 * ModelContextFactory.CallMetaModel callback for the repository root URI, where rows are found,
 * added, updated or deleted and then saved with one SaveChanges. InstallSqlAssembly stores the
 * file in the repository first and only then connects to SQL Server, so a failed connection or
 * CREATE ASSEMBLY leaves the repository copy in place. ModelHelpers also uses ConnectionString.
 */
namespace WellaNor.Tools.Common
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using WellaNor.Repository;
    using WellaNor.Repository.RepositoryModel;
    using WellaNor.Tools.Repoutil;

    /// <summary>
    /// Assemblies stored in the repository, and in SQL Server.
    /// </summary>
    public static class AssemblyHelpers
    {
        /// <summary>
        /// Stores an assembly file; an assembly of the same file name is replaced.
        /// </summary>
        public static void InstallAssembly(string file, string repositoryRootUri)
        {
            // The file is read before the callback, so a missing file or one without an assembly
            // manifest fails before any repository call.
            string fullName = AssemblyName.GetAssemblyName(file).FullName;
            byte[] content = File.ReadAllBytes(file);
            string fileName = Path.GetFileName(file);
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                // Matching uses the file name without its directory: installing C:\a\X.dll and
                // then D:\b\X.dll leaves one row, holding the second file's bytes and full name.
                RepositoryAssembly assembly = context.RepositoryAssemblies.Where(a => a.FileName == fileName).FirstOrDefault();
                if (assembly == null)
                {
                    context.AddObject("RepositoryAssemblies", new RepositoryAssembly { FileName = fileName, FullyQualifiedName = fullName, Content = content });
                }
                else
                {
                    assembly.FullyQualifiedName = fullName;
                    assembly.Content = content;
                    context.UpdateObject(assembly);
                }

                context.SaveChanges();
            });
        }

        public static IEnumerable<RepositoryAssembly> GetAssemblies(string repositoryRootUri)
        {
            return ModelContextFactory.CallMetaModel(repositoryRootUri, context => context.RepositoryAssemblies.ToList());
        }

        public static void UninstallAssemblyFile(string file, string repositoryRootUri)
        {
            string fileName = Path.GetFileName(file);
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                // FirstOrDefault yields null when no row has this file name, and Require is given
                // the not-installed message for that case.
                context.DeleteObject(context.RepositoryAssemblies.Where(a => a.FileName == fileName).FirstOrDefault().Require("The assembly '{0}' is not installed.", fileName));
                context.SaveChanges();
            });
        }

        /// <summary>
        /// Stores an assembly in the repository, then creates it in a SQL Server database (SQL login when a user is given, else integrated security).
        /// </summary>
        public static void InstallSqlAssembly(string file, string server, string catalog, string user, string password, string repositoryRootUri)
        {
            InstallAssembly(file, repositoryRootUri);
            using (var connection = new SqlConnection(ConnectionString(server, catalog, user, password)))
            using (SqlCommand command = connection.CreateCommand())
            {
                // The file bytes become one hex literal: BitConverter gives "4D-5A-90", and
                // dropping the dashes gives 0x4D5A90. The SQL assembly is named with the
                // assembly's simple name, not the file name.
                command.CommandText = string.Format("CREATE ASSEMBLY [{0}] FROM 0x{1} WITH PERMISSION_SET = SAFE", AssemblyName.GetAssemblyName(file).Name, BitConverter.ToString(File.ReadAllBytes(file)).Replace("-", string.Empty));
                try
                {
                    connection.Open();
                }
                catch (SqlException ex)
                {
                    // Only a failure to open is wrapped with the server name; an error from the
                    // statement itself surfaces as the SqlException.
                    throw new InvalidOperationException(RepoutilStrings.NoSqlConnectivity + " Server: " + server, ex);
                }

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Builds a SQL Server connection string: SQL login when a user is given, else integrated security.
        /// </summary>
        internal static string ConnectionString(string server, string database, string user, string password)
        {
            var builder = new SqlConnectionStringBuilder { DataSource = server, InitialCatalog = database };
            // A null or empty user both select integrated security, and the password is then not
            // set.
            if (string.IsNullOrEmpty(user))
            {
                builder.IntegratedSecurity = true;
            }
            else
            {
                builder.UserID = user;
                builder.Password = password;
            }

            return builder.ConnectionString;
        }
    }
}
