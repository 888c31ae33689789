namespace WellaNor.Repository.SecurityModel
{
    using System;
    using System.Data.Services.Client;
    using System.Data.Services.Common;

    /// <summary>
    /// The data service context of SecurityModel.svc, which tells the tasks of the calling identity.
    /// </summary>
    public class SecurityModelContext : DataServiceContext
    {
        public SecurityModelContext(Uri serviceRoot)
            : base(serviceRoot)
        {
        }

        public DataServiceQuery<IdentityTask> IdentityTasks
        {
            get { return this.CreateQuery<IdentityTask>("IdentityTasks"); }
        }
    }

    [DataServiceKey("Id")]
    public class IdentityTask
    {
        public int Id { get; set; }

        public string TaskDefinitionName { get; set; }
    }
}
