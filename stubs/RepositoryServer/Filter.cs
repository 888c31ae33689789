// Part of the stand-in repository web service (see RepositoryServer.cs): the $filter expressions.
namespace WellaNor.Stubs.RepositoryServer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Compiles an OData $filter (eq ne gt ge lt le, and or not, parentheses, literals, member paths,
    /// startswith endswith substringof) into a function of an entry.
    /// </summary>
    internal class Filter
    {
        private static readonly Regex TokenPattern = new Regex(@"\s*(datetime'[^']*'|'(?:[^']|'')*'|[-]?\d+(?:\.\d+)?(?:[eE][-+]?\d+)?[LMDFlmdf]?|[A-Za-z_][\w./]*|[(),])");

        private readonly List<string> tokens = new List<string>();

        private int position;

        public Filter(string text)
        {
            int index = 0;
            while (index < text.Length)
            {
                Match match = TokenPattern.Match(text, index);
                if (!match.Success || match.Index != index)
                {
                    if (text.Substring(index).Trim().Length == 0)
                    {
                        break;
                    }

                    throw new ODataException(400, "Syntax error in $filter at position " + index + ".");
                }

                this.tokens.Add(match.Groups[1].Value);
                index += match.Length;
            }
        }

        public Func<Entry, object> Parse()
        {
            Func<Entry, object> expression = this.Or();
            if (this.position != this.tokens.Count)
            {
                throw new ODataException(400, "Unexpected '" + this.tokens[this.position] + "' in $filter.");
            }

            return expression;
        }

        private string Peek
        {
            get { return this.position < this.tokens.Count ? this.tokens[this.position] : null; }
        }

        private void Expect(string token)
        {
            if (this.Peek != token)
            {
                throw new ODataException(400, "Expected '" + token + "' in $filter.");
            }

            this.position++;
        }

        private Func<Entry, object> Or()
        {
            Func<Entry, object> left = this.And();
            while (this.Peek == "or")
            {
                this.position++;
                Func<Entry, object> first = left, second = this.And();
                left = e => Equals(first(e), true) || Equals(second(e), true);
            }

            return left;
        }

        private Func<Entry, object> And()
        {
            Func<Entry, object> left = this.Not();
            while (this.Peek == "and")
            {
                this.position++;
                Func<Entry, object> first = left, second = this.Not();
                left = e => Equals(first(e), true) && Equals(second(e), true);
            }

            return left;
        }

        private Func<Entry, object> Not()
        {
            if (this.Peek == "not")
            {
                this.position++;
                Func<Entry, object> operand = this.Not();
                return e => !Equals(operand(e), true);
            }

            return this.Comparison();
        }

        /// <summary>
        /// The arithmetic operators that OData $filter defines (add, sub, mul, div, mod) are not
        /// parsed in this stub: after a primary, such a word stops the parse, and Parse rejects it
        /// as unexpected.
        /// </summary>
        private Func<Entry, object> Comparison()
        {
            Func<Entry, object> left = this.Primary();
            string op = this.Peek;
            if (op != "eq" && op != "ne" && op != "gt" && op != "ge" && op != "lt" && op != "le")
            {
                return left;
            }

            this.position++;
            Func<Entry, object> right = this.Primary();
            switch (op)
            {
                case "eq": return e => Compare(left(e), right(e)) == 0;
                case "ne": return e => Compare(left(e), right(e)) != 0;
            }

            // An ordering against null is false, as in OData.
            Func<int, bool> test = op == "gt" ? c => c > 0 : op == "ge" ? c => c >= 0 : op == "lt" ? (Func<int, bool>)(c => c < 0) : c => c <= 0;
            return e => left(e) != null && right(e) != null && test(Compare(left(e), right(e)));
        }

        private Func<Entry, object> Primary()
        {
            string token = this.Peek;
            if (token == null)
            {
                throw new ODataException(400, "The $filter ends too early.");
            }

            this.position++;
            if (token == "(")
            {
                Func<Entry, object> inner = this.Or();
                this.Expect(")");
                return inner;
            }

            if (token.StartsWith("datetime'", StringComparison.Ordinal))
            {
                DateTime date = DateTime.Parse(token.Substring(9, token.Length - 10), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                return e => date;
            }

            if (token[0] == '\'')
            {
                string text = token.Substring(1, token.Length - 2).Replace("''", "'");
                return e => text;
            }

            if (char.IsDigit(token[0]) || token[0] == '-')
            {
                decimal number = decimal.Parse(token.TrimEnd('L', 'M', 'D', 'F', 'l', 'm', 'd', 'f'), NumberStyles.Float, CultureInfo.InvariantCulture);
                return e => number;
            }

            switch (token)
            {
                case "true": return e => true;
                case "false": return e => false;
                case "null": return e => null;
            }

            if (this.Peek == "(")
            {
                this.position++;
                var arguments = new List<Func<Entry, object>> { this.Or() };
                while (this.Peek == ",")
                {
                    this.position++;
                    arguments.Add(this.Or());
                }

                this.Expect(")");
                return Function(token, arguments);
            }

            return e => Member(e, token.Split('/'));
        }

        private static Func<Entry, object> Function(string name, List<Func<Entry, object>> arguments)
        {
            Func<Entry, string> first = e => arguments[0](e) as string, second = e => arguments.Count > 1 ? arguments[1](e) as string : null;
            switch (name)
            {
                case "startswith": return e => first(e) != null && second(e) != null && first(e).StartsWith(second(e), StringComparison.Ordinal);
                case "endswith": return e => first(e) != null && second(e) != null && first(e).EndsWith(second(e), StringComparison.Ordinal);
                case "substringof": return e => first(e) != null && second(e) != null && second(e).Contains(first(e));
                // OData also defines string, date and math functions such as tolower, length,
                // indexof, year and round; this stub evaluates only startswith, endswith and
                // substringof and answers any other name with 400.
                default: throw new ODataException(400, "The function " + name + " is not supported by the stand-in.");
            }
        }

        private static object Member(Entry entry, string[] path)
        {
            for (int i = 0; i < path.Length - 1 && entry != null; i++)
            {
                List<Entry> targets;
                entry = entry.Links.TryGetValue(path[i], out targets) ? targets.FirstOrDefault() : null;
            }

            Property property = entry == null ? null : entry.Properties.FirstOrDefault(p => p.Name == path[path.Length - 1]);
            if (property == null || property.Value == null)
            {
                return null;
            }

            switch (property.Type)
            {
                case "Edm.Boolean":
                    return property.Value == "true";
                case "Edm.DateTime":
                    return DateTime.Parse(property.Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                case "Edm.Byte":
                case "Edm.Int16":
                case "Edm.Int32":
                case "Edm.Int64":
                case "Edm.Decimal":
                case "Edm.Double":
                case "Edm.Single":
                    return decimal.Parse(property.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
                default:
                    return property.Value;
            }
        }

        private static int Compare(object left, object right)
        {
            if (left == null || right == null)
            {
                return left == null && right == null ? 0 : (left == null ? -1 : 1);
            }

            if (left.GetType() == right.GetType() && left is IComparable)
            {
                return ((IComparable)left).CompareTo(right);
            }

            return string.CompareOrdinal(Convert.ToString(left, CultureInfo.InvariantCulture), Convert.ToString(right, CultureInfo.InvariantCulture));
        }
    }
}
