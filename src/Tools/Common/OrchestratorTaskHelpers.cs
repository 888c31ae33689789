/*
 * Keeps each orchestrator task as a series of rows that share a name, one per revision, with the
 * highest revision treated as current. Install starts at revision 1, AddNewWorkflowVersion and
 * both rollbacks append a row numbered one above the current, and Update edits the current row in
 * place. GetRevisions loads a task's rows sorted by revision and throws for an unknown name, and
 * AddRevision stamps the revision and UTC creation time and saves at once.
 */
namespace WellaNor.Tools.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using WellaNor.Repository;
    using WellaNor.Repository.RepositoryModel;

    /// <summary>
    /// Orchestrator tasks in the repository: one row per revision, the current revision is the highest.
    /// </summary>
    public static class OrchestratorTaskHelpers
    {
        public static void Install(string name, string content, string description, int interval, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                // Any existing row with this name, of any revision, blocks the install.
                if (context.OrchestratorTasks.Where(t => t.Name == name).FirstOrDefault() != null)
                {
                    throw new InvalidOperationException("The orchestrator task '" + name + "' is already installed.");
                }

                AddRevision(context, new OrchestratorTask { Name = name, Content = content, Description = description, ExecutionIntervalSeconds = interval }, 1);
            });
        }

        /// <summary>
        /// Adds a revision with new content; the interval is carried over, the description too when none is given.
        /// </summary>
        public static void AddNewWorkflowVersion(string name, string content, string description, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                // Last is the highest revision, because GetRevisions sorts ascending and throws
                // rather than return an empty list.
                OrchestratorTask current = GetRevisions(context, name).Last();
                // If the current revision is 3, the new row gets 3 + 1 = 4, and an empty
                // description keeps the current one.
                AddRevision(context, new OrchestratorTask { Name = name, Content = content, Description = string.IsNullOrEmpty(description) ? current.Description : description, ExecutionIntervalSeconds = current.ExecutionIntervalSeconds }, current.Revision + 1);
            });
        }

        /// <summary>
        /// Changes the current revision: its description when one is given, its interval when it is not negative.
        /// </summary>
        public static void Update(string name, string description, int interval, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                OrchestratorTask current = GetRevisions(context, name).Last();
                current.Description = string.IsNullOrEmpty(description) ? current.Description : description;
                // A negative interval means keep, so -1 leaves the interval unchanged while 0 sets
                // it to 0.
                current.ExecutionIntervalSeconds = interval < 0 ? current.ExecutionIntervalSeconds : interval;
                context.UpdateObject(current);
                context.SaveChanges();
            });
        }

        /// <summary>
        /// Adds a revision copied from the given one.
        /// </summary>
        public static void Rollback(string name, int revision, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                List<OrchestratorTask> revisions = GetRevisions(context, name);
                // Later rows are kept: with revisions 1 to 4, rolling back to 2 adds revision 5
                // holding revision 2's content, description and interval.
                Copy(context, revisions.FirstOrDefault(t => t.Revision == revision).Require("The orchestrator task '{0}' has no revision {1}.", name, revision), revisions);
            });
        }

        /// <summary>
        /// Adds a revision copied from the one below the current one.
        /// </summary>
        public static void RollbackToPreviousVersion(string name, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                List<OrchestratorTask> revisions = GetRevisions(context, name);
                // Take(Count - 1) drops the current row, so with a single revision LastOrDefault
                // is null and Require is given the no-earlier-revision message.
                Copy(context, revisions.Take(revisions.Count - 1).LastOrDefault().Require("The orchestrator task '{0}' has no revision before the current one.", name), revisions);
            });
        }

        public static IEnumerable<OrchestratorTask> GetOrchestratorTasks(string repositoryRootUri)
        {
            // Sorting by name, then by revision, happens in memory after ToList.
            return ModelContextFactory.CallMetaModel(repositoryRootUri, context => context.OrchestratorTasks.ToList().OrderBy(t => t.Name).ThenBy(t => t.Revision).ToList());
        }

        public static void Uninstall(string name, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                // Every revision of the name is deleted, and an unknown name throws in
                // GetRevisions.
                GetRevisions(context, name).ForEach(context.DeleteObject);
                context.SaveChanges();
            });
        }

        /// <summary>
        /// Gets the revisions of an installed task, lowest first.
        /// </summary>
        private static List<OrchestratorTask> GetRevisions(RepositoryModelEntities context, string name)
        {
            // Rows are fetched first and then sorted in memory.
            List<OrchestratorTask> revisions = context.OrchestratorTasks.Where(t => t.Name == name).ToList().OrderBy(t => t.Revision).ToList();
            if (revisions.Count == 0)
            {
                throw new InvalidOperationException("The orchestrator task '" + name + "' is not installed.");
            }

            return revisions;
        }

        private static void Copy(RepositoryModelEntities context, OrchestratorTask source, List<OrchestratorTask> revisions)
        {
            AddRevision(context, new OrchestratorTask { Name = source.Name, Content = source.Content, Description = source.Description, ExecutionIntervalSeconds = source.ExecutionIntervalSeconds }, revisions.Last().Revision + 1);
        }

        private static void AddRevision(RepositoryModelEntities context, OrchestratorTask task, int revision)
        {
            task.Revision = revision;
            // Each revision, rollbacks included, gets the time it was added, not the time of the
            // row it copies.
            task.CreatedDatetime = DateTime.UtcNow;
            context.AddObject("OrchestratorTasks", task);
            // Saving here commits each new revision on its own.
            context.SaveChanges();
        }
    }
}
