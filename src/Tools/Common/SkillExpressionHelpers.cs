/*
 * Installs, lists and removes the repository's workflow definition skill expressions, keyed by
 * name. An install parses the whole SkillExpressions file first, each element needing Name,
 * ProcessOrder and Expression, then adds new names or updates the ProcessOrder and Expression of
 * existing ones, saving everything at the end.
 */
namespace WellaNor.Tools.Common
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using WellaNor.Repository;
    using WellaNor.Repository.RepositoryModel;

    /// <summary>
    /// Workflow definition skill expressions in the repository.
    /// </summary>
    public static class SkillExpressionHelpers
    {
        /// <summary>
        /// Installs the expressions of a file; an existing name is updated.
        /// </summary>
        public static void InstallSkillExpressionConfig(string file, string repositoryRootUri)
        {
            // ProcessOrder is parsed with the invariant culture, so a value such as 2.5 or one
            // outside the int range throws during parsing, before the repository is touched.
            var expressions = ConfigFiles.Elements(file, "SkillExpressions", "SkillExpression").Select(e => new WorkflowDefinitionSkillExpression
            {
                Name = ConfigFiles.Attribute(e, "Name"),
                ProcessOrder = int.Parse(ConfigFiles.Attribute(e, "ProcessOrder"), CultureInfo.InvariantCulture),
                Expression = ConfigFiles.Attribute(e, "Expression")
            }).ToList();

            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                foreach (WorkflowDefinitionSkillExpression expression in expressions)
                {
                    // Only Name identifies an existing row; a match keeps its identity and gets
                    // the file's ProcessOrder and Expression.
                    WorkflowDefinitionSkillExpression existing = context.WorkflowDefinitionSkillExpressions.Where(x => x.Name == expression.Name).FirstOrDefault();
                    if (existing == null)
                    {
                        context.AddObject("WorkflowDefinitionSkillExpressions", expression);
                    }
                    else
                    {
                        existing.ProcessOrder = expression.ProcessOrder;
                        existing.Expression = expression.Expression;
                        context.UpdateObject(existing);
                    }
                }

                context.SaveChanges();
            });
        }

        public static IEnumerable<WorkflowDefinitionSkillExpression> GetSkillExpressions(string repositoryRootUri)
        {
            // Expressions are listed in ProcessOrder, lowest first, sorted in memory after ToList.
            return ModelContextFactory.CallMetaModel(repositoryRootUri, context => context.WorkflowDefinitionSkillExpressions.ToList().OrderBy(x => x.ProcessOrder).ToList());
        }

        public static void RemoveSkillExpression(string name, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                // An unknown name leaves FirstOrDefault at null, and Require is given the
                // does-not-exist message.
                context.DeleteObject(context.WorkflowDefinitionSkillExpressions.Where(x => x.Name == name).FirstOrDefault().Require("The skill expression '{0}' does not exist.", name));
                context.SaveChanges();
            });
        }
    }
}
