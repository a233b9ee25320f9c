/*
 * Maps a WCF fault to a ProvisioningError by testing the fault message against three known texts
 * in a fixed order. The first match sets the identifier and loads the localized text from the
 * "ProvisioningErrorItems" global resources. Any extra strings are then formatted into that text.
 * The type is marked obsolete with the error flag set, so any reference to it fails to compile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Web;

namespace Selmevik.Web.Base.Helpers.General
{
    /// <summary>
    /// Helper class for mapping Id of provisioning error to corresponding localized message.
    /// Identification of the error does not use Identifier property from FaultException object
    /// due to a problem with deserialization that has to do with interopability betweendifferent WCF services
    /// </summary>
    [Obsolete("This class is not used anymore", true)]
    public class ProvisioningErrorHelper
    {
        public static readonly string DomainUniquenessIdentifier = "ID000074";
        public static readonly string InternalError = "Internal error happened. Please contact technical support using the following identifier:";
        public static readonly string MXRecordNotSet = "TNAPI reports that MX is not set";
        public static ProvisioningError ParseErrorMessage(FaultException e, List<string> additionalStuff)
        {
            ProvisioningError error = new ProvisioningError();

            // Order matters: a message that begins with the domain prefix and also contains the MX
            // text is reported as DomainUniqueness.
            if (e.Message.StartsWith(DomainUniquenessIdentifier))
            {
                error.Identifier = "DomainUniqueness";
                error.Message = HttpContext.GetGlobalResourceObject("ProvisioningErrorItems", "ErrorDomainAlreadyTaken").ToString();
            }
            else if (e.Message.StartsWith(InternalError))
            {
                error.Identifier = "InternalError";
                // Substring skips the prefix plus one character, so for the prefix followed by "
                // X1" the remainder "X1" fills the resource's placeholder.
                error.Message = string.Format(HttpContext.GetGlobalResourceObject("ProvisioningErrorItems", "InternalError").ToString(), 
                    e.Message.Substring(InternalError.Length + 1));
            }
            else if (e.Message.Contains(MXRecordNotSet))
            {
                error.Identifier = "MXRecordNotSet";
                error.Message = HttpContext.GetGlobalResourceObject("ProvisioningErrorItems", "MXError").ToString();
            }

            // Only one to three extra strings are formatted in; four or more leave the message as
            // it is.
            if (additionalStuff.Count > 0)
            {
                if (additionalStuff.Count == 1)
                    error.Message = string.Format(error.Message, additionalStuff[0]);
                else if (additionalStuff.Count == 2)
                    error.Message = string.Format(error.Message, additionalStuff[0], additionalStuff[1]);
                else if (additionalStuff.Count == 3)
                    error.Message = string.Format(error.Message, additionalStuff[0], additionalStuff[1], additionalStuff[2]);
            }

            return error;
        }
    }
}
