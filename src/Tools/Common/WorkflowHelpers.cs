/*
 * Keeps workflow definitions in the repository as numbered revisions under one name, and the
 * highest revision number counts as the current one. Every public method opens a meta-model
 * context through ModelContextFactory.CallMetaModel and does its reads and changes inside that
 * callback. GetRevisions loads the rows for a name with their Skills expanded and sorted by
 * revision, and RequireRevisions adds a check that at least one row exists. New rows come from an
 * install, an upgrade, a saved revision or a rollback, and each one goes through AddRevision,
 * which numbers it above the highest revision and links its skills before SaveChanges sends it. A
 * rollback never renumbers or deletes rows: it appends a copy of an older one.
 */
namespace WellaNor.Tools.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using WellaNor.Repository;
    using WellaNor.Repository.RepositoryModel;

    /// <summary>
    /// Workflow definitions in the repository: one row per revision, the current revision is the highest.
    /// </summary>
    public static class WorkflowHelpers
    {
        /// <summary>
        /// Installs a workflow as revision 1; an installed one gets a new revision (upgrade) or its current revision overwritten.
        /// </summary>
        public static void InstallWorkflow(string name, string content, bool isProtected, bool runOneOnly, string description, IEnumerable<string> skills, bool upgrade, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                List<Skill> workflowSkills = SkillHelpers.FindSkills(context, skills);
                List<WorkflowDefinition> revisions = GetRevisions(context, name);
                // With upgrade set but nothing installed, this still makes revision 1, because
                // AddRevision numbers from an empty list; when the workflow is installed, upgrade
                // keeps the older rows and adds one on top.
                if (revisions.Count == 0 || upgrade)
                {
                    AddRevision(context, new WorkflowDefinition { Name = name, Content = content, Description = description, IsProtected = isProtected, RunOneOnly = runOneOnly }, revisions, workflowSkills);
                }
                else
                {
                    WorkflowDefinition current = revisions.Last();
                    current.Content = content;
                    current.Description = description;
                    current.IsProtected = isProtected;
                    current.RunOneOnly = runOneOnly;
                    context.UpdateObject(current);
                    // Skill links are synced by set difference: links to skills that are no longer
                    // requested are deleted first, then requested skills that are not yet linked
                    // are added; Except yields distinct items, so a skill named twice is linked
                    // once.
                    current.Skills.Except(workflowSkills).ToList().ForEach(skill => context.DeleteLink(current, "Skills", skill));
                    workflowSkills.Except(current.Skills).ToList().ForEach(skill => context.AddLink(current, "Skills", skill));
                }

                // One SaveChanges sends the new or updated row together with every link change
                // made above.
                context.SaveChanges();
            });
        }

        /// <summary>
        /// Adds a revision with new content and description; flags and skills are carried over from the current one.
        /// </summary>
        public static void SaveNewWorkflowRevision(string name, string content, string description, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                List<WorkflowDefinition> revisions = RequireRevisions(context, name);
                WorkflowDefinition current = revisions.Last();
                // The skills come from current.Skills, which GetRevisions loaded through Expand,
                // so the new revision is linked to the same skills as the current one.
                AddRevision(context, new WorkflowDefinition { Name = name, Content = content, Description = description, IsProtected = current.IsProtected, RunOneOnly = current.RunOneOnly }, revisions, current.Skills);
                context.SaveChanges();
            });
        }

        /// <summary>
        /// Adds a revision copied from the given one.
        /// </summary>
        public static void RollbackWorkflow(string name, int revision, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                List<WorkflowDefinition> revisions = RequireRevisions(context, name);
                // FirstOrDefault gives null when no row carries that number, and Require is passed
                // the message for that case. Example: with revisions 1, 2 and 3, a rollback to 1
                // appends revision 4 holding the content of revision 1, and revision 3 stays.
                Rollback(context, revisions, revisions.FirstOrDefault(r => r.Revision == revision).Require("The workflow '{0}' has no revision {1}.", name, revision));
            });
        }

        /// <summary>
        /// Adds a revision copied from the one below the current one.
        /// </summary>
        public static void RollbackWorkflowPreviousVersion(string name, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                List<WorkflowDefinition> revisions = RequireRevisions(context, name);
                // The list is sorted by revision, so Take(Count - 1) drops the current row: with
                // 1, 2 and 5 it keeps 1 and 2 and picks 2; with a single revision Take(0) is empty
                // and LastOrDefault gives null.
                Rollback(context, revisions, revisions.Take(revisions.Count - 1).LastOrDefault().Require("The workflow '{0}' has no revision before the current one.", name));
            });
        }

        public static IEnumerable<WorkflowDefinition> GetWorkflowDefinitions(string repositoryRootUri)
        {
            // ToList fetches the rows first, so the sorting by name and then by revision is done
            // in memory on the fetched rows.
            return ModelContextFactory.CallMetaModel(repositoryRootUri, context => context.WorkflowDefinitions.ToList().OrderBy(w => w.Name).ThenBy(w => w.Revision).ToList());
        }

        /// <summary>
        /// Deletes every revision of a workflow and the event definitions linked to them.
        /// </summary>
        public static void UninstallWorkflow(string name, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                List<WorkflowDefinition> revisions = RequireRevisions(context, name);
                // Event definitions are fetched with their WorkflowDefinition expanded and matched
                // against the loaded revisions in memory; they are marked for deletion before the
                // revisions, and one SaveChanges sends both.
                foreach (EntityEventDefinition eventDefinition in context.EntityEventDefinitions.Expand("WorkflowDefinition").ToList().Where(e => revisions.Contains(e.WorkflowDefinition)))
                {
                    context.DeleteObject(eventDefinition);
                }

                revisions.ForEach(context.DeleteObject);
                context.SaveChanges();
            });
        }

        /// <summary>
        /// Gets the revisions of a workflow with their skills, lowest first.
        /// </summary>
        internal static List<WorkflowDefinition> GetRevisions(RepositoryModelEntities context, string name)
        {
            // The name filter and Expand stay in the query sent to the repository, while the
            // ordering by revision runs in memory after ToList; callers rely on that order when
            // they take Last as the current revision.
            return context.WorkflowDefinitions.Expand("Skills").Where(w => w.Name == name).ToList().OrderBy(w => w.Revision).ToList();
        }

        /// <summary>
        /// Every public method except InstallWorkflow and GetWorkflowDefinitions passes through
        /// this check, so an unknown name fails with InvalidOperationException before anything is
        /// changed.
        /// </summary>
        private static List<WorkflowDefinition> RequireRevisions(RepositoryModelEntities context, string name)
        {
            List<WorkflowDefinition> revisions = GetRevisions(context, name);
            if (revisions.Count == 0)
            {
                throw new InvalidOperationException("The workflow '" + name + "' is not installed.");
            }

            return revisions;
        }

        private static void Rollback(RepositoryModelEntities context, List<WorkflowDefinition> revisions, WorkflowDefinition source)
        {
            AddRevision(context, new WorkflowDefinition { Name = source.Name, Content = source.Content, Description = source.Description, IsProtected = source.IsProtected, RunOneOnly = source.RunOneOnly }, revisions, source.Skills);
            // Rollback saves on its own, so its callers do not call SaveChanges.
            context.SaveChanges();
        }

        private static void AddRevision(RepositoryModelEntities context, WorkflowDefinition revision, List<WorkflowDefinition> revisions, IEnumerable<Skill> skills)
        {
            // The number is one above the highest, not the count: revisions 1, 2 and 5 give 6, and
            // an empty list gives 1.
            revision.Revision = revisions.Count == 0 ? 1 : revisions.Max(r => r.Revision) + 1;
            revision.CreatedDatetime = DateTime.UtcNow;
            context.AddObject("WorkflowDefinitions", revision);
            foreach (Skill skill in skills.ToList())
            {
                context.AddLink(revision, "Skills", skill);
            }
        }
    }
}
