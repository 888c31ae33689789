/*
 * Exercises the model and assembly commands end to end. InstallShop compiles a model assembly and
 * a separate entity assembly, then installs both with a security file. The tests then list,
 * export, re-import, check and uninstall, comparing printed tables with rows read through a fresh
 * MetaModel context. Model-Check succeeds only after the test adds an identity task directly
 * through SecurityModel.svc. Model names are unique because the repository keeps data across
 * tests.
 */
namespace Repoutil.Tests
{
    using System.IO;
    using System.Linq;
    using WellaNor.Repository;
    using WellaNor.Repository.SecurityModel;
    using Xunit;

    public class ModelTests
    {
        /// <summary>
        /// Compiles a model assembly (class model with Customers and Orders) whose entity types stand in a second
        /// assembly that is installed in the repository only, installs the model with a security file and returns its path.
        /// </summary>
        internal static string InstallShop(string model, string readTask)
        {
            // The entity assembly holds only the empty Customer and Order classes.
            string entities = Repo.Compile(model + ".Entities.dll", "namespace " + model + " { public class Customer { } public class Order { } }");
            // The model class exposes IQueryable<Customer> Customers and IQueryable<Order> Orders,
            // whose getters return null. The test below expects the stored entity set names to
            // match these property names.
            string file = Repo.Compile(model + ".dll", "namespace " + model + " { public class " + model + " { public System.Linq.IQueryable<Customer> Customers { get { return null; } } public System.Linq.IQueryable<Order> Orders { get { return null; } } } }", entities);
            // Customer is readable through readTask, and Order has ReadWrite for EditOrders.
            string security = Repo.File("security.xml", "<ModelSecurity Model='" + model + "'><Entity Name='Customer'><Permission Task='" + readTask + "' Type='Read'/></Entity><Entity Name='Order'><Permission Task='EditOrders' Type='ReadWrite'/></Entity></ModelSecurity>");
            Repo.Ok("Assembly-Install", "/FileName:" + entities);
            // The local entity file is deleted before Model-Install, so the entity types must come
            // from the copy installed in the repository.
            File.Delete(entities);
            // The SQL server and database are fixed values. The command must succeed and ask for a
            // restart of the repository web service.
            Assert.Contains("Restart the repository web service", Repo.Ok("Model-Install", "/FileName:" + file, "/SecurityConfigFile:" + security, "/SqlServer:127.0.0.1,14330", "/SqlDatabase:Shop"));
            return file;
        }

        [Fact]
        public void ModelIsInstalledWithEntitiesPermissionsAndAssemblyThenUninstalled()
        {
            string model = Repo.Unique("Shop");
            string file = Path.GetFileName(InstallShop(model, "ViewCustomers"));

            // Model-List and Assembly-List pad their name column to 66 characters.
            Assert.Contains("| " + model.PadRight(66) + " |", Repo.Ok("Model-List"));
            Assert.Contains("| " + file.PadRight(66) + " |", Repo.Ok("Assembly-List"));
            // This lambda expands "Entities/EntityPermissions", which loads each entity together
            // with its permissions in one query.
            var stored = Repo.Meta().Models.Expand(m => m.Entities.First().EntityPermissions).Where(m => m.Name == model).Single();
            Assert.Equal(file, stored.FileName);
            // Entities come back as Customer, then Order, and each has exactly one permission.
            Assert.Equal(new[] { "Customer:Customers:ViewCustomers:Read", "Order:Orders:EditOrders:ReadWrite" }, stored.Entities.Select(e => e.Name + ":" + e.EntitySetName + ":" + e.EntityPermissions.Single().TaskName + ":" + e.EntityPermissions.Single().PermissionType));

            string exported = Repo.File("out.xml", string.Empty);
            // Export writes the model's security XML. The edited copy is imported back and
            // identified by its Model attribute.
            Repo.Ok("Model-Config-Export", "/Name:" + model, "/OutputFile:" + exported);
            Assert.Contains("<Permission Task=\"EditOrders\" Type=\"ReadWrite\" />", File.ReadAllText(exported));
            File.WriteAllText(exported, File.ReadAllText(exported).Replace("EditOrders", "ManageOrders"));
            Repo.Ok("Model-Config-Import", "/SecurityConfigFile:" + exported);
            // Entities[1] is Order, following the order checked above.
            Assert.Equal("ManageOrders", Repo.Meta().Models.Expand(m => m.Entities.First().EntityPermissions).Where(m => m.Name == model).Single().Entities[1].EntityPermissions.Single().TaskName);

            // Uninstall takes the bare file name and removes the model, its assembly and its
            // permissions.
            Repo.Ok("Model-Uninstall", "/FileName:" + file);
            Assert.DoesNotContain(model, Repo.Ok("Model-List"));
            Assert.DoesNotContain(file, Repo.Ok("Assembly-List"));
            Assert.Empty(Repo.Meta().EntityPermissions.Where(p => p.TaskName == "ManageOrders").ToList());
        }

        [Fact]
        public void WrongModelCommandsSayWhyAndFail()
        {
            string model = Repo.Unique("Shop");
            InstallShop(model, "ViewCustomers");
            // The cases cover an unknown model, an unknown entity, a permission type other than
            // Read or ReadWrite, and an unknown model file.
            Repo.Fails("The model 'Nope' is not installed.", "Model-Config-Import", "/SecurityConfigFile:" + Repo.File("s.xml", "<ModelSecurity Model='Nope'/>"));
            Repo.Fails("The model '" + model + "' has no entity 'Invoice'.", "Model-Config-Import", "/SecurityConfigFile:" + Repo.File("s.xml", "<ModelSecurity Model='" + model + "'><Entity Name='Invoice'/></ModelSecurity>"));
            Repo.Fails("neither Read nor ReadWrite", "Model-Config-Import", "/SecurityConfigFile:" + Repo.File("s.xml", "<ModelSecurity Model='" + model + "'><Entity Name='Order'><Permission Task='T' Type='Write'/></Entity></ModelSecurity>"));
            Repo.Fails("The model 'Nope' is not installed.", "Model-Config-Export", "/Name:Nope", "/OutputFile:" + Repo.File("o.xml", string.Empty));
            Repo.Fails("No model of the file 'Nope.dll' is installed.", "Model-Uninstall", "/FileName:Nope.dll");
            // This assembly has no IQueryable property, so it holds no model. x.xml does not
            // exist, so the expected message shows the assembly is checked first.
            string empty = Repo.Compile("Empty.dll", "public class Empty { public int Count { get; set; } }");
            Repo.Fails("The assembly holds no model", "Model-Install", "/FileName:" + empty, "/SecurityConfigFile:x.xml", "/SqlServer:s", "/SqlDatabase:d");
        }

        [Fact]
        public void ModelCheckNeedsATaskOfTheIdentityWithReadOnAnEntity()
        {
            string model = Repo.Unique("Shop"), task = Repo.Unique("View");
            // Without /Name the check runs on MetaModel itself.
            Assert.Contains("The model 'MetaModel' is valid.", Repo.Ok("Model-Check"));
            Repo.Fails("The model 'Nope' is not installed.", "Model-Check", "/Name:Nope");
            InstallShop(model, task);
            // The check fails until the calling identity has the task that grants Read on
            // Customer.
            Repo.Fails("No task of the current identity has Read or ReadWrite permission", "Model-Check", "/Name:" + model);

            // Adds the task through SecurityModel.svc with the default credentials that the
            // commands also use.
            var security = ModelContextFactory.CreateModelContext<SecurityModelContext>(ModelContextFactory.SecurityModelUri);
            security.AddObject("IdentityTasks", new IdentityTask { TaskDefinitionName = task });
            security.SaveChanges();
            Assert.Contains("The model '" + model + "' is valid.", Repo.Ok("Model-Check", "/Name:" + model));
        }

        [Fact]
        public void AssembliesAreInstalledReplacedAndUninstalled()
        {
            // Installing first a second time replaces it, so it must appear on only one listed
            // line.
            string first = Repo.Compile(Repo.Unique("First") + ".dll", "public class A { }"), second = Repo.Compile(Repo.Unique("Second") + ".dll", "public class B { }");
            Repo.Ok("Assembly-Install", "/FileName:" + first);
            Repo.Ok("Assembly-Install", "/FileName:" + second);
            Repo.Ok("Assembly-Install", "/FileName:" + first);
            string listed = Repo.Ok("Assembly-List");
            Assert.Single(listed.Split('\n'), line => line.Contains(Path.GetFileName(first)));
            Assert.Contains(Path.GetFileName(second), listed);

            Repo.Ok("Assembly-Uninstall", "/FileName:" + Path.GetFileName(first));
            Assert.DoesNotContain(Path.GetFileName(first), Repo.Ok("Assembly-List"));
            // Uninstalling a file name that was never installed fails with its name in the
            // message.
            Repo.Fails("The assembly 'Nope.dll' is not installed.", "Assembly-Uninstall", "/FileName:Nope.dll");
        }
    }
}
