/*
 * Registers data models from a compiled assembly in the repository, sets entity permissions from a
 * ModelSecurity XML file, and removes, imports or exports that security. InstallModel finds model
 * classes by reflection, adds each model and its entities, lets ApplySecurity set permissions,
 * saves, and only then stores the assembly through AssemblyHelpers.InstallAssembly. ApplySecurity
 * serves both install and import: it deletes the current permissions of each listed entity and
 * adds those from the file, all in the caller's context before the caller's SaveChanges.
 */
namespace WellaNor.Tools.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Xml.Linq;
    using WellaNor.Repository;
    using WellaNor.Repository.RepositoryModel;
    using WellaNor.Tools.Repoutil;

    /// <summary>
    /// Data models in the repository, with their entities and security config.
    /// </summary>
    public static class ModelHelpers
    {
        /// <summary>
        /// Installs each model of an assembly: a public class with IQueryable properties is a model, each such property an entity set.
        /// The security config is applied and the assembly stored.
        /// </summary>
        public static void InstallModel(string file, string securityConfigFile, string server, string database, string user, string password, string repositoryRootUri)
        {
            // All models from one file share this connection string: SQL login when a user is
            // given, otherwise integrated security.
            string connectionString = AssemblyHelpers.ConnectionString(server, database, user, password);
            // A class qualifies only when it is public, concrete and has at least one property
            // whose type is or implements IQueryable<T>.
            List<Model> models = Assembly.LoadFrom(Path.GetFullPath(file)).GetTypes()
                .Where(t => t.IsClass && t.IsPublic && !t.IsAbstract)
                .Select(t => new { Type = t, Sets = t.GetProperties().Select(p => new { p.Name, Element = QueryableElement(p.PropertyType) }).Where(p => p.Element != null).ToList() })
                .Where(t => t.Sets.Count > 0)
                .Select(t =>
                {
                    var model = new Model { Name = t.Type.Name, FileName = Path.GetFileName(file), ConnectionString = connectionString };
                    // Each entity takes the element type's name and the property's name: a
                    // property Orders of type IQueryable<Order> gives entity Order with entity set
                    // Orders.
                    t.Sets.ForEach(s => model.Entities.Add(new RepositoryEntity { Name = s.Element.Name, EntitySetName = s.Name }));
                    return model;
                }).ToList();
            if (models.Count == 0)
            {
                throw new InvalidOperationException(RepoutilStrings.NoModelsInClrType);
            }

            // The security file is loaded before the callback, so a missing or malformed file
            // stops the install before any repository call.
            XElement security = XDocument.Load(securityConfigFile).Root;
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                foreach (Model model in models)
                {
                    // A name that is already installed throws before SaveChanges, so nothing added
                    // earlier in this callback reaches SaveChanges.
                    if (context.Models.Where(m => m.Name == model.Name).FirstOrDefault() != null)
                    {
                        throw new InvalidOperationException("The model '" + model.Name + "' is already installed.");
                    }

                    context.AddObject("Models", model);
                    foreach (RepositoryEntity entity in model.Entities)
                    {
                        context.AddObject("Entities", entity);
                        context.AddLink(model, "Entities", entity);
                    }
                }

                // ApplySecurity receives the new, still unsaved models, so the security file must
                // name one of the models of this assembly.
                ApplySecurity(context, models, security);
                context.SaveChanges();
            });
            // The assembly row is stored in a separate call, only after the models have been
            // saved.
            AssemblyHelpers.InstallAssembly(file, repositoryRootUri);
        }

        public static IEnumerable<Model> GetModels(string repositoryRootUri)
        {
            return ModelContextFactory.CallMetaModel(repositoryRootUri, context => context.Models.ToList());
        }

        /// <summary>
        /// Deletes the models of an assembly file with their entities and permissions, and the assembly.
        /// </summary>
        public static void UninstallModel(string fileName, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                // Expand loads each model's entities with their permissions, so that all of them
                // can be deleted below.
                List<Model> models = context.Models.Expand(m => m.Entities.First().EntityPermissions).Where(m => m.FileName == fileName).ToList();
                if (models.Count == 0)
                {
                    throw new InvalidOperationException("No model of the file '" + fileName + "' is installed.");
                }

                // Permissions are deleted before their entity, and entities before their model.
                foreach (RepositoryEntity entity in models.SelectMany(m => m.Entities))
                {
                    entity.EntityPermissions.ToList().ForEach(context.DeleteObject);
                    context.DeleteObject(entity);
                }

                models.ForEach(context.DeleteObject);
                // A missing assembly row is not treated as an error.
                RepositoryAssembly assembly = context.RepositoryAssemblies.Where(a => a.FileName == fileName).FirstOrDefault();
                if (assembly != null)
                {
                    context.DeleteObject(assembly);
                }

                context.SaveChanges();
            });
        }

        /// <summary>
        /// Replaces the permissions of each entity listed in a security config file.
        /// </summary>
        public static void ImportModelConfig(string configFile, string repositoryRootUri)
        {
            XElement security = XDocument.Load(configFile).Root;
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                // The model is looked up by the file's Model attribute; ApplySecurity then checks
                // the root name and reads that attribute again.
                string name = (string)security.Attribute("Model");
                Model model = context.Models.Expand(m => m.Entities.First().EntityPermissions).Where(m => m.Name == name).FirstOrDefault().Require("The model '{0}' is not installed.", name);
                ApplySecurity(context, new[] { model }, security);
                context.SaveChanges();
            });
        }

        /// <summary>
        /// Writes the security config file of a model.
        /// </summary>
        public static void ExportModelConfig(string modelName, string outputFile, string repositoryRootUri)
        {
            // The model, its entities and their permissions are loaded in the callback, and the
            // XML is written afterwards from those objects in the layout that ApplySecurity reads.
            Model model = ModelContextFactory.CallMetaModel(repositoryRootUri, context => context.Models.Expand(m => m.Entities.First().EntityPermissions).Where(m => m.Name == modelName).FirstOrDefault().Require("The model '{0}' is not installed.", modelName));
            new XDocument(new XElement(
                "ModelSecurity",
                new XAttribute("Model", model.Name),
                model.Entities.Select(e => new XElement(
                    "Entity",
                    new XAttribute("Name", e.Name),
                    e.EntityPermissions.Select(p => new XElement("Permission", new XAttribute("Task", p.TaskName), new XAttribute("Type", p.PermissionType))))))).Save(outputFile);
        }

        /// <summary>
        /// Applies a ModelSecurity element to the model it names: the listed entities get exactly its permissions.
        /// </summary>
        private static void ApplySecurity(RepositoryModelEntities context, IEnumerable<Model> models, XElement security)
        {
            // Callers pass the root from XDocument.Load, so the root name is checked here.
            if (security.Name.LocalName != "ModelSecurity")
            {
                throw new InvalidOperationException("The security config is badly formatted: its root element must be ModelSecurity.");
            }

            string modelName = ConfigFiles.Attribute(security, "Model");
            Model model = models.FirstOrDefault(m => m.Name == modelName).Require("The security config is for the model '{0}', which is not installed.", modelName);
            foreach (XElement entityElement in security.Elements("Entity"))
            {
                string entityName = ConfigFiles.Attribute(entityElement, "Name");
                RepositoryEntity entity = model.Entities.FirstOrDefault(e => e.Name == entityName).Require("The model '{0}' has no entity '{1}'.", modelName, entityName);
                // Only entities named in the file lose their old permissions: unlisted entities
                // keep theirs, and an Entity element with no Permission children ends up with
                // none.
                entity.EntityPermissions.ToList().ForEach(context.DeleteObject);
                foreach (XElement permissionElement in entityElement.Elements("Permission"))
                {
                    string type = ConfigFiles.Attribute(permissionElement, "Type");
                    // The check is case-sensitive, so "read" is rejected.
                    if (type != "Read" && type != "ReadWrite")
                    {
                        throw new InvalidOperationException("The permission type '" + type + "' is neither Read nor ReadWrite.");
                    }

                    var permission = new EntityPermission { TaskName = ConfigFiles.Attribute(permissionElement, "Task"), PermissionType = type };
                    context.AddObject("EntityPermissions", permission);
                    context.AddLink(entity, "EntityPermissions", permission);
                }
            }
        }

        private static Type QueryableElement(Type type)
        {
            // The type is added to its own interfaces, so a property declared as IQueryable<T>
            // qualifies as well as a type that implements it; the first match decides T.
            Type queryable = type.GetInterfaces().Concat(new[] { type }).FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IQueryable<>));
            return queryable == null ? null : queryable.GetGenericArguments()[0];
        }
    }
}
