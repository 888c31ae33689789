/*
 * Builds the CommandLineArgument descriptions that repoutil's sub-commands register: each factory
 * passes its constant, the caller's help text and two switches to Create, which fills a new
 * argument object. The constants do double duty. CommandLineParser matches a typed /Name or -Name
 * against IndexName, ignoring case, and stores the value under that IndexName, so a command later
 * reads it back with GetArgument or IsArgumentSet and the same constant. Most factories default to
 * a required argument that takes a value; the flag factories and the last two fix their own
 * settings.
 */
namespace WellaNor.Tools.Repoutil
{
    using WellaNor.Common.Parsing;

    /// <summary>
    /// The arguments of the repoutil commands: each factory builds the argument whose IndexName is its Index constant.
    /// </summary>
    internal static class Arguments
    {
        /// <summary>
        /// Each string here is both what the user types after the slash and the key of the parsed
        /// value. Renaming one changes the command line syntax, and two constants that differ only
        /// in case would collide because every lookup ignores case.
        /// </summary>
        public const string NameIndex = "Name";
        public const string FriendlyNameIndex = "FriendlyName";
        public const string DescriptionIndex = "Description";
        public const string IsOrchestratorIndex = "IsOrchestrator";
        public const string SkillsIndex = "Skills";
        public const string FileNameIndex = "FileName";
        public const string OutputFileIndex = "OutputFile";
        public const string SqlServerIndex = "SqlServer";
        public const string SqlDatabaseIndex = "SqlDatabase";
        public const string UserIndex = "User";
        public const string PasswordIndex = "Password";
        public const string EmailTemplateConfigFileIndex = "EmailTemplateConfigFile";
        public const string EmailTemplatePathIndex = "EmailTemplatePath";
        public const string EventConfigFileIndex = "EventConfigFile";
        public const string SecurityConfigFileIndex = "SecurityConfigFile";
        public const string ScheduleConfigFileIndex = "ScheduleConfigFile";
        public const string ExpressionConfigFileIndex = "ExpressionConfigFile";
        public const string ScheduleIndex = "Schedule";
        public const string IdIndex = "Id";
        public const string RevisionIndex = "Revision";
        public const string IntervalIndex = "Interval";
        public const string ValueIndex = "Value";
        public const string ProtectedIndex = "Protected";
        public const string RunOneOnlyIndex = "RunOneOnly";
        public const string ForceIndex = "Force";
        /// <summary>
        /// ModelContextFactory.GetModelDataUri takes a root of this kind. When the root is null or
        /// empty, as GetArgument returns for an argument that was not given, it uses the
        /// repositoryRootUri application setting instead.
        /// </summary>
        public const string RepositoryRootUriIndex = "RepositoryRootUri";
        public const string VerboseIndex = "Verbose";

        /// <summary>
        /// The defaults make an argument mandatory and valued, so Name(help) makes Parse fail with
        /// "The argument Name is missing." when it is absent, and with "needs a value" for a bare
        /// /Name or /Name:. Pass required false for an optional argument, or hasValue false to
        /// accept a bare /Name, which the parser records as an empty string while dropping any text
        /// after a colon.
        /// </summary>
        public static CommandLineArgument Name(string help, bool required = true, bool hasValue = true)
        {
            return Create(NameIndex, help, required, hasValue);
        }

        public static CommandLineArgument FriendlyName(string help, bool required = true, bool hasValue = true)
        {
            return Create(FriendlyNameIndex, help, required, hasValue);
        }

        public static CommandLineArgument Description(string help, bool required = true, bool hasValue = true)
        {
            return Create(DescriptionIndex, help, required, hasValue);
        }

        public static CommandLineArgument IsOrchestrator(string help, bool required = true, bool hasValue = true)
        {
            return Create(IsOrchestratorIndex, help, required, hasValue);
        }

        public static CommandLineArgument Skills(string help, bool required = true, bool hasValue = true)
        {
            return Create(SkillsIndex, help, required, hasValue);
        }

        public static CommandLineArgument FileName(string help, bool required = true, bool hasValue = true)
        {
            return Create(FileNameIndex, help, required, hasValue);
        }

        public static CommandLineArgument OutputFile(string help, bool required = true, bool hasValue = true)
        {
            return Create(OutputFileIndex, help, required, hasValue);
        }

        public static CommandLineArgument SqlServer(string help, bool required = true, bool hasValue = true)
        {
            return Create(SqlServerIndex, help, required, hasValue);
        }

        public static CommandLineArgument SqlDatabase(string help, bool required = true, bool hasValue = true)
        {
            return Create(SqlDatabaseIndex, help, required, hasValue);
        }

        public static CommandLineArgument User(string help, bool required = true, bool hasValue = true)
        {
            return Create(UserIndex, help, required, hasValue);
        }

        public static CommandLineArgument Password(string help, bool required = true, bool hasValue = true)
        {
            return Create(PasswordIndex, help, required, hasValue);
        }

        public static CommandLineArgument EmailTemplateConfigFile(string help, bool required = true, bool hasValue = true)
        {
            return Create(EmailTemplateConfigFileIndex, help, required, hasValue);
        }

        public static CommandLineArgument EmailTemplatePath(string help, bool required = true, bool hasValue = true)
        {
            return Create(EmailTemplatePathIndex, help, required, hasValue);
        }

        public static CommandLineArgument EventConfigFile(string help, bool required = true, bool hasValue = true)
        {
            return Create(EventConfigFileIndex, help, required, hasValue);
        }

        public static CommandLineArgument SecurityConfigFile(string help, bool required = true, bool hasValue = true)
        {
            return Create(SecurityConfigFileIndex, help, required, hasValue);
        }

        public static CommandLineArgument ScheduleConfigFile(string help, bool required = true, bool hasValue = true)
        {
            return Create(ScheduleConfigFileIndex, help, required, hasValue);
        }

        public static CommandLineArgument ExpressionConfigFile(string help, bool required = true, bool hasValue = true)
        {
            return Create(ExpressionConfigFileIndex, help, required, hasValue);
        }

        public static CommandLineArgument Schedule(string help, bool required = true, bool hasValue = true)
        {
            return Create(ScheduleIndex, help, required, hasValue);
        }

        public static CommandLineArgument Id(string help, bool required = true, bool hasValue = true)
        {
            return Create(IdIndex, help, required, hasValue);
        }

        public static CommandLineArgument Revision(string help, bool required = true, bool hasValue = true)
        {
            return Create(RevisionIndex, help, required, hasValue);
        }

        public static CommandLineArgument Interval(string help, bool required = true, bool hasValue = true)
        {
            return Create(IntervalIndex, help, required, hasValue);
        }

        public static CommandLineArgument Value(string help, bool required = true, bool hasValue = true)
        {
            return Create(ValueIndex, help, required, hasValue);
        }

        /// <summary>
        /// Protected, RunOneOnly and Force are fixed as optional flags, so the caller cannot make
        /// them required or valued. The command tests them with IsArgumentSet, since the value
        /// stored for a flag is always an empty string.
        /// </summary>
        public static CommandLineArgument Protected(string help)
        {
            return Create(ProtectedIndex, help, false, false);
        }

        public static CommandLineArgument RunOneOnly(string help)
        {
            return Create(RunOneOnlyIndex, help, false, false);
        }

        public static CommandLineArgument Force(string help)
        {
            return Create(ForceIndex, help, false, false);
        }

        /// <summary>
        /// This argument is optional and takes a value. Its help comes from RepoutilStrings rather
        /// than from the caller, so every command that registers it shows the same text.
        /// </summary>
        public static CommandLineArgument RepositoryRootUri()
        {
            return Create(RepositoryRootUriIndex, RepoutilStrings.ModelDataUrlPrompt, false, true);
        }

        /// <summary>
        /// An optional flag with fixed help; like the other flags it stores no value, so
        /// /Verbose:anything still only counts as given.
        /// </summary>
        public static CommandLineArgument Verbose()
        {
            return Create(VerboseIndex, RepoutilStrings.VerboseHelpMessage, false, false);
        }

        /// <summary>
        /// This is the single place where the four settings are applied. DependsOn is left empty,
        /// so a caller that needs one argument to require another adds to the returned object's
        /// DependsOn, which Parse checks after all arguments are read.
        /// </summary>
        private static CommandLineArgument Create(string indexName, string help, bool required, bool hasValue)
        {
            return new CommandLineArgument { IndexName = indexName, HelpMessage = help, IsRequired = required, HasValue = hasValue };
        }
    }
}
