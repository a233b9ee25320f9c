/*
 * Turns a provisioning fault message into an identifier and a localized text taken from the
 * ProvisioningErrorItems global resources. ParseErrorMessage tests the message against a fixed set
 * of markers in order and takes the first that fits. It then fills format placeholders in the
 * chosen text with the caller's extra values.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Web;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers
{
	public class ProvisioningError
	{
		public string Identifier { get; set; }

		public string Message { get; set; }
	}

	public class ProvisioningErrorHelper
	{
		public static readonly string DomainUniquenessIdentifier = "ID000064";
		public static readonly string ReverseZoneUniquenessIdentifier = "ID000074";
		public static readonly string InternalError = "Internal error happened. Please contact technical support using the following identifier:";
		public static readonly string MXRecordNotSet = "TNAPI reports that MX is not set";
		public static readonly string SSLER = "SSLER";
		/// <summary>
		/// Prefix tests run before the substring tests, so a message starting with a known
		/// identifier is classified by that prefix even if it also contains a later marker. When
		/// nothing matches, Identifier and Message stay null and no formatting is done.
		/// </summary>
		public static ProvisioningError ParseErrorMessage(FaultException e, List<string> additionalStuff)
		{
			ProvisioningError provisioningError = new ProvisioningError();

			if (e.Message.StartsWith(DomainUniquenessIdentifier))
			{
				// One identifier covers two cases: a mention of "global limitation", in any letter
				// case, selects the separate GlobalLimitation text.
				if (e.Message.ToLower().Contains("global limitation")) 
				{
					provisioningError.Identifier = "GlobalLimitation";
					provisioningError.Message = HttpContext.GetGlobalResourceObject("ProvisioningErrorItems", "GlobalLimitation").ToString();
				}
				else 
				{
					provisioningError.Identifier = "DomainUniqueness";
					provisioningError.Message = HttpContext.GetGlobalResourceObject("ProvisioningErrorItems", "ErrorDomainAlreadyTaken").ToString();
				}
			}
			else if (e.Message.StartsWith(ReverseZoneUniquenessIdentifier))
			{
				provisioningError.Identifier = "ReverseZoneUniqueness";
				provisioningError.Message = HttpContext.GetGlobalResourceObject("ProvisioningErrorItems", "ReverseZoneAlreadyTaken").ToString();
			}
			else if (e.Message.StartsWith(InternalError))
			{
				provisioningError.Identifier = "InternalError";
				// Skips the prefix plus one more character, the separator after the colon, and
				// puts the rest into the resource text's {0}. Example: "...following identifier:
				// 7F3A" yields "7F3A".
				provisioningError.Message = string.Format(HttpContext.GetGlobalResourceObject("ProvisioningErrorItems", "InternalError").ToString(), e.Message.Substring(InternalError.Length + 1));
			}
			else if (e.Message.Contains(MXRecordNotSet))
			{
				provisioningError.Identifier = "MXRecordNotSet";
				provisioningError.Message = HttpContext.GetGlobalResourceObject("ProvisioningErrorItems", "MXError").ToString();
			}
			else if (e.Message.Contains(SSLER))
			{
				provisioningError.Identifier = "SSLER";
				// For SSL errors the whole fault message is used as the resource key, so each
				// distinct message needs its own resource entry.
				provisioningError.Message = HttpContext.GetGlobalResourceObject("ProvisioningErrorItems", e.Message).ToString();
			}
			// Only one to three extra values are applied, filling {0} to {2}. A list of four or
			// more leaves the text unformatted.
			if (additionalStuff != null && additionalStuff.Count > 0 
				&& !string.IsNullOrEmpty(provisioningError.Message)) {
				if (additionalStuff.Count == 1)
				{
					provisioningError.Message = string.Format(provisioningError.Message, additionalStuff[0]);
				}
				else if (additionalStuff.Count == 2)
				{
					provisioningError.Message = string.Format(provisioningError.Message, additionalStuff[0], additionalStuff[1]);
				}
                                else if (additionalStuff.Count == 3)
                                {
                                        provisioningError.Message = string.Format(provisioningError.Message, additionalStuff[0], additionalStuff[1], additionalStuff[2]);
                                }
			}

			return provisioningError;
		}
	}
}
