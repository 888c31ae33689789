/*
 * Typed entry point to MetaModel.svc: each property returns a fresh query over one entity set,
 * named by the string passed to CreateQuery. That string must match the set name on the service
 * and the name the helpers pass to AddObject, such as "WorkflowAgents" and "GlobalProperties".
 * Nothing is sent until a query is enumerated, for example by FirstOrDefault or ToList in the
 * helpers.
 */
namespace WellaNor.Repository.RepositoryModel
{
    using System;
    using System.Data.Services.Client;

    /// <summary>
    /// The data service context of the repository's own model, MetaModel.svc.
    /// </summary>
    public class RepositoryModelEntities : DataServiceContext
    {
        /// <summary>
        /// ModelContextFactory.CreateModelContext builds contexts through Activator with a single
        /// Uri argument, so this constructor must keep that signature.
        /// </summary>
        public RepositoryModelEntities(Uri serviceRoot)
            : base(serviceRoot)
        {
        }

        public DataServiceQuery<Model> Models
        {
            get { return this.CreateQuery<Model>("Models"); }
        }

        /// <summary>
        /// The new modifier hides DataServiceContext.Entities, the list of tracked entity
        /// descriptors. Through a RepositoryModelEntities reference this returns the entity set
        /// query, but through a DataServiceContext reference it returns the base list.
        /// </summary>
        public new DataServiceQuery<RepositoryEntity> Entities
        {
            get { return this.CreateQuery<RepositoryEntity>("Entities"); }
        }

        public DataServiceQuery<EntityPermission> EntityPermissions
        {
            get { return this.CreateQuery<EntityPermission>("EntityPermissions"); }
        }

        public DataServiceQuery<RepositoryAssembly> RepositoryAssemblies
        {
            get { return this.CreateQuery<RepositoryAssembly>("RepositoryAssemblies"); }
        }

        public DataServiceQuery<WorkflowDefinition> WorkflowDefinitions
        {
            get { return this.CreateQuery<WorkflowDefinition>("WorkflowDefinitions"); }
        }

        public DataServiceQuery<WorkflowAgent> WorkflowAgents
        {
            get { return this.CreateQuery<WorkflowAgent>("WorkflowAgents"); }
        }

        public DataServiceQuery<Skill> Skills
        {
            get { return this.CreateQuery<Skill>("Skills"); }
        }

        public DataServiceQuery<SkillGroup> SkillGroups
        {
            get { return this.CreateQuery<SkillGroup>("SkillGroups"); }
        }

        public DataServiceQuery<WorkflowSchedule> WorkflowSchedules
        {
            get { return this.CreateQuery<WorkflowSchedule>("WorkflowSchedules"); }
        }

        public DataServiceQuery<EntityEventDefinition> EntityEventDefinitions
        {
            get { return this.CreateQuery<EntityEventDefinition>("EntityEventDefinitions"); }
        }

        public DataServiceQuery<OrchestratorTask> OrchestratorTasks
        {
            get { return this.CreateQuery<OrchestratorTask>("OrchestratorTasks"); }
        }

        public DataServiceQuery<WorkflowDefinitionSkillExpression> WorkflowDefinitionSkillExpressions
        {
            get { return this.CreateQuery<WorkflowDefinitionSkillExpression>("WorkflowDefinitionSkillExpressions"); }
        }

        public DataServiceQuery<GlobalProperty> GlobalProperties
        {
            get { return this.CreateQuery<GlobalProperty>("GlobalProperties"); }
        }

        public DataServiceQuery<EmailTemplate> EmailTemplates
        {
            get { return this.CreateQuery<EmailTemplate>("EmailTemplates"); }
        }
    }
}
