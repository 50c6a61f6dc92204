using System.Collections.Generic;
using System.Web.Mvc;
using FluentValidation;

namespace FENNOLIN.Entity.ViewModels
{
    /// <summary>The sign-in form (Views/Home/Login); checked by LoginViewModelValidator.</summary>
    public class LoginViewModel
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public bool RememberMe { get; set; }
        public string ReturnUrl { get; set; }
    }

    public class LoginViewModelValidator : AbstractValidator<LoginViewModel>
    {
        public LoginViewModelValidator()
        {
            RuleFor(x => x.Username).NotEmpty().WithMessage("Username is required.");
            RuleFor(x => x.Password).NotEmpty().WithMessage("Password is required.");
        }
    }

    /// <summary>Registration through an invitation link (Account/Register).</summary>
    public class RegisterViewModel
    {
        public RegisterViewModel()
        {
        }

        public RegisterViewModel(string domain, string hashData)
        {
            Domain = domain;
            HashData = hashData;
        }

        public string Domain { get; set; }
        public string HashData { get; set; }
        [System.ComponentModel.DataAnnotations.Required, System.ComponentModel.DataAnnotations.EmailAddress]
        public string Email { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        public string Username { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        public string Password { get; set; }
    }

    /// <summary>The two-factor code step (Account/Verify).</summary>
    public class VerifyCodeViewModel
    {
        public string Provider { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        public string Code { get; set; }
        public string ReturnUrl { get; set; }
        public bool RememberBrowser { get; set; }
        public bool RememberMe { get; set; }
        public bool ResendCode { get; set; }
    }

    /// <summary>Setting up the authenticator app (Account/GoogleTwoFactorAuthentication).</summary>
    public class GoogleAuthenticatorViewModel
    {
        public string SecretKey { get; set; }
        public string BarcodeUrl { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        public string Code { get; set; }
        public string ReturnUrl { get; set; }
        public bool RememberBrowser { get; set; }
        public bool RememberMe { get; set; }
    }

    /// <summary>Account/Recovery.</summary>
    public class ForgotPasswordViewModel
    {
        [System.ComponentModel.DataAnnotations.Required]
        public string Username { get; set; }
    }

    /// <summary>Account/Reset.</summary>
    public class ResetPasswordViewModel
    {
        [System.ComponentModel.DataAnnotations.Required]
        public string Username { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        public string Password { get; set; }
        [System.ComponentModel.DataAnnotations.Compare("Password")]
        public string ConfirmPassword { get; set; }
        public string Code { get; set; }
    }

    /// <summary>First sign-in through an outside provider (Account/ExternalOAuthRegistration).</summary>
    public class ExternalLoginConfirmationViewModel
    {
        [System.ComponentModel.DataAnnotations.Required, System.ComponentModel.DataAnnotations.EmailAddress]
        public string Email { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        public string Username { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        public string Domain { get; set; }
        public string Provider { get; set; }
        public IList<SelectListItem> DomainList { get; set; }
    }
}

namespace FENNOLIN.Entity.ViewModels
{
    /// <summary>
    /// The JSON body the site's scripts get back from a failed AJAX call: the data (validation errors
    /// or the technical message), the message for the user, and TypeName telling the two kinds apart.
    /// </summary>
    public class AjaxResponse<T>
    {
        public AjaxResponse(T data, string userMessage = null)
        {
            Data = data;
            UserMessage = userMessage;
        }

        public string TypeName { get; set; }
        public T Data { get; set; }
        public string UserMessage { get; set; }
    }
}
