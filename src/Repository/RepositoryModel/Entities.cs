/*
 * Declares the client-side shapes of the records served by MetaModel.svc, which
 * RepositoryModelEntities queries and the helpers create, link and update. Each class is marked
 * with DataServiceKey on Id, so the data service client identifies and tracks instances by that
 * property. Reference and collection properties link the records: models to entities, entities to
 * permissions, workflow definitions and agents to skills, skills to a group, and event definitions
 * to a workflow and an entity. These links are filled only when a query expands them.
 */
namespace WellaNor.Repository.RepositoryModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.Data.Services.Common;

    [DataServiceKey("Id")]
    public class Model
    {
        /// <summary>
        /// Starting the collection empty lets code add to, or test, a new object's navigation
        /// collection without a null check; RepositoryEntity, WorkflowDefinition and WorkflowAgent
        /// do the same.
        /// </summary>
        public Model()
        {
            this.Entities = new Collection<RepositoryEntity>();
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public string FileName { get; set; }

        public string ConnectionString { get; set; }

        public Collection<RepositoryEntity> Entities { get; set; }
    }

    [DataServiceKey("Id")]
    public class RepositoryEntity
    {
        public RepositoryEntity()
        {
            this.EntityPermissions = new Collection<EntityPermission>();
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public string EntitySetName { get; set; }

        public Collection<EntityPermission> EntityPermissions { get; set; }
    }

    [DataServiceKey("Id")]
    public class EntityPermission
    {
        public int Id { get; set; }

        public string TaskName { get; set; }

        public string PermissionType { get; set; }
    }

    [DataServiceKey("Id")]
    public class RepositoryAssembly
    {
        public int Id { get; set; }

        public string FileName { get; set; }

        public string FullyQualifiedName { get; set; }

        public byte[] Content { get; set; }
    }

    [DataServiceKey("Id")]
    public class WorkflowDefinition
    {
        public WorkflowDefinition()
        {
            this.Skills = new Collection<Skill>();
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public int Revision { get; set; }

        public string Content { get; set; }

        public string Description { get; set; }

        public bool IsProtected { get; set; }

        public bool RunOneOnly { get; set; }

        public DateTime CreatedDatetime { get; set; }

        public Collection<Skill> Skills { get; set; }
    }

    [DataServiceKey("Id")]
    public class WorkflowAgent
    {
        public WorkflowAgent()
        {
            this.Skills = new Collection<Skill>();
        }

        public int Id { get; set; }

        /// <summary>
        /// AgentHelpers matches its name parameter against this property, both to find an agent and
        /// to refuse a duplicate.
        /// </summary>
        public string InstanceName { get; set; }

        public string FriendlyName { get; set; }

        public string Description { get; set; }

        public bool IsOrchestrator { get; set; }

        /// <summary>
        /// Filled when the query expands Skills, as AgentHelpers does. Adding to it locally does
        /// not create a link on the service; that needs AddLink on the context.
        /// </summary>
        public Collection<Skill> Skills { get; set; }
    }

    [DataServiceKey("Id")]
    public class Skill
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public SkillGroup SkillGroup { get; set; }
    }

    [DataServiceKey("Id")]
    public class SkillGroup
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }

    [DataServiceKey("Id")]
    public class WorkflowSchedule
    {
        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// These schedule fields are nullable, so a schedule can leave its start, interval or
        /// monthly occurrence unset.
        /// </summary>
        public DateTime? StartDatetime { get; set; }

        public int? IntervalMinutes { get; set; }

        public string TimeOfDay { get; set; }

        public string DayOfWeek { get; set; }

        public int? OccurrenceOfMonth { get; set; }
    }

    [DataServiceKey("Id")]
    public class EntityEventDefinition
    {
        public int Id { get; set; }

        public WorkflowDefinition WorkflowDefinition { get; set; }

        /// <summary>
        /// The property is named Entity while its type is RepositoryEntity, so an expand path must
        /// use Entity.
        /// </summary>
        public RepositoryEntity Entity { get; set; }
    }

    [DataServiceKey("Id")]
    public class OrchestratorTask
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int Revision { get; set; }

        public string Content { get; set; }

        public string Description { get; set; }

        public int ExecutionIntervalSeconds { get; set; }

        public DateTime CreatedDatetime { get; set; }
    }

    [DataServiceKey("Id")]
    public class WorkflowDefinitionSkillExpression
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int ProcessOrder { get; set; }

        public string Expression { get; set; }
    }

    [DataServiceKey("Id")]
    public class GlobalProperty
    {
        public int Id { get; set; }

        /// <summary>
        /// GlobalPropertyHelper.SetValue looks a property up by this name. It adds a new record
        /// when none matches and otherwise updates Value.
        /// </summary>
        public string Name { get; set; }

        public string Value { get; set; }
    }

    [DataServiceKey("Id")]
    public class EmailTemplate
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }
    }
}
