/*
 * Links workflows to repository entities through EntityEventDefinition rows, lists those rows with
 * both links loaded, and deletes them per workflow. An install parses the whole Events file first,
 * each Event needing Workflow and Entity attributes, then resolves each workflow to the last entry
 * that WorkflowHelpers.GetRevisions returns and each entity by name before adding the links. All
 * additions are saved together at the end of the callback.
 */
namespace WellaNor.Tools.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using WellaNor.Repository;
    using WellaNor.Repository.RepositoryModel;
    using WellaNor.Tools.Repoutil;

    /// <summary>
    /// Entity event definitions in the repository: a workflow revision started on an entity's events.
    /// </summary>
    public static class EventsHelpers
    {
        /// <summary>
        /// Links the current revision of each workflow in the file to the named entity.
        /// </summary>
        public static void InstallEventConfig(string file, string repositoryRootUri)
        {
            // Any format error, whether a wrong root or a missing attribute, reports the same
            // EventFileFormattedIncorrectly message.
            var events = ConfigFiles.Elements(file, "Events", "Event", RepoutilStrings.EventFileFormattedIncorrectly).Select(e => new
            {
                Workflow = ConfigFiles.Attribute(e, "Workflow", RepoutilStrings.EventFileFormattedIncorrectly),
                Entity = ConfigFiles.Attribute(e, "Entity", RepoutilStrings.EventFileFormattedIncorrectly)
            }).ToList();

            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                foreach (var item in events)
                {
                    // An unknown workflow or entity leaves LastOrDefault or FirstOrDefault at
                    // null, and Require is given the matching not-installed message.
                    WorkflowDefinition workflow = WorkflowHelpers.GetRevisions(context, item.Workflow).LastOrDefault().Require("The workflow '{0}' is not installed.", item.Workflow);
                    RepositoryEntity entity = context.Entities.Where(e => e.Name == item.Entity).FirstOrDefault().Require("The entity '{0}' is not in an installed model.", item.Entity);
                    var eventDefinition = new EntityEventDefinition();
                    // The definition is added to the context before SetLink, because both links
                    // are set from this tracked object to the workflow and the entity.
                    context.AddObject("EntityEventDefinitions", eventDefinition);
                    context.SetLink(eventDefinition, "WorkflowDefinition", workflow);
                    context.SetLink(eventDefinition, "Entity", entity);
                }

                context.SaveChanges();
            });
        }

        public static IEnumerable<EntityEventDefinition> GetEventDefinitions(string repositoryRootUri)
        {
            return ModelContextFactory.CallMetaModel(repositoryRootUri, context => context.EntityEventDefinitions.Expand("WorkflowDefinition,Entity").ToList());
        }

        /// <summary>
        /// Deletes the event definitions of a workflow.
        /// </summary>
        public static void UninstallEvents(string workflowName, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                // ToList runs the query before the name filter, so matching happens in memory, and
                // definitions without a linked workflow are skipped.
                List<EntityEventDefinition> events = context.EntityEventDefinitions.Expand("WorkflowDefinition").ToList().Where(e => e.WorkflowDefinition != null && e.WorkflowDefinition.Name == workflowName).ToList();
                // Zero matches is an error, so uninstalling a workflow that has no events fails
                // instead of doing nothing.
                if (events.Count == 0)
                {
                    throw new InvalidOperationException("The workflow '" + workflowName + "' has no events.");
                }

                events.ForEach(context.DeleteObject);
                context.SaveChanges();
            });
        }
    }
}
