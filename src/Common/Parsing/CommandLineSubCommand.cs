namespace WellaNor.Common.Parsing
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// A sub-command of the command line: its name, help, arguments and the method that runs it.
    /// </summary>
    public class CommandLineSubCommand
    {
        private readonly Collection<CommandLineArgument> commandLineArguments = new Collection<CommandLineArgument>();

        /// <summary>
        /// Gets or sets the name the command is called by.
        /// </summary>
        public string IndexName { get; set; }

        /// <summary>
        /// Gets or sets the help text of the command.
        /// </summary>
        public string HelpMessage { get; set; }

        /// <summary>
        /// Gets or sets the method that runs the command and returns its exit code.
        /// </summary>
        public Func<CommandLineParser, int> ExecuteCommand { get; set; }

        /// <summary>
        /// Gets the arguments of the command.
        /// </summary>
        public Collection<CommandLineArgument> CommandLineArguments
        {
            get { return this.commandLineArguments; }
        }
    }
}
