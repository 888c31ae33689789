/*
 * Turns the program's arguments into a chosen sub-command plus a name-to-value map, then hands
 * control to that command's delegate. Parse must run first: it resets the state, resolves args[0]
 * to a registered sub-command, and reads each later token as /Name:value or a flag. Only after all
 * tokens are read does it check required arguments and DependsOn links. Every problem, a help
 * request included, surfaces as a CommandParseException whose message is the text to print.
 * GetArgument, IsArgumentSet and ExecuteSubCommand read the state Parse left, and the command's
 * delegate receives this parser to do so.
 */
namespace WellaNor.Common.Parsing
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Parses "Command /Argument:value /Flag" against the registered sub-commands and runs the chosen one.
    /// </summary>
    public class CommandLineParser
    {
        private readonly Collection<CommandLineSubCommand> subCommands = new Collection<CommandLineSubCommand>();

        /// <summary>
        /// Keyed by the argument's declared IndexName and compared ignoring case, so /name:x and
        /// /NAME:x land on one entry; flags hold an empty string.
        /// </summary>
        private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private CommandLineSubCommand command;

        /// <summary>
        /// Gets the sub-commands the parser knows.
        /// </summary>
        public Collection<CommandLineSubCommand> SubCommands
        {
            get { return this.subCommands; }
        }

        /// <summary>
        /// Parses the arguments of the program.
        /// </summary>
        /// <param name="args">The program's arguments.</param>
        public void Parse(string[] args)
        {
            // Clearing first keeps values from an earlier Parse on the same parser out of this
            // one.
            this.command = null;
            this.values.Clear();

            // With no arguments, or a help switch in first place, the commands are listed instead
            // of anything being run.
            if (args == null || args.Length == 0 || IsHelp(args[0]))
            {
                throw new CommandParseException(this.CommandsHelp());
            }

            this.command = this.subCommands.FirstOrDefault(c => string.Equals(c.IndexName, args[0], StringComparison.OrdinalIgnoreCase));
            if (this.command == null)
            {
                throw new CommandParseException(string.Format(CultureInfo.InvariantCulture, "Unknown command '{0}'.{1}{2}", args[0], Environment.NewLine, this.CommandsHelp()));
            }

            foreach (string arg in args.Skip(1))
            {
                if (IsHelp(arg))
                {
                    throw new CommandParseException(this.ArgumentsHelp());
                }

                // A token must have a name after its leading / or -, so "/", "-" and bare words
                // such as a stray value are rejected.
                if (arg.Length < 2 || (arg[0] != '/' && arg[0] != '-'))
                {
                    throw new CommandParseException(string.Format(CultureInfo.InvariantCulture, "Unexpected argument '{0}': arguments are given as /Name:value or /Flag.", arg));
                }

                // Only the first colon splits the token, so values may contain colons. For
                // example, /Value:a:b gives name Value and value "a:b", /Force gives name Force
                // and value null, and /Name: gives an empty value.
                int colon = arg.IndexOf(':');
                string name = colon < 0 ? arg.Substring(1) : arg.Substring(1, colon - 1);
                string value = colon < 0 ? null : arg.Substring(colon + 1);

                CommandLineArgument argument = this.command.CommandLineArguments.FirstOrDefault(a => string.Equals(a.IndexName, name, StringComparison.OrdinalIgnoreCase));
                if (argument == null)
                {
                    throw new CommandParseException(string.Format(CultureInfo.InvariantCulture, "Unknown argument '{0}' for the command {1}.{2}{3}", name, this.command.IndexName, Environment.NewLine, this.ArgumentsHelp()));
                }

                // A valued argument that is given bare, or with nothing after the colon, fails
                // here; a flag given with a value keeps none of it.
                if (argument.HasValue && string.IsNullOrEmpty(value))
                {
                    throw new CommandParseException(string.Format(CultureInfo.InvariantCulture, "The argument {0} needs a value: /{0}:value.", argument.IndexName));
                }

                // A repeated argument overwrites the earlier one, so the last occurrence wins.
                this.values[argument.IndexName] = argument.HasValue ? value : string.Empty;
            }

            // These checks run only after every token is stored, so the order of arguments on the
            // line does not matter.
            foreach (CommandLineArgument argument in this.command.CommandLineArguments)
            {
                if (argument.IsRequired && !this.IsArgumentSet(argument.IndexName))
                {
                    throw new CommandParseException(string.Format(CultureInfo.InvariantCulture, "The argument {0} is missing.{1}{2}", argument.IndexName, Environment.NewLine, this.ArgumentsHelp()));
                }

                // DependsOn applies only when the argument itself was given. For example, if A
                // depends on B, /A alone fails naming B, while leaving out both passes unless A is
                // required.
                CommandLineArgument missing = argument.DependsOn.FirstOrDefault(d => !this.IsArgumentSet(d.IndexName));
                if (this.IsArgumentSet(argument.IndexName) && missing != null)
                {
                    throw new CommandParseException(string.Format(CultureInfo.InvariantCulture, "The argument {0} needs the argument {1} as well.", argument.IndexName, missing.IndexName));
                }
            }
        }

        /// <summary>
        /// Gets the value of an argument.
        /// </summary>
        /// <param name="indexName">The argument's name.</param>
        /// <returns>The value, or null when the argument was not given.</returns>
        public string GetArgument(string indexName)
        {
            string value;
            return this.values.TryGetValue(indexName, out value) ? value : null;
        }

        /// <summary>
        /// Tells whether an argument was given.
        /// </summary>
        /// <param name="indexName">The argument's name.</param>
        /// <returns>True when it was given.</returns>
        public bool IsArgumentSet(string indexName)
        {
            return this.values.ContainsKey(indexName);
        }

        /// <summary>
        /// Runs the parsed sub-command.
        /// </summary>
        /// <returns>The command's exit code.</returns>
        public int ExecuteSubCommand()
        {
            // Valid only after Parse has returned without throwing; the exit code is whatever the
            // command's delegate returns.
            return this.command.ExecuteCommand(this);
        }

        /// <summary>
        /// "/?" and "-?" match exactly and "/help" matches in any case; other spellings such as
        /// -help fall through to the argument rules.
        /// </summary>
        private static bool IsHelp(string arg)
        {
            return arg == "/?" || arg == "-?" || string.Equals(arg, "/help", StringComparison.OrdinalIgnoreCase);
        }

        private string CommandsHelp()
        {
            var help = new StringBuilder("Commands:");
            foreach (CommandLineSubCommand subCommand in this.subCommands)
            {
                // Pads each command name to 28 characters, left aligned, so the help texts line up
                // in one column.
                help.AppendLine().AppendFormat(CultureInfo.InvariantCulture, "  {0,-28} {1}", subCommand.IndexName, subCommand.HelpMessage);
            }

            return help.AppendLine().Append("Run a command with /? for its arguments.").ToString();
        }

        private string ArgumentsHelp()
        {
            var help = new StringBuilder();
            help.AppendFormat(CultureInfo.InvariantCulture, "{0}: {1}", this.command.IndexName, this.command.HelpMessage).AppendLine().Append("Arguments:");
            foreach (CommandLineArgument argument in this.command.CommandLineArguments)
            {
                string usage = argument.HasValue ? "/" + argument.IndexName + ":value" : "/" + argument.IndexName;
                help.AppendLine().AppendFormat(CultureInfo.InvariantCulture, "  {0,-32} {1}{2}", usage, argument.IsRequired ? string.Empty : "(optional) ", argument.HelpMessage);
            }

            return help.ToString();
        }
    }
}
