using System.Net;
using Xunit;

namespace Selmevik.Tests
{
    /// <summary>
    /// Signing in through the sign-in stand-in.
    /// </summary>
    public class SignInTests
    {
        [Fact]
        public void WrongPasswordIsRefusedAndRightOneSignsInWithTheUsersClaims()
        {
            Assert.Equal(HttpStatusCode.Unauthorized, new Site().SignIn("Account/Search", "reseller", "wrong").StatusCode);

            var reseller = new Site();
            var page = reseller.SignIn("Account/Search?sEcho=1", "reseller", "reseller-pass");
            Assert.Equal(HttpStatusCode.OK, page.StatusCode);
            Assert.Equal("/Account/Search", page.RequestMessage.RequestUri.AbsolutePath);
            Assert.NotNull(reseller.Cookies.GetCookies(Site.Address)["FedAuth"]);

            // Without the claim that allows the control panel, the same page is refused.
            var mailUser = new Site().SignIn("Account/Search?sEcho=1", "fjord-mail", "fjord-mail-pass");
            Assert.Equal("/Error/NotEnoughPrivileges", mailUser.RequestMessage.RequestUri.AbsolutePath);
        }

    }
}
