/*
 * Classifies a string as an IPv6 or IPv4 address by parsing it with IPAddress.TryParse and
 * checking the address family; input that does not parse returns false.
 */
using System.Net.Sockets;
using System.Net;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers {
	public class GeneralHelper {
		public static bool IsIPv6(string addr) {
			IPAddress address;
			if(IPAddress.TryParse(addr, out address)) {
				return address.AddressFamily == AddressFamily.InterNetworkV6;
			}
			return false;
		}

		public static bool IsIPv4(string addr) {
			IPAddress address;
			if(IPAddress.TryParse(addr, out address)) {
				return address.AddressFamily == AddressFamily.InterNetwork;
			}
			return false;
		}
	}
}
