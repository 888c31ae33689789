/*
 * Creates, lists and removes skills and skill groups in the repository, with each skill optionally
 * linked to one group. Groups are identified by a caller-supplied integer id and by a name, and
 * skills by name only. FindSkills resolves names within a context the caller supplies and is the
 * only member here that does not make its own CallMetaModel call.
 */
namespace WellaNor.Tools.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using WellaNor.Repository;
    using WellaNor.Repository.RepositoryModel;

    /// <summary>
    /// Skills and skill groups in the repository.
    /// </summary>
    public static class SkillHelpers
    {
        public static void CreateSkillGroup(int id, string name, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                // A clash on either the id or the name blocks creation: id 5 with a new name fails
                // if group 5 exists.
                if (context.SkillGroups.Where(g => g.Id == id || g.Name == name).FirstOrDefault() != null)
                {
                    throw new InvalidOperationException("A skill group with the id " + id + " or the name '" + name + "' already exists.");
                }

                context.AddObject("SkillGroups", new SkillGroup { Id = id, Name = name });
                context.SaveChanges();
            });
        }

        public static IEnumerable<SkillGroup> GetSkillGroups(string repositoryRootUri)
        {
            return ModelContextFactory.CallMetaModel(repositoryRootUri, context => context.SkillGroups.ToList());
        }

        public static void RemoveSkillGroup(int id, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                // Groups are loaded into memory before the id is matched.
                context.DeleteObject(context.SkillGroups.ToList().FirstOrDefault(g => g.Id == id).Require("There is no skill group with the id {0}.", id));
                context.SaveChanges();
            });
        }

        /// <summary>
        /// Creates a skill, in the group of the given id unless that is -1.
        /// </summary>
        public static void CreateSkill(string name, int groupId, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                if (context.Skills.Where(s => s.Name == name).FirstOrDefault() != null)
                {
                    throw new InvalidOperationException("The skill '" + name + "' already exists.");
                }

                // Only -1 means no group, and any other id, including 0, must match an existing
                // group.
                SkillGroup group = groupId == -1 ? null : context.SkillGroups.ToList().FirstOrDefault(g => g.Id == groupId).Require("There is no skill group with the id {0}.", groupId);
                var skill = new Skill { Name = name };
                context.AddObject("Skills", skill);
                if (group != null)
                {
                    // The link is set only after the skill has been added to the context.
                    context.SetLink(skill, "SkillGroup", group);
                }

                context.SaveChanges();
            });
        }

        public static IEnumerable<Skill> GetSkillsExpandGroup(string repositoryRootUri)
        {
            return ModelContextFactory.CallMetaModel(repositoryRootUri, context => context.Skills.Expand("SkillGroup").ToList());
        }

        public static void RemoveSkill(string name, string repositoryRootUri)
        {
            ModelContextFactory.CallMetaModel(repositoryRootUri, context =>
            {
                context.DeleteObject(context.Skills.Where(s => s.Name == name).FirstOrDefault().Require("The skill '{0}' does not exist.", name));
                context.SaveChanges();
            });
        }

        /// <summary>
        /// Gets the skills of the given names; each must exist.
        /// </summary>
        internal static List<Skill> FindSkills(RepositoryModelEntities context, IEnumerable<string> names)
        {
            // A null name list gives an empty result. Names are looked up one query each, in input
            // order, and a repeated name yields that skill twice.
            return (names ?? Enumerable.Empty<string>()).Select(name => context.Skills.Where(s => s.Name == name).FirstOrDefault().Require("The skill '{0}' does not exist.", name)).ToList();
        }
    }
}
