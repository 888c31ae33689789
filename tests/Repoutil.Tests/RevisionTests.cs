/*
 * Drives the command-line tool end to end for workflows and orchestrator tasks, then reads stored
 * revisions back through Repo.Meta() to check what each command wrote. The commands must run in
 * the order written, because every rollback target and expected revision number depends on the
 * steps before it.
 */
namespace Repoutil.Tests
{
    using System.Linq;
    using WellaNor.Repository.RepositoryModel;
    using Xunit;

    public class RevisionTests
    {
        /// <summary>
        /// Each field holds what Repo.File returns for a name and XAML body; the tests pass it as
        /// /FileName and expect that body back as a revision's Content.
        /// </summary>
        private readonly string one = Repo.File("one.xaml", "<one/>");
        private readonly string two = Repo.File("two.xaml", "<two/>");

        [Fact]
        public void WorkflowRevisionsFollowInstallForceUpdateAndRollback()
        {
            string workflow = Repo.Unique("Wf"), skill = Repo.Unique("S");
            Repo.Ok("Skill-Install", "/Name:" + skill);
            Repo.Ok("Workflow-Install", "/Name:" + workflow, "/FileName:" + this.one, "/Skills:" + skill, "/Protected", "/RunOneOnly");
            // Without /Force this second install succeeds but adds no revision, since the expected
            // contents below have no <two/> at revision 2.
            Repo.Ok("Workflow-Install", "/Name:" + workflow, "/FileName:" + this.two);
            Repo.Ok("Workflow-Install", "/Name:" + workflow, "/FileName:" + this.one, "/Force");
            Repo.Ok("Workflow-Update", "/Name:" + workflow, "/FileName:" + this.two, "/Description:three");
            // Rolling back to 1 writes revision 4 as a copy of revision 1; "previous" then copies
            // revision 3, the one before the current 4, into revision 5.
            Repo.Ok("Workflow-Rollback", "/Name:" + workflow, "/Revision:1");
            Repo.Ok("Workflow-Rollback", "/Name:" + workflow, "/Revision:previous");

            // ToList runs the query before OrderBy, so sorting by Revision happens in memory.
            var revisions = Repo.Meta().WorkflowDefinitions.Expand("Skills").Where(w => w.Name == workflow).ToList().OrderBy(w => w.Revision).ToList();
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, revisions.Select(r => r.Revision));
            Assert.Equal(new[] { "<one/>", "<one/>", "<two/>", "<one/>", "<two/>" }, revisions.Select(r => r.Content));
            // revisions[3] is revision 4, the copy of revision 1, so it keeps that revision's
            // flags and skill; revisions[4] copies the Update, hence description "three".
            Assert.True(revisions[3].IsProtected && revisions[3].RunOneOnly);
            Assert.Equal(skill, revisions[3].Skills.Single().Name);
            Assert.Equal("three", revisions[4].Description);
            // The row pads the name to 43 characters and shows 5, the latest revision.
            Assert.Contains("| " + workflow.PadRight(43) + " | 5 ", Repo.Ok("Workflow-List"));

            Repo.Ok("Workflow-Uninstall", "/Name:" + workflow);
            Assert.DoesNotContain(workflow, Repo.Ok("Workflow-List"));
        }

        [Fact]
        public void WrongWorkflowCommandsSayWhyAndFail()
        {
            string workflow = Repo.Unique("Wf");
            Repo.Fails("The skill 'Nope' does not exist.", "Workflow-Install", "/Name:" + workflow, "/FileName:" + this.one, "/Skills:Nope");
            Repo.Ok("Workflow-Install", "/Name:" + workflow, "/FileName:" + this.one);
            Repo.Fails("The workflow '" + workflow + "' has no revision 9.", "Workflow-Rollback", "/Name:" + workflow, "/Revision:9");
            Repo.Fails("The workflow '" + workflow + "' has no revision before the current one.", "Workflow-Rollback", "/Name:" + workflow, "/Revision:previous");
            Repo.Fails("The workflow 'Nope' is not installed.", "Workflow-Uninstall", "/Name:Nope");
        }

        [Fact]
        public void TaskRevisionsFollowNewVersionUpdateAndRollback()
        {
            string task = Repo.Unique("T");
            Repo.Ok("OrchestratorTask-Install", "/Name:" + task, "/FileName:" + this.one, "/Interval:60", "/Description:first");
            Repo.Ok("OrchestratorTask-NewVersion", "/Name:" + task, "/FileName:" + this.two);
            // Update changes the current revision in place: intervals 60, 30, 60, 30 show revision
            // 2 took the 30 without a fifth revision being added.
            Repo.Ok("OrchestratorTask-Update", "/Name:" + task, "/Interval:30");
            Repo.Ok("OrchestratorTask-Rollback", "/Name:" + task, "/Revision:1");
            Repo.Ok("OrchestratorTask-Rollback", "/Name:" + task, "/Revision:previous");

            var revisions = Repo.Meta().OrchestratorTasks.Where(t => t.Name == task).ToList().OrderBy(t => t.Revision).ToList();
            Assert.Equal(new[] { "<one/>", "<two/>", "<one/>", "<two/>" }, revisions.Select(r => r.Content));
            Assert.Equal(new[] { 60, 30, 60, 30 }, revisions.Select(r => r.ExecutionIntervalSeconds));
            // The install description reaches every revision, including the NewVersion one that
            // gave none.
            Assert.All(revisions, r => Assert.Equal("first", r.Description));
            Assert.Contains("| " + task.PadRight(43) + " | 4 ", Repo.Ok("OrchestratorTask-List"));

            Repo.Ok("OrchestratorTask-Uninstall", "/Name:" + task);
            Assert.DoesNotContain(task, Repo.Ok("OrchestratorTask-List"));
        }

        [Fact]
        public void WrongTaskCommandsSayWhyAndFail()
        {
            string task = Repo.Unique("T");
            // A non-numeric interval fails with the standard .NET integer parse message.
            Repo.Fails("Input string was not in a correct format.", "OrchestratorTask-Install", "/Name:" + task, "/FileName:" + this.one, "/Interval:often");
            Repo.Ok("OrchestratorTask-Install", "/Name:" + task, "/FileName:" + this.one, "/Interval:60");
            // Unlike the workflow case, a second plain install of a task fails.
            Repo.Fails("is already installed.", "OrchestratorTask-Install", "/Name:" + task, "/FileName:" + this.one, "/Interval:60");
            Repo.Fails("has no revision 7.", "OrchestratorTask-Rollback", "/Name:" + task, "/Revision:7");
            Repo.Fails("has no revision before the current one.", "OrchestratorTask-Rollback", "/Name:" + task, "/Revision:previous");
        }
    }
}
