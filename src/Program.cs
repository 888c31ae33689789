/*
 * Entry point that builds one CommandLineParser holding every subcommand definition, grouped by
 * area. It parses the arguments and applies the certificate-warning option. It then runs the
 * chosen subcommand and prints a final success or failure line. Parse errors are caught here,
 * while errors inside commands are already caught by each command's own Execute. The return value
 * becomes the process exit code.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using WellaNor.Common.Parsing;
using WellaNor.Tools.Repoutil.Commands;

namespace WellaNor.Tools.Repoutil
{
    public static class Program
    {
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public static int Main(string[] args)
        {
            // This runs before the parser or any command definition is created.
            AssemblyResolver.Initialize(null);
            // The result starts as Failed and changes only when ExecuteSubCommand returns a value.
            var retval = (int)ExitCode.Failed;

            // Each CommandDefinition getter builds a new object, so every subcommand is defined
            // once per run, in this list.
            var parser = new CommandLineParser
            {
                SubCommands =
                {
                    // Agent
                    AgentInstallCommand.CommandDefinition,
                    AgentAddSkillsCommand.CommandDefinition,
                    AgentRemoveSkillsCommand.CommandDefinition,
                    AgentListCommand.CommandDefinition,
                    AgentUninstallCommand.CommandDefinition,

                    // Assembly
                    AssemblyInstallCommand.CommandDefinition,
                    AssemblySqlInstallCommand.CommandDefinition,
                    AssemblyListCommand.CommandDefinition,
                    AssemblyUninstallCommand.CommandDefinition,
                    
                    // Email templates
                    EmailTemplateInstall.CommandDefinition,

                    // Events
                    EventsInstallCommand.CommandDefinition,
                    EventsListCommand.CommandDefinition,
                    EventsUninstallCommand.CommandDefinition,
                    
                    // Model
                    ModelConfigImportCommand.CommandDefinition,
                    ModelConfigExportCommand.CommandDefinition,
                    ModelListCommand.CommandDefinition,
                    ModelInstallCommand.CommandDefinition,
                    ModelUninstallCommand.CommandDefinition,
                    ModelCheckCommand.CommandDefinition,                    

                    // Schedules
                    SchedulesListCommand.CommandDefinition,
                    SchedulesInstallCommand.CommandDefinition,
                    SchedulesUninstallCommand.CommandDefinition,
                    
                    // Skill
                    SkillInstallCommand.CommandDefinition,
                    SkillListCommand.CommandDefinition,
                    SkillUninstallCommand.CommandDefinition,
                    
                    // Skill group
                    SkillGroupInstallCommand.CommandDefinition,
                    SkillGroupListCommand.CommandDefinition,
                    SkillGroupUninstallCommand.CommandDefinition,
                    // Expression
                    SkillExpressionInstallCommand.CommandDefinition,
                    SkillExpressionUninstallConfigCommand.CommandDefinition,
                    SkillExpressionListConfigCommand.CommandDefinition,

                    // Orchestrator Task
                    OrchestratorTaskInstallCommand.CommandDefinition,
                    OrchestratorTaskListCommand.CommandDefinition,
                    OrchestratorTaskNewVersionCommand.CommandDefinition,
                    OrchestratorTaskRollbackCommand.CommandDefinition,
                    OrchestratorTaskUninstallCommand.CommandDefinition,
                    OrchestratorTaskUpdateCommand.CommandDefinition,
                        
                    // Global property
                    GlobalPropertySetValue.CommandDefinition,

                    //Workflow,
                    WorkflowInstallCommand.CommandDefinition,
                    WorkflowRollbackCommand.CommandDefinition,
                    WorkflowListCommand.CommandDefinition,
                    WorkflowUninstallCommand.CommandDefinition,
                    WorkflowUpdateCommand.CommandDefinition
                }
            };

            try
            {
                parser.Parse(args);

                // This is called after Parse and before any subcommand runs, so the setting
                // applies to every command.
                Helpers.ForceIgnoreServerCertificateWarningsIfSpecified();

                // The chosen subcommand's Execute result is passed through unchanged as the exit
                // code.
                retval = parser.ExecuteSubCommand();
            }
            catch (CommandParseException ex)
            {
                // Only CommandParseException is handled here. Any other exception from Parse or
                // ExecuteSubCommand leaves Main unhandled.
                Console.WriteLine(RepoutilStrings.ErrorParsingCommand);
                Console.WriteLine(ex.Message);
                retval = (int) ExitCode.Failed;
            }

            // Any positive value is reported as failure. Zero or a negative value prints the
            // success line.
            if (retval > 0)
            {
                Console.WriteLine(RepoutilStrings.CommandFailed);
            }
            else
            {
                Console.WriteLine(RepoutilStrings.CommandCompletedSuccessfully);
            }

            // Because Main returns int, this value becomes the process exit code seen by the
            // calling shell or script.
            return retval;
        }
    }
}
