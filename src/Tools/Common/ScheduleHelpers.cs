/*
 * Manages workflow schedules in MetaModel.svc, each method opening its own context through
 * ModelContextFactory.CallMetaModel. Installing reads the whole XML file before contacting the
 * service. It then replaces every schedule of each workflow the file names and leaves other
 * workflows' schedules alone. The WorkflowSchedule rows store the workflow's name in Name, and
 * listing and both kinds of deletion work on those rows.
 */
namespace WellaNor.Tools.Common
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using WellaNor.Repository;
    using WellaNor.Repository.RepositoryModel;

    /// <summary>
    /// Workflow schedules in the repository.
    /// </summary>
    public static class ScheduleHelpers
    {
        /// <summary>
        /// Syncs a schedules file: each workflow named in it gets exactly the file's schedules.
        /// </summary>
        public static void InstallScheduleConfig(string file, string repositoryRootUri)
        {
            // Workflow must be present and non-empty. Any other attribute becomes null when it is
            // absent, and a value that cannot be converted throws before anything is sent.
            List<WorkflowSchedule> schedules = ConfigFiles.Elements(file, "Schedules", "Schedule").Select(element => new WorkflowSchedule
            {
                Name = ConfigFiles.Attribute(element, "Workflow"),
                StartDatetime = (DateTime?)element.Attribute("StartDatetime"),
                IntervalMinutes = (int?)element.Attribute("IntervalMinutes"),
                TimeOfDay = (string)element.Attribute("TimeOfDay"),
                DayOfWeek = (string)element.Attribute("DayOfWeek"),
                OccurrenceOfMonth = (int?)element.Attribute("OccurrenceOfMonth")
            }).ToList();

            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                // Distinct stops a workflow named several times from being checked and cleared
                // more than once. A file with no Schedule elements skips the loop and adds
                // nothing.
                foreach (string workflow in schedules.Select(s => s.Name).Distinct().ToList())
                {
                    // An uninstalled workflow throws here, before SaveChanges, so the deletes
                    // already queued for earlier workflows are never sent.
                    context.WorkflowDefinitions.Where(w => w.Name == workflow).FirstOrDefault().Require("The workflow '{0}' is not installed.", workflow);
                    context.WorkflowSchedules.Where(s => s.Name == workflow).ToList().ForEach(context.DeleteObject);
                }

                // The new rows are queued after the old ones are marked for deletion, and the one
                // SaveChanges below sends both.
                schedules.ForEach(schedule => context.AddObject("WorkflowSchedules", schedule));
                context.SaveChanges();
            });
        }

        public static IEnumerable<WorkflowSchedule> GetWorkflowSchedules(string repositoryRootUri)
        {
            // ToList runs the query inside the callback, so a failed request is still reworded by
            // CallMetaModel instead of surfacing when the caller enumerates.
            return ModelContextFactory.CallMetaModel(repositoryRootUri, context => context.WorkflowSchedules.ToList());
        }

        public static void UninstallSchedule(int id, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                // All schedules are fetched and the id is matched in memory. An unknown id throws
                // through Require and nothing is deleted.
                context.DeleteObject(context.WorkflowSchedules.ToList().FirstOrDefault(s => s.Id == id).Require("There is no schedule with the id {0}.", id));
                context.SaveChanges();
            });
        }

        /// <summary>
        /// Deletes all the schedules of a workflow.
        /// </summary>
        public static void UninstallScheduleByName(string name, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                List<WorkflowSchedule> schedules = context.WorkflowSchedules.Where(s => s.Name == name).ToList();
                // Zero matches is an error rather than a silent no-op.
                if (schedules.Count == 0)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "The workflow '{0}' has no schedule.", name));
                }

                schedules.ForEach(context.DeleteObject);
                context.SaveChanges();
            });
        }
    }
}
