#pragma warning disable 1591

namespace WellaNor.Tools.Repoutil {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class RepoutilStrings {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RepoutilStrings() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WellaNor.Tools.Repoutil.RepoutilStrings", typeof(RepoutilStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string AgentNameHeader {
            get {
                return ResourceManager.GetString("AgentNameHeader", resourceCulture);
            }
        }
        
        internal static string AgentRoleHeader {
            get {
                return ResourceManager.GetString("AgentRoleHeader", resourceCulture);
            }
        }
        
        internal static string AzManFailedToInitialize {
            get {
                return ResourceManager.GetString("AzManFailedToInitialize", resourceCulture);
            }
        }
        
        internal static string CommandCompletedSuccessfully {
            get {
                return ResourceManager.GetString("CommandCompletedSuccessfully", resourceCulture);
            }
        }
        
        internal static string CommandFailed {
            get {
                return ResourceManager.GetString("CommandFailed", resourceCulture);
            }
        }
        
        internal static string CreateAgentHelp {
            get {
                return ResourceManager.GetString("CreateAgentHelp", resourceCulture);
            }
        }
        
        internal static string EntityCannotBeFound {
            get {
                return ResourceManager.GetString("EntityCannotBeFound", resourceCulture);
            }
        }
        
        internal static string EntityHeaderName {
            get {
                return ResourceManager.GetString("EntityHeaderName", resourceCulture);
            }
        }
        
        internal static string ErrorParsingCommand {
            get {
                return ResourceManager.GetString("ErrorParsingCommand", resourceCulture);
            }
        }
        
        internal static string ErrorParsingCommand1 {
            get {
                return ResourceManager.GetString("ErrorParsingCommand1", resourceCulture);
            }
        }
        
        internal static string EventFileFormattedIncorrectly {
            get {
                return ResourceManager.GetString("EventFileFormattedIncorrectly", resourceCulture);
            }
        }
        
        internal static string FailedToParseConfigurationSetting {
            get {
                return ResourceManager.GetString("FailedToParseConfigurationSetting", resourceCulture);
            }
        }
        
        internal static string FilenameHeader {
            get {
                return ResourceManager.GetString("FilenameHeader", resourceCulture);
            }
        }
        
        internal static string FilenamePrompt {
            get {
                return ResourceManager.GetString("FilenamePrompt", resourceCulture);
            }
        }
        
        internal static string HelpAgentAddSkills {
            get {
                return ResourceManager.GetString("HelpAgentAddSkills", resourceCulture);
            }
        }
        
        internal static string HelpAgentDescriptionArgument {
            get {
                return ResourceManager.GetString("HelpAgentDescriptionArgument", resourceCulture);
            }
        }
        
        internal static string HelpAgentFriendlyNameArgument {
            get {
                return ResourceManager.GetString("HelpAgentFriendlyNameArgument", resourceCulture);
            }
        }
        
        internal static string HelpAgentInstanceNameArgument {
            get {
                return ResourceManager.GetString("HelpAgentInstanceNameArgument", resourceCulture);
            }
        }
        
        internal static string HelpAgentIsOrchestratorArgument {
            get {
                return ResourceManager.GetString("HelpAgentIsOrchestratorArgument", resourceCulture);
            }
        }
        
        internal static string HelpAgentList {
            get {
                return ResourceManager.GetString("HelpAgentList", resourceCulture);
            }
        }
        
        internal static string HelpAgentRemoveSkills {
            get {
                return ResourceManager.GetString("HelpAgentRemoveSkills", resourceCulture);
            }
        }
        
        internal static string HelpAssemblyFileArgument {
            get {
                return ResourceManager.GetString("HelpAssemblyFileArgument", resourceCulture);
            }
        }
        
        internal static string HelpAssemblyList {
            get {
                return ResourceManager.GetString("HelpAssemblyList", resourceCulture);
            }
        }
        
        internal static string HelpAssemblyUninstall {
            get {
                return ResourceManager.GetString("HelpAssemblyUninstall", resourceCulture);
            }
        }
        
        internal static string HelpAuthorizationInfoArgument {
            get {
                return ResourceManager.GetString("HelpAuthorizationInfoArgument", resourceCulture);
            }
        }
        
        internal static string HelpCatalogArgument {
            get {
                return ResourceManager.GetString("HelpCatalogArgument", resourceCulture);
            }
        }
        
        internal static string HelpCheckModel {
            get {
                return ResourceManager.GetString("HelpCheckModel", resourceCulture);
            }
        }
        
        internal static string HelpEmailTemplateConfigFile {
            get {
                return ResourceManager.GetString("HelpEmailTemplateConfigFile", resourceCulture);
            }
        }
        
        internal static string HelpEmailTemplateInstall {
            get {
                return ResourceManager.GetString("HelpEmailTemplateInstall", resourceCulture);
            }
        }
        
        internal static string HelpEmailTemplatePath {
            get {
                return ResourceManager.GetString("HelpEmailTemplatePath", resourceCulture);
            }
        }
        
        internal static string HelpEventConfigArgument {
            get {
                return ResourceManager.GetString("HelpEventConfigArgument", resourceCulture);
            }
        }
        
        internal static string HelpEventsInstall {
            get {
                return ResourceManager.GetString("HelpEventsInstall", resourceCulture);
            }
        }
        
        internal static string HelpEventsList {
            get {
                return ResourceManager.GetString("HelpEventsList", resourceCulture);
            }
        }
        
        internal static string HelpEventsUninstall {
            get {
                return ResourceManager.GetString("HelpEventsUninstall", resourceCulture);
            }
        }
        
        internal static string HelpExistingAgentArgument {
            get {
                return ResourceManager.GetString("HelpExistingAgentArgument", resourceCulture);
            }
        }
        
        internal static string HelpFileArgument {
            get {
                return ResourceManager.GetString("HelpFileArgument", resourceCulture);
            }
        }
        
        internal static string HelpForceInstallArgument {
            get {
                return ResourceManager.GetString("HelpForceInstallArgument", resourceCulture);
            }
        }
        
        internal static string HelpInstallAssembly {
            get {
                return ResourceManager.GetString("HelpInstallAssembly", resourceCulture);
            }
        }
        
        internal static string HelpInstalledModels {
            get {
                return ResourceManager.GetString("HelpInstalledModels", resourceCulture);
            }
        }
        
        internal static string HelpInstallModel {
            get {
                return ResourceManager.GetString("HelpInstallModel", resourceCulture);
            }
        }
        
        internal static string HelpInstallSqlAssembly {
            get {
                return ResourceManager.GetString("HelpInstallSqlAssembly", resourceCulture);
            }
        }
        
        internal static string HelpModelParameter {
            get {
                return ResourceManager.GetString("HelpModelParameter", resourceCulture);
            }
        }
        
        internal static string HelpPasswordArgument {
            get {
                return ResourceManager.GetString("HelpPasswordArgument", resourceCulture);
            }
        }
        
        internal static string HelpPropertyNameArgument {
            get {
                return ResourceManager.GetString("HelpPropertyNameArgument", resourceCulture);
            }
        }
        
        internal static string HelpPropertySetValue {
            get {
                return ResourceManager.GetString("HelpPropertySetValue", resourceCulture);
            }
        }
        
        internal static string HelpPropertyValueArgument {
            get {
                return ResourceManager.GetString("HelpPropertyValueArgument", resourceCulture);
            }
        }
        
        internal static string HelpRemoveAgent {
            get {
                return ResourceManager.GetString("HelpRemoveAgent", resourceCulture);
            }
        }
        
        internal static string HelpScheduleArgument {
            get {
                return ResourceManager.GetString("HelpScheduleArgument", resourceCulture);
            }
        }
        
        internal static string HelpScheduleConfigArgument {
            get {
                return ResourceManager.GetString("HelpScheduleConfigArgument", resourceCulture);
            }
        }
        
        internal static string HelpSchedulesInstall {
            get {
                return ResourceManager.GetString("HelpSchedulesInstall", resourceCulture);
            }
        }
        
        internal static string HelpSchedulesList {
            get {
                return ResourceManager.GetString("HelpSchedulesList", resourceCulture);
            }
        }
        
        internal static string HelpSchedulesUninstall {
            get {
                return ResourceManager.GetString("HelpSchedulesUninstall", resourceCulture);
            }
        }
        
        internal static string HelpServerArgument {
            get {
                return ResourceManager.GetString("HelpServerArgument", resourceCulture);
            }
        }
        
        internal static string HelpSkillCreate {
            get {
                return ResourceManager.GetString("HelpSkillCreate", resourceCulture);
            }
        }
        
        internal static string HelpSkillExpressionInstall {
            get {
                return ResourceManager.GetString("HelpSkillExpressionInstall", resourceCulture);
            }
        }
        
        internal static string HelpSkillExpressionList {
            get {
                return ResourceManager.GetString("HelpSkillExpressionList", resourceCulture);
            }
        }
        
        internal static string HelpSkillExpressionUninstall {
            get {
                return ResourceManager.GetString("HelpSkillExpressionUninstall", resourceCulture);
            }
        }
        
        internal static string HelpSkillGroupCreate {
            get {
                return ResourceManager.GetString("HelpSkillGroupCreate", resourceCulture);
            }
        }
        
        internal static string HelpSkillGroupIdArgument {
            get {
                return ResourceManager.GetString("HelpSkillGroupIdArgument", resourceCulture);
            }
        }
        
        internal static string HelpSkillGroupList {
            get {
                return ResourceManager.GetString("HelpSkillGroupList", resourceCulture);
            }
        }
        
        internal static string HelpSkillGroupNameArgument {
            get {
                return ResourceManager.GetString("HelpSkillGroupNameArgument", resourceCulture);
            }
        }
        
        internal static string HelpSkillGroupRemove {
            get {
                return ResourceManager.GetString("HelpSkillGroupRemove", resourceCulture);
            }
        }
        
        internal static string HelpSkillList {
            get {
                return ResourceManager.GetString("HelpSkillList", resourceCulture);
            }
        }
        
        internal static string HelpSkillNameArgument {
            get {
                return ResourceManager.GetString("HelpSkillNameArgument", resourceCulture);
            }
        }
        
        internal static string HelpSkillRemove {
            get {
                return ResourceManager.GetString("HelpSkillRemove", resourceCulture);
            }
        }
        
        internal static string HelpSkillsAddArgument {
            get {
                return ResourceManager.GetString("HelpSkillsAddArgument", resourceCulture);
            }
        }
        
        internal static string HelpSkillsArgument {
            get {
                return ResourceManager.GetString("HelpSkillsArgument", resourceCulture);
            }
        }
        
        internal static string HelpSkillsRemoveArgument {
            get {
                return ResourceManager.GetString("HelpSkillsRemoveArgument", resourceCulture);
            }
        }
        
        internal static string HelpTaskDefinitionArgument {
            get {
                return ResourceManager.GetString("HelpTaskDefinitionArgument", resourceCulture);
            }
        }
        
        internal static string HelpTaskDescriptionArgument {
            get {
                return ResourceManager.GetString("HelpTaskDescriptionArgument", resourceCulture);
            }
        }
        
        internal static string HelpTaskExecutionIntervalArgument {
            get {
                return ResourceManager.GetString("HelpTaskExecutionIntervalArgument", resourceCulture);
            }
        }
        
        internal static string HelpTaskInstall {
            get {
                return ResourceManager.GetString("HelpTaskInstall", resourceCulture);
            }
        }
        
        internal static string HelpTaskList {
            get {
                return ResourceManager.GetString("HelpTaskList", resourceCulture);
            }
        }
        
        internal static string HelpTaskNameArgument {
            get {
                return ResourceManager.GetString("HelpTaskNameArgument", resourceCulture);
            }
        }
        
        internal static string HelpTaskNewVersion {
            get {
                return ResourceManager.GetString("HelpTaskNewVersion", resourceCulture);
            }
        }
        
        internal static string HelpTaskRevisionArgument {
            get {
                return ResourceManager.GetString("HelpTaskRevisionArgument", resourceCulture);
            }
        }
        
        internal static string HelpTaskRollback {
            get {
                return ResourceManager.GetString("HelpTaskRollback", resourceCulture);
            }
        }
        
        internal static string HelpTaskUninstall {
            get {
                return ResourceManager.GetString("HelpTaskUninstall", resourceCulture);
            }
        }
        
        internal static string HelpTaskUpdate {
            get {
                return ResourceManager.GetString("HelpTaskUpdate", resourceCulture);
            }
        }
        
        internal static string HelpUninstallWorkflow {
            get {
                return ResourceManager.GetString("HelpUninstallWorkflow", resourceCulture);
            }
        }
        
        internal static string HelpUserArgument {
            get {
                return ResourceManager.GetString("HelpUserArgument", resourceCulture);
            }
        }
        
        internal static string HelpWorkflowDefinitionArgument {
            get {
                return ResourceManager.GetString("HelpWorkflowDefinitionArgument", resourceCulture);
            }
        }
        
        internal static string HelpWorkflowDescriptionArgument {
            get {
                return ResourceManager.GetString("HelpWorkflowDescriptionArgument", resourceCulture);
            }
        }
        
        internal static string HelpWorkflowInstall {
            get {
                return ResourceManager.GetString("HelpWorkflowInstall", resourceCulture);
            }
        }
        
        internal static string HelpWorkflowList {
            get {
                return ResourceManager.GetString("HelpWorkflowList", resourceCulture);
            }
        }
        
        internal static string HelpWorkflowNameArgument {
            get {
                return ResourceManager.GetString("HelpWorkflowNameArgument", resourceCulture);
            }
        }
        
        internal static string HelpWorkflowPriorityArgument {
            get {
                return ResourceManager.GetString("HelpWorkflowPriorityArgument", resourceCulture);
            }
        }
        
        internal static string HelpWorkflowRevisionArgument {
            get {
                return ResourceManager.GetString("HelpWorkflowRevisionArgument", resourceCulture);
            }
        }
        
        internal static string HelpWorkflowRollback {
            get {
                return ResourceManager.GetString("HelpWorkflowRollback", resourceCulture);
            }
        }
        
        internal static string HelpWorkflowRunOneOnlyArgument {
            get {
                return ResourceManager.GetString("HelpWorkflowRunOneOnlyArgument", resourceCulture);
            }
        }
        
        internal static string HelpWorkflowSkillExpressionConfigArgument {
            get {
                return ResourceManager.GetString("HelpWorkflowSkillExpressionConfigArgument", resourceCulture);
            }
        }
        
        internal static string HelpWorkflowSkillExpressionNameArgument {
            get {
                return ResourceManager.GetString("HelpWorkflowSkillExpressionNameArgument", resourceCulture);
            }
        }
        
        internal static string HelpWorkflowSkillsArgument {
            get {
                return ResourceManager.GetString("HelpWorkflowSkillsArgument", resourceCulture);
            }
        }
        
        internal static string HelpWorkflowUpdate {
            get {
                return ResourceManager.GetString("HelpWorkflowUpdate", resourceCulture);
            }
        }
        
        internal static string IISResetRestart {
            get {
                return ResourceManager.GetString("IISResetRestart", resourceCulture);
            }
        }
        
        internal static string MissingMetaModelDb {
            get {
                return ResourceManager.GetString("MissingMetaModelDb", resourceCulture);
            }
        }
        
        internal static string ModelConnectionInfoInvalid {
            get {
                return ResourceManager.GetString("ModelConnectionInfoInvalid", resourceCulture);
            }
        }
        
        internal static string ModelDataUrlPrompt {
            get {
                return ResourceManager.GetString("ModelDataUrlPrompt", resourceCulture);
            }
        }
        
        internal static string ModelNameHeader {
            get {
                return ResourceManager.GetString("ModelNameHeader", resourceCulture);
            }
        }
        
        internal static string ModelNotInstalled {
            get {
                return ResourceManager.GetString("ModelNotInstalled", resourceCulture);
            }
        }
        
        internal static string NoAssembliesInFile {
            get {
                return ResourceManager.GetString("NoAssembliesInFile", resourceCulture);
            }
        }
        
        internal static string NoClrTypesInAssembly {
            get {
                return ResourceManager.GetString("NoClrTypesInAssembly", resourceCulture);
            }
        }
        
        internal static string NoEntityAccess {
            get {
                return ResourceManager.GetString("NoEntityAccess", resourceCulture);
            }
        }
        
        internal static string NoModelsInClrType {
            get {
                return ResourceManager.GetString("NoModelsInClrType", resourceCulture);
            }
        }
        
        internal static string NoSqlConnectivity {
            get {
                return ResourceManager.GetString("NoSqlConnectivity", resourceCulture);
            }
        }
        
        internal static string RepositoryModelCheckError {
            get {
                return ResourceManager.GetString("RepositoryModelCheckError", resourceCulture);
            }
        }
        
        internal static string ScheduleIdHeader {
            get {
                return ResourceManager.GetString("ScheduleIdHeader", resourceCulture);
            }
        }
        
        internal static string ScheduleModeHeader {
            get {
                return ResourceManager.GetString("ScheduleModeHeader", resourceCulture);
            }
        }
        
        internal static string SkillGroupHeader {
            get {
                return ResourceManager.GetString("SkillGroupHeader", resourceCulture);
            }
        }
        
        internal static string SkillGroupIdHeader {
            get {
                return ResourceManager.GetString("SkillGroupIdHeader", resourceCulture);
            }
        }
        
        internal static string SkillGroupNameHeader {
            get {
                return ResourceManager.GetString("SkillGroupNameHeader", resourceCulture);
            }
        }
        
        internal static string SkillIdHeader {
            get {
                return ResourceManager.GetString("SkillIdHeader", resourceCulture);
            }
        }
        
        internal static string SkillNameHeader {
            get {
                return ResourceManager.GetString("SkillNameHeader", resourceCulture);
            }
        }
        
        internal static string SkillsHeader {
            get {
                return ResourceManager.GetString("SkillsHeader", resourceCulture);
            }
        }
        
        internal static string SuccessfulValidation {
            get {
                return ResourceManager.GetString("SuccessfulValidation", resourceCulture);
            }
        }
        
        internal static string TableBar {
            get {
                return ResourceManager.GetString("TableBar", resourceCulture);
            }
        }
        
        internal static string TableFourColumn {
            get {
                return ResourceManager.GetString("TableFourColumn", resourceCulture);
            }
        }
        
        internal static string TableOneColumn {
            get {
                return ResourceManager.GetString("TableOneColumn", resourceCulture);
            }
        }
        
        internal static string TableThreeColumn {
            get {
                return ResourceManager.GetString("TableThreeColumn", resourceCulture);
            }
        }
        
        internal static string TableTwoColumn {
            get {
                return ResourceManager.GetString("TableTwoColumn", resourceCulture);
            }
        }
        
        internal static string TaskCreatedDateHeader {
            get {
                return ResourceManager.GetString("TaskCreatedDateHeader", resourceCulture);
            }
        }
        
        internal static string TaskIntervalHeader {
            get {
                return ResourceManager.GetString("TaskIntervalHeader", resourceCulture);
            }
        }
        
        internal static string TaskNameHeader {
            get {
                return ResourceManager.GetString("TaskNameHeader", resourceCulture);
            }
        }
        
        internal static string TaskVersionHeader {
            get {
                return ResourceManager.GetString("TaskVersionHeader", resourceCulture);
            }
        }
        
        internal static string UnknownModelFailure {
            get {
                return ResourceManager.GetString("UnknownModelFailure", resourceCulture);
            }
        }
        
        internal static string UnknownRepositoryFailure {
            get {
                return ResourceManager.GetString("UnknownRepositoryFailure", resourceCulture);
            }
        }
        
        internal static string VerboseHelpMessage {
            get {
                return ResourceManager.GetString("VerboseHelpMessage", resourceCulture);
            }
        }
        
        internal static string WorkflowCreatedDateHeader {
            get {
                return ResourceManager.GetString("WorkflowCreatedDateHeader", resourceCulture);
            }
        }
        
        internal static string WorkflowDefinitionSkillExpressionExpression {
            get {
                return ResourceManager.GetString("WorkflowDefinitionSkillExpressionExpression", resourceCulture);
            }
        }
        
        internal static string WorkflowDefinitionSkillExpressionName {
            get {
                return ResourceManager.GetString("WorkflowDefinitionSkillExpressionName", resourceCulture);
            }
        }
        
        internal static string WorkflowDefinitionSkillExpressionProcessOrder {
            get {
                return ResourceManager.GetString("WorkflowDefinitionSkillExpressionProcessOrder", resourceCulture);
            }
        }
        
        internal static string WorkflowNameHeader {
            get {
                return ResourceManager.GetString("WorkflowNameHeader", resourceCulture);
            }
        }
        
        internal static string WorkflowProtectedArgument {
            get {
                return ResourceManager.GetString("WorkflowProtectedArgument", resourceCulture);
            }
        }
        
        internal static string WorkflowVersionHeader {
            get {
                return ResourceManager.GetString("WorkflowVersionHeader", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
