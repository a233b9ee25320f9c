using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Selmevik.Web.Base.Validation
{
    /// <summary>
    /// Thrown when a check that only the server can make fails (for example too many invalid
    /// attempts). Errors carries one entry per failure for logging or display.
    /// </summary>
    public class SelmevikServerSideValidationException : Exception
    {
        /// <param name="memberName">What was validated, e.g. "User Validation".</param>
        /// <param name="message">The error message.</param>
        public SelmevikServerSideValidationException(string memberName, string message)
            : base(message)
        {
            this.Errors = new List<ValidationResult> { new ValidationResult(message, new[] { memberName }) };
        }

        public IEnumerable<ValidationResult> Errors { get; private set; }
    }
}
