/*
 * Runs skill-group, skill and agent commands through the tool and checks the text tables the list
 * commands print, including that removed entries vanish. The last test starts a second stub
 * repository server and passes its address as /RepositoryRootUri to check agent commands against a
 * root other than the default.
 */
namespace Repoutil.Tests
{
    using System;
    using Xunit;
    using RepositoryServer = WellaNor.Stubs.RepositoryServer.RepositoryServer;

    public class SkillAndAgentTests
    {
        [Fact]
        public void GroupsAndSkillsAreInstalledListedAndRemoved()
        {
            string group = Repo.Unique("G"), skill = Repo.Unique("S"), loose = Repo.Unique("L");
            // Random.Next excludes its upper bound, so the id lies between 1000 and 999999.
            int id = new Random().Next(1000, 1000000);
            Repo.Ok("SkillGroup-Install", "/Id:" + id, "/Name:" + group);
            Repo.Ok("Skill-Install", "/Name:" + skill, "/Id:" + id);
            Repo.Ok("Skill-Install", "/Name:" + loose);

            Assert.Contains("| " + id.ToString().PadRight(5) + " | " + group, Repo.Ok("SkillGroup-List"));
            string skills = Repo.Ok("Skill-List");
            // A grouped skill's row is followed by its group's name; the loose skill's group
            // column is blank.
            Assert.Matches(skill + @"\s+\| " + group + " ", skills);
            Assert.Matches(loose + @"\s+\|\s+\|", skills);

            Repo.Ok("Skill-Uninstall", "/Name:" + loose);
            Repo.Ok("SkillGroup-Uninstall", "/Id:" + id);
            Assert.DoesNotContain(loose, Repo.Ok("Skill-List"));
            Assert.DoesNotContain(group, Repo.Ok("SkillGroup-List"));
        }

        [Fact]
        public void WrongSkillCommandsSayWhyAndFail()
        {
            string skill = Repo.Unique("S");
            Repo.Ok("Skill-Install", "/Name:" + skill);
            Repo.Fails("There is no skill group with the id 987654321.", "Skill-Install", "/Name:" + Repo.Unique("S"), "/Id:987654321");
            Repo.Fails("The skill '" + skill + "' already exists.", "Skill-Install", "/Name:" + skill);
            Repo.Fails("The skill 'Nope' does not exist.", "Skill-Uninstall", "/Name:Nope");
            // One missing skill in the list makes the whole agent install fail, naming that skill.
            Repo.Fails("The skill 'Nope' does not exist.", "Agent-Install", "/Name:" + Repo.Unique("A"), "/Skills:" + skill + ",Nope");
        }

        [Fact]
        public void AgentGetsSkillsAddedAndRemovedAndIsUninstalled()
        {
            string agent = Repo.Unique("A"), first = Repo.Unique("S"), second = Repo.Unique("S"), third = Repo.Unique("S");
            foreach (string skill in new[] { first, second, third })
            {
                Repo.Ok("Skill-Install", "/Name:" + skill);
            }

            // The skill list accepts a space after the comma; /IsOrchestrator:Y shows as O in the
            // row.
            Repo.Ok("Agent-Install", "/Name:" + agent, "/Skills:" + first + ", " + second, "/IsOrchestrator:Y");
            Repo.Ok("Agent-Add-Skills", "/Name:" + agent, "/Skills:" + third);
            Repo.Ok("Agent-Remove-Skills", "/Name:" + agent, "/Skills:" + first);
            // After adding the third and removing the first, the row lists second then third.
            Assert.Contains("| " + agent.PadRight(26) + " | " + (second + ", " + third).PadRight(29) + " | O ", Repo.Ok("Agent-List"));

            Repo.Ok("Agent-Uninstall", "/Name:" + agent);
            Assert.DoesNotContain(agent, Repo.Ok("Agent-List"));
        }

        [Fact]
        public void AgentCommandsActOnTheGivenRoot()
        {
            const string Other = "http://127.0.0.1:18091/";
            using (RepositoryServer.Start(Other))
            {
                string agent = Repo.Unique("W");
                Repo.Ok("Agent-Install", "/Name:" + agent, "/RepositoryRootUri:" + Other);
                // An agent on the other root with no skills shows an empty skills column and W,
                // and is absent from the default root's list.
                Assert.Contains("| " + agent.PadRight(26) + " | " + string.Empty.PadRight(29) + " | W ", Repo.Ok("Agent-List", "/RepositoryRootUri:" + Other));
                Assert.DoesNotContain(agent, Repo.Ok("Agent-List"));
            }
        }
    }
}
