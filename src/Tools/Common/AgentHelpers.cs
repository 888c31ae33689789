/*
 * Creates, changes, lists and deletes workflow agents in MetaModel.svc. Each call opens its own
 * context through ModelContextFactory.CallMetaModel, so a failed request comes back as an
 * InvalidOperationException carrying the underlying message. Agents are matched by InstanceName,
 * and skill names are resolved through SkillHelpers.FindSkills. Changes are queued on the context
 * and sent by one SaveChanges at the end, so a check that throws first sends nothing.
 */
namespace WellaNor.Tools.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using WellaNor.Repository;
    using WellaNor.Repository.RepositoryModel;

    /// <summary>
    /// Workflow agents and their skills in the repository.
    /// </summary>
    public static class AgentHelpers
    {
        public static void CreateAgent(string name, string friendlyName, string description, bool isOrchestrator, IEnumerable<string> skills, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                if (context.WorkflowAgents.Where(a => a.InstanceName == name).FirstOrDefault() != null)
                {
                    throw new InvalidOperationException("The agent '" + name + "' already exists.");
                }

                // Skills are resolved before the agent is queued, so if resolving fails nothing
                // has been added to the context.
                List<Skill> agentSkills = SkillHelpers.FindSkills(context, skills);
                var agent = new WorkflowAgent { InstanceName = name, FriendlyName = friendlyName, Description = description, IsOrchestrator = isOrchestrator };
                context.AddObject("WorkflowAgents", agent);
                // Each link needs both ends tracked by the context, which is why the agent is
                // added before linking.
                agentSkills.ForEach(skill => context.AddLink(agent, "Skills", skill));
                context.SaveChanges();
            });
        }

        public static void AgentAddSkills(string name, IEnumerable<string> skills, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                WorkflowAgent agent = FindAgent(context, name);
                // Skills already in the agent's expanded Skills collection are skipped, so naming
                // a skill the agent has adds no second link.
                foreach (Skill skill in SkillHelpers.FindSkills(context, skills).Where(s => !agent.Skills.Contains(s)))
                {
                    context.AddLink(agent, "Skills", skill);
                }

                context.SaveChanges();
            });
        }

        public static void AgentRemoveSkills(string name, IEnumerable<string> skills, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                WorkflowAgent agent = FindAgent(context, name);
                foreach (Skill skill in SkillHelpers.FindSkills(context, skills))
                {
                    // Removal is all or nothing: a single name the agent lacks throws before
                    // SaveChanges, so the earlier DeleteLink calls are never sent.
                    if (!agent.Skills.Contains(skill))
                    {
                        throw new InvalidOperationException("The agent '" + name + "' has no skill '" + skill.Name + "'.");
                    }

                    context.DeleteLink(agent, "Skills", skill);
                }

                context.SaveChanges();
            });
        }

        public static void RemoveWorkflowAgent(string name, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                context.DeleteObject(FindAgent(context, name));
                context.SaveChanges();
            });
        }

        public static IEnumerable<WorkflowAgent> GetWorkflowAgents(string repositoryRootUri)
        {
            // ToList runs the query inside CallMetaModel, so request errors are translated there,
            // and the expand fills each agent's Skills.
            return ModelContextFactory.CallMetaModel(repositoryRootUri, context => context.WorkflowAgents.Expand("Skills").ToList());
        }

        private static WorkflowAgent FindAgent(RepositoryModelEntities context, string name)
        {
            // Expanding Skills gives the add and remove checks the agent's current skills; Require
            // turns a missing agent into an InvalidOperationException that names it.
            return context.WorkflowAgents.Expand("Skills").Where(a => a.InstanceName == name).FirstOrDefault().Require("The agent '{0}' does not exist.", name);
        }
    }
}
