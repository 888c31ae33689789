namespace WellaNor.Repository.Core
{
    using System.Linq;
    using WellaNor.Repository.RepositoryModel;

    /// <summary>
    /// Reads and writes the repository's global properties.
    /// </summary>
    public static class GlobalPropertyHelper
    {
        /// <summary>
        /// Sets a global property, adding it when it is missing.
        /// </summary>
        public static void SetValue(string name, string value, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                GlobalProperty property = context.GlobalProperties.Where(p => p.Name == name).FirstOrDefault();
                if (property == null)
                {
                    context.AddObject("GlobalProperties", new GlobalProperty { Name = name, Value = value });
                }
                else
                {
                    property.Value = value;
                    context.UpdateObject(property);
                }

                context.SaveChanges();
            });
        }
    }
}
