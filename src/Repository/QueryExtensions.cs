namespace WellaNor.Repository
{
    using System;
    using System.Data.Services.Client;
    using System.Globalization;
    using System.Linq.Expressions;

    /// <summary>
    /// Query helpers of the repository client. Expand with a lambda: m => m.Entities.First().EntityPermissions expands "Entities/EntityPermissions".
    /// </summary>
    public static class QueryExtensions
    {
        public static DataServiceQuery<T> Expand<T, TProperty>(this DataServiceQuery<T> query, Expression<Func<T, TProperty>> path)
        {
            return query.Expand(PathOf(path.Body));
        }

        /// <summary>
        /// Returns the value, or throws an exception with the formatted message when it is null: what was looked for is missing.
        /// </summary>
        public static T Require<T>(this T value, string format, params object[] args) where T : class
        {
            if (value == null)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, format, args));
            }

            return value;
        }

        private static string PathOf(Expression expression)
        {
            var member = expression as MemberExpression;
            if (member != null)
            {
                string parent = PathOf(member.Expression);
                return parent.Length == 0 ? member.Member.Name : parent + "/" + member.Member.Name;
            }

            var call = expression as MethodCallExpression;
            if (call != null && call.Arguments.Count > 0)
            {
                return PathOf(call.Arguments[0]);
            }

            if (expression is ParameterExpression)
            {
                return string.Empty;
            }

            throw new NotSupportedException("The expand path " + expression + " is not a chain of navigation properties.");
        }
    }
}
