using System.Threading.Tasks;
using System.Web.Mvc;
using FENNOLIN.Entity.Identity;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.SL.Managers;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using T = WelsaRix.Web.Localization.Global;

namespace ObdaTra.Controllers
{
    /// <summary>
    /// The site's entry: the sign-in page (the routes HomeGetLogin, HomeGetIndex and HomeGetLogout that
    /// the Account, Saml2 and area controllers send to).
    /// </summary>
    public class HomeController : Controller
    {
        private readonly GartevioAppUserManager _userManager;
        private readonly GartevioAppSignInManager _signInManager;

        public HomeController(GartevioAppUserManager userManager, GartevioAppSignInManager signInManager)
        {
            _userManager = userManager;
            _signInManager = signInManager;
        }

        [HttpGet]
        [Route("", Name = "HomeGetIndex")]
        public ActionResult Index()
        {
            return User.Identity.IsAuthenticated ? RedirectToRoute("UserHomeGetUserIndex") : RedirectToRoute("HomeGetLogin");
        }

        [HttpGet]
        [AllowAnonymous]
        [Route("login", Name = "HomeGetLogin")]
        public ActionResult Login(string returnUrl)
        {
            return View(new LoginViewModel { ReturnUrl = returnUrl });
        }

        [HttpPost]
        [AllowAnonymous]
        [Route("login", Name = "HomePostLogin")]
        public async Task<ActionResult> Login(LoginViewModel model)
        {
            if (!ModelState.IsValid)
            {
                return View(model);
            }

            UserIdentity user = await _userManager.FindByNameAsync(model.Username) ?? await _userManager.FindByEmailAsync(model.Username);
            switch (await _signInManager.PasswordSignInAsync(user, model.Password, model.RememberMe, false, true))
            {
                case SignInStatus.Success:
                    await _userManager.LastLoginHandler(user.Id);
                    return Url.IsLocalUrl(model.ReturnUrl) ? (ActionResult)Redirect(model.ReturnUrl) : RedirectToRoute("HomeGetIndex");
                case SignInStatus.LockedOut:
                    ModelState.AddModelError("", T.Message.ValLoginLocked);
                    return View(model);
                case SignInStatus.RequiresVerification:
                    return RedirectToRoute("AccountGetSendEmailCode", new { provider = user.TwoFactorProvider, returnUrl = model.ReturnUrl, rememberMe = model.RememberMe });
                default:
                    ModelState.AddModelError("", T.Message.ValLoginFailed);
                    return View(model);
            }
        }

        [HttpGet]
        [Route("logout", Name = "HomeGetLogout")]
        public ActionResult Logout()
        {
            _signInManager.AuthenticationManager.SignOut(DefaultAuthenticationTypes.ApplicationCookie, DefaultAuthenticationTypes.ExternalCookie, DefaultAuthenticationTypes.TwoFactorCookie);
            return RedirectToRoute("HomeGetLogin");
        }
    }
}
