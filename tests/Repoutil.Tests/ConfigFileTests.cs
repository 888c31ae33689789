/*
 * Drives the install, list and uninstall commands for schedule, event, skill expression and e-mail
 * template files end to end. Each XML file is written into a fresh temporary folder, and the tests
 * check the printed tables or rows read back through a new MetaModel context. The repository keeps
 * its data across tests, so every workflow, model and expression gets a unique name and assertions
 * filter to the names the test made.
 */
namespace Repoutil.Tests
{
    using System.Linq;
    using Xunit;

    public class ConfigFileTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own minimal workflow
        /// file for Workflow() to install.
        /// </summary>
        private readonly string definition = Repo.File("w.xaml", "<w/>");

        [Fact]
        public void ScheduleFileGivesEachModeAndReplacesOnlyTheSchedulesOfItsWorkflows()
        {
            string first = this.Workflow(), second = this.Workflow();
            // The attributes choose the mode: IntervalMinutes gives Recurring, StartDatetime alone
            // gives Once and TimeOfDay gives Daily. TimeOfDay with DayOfWeek gives Weekly, and
            // with OccurrenceOfMonth as well gives Monthly, in the file's order.
            Repo.Ok("Schedules-Install", "/ScheduleConfigFile:" + Repo.File("s.xml", "<Schedules>" +
                "<Schedule Workflow='" + first + "' IntervalMinutes='15'/><Schedule Workflow='" + first + "' StartDatetime='2026-01-01T08:00:00'/>" +
                "<Schedule Workflow='" + second + "' TimeOfDay='02:30'/><Schedule Workflow='" + second + "' TimeOfDay='02:30' DayOfWeek='Monday'/>" +
                "<Schedule Workflow='" + second + "' TimeOfDay='02:30' DayOfWeek='Monday' OccurrenceOfMonth='1'/></Schedules>"));
            Assert.Equal(new[] { first + " Recurring", first + " Once", second + " Daily", second + " Weekly", second + " Monthly" }, Modes(first, second));

            // This file names only the first workflow, so its two schedules become one Daily
            // schedule while the second workflow's three stay. The new row is expected last.
            Repo.Ok("Schedules-Install", "/ScheduleConfigFile:" + Repo.File("s.xml", "<Schedules><Schedule Workflow='" + first + "' TimeOfDay='04:00'/></Schedules>"));
            Assert.Equal(new[] { second + " Daily", second + " Weekly", second + " Monthly", first + " Daily" }, Modes(first, second));
        }

        [Fact]
        public void SchedulesAreUninstalledByIdOrWorkflowName()
        {
            string first = this.Workflow(), second = this.Workflow();
            Repo.Ok("Schedules-Install", "/ScheduleConfigFile:" + Repo.File("s.xml", "<Schedules><Schedule Workflow='" + first + "' IntervalMinutes='5'/><Schedule Workflow='" + first + "' IntervalMinutes='9'/><Schedule Workflow='" + second + "' IntervalMinutes='5'/></Schedules>"));
            // The id is read straight from the service because the command takes it as the
            // /Schedule value.
            int id = Repo.Meta().WorkflowSchedules.Where(s => s.Name == second).Single().Id;
            // /Schedule takes either a number, removing that one schedule, or a workflow name,
            // removing all of that workflow's schedules.
            Repo.Ok("Schedules-Uninstall", "/Schedule:" + id);
            Repo.Ok("Schedules-Uninstall", "/Schedule:" + first);
            Assert.Empty(Modes(first, second));

            // Repeating either removal fails because nothing is left to match.
            Repo.Fails("There is no schedule with the id " + id + ".", "Schedules-Uninstall", "/Schedule:" + id);
            Repo.Fails("The workflow '" + first + "' has no schedule.", "Schedules-Uninstall", "/Schedule:" + first);
            // A schedule for a workflow that is not installed is refused, even when it has no
            // timing attributes.
            Repo.Fails("The workflow 'Nope' is not installed.", "Schedules-Install", "/ScheduleConfigFile:" + Repo.File("s.xml", "<Schedules><Schedule Workflow='Nope'/></Schedules>"));
        }

        [Fact]
        public void EventsLinkWorkflowsToEntitiesAndGoWithTheirWorkflow()
        {
            string first = this.Workflow(), second = this.Workflow();
            // Installs a model whose Customer and Order entities the event files can refer to.
            ModelTests.InstallShop(Repo.Unique("Shop"), "ViewCustomers");
            Repo.Ok("Events-Install", "/EventConfigFile:" + Repo.File("e.xml", "<Events><Event Workflow='" + first + "' Entity='Customer'/><Event Workflow='" + second + "' Entity='Order'/></Events>"));
            // The events table pads the workflow column to 36 characters and the entity column to
            // 27.
            Assert.Contains("| " + first.PadRight(36) + " | " + "Customer".PadRight(27) + " |", Repo.Ok("Events-List"));

            Repo.Ok("Events-Uninstall", "/Name:" + first);
            string listed = Repo.Ok("Events-List");
            Assert.DoesNotContain(first, listed);
            Assert.Contains("| " + second.PadRight(36) + " | " + "Order".PadRight(27) + " |", listed);

            // Uninstalling a workflow removes its events as well.
            Repo.Ok("Workflow-Uninstall", "/Name:" + second);
            Assert.DoesNotContain(second, Repo.Ok("Events-List"));
        }

        /// <summary>
        /// {0} becomes a freshly installed workflow. A wrong root element and a missing Entity
        /// attribute both give the events file's own badly formatted message.
        /// </summary>
        [Theory]
        [InlineData("<Events><Event Workflow='{0}' Entity='Nope'/></Events>", "The entity 'Nope' is not in an installed model.")]
        [InlineData("<Events><Event Workflow='Nope' Entity='Customer'/></Events>", "The workflow 'Nope' is not installed.")]
        [InlineData("<Evts><Event Workflow='{0}' Entity='Customer'/></Evts>", "The events file is badly formatted")]
        [InlineData("<Events><Event Workflow='{0}'/></Events>", "The events file is badly formatted")]
        public void WrongEventFilesSayWhyAndFail(string content, string expected)
        {
            Repo.Fails(expected, "Events-Install", "/EventConfigFile:" + Repo.File("e.xml", string.Format(content, this.Workflow())));
        }

        [Fact]
        public void SkillExpressionsAreInstalledUpdatedListedInOrderAndUninstalled()
        {
            string first = Repo.Unique("E"), second = Repo.Unique("E");
            // second comes first in the file but has the higher ProcessOrder, -1 against -2.
            Repo.Ok("SkillExpression-Install", "/ExpressionConfigFile:" + Repo.File("x.xml", "<SkillExpressions><SkillExpression Name='" + second + "' ProcessOrder='-1' Expression='b'/><SkillExpression Name='" + first + "' ProcessOrder='-2' Expression='a'/></SkillExpressions>"));
            // The list orders by ProcessOrder, so first must appear on an earlier line than
            // second.
            Assert.Matches(first + @".*\n.*" + second, Repo.Ok("SkillExpression-List"));

            // Installing an existing name changes its order and expression instead of adding a
            // row, as the columns padded to 43 and 13 show.
            Repo.Ok("SkillExpression-Install", "/ExpressionConfigFile:" + Repo.File("x.xml", "<SkillExpressions><SkillExpression Name='" + second + "' ProcessOrder='-3' Expression='c'/></SkillExpressions>"));
            Assert.Contains("| " + second.PadRight(43) + " | " + "-3".PadRight(13) + " | c ", Repo.Ok("SkillExpression-List"));

            Repo.Ok("SkillExpression-Uninstall", "/Name:" + first);
            Assert.DoesNotContain(first, Repo.Ok("SkillExpression-List"));
            // An expression that has already been removed cannot be removed again.
            Repo.Fails("The skill expression '" + first + "' does not exist.", "SkillExpression-Uninstall", "/Name:" + first);
        }

        [Fact]
        public void EmailTemplatesGetTheirBodiesFromTheTemplatePath()
        {
            string welcome = Repo.Unique("Welcome"), bye = Repo.Unique("Bye");
            // Both bodies sit in one folder, and each File attribute is resolved against
            // /EmailTemplatePath.
            string body = Repo.File("welcome.html", "<p>Hello</p>"), folder = System.IO.Path.GetDirectoryName(body);
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "bye.html"), "<p>Bye</p>");
            string config = Repo.File("t.xml", "<EmailTemplates><EmailTemplate Name='" + welcome + "' Subject='Hi' File='welcome.html'/><EmailTemplate Name='" + bye + "' Subject='Bye' File='bye.html'/></EmailTemplates>");
            Repo.Ok("EmailTemplate-Install", "/EmailTemplateConfigFile:" + config, "/EmailTemplatePath:" + folder);

            // All templates are fetched, then filtered in memory to the two this test made.
            var stored = Repo.Meta().EmailTemplates.ToList().Where(t => t.Name == welcome || t.Name == bye).Select(t => t.Name + ":" + t.Subject + ":" + t.Body);
            Assert.Equal(new[] { welcome + ":Hi:<p>Hello</p>", bye + ":Bye:<p>Bye</p>" }, stored);
            // A File missing from the folder fails, and the message holds its name.
            Repo.Fails("missing.html", "EmailTemplate-Install", "/EmailTemplateConfigFile:" + Repo.File("t.xml", "<EmailTemplates><EmailTemplate Name='X' Subject='S' File='missing.html'/></EmailTemplates>"), "/EmailTemplatePath:" + folder);
        }

        private static string[] Modes(string first, string second)
        {
            // Splits each row on '|', so "| a | Wf1 | Daily |" gives "", "a", "Wf1", "Daily", "".
            // That makes c[2] the workflow and c[3] its mode. Lines with fewer than four cells are
            // dropped, and rows of other tests' workflows are skipped.
            return Repo.Ok("Schedules-List").Split('\n').Select(l => l.Split('|').Select(c => c.Trim()).ToArray())
                .Where(c => c.Length > 3 && (c[2] == first || c[2] == second)).Select(c => c[2] + " " + c[3]).ToArray();
        }

        private string Workflow()
        {
            // Installs the shared definition under a fresh name and returns that name.
            string name = Repo.Unique("Wf");
            Repo.Ok("Workflow-Install", "/Name:" + name, "/FileName:" + this.definition);
            return name;
        }
    }
}
