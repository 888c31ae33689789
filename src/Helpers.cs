namespace WellaNor.Tools.Repoutil
{
    using System.Configuration;
    using System.Diagnostics;
    using System.Globalization;
    using System.Net;
    using System.Net.Security;
    using System.Security.Cryptography.X509Certificates;
    using WellaNor.Repository;
    using WellaNor.Repository.RepositoryModel;

    /// <summary>
    /// Class for containing helper methods
    /// </summary>
    internal class Helpers
    {
        /// <summary>
        /// Initializes a new instance of the Helpers class.
        /// Made private to hide the implicit public ctor and disable class creation.
        /// </summary>
        private Helpers()
        {
        }

        /// <summary>
        /// Sets ServicePointManager to ignore any server certificate errors, if specified in configuration file.
        /// Used only for development purposes.
        /// </summary>
        public static void ForceIgnoreServerCertificateWarningsIfSpecified()
        {
            string value = ConfigurationManager.AppSettings["repositoryIgnoreServerCertificateWarnings"];

            // When the setting is absent, nothing is changed and whatever validation callback is
            // already set stays in place.
            if (value != null)
            {
                bool ignoreServerCertificateWarnings = false;

                // TryParse accepts only "true" or "false", ignoring case and surrounding
                // whitespace; any other text logs a warning and leaves the flag false.
                if (!bool.TryParse(value, out ignoreServerCertificateWarnings))
                {
                    Trace.TraceWarning(string.Format(CultureInfo.InvariantCulture, RepoutilStrings.FailedToParseConfigurationSetting, value));
                }

                if (ignoreServerCertificateWarnings)
                {
                    // The callback is a static ServicePointManager property, so it applies to
                    // every later HTTPS connection in the application domain, not only repository
                    // calls.
                    ServicePointManager.ServerCertificateValidationCallback = IgnoreInvalidServerCertificateCallback;
                }
            }
        }

        /// <summary>
        /// Dummy callback used to ignore server certificate errors for dev purposes.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="certificate">The cert.</param>
        /// <param name="chain">The cert chain.</param>
        /// <param name="error">The ssl errors.</param>
        /// <returns>A bool indicating whether the cert is valid</returns>
        private static bool IgnoreInvalidServerCertificateCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors error)
        {
            return true;
        }
    }
}
