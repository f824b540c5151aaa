/*
 * Exception for a fixture package that fails validation, carrying a
 * FixturePackageValidationErrorCode alongside the message text.
 */
namespace DORRONO.Embedded.LocalAgent.Services
{
    public sealed class FixturePackageValidationException : Exception
    {
        public FixturePackageValidationException(
            FixturePackageValidationErrorCode code,
            string message) : base(message)
        {
            Code = code;
        }

        public FixturePackageValidationErrorCode Code { get; }
    }
}
