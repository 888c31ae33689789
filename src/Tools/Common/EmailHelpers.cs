/*
 * Installs the email templates listed in an EmailTemplates XML file into the repository, updating
 * any template whose name already exists. The whole file is parsed and every body read from disk
 * before the repository callback runs, so a bad element or a missing body file stops the install
 * before anything is added or saved.
 */
namespace WellaNor.Tools.Common
{
    using System.IO;
    using System.Linq;
    using WellaNor.Repository;
    using WellaNor.Repository.RepositoryModel;

    /// <summary>
    /// Email templates in the repository.
    /// </summary>
    public static class EmailHelpers
    {
        /// <summary>
        /// Installs the templates of a config file, each body read from its file in the template path; an existing name is updated.
        /// </summary>
        public static void InstallFromConfig(string configFile, string templatePath, string repositoryRootUri)
        {
            // Name and File are required through ConfigFiles.Attribute, while Subject is optional
            // and may be null. File is combined with templatePath, so File="welcome.html" with
            // templatePath C:\t reads C:\t\welcome.html.
            var templates = ConfigFiles.Elements(configFile, "EmailTemplates", "EmailTemplate").Select(e => new EmailTemplate
            {
                Name = ConfigFiles.Attribute(e, "Name"),
                Subject = (string)e.Attribute("Subject"),
                Body = File.ReadAllText(Path.Combine(templatePath, ConfigFiles.Attribute(e, "File")))
            }).ToList();

            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                foreach (EmailTemplate template in templates)
                {
                    EmailTemplate existing = context.EmailTemplates.Where(t => t.Name == template.Name).FirstOrDefault();
                    if (existing == null)
                    {
                        context.AddObject("EmailTemplates", template);
                    }
                    else
                    {
                        existing.Subject = template.Subject;
                        existing.Body = template.Body;
                        context.UpdateObject(existing);
                    }
                }

                // One SaveChanges covers every add and update from the file.
                context.SaveChanges();
            });
        }
    }
}
