namespace WellaNor.Common.Parsing
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// An argument of a sub-command: /Name:value, or a flag such as /Verbose.
    /// </summary>
    public class CommandLineArgument
    {
        private readonly Collection<CommandLineArgument> dependsOn = new Collection<CommandLineArgument>();

        /// <summary>
        /// Gets or sets the name the argument is given and looked up by.
        /// </summary>
        public string IndexName { get; set; }

        /// <summary>
        /// Gets or sets the help text of the argument.
        /// </summary>
        public string HelpMessage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the argument must be given.
        /// </summary>
        public bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the argument takes a value.
        /// </summary>
        public bool HasValue { get; set; }

        /// <summary>
        /// Gets the arguments that must be given when this one is.
        /// </summary>
        public Collection<CommandLineArgument> DependsOn
        {
            get { return this.dependsOn; }
        }
    }
}
