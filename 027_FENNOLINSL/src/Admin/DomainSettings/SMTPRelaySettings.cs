/*
 * Reads, saves and test-sends a domain's SMTP relay settings through MediatR requests. The query
 * handler loads the domain's SMTPRelay config rows, picks each setting by its config ID and
 * returns them as a Model, with any stored password encrypted under ControlKey. The command
 * handler takes that Model back, decrypts the password when LogUserPwdValueEncrypted is set, saves
 * the rows for the one domain or applies them to all, then sends an SMTP config update request.
 * The test-email handler passes an EmailModel's fields to the manager's test send, and two
 * validators check the inputs of both models.
 */
using FluentValidation;
using FENNOLIN.BL.Data;
using FENNOLIN.BP;
using FENNOLIN.SL.Admin.DomainSettings.Smtp;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.Configs;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.Entity;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Log;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using static FENNOLIN.DL.XML.XMLString;
using FENNOLIN.Secure;
using FluentValidation.Results;
using WelsaRix.Web.Localization;
using Newtonsoft.Json.Serialization;

namespace FENNOLIN.SL.Admin.DomainSettings
{
  public sealed class SMTPRelaySettings
  {
    /// <summary>
    /// Key shared by the query handler, which encrypts the password on read, and the command
    /// handler, which decrypts it on save; both must use the same key for that round trip to
    /// restore the stored value.
    /// </summary>
    private const string ControlKey = "CONTROL-KEY-PLACEHOLDER";
    public class Model : IRequest
    {
      public ConfigType<string, IEnumerable<System.Web.Mvc.SelectListItem>> SSLEnabled { get; set; }

      public ConfigType<string, IEnumerable<System.Web.Mvc.SelectListItem>> PriorityList { get; set; }

      public ConfigType<string, bool> DefaultCredentialOn { get; set; }

      public ConfigType<string, string> Server { get; set; }

      public ConfigType<string, string> Port { get; set; }

      public ConfigType<string, string> Timeout { get; set; }

      public ConfigType<string, string> LogUserName { get; set; }

      public ConfigType<string, string> LogUserPwd { get; set; }

      public string DomainId { get; set; }

      // 0: invalid, 1:save setting, 2:apply to all
      public int Action { get; set; }

      public bool LogUserPwdValueEncrypted { get; set; }

      public EmailModel EmailVM { get; set; }


    }//Model

    public class ModelValidator : AbstractValidator<Model>
    {
      public ModelValidator()
      {
        RuleFor(m => m.Server.Value)
          .NotEmpty().WithLocalizedMessage(typeof(WelsaRix.Web.Localization.Global.ErrorMessage), $"{nameof(WelsaRix.Web.Localization.Global.ErrorMessage.RequiredField)}");

        // The user name is required only when default credentials are off; Convert.ToBoolean reads
        // the string value, so "True" skips the rule, while "false" or a null value makes it
        // apply.
        RuleFor(m => m.LogUserName.Value)
          .NotEmpty().When(m => !Convert.ToBoolean(m.DefaultCredentialOn.Value)).WithLocalizedMessage(typeof(WelsaRix.Web.Localization.Global.ErrorMessage), $"{nameof(WelsaRix.Web.Localization.Global.ErrorMessage.RequiredField)}");

      }






    }//ModelValidator

    public class EmailModel : IRequest
    {
      public string DomainId { get; set; }

      public int Action { get; set; }

      public string SenderEmail { get; set; }

      public string RecipientEmail { get; set; }

      public int Priority { get; set; }

      public string Subject { get; set; }

      public string MessageBody { get; set; }

    }//EmailModel

    public class EmailModelValidator : AbstractValidator<EmailModel>
    {
      public EmailModelValidator()
      {
        RuleFor(m => m.SenderEmail)
          .NotEmpty().WithLocalizedMessage(typeof(WelsaRix.Web.Localization.Global.ErrorMessage), $"{nameof(WelsaRix.Web.Localization.Global.ErrorMessage.RequiredField)}")
          .EmailAddress().WithLocalizedMessage(typeof(WelsaRix.Web.Localization.Global.ErrorMessage), $"{nameof(WelsaRix.Web.Localization.Global.ErrorMessage.InvalidEmailAddress)}");

        RuleFor(m => m.RecipientEmail)
          .NotEmpty().WithLocalizedMessage(typeof(WelsaRix.Web.Localization.Global.ErrorMessage), $"{nameof(WelsaRix.Web.Localization.Global.ErrorMessage.RequiredField)}")
          .EmailAddress().WithLocalizedMessage(typeof(WelsaRix.Web.Localization.Global.ErrorMessage), $"{nameof(WelsaRix.Web.Localization.Global.ErrorMessage.InvalidEmailAddress)}");

        // The Must check rejects a subject made only of whitespace, such as "   ", in addition to
        // an empty one.
        RuleFor(m => m.Subject)
          .NotEmpty().Must((model, subject) =>
          {
            return !(string.IsNullOrWhiteSpace(subject));
          });
      }





    }//EmailModelValidator

    public class Query : IRequest<Model> // 1 IRequest<Model> for Model
    {
      public string DomainId { get; set; }

      public string UserId { get; set; }
    }

    public sealed class QueryHandler : IRequestHandler<Query, Model>//1 IRequestHandler<Query, Model> for Model
    {
      private readonly IObjRetrieval _objRetrieval;
      private readonly IAuthUserContext _authUserContext;

      public QueryHandler(IObjRetrieval objRetrieval, IAuthUserContext authUserContext)
      {
        _objRetrieval = objRetrieval;
        _authUserContext = authUserContext;
      }

      /// <summary>
      /// Builds the settings form for one domain: each SMTP setting comes from the domain's config
      /// list, the SSL and priority choices come from localized option lists, and the password is
      /// replaced by an encrypted copy.
      /// </summary>
      public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
      {
        // Failed parses are ignored, so a non-numeric DomainId or UserId becomes 0 and the lookups
        // below run with 0.
        long.TryParse(request.DomainId, out long domId);
        long.TryParse(request.UserId, out long userId);
        List<DomainConfig> cfgList = _objRetrieval.GetDomainConfigList(DomainConfigType.SMTPRelay, domId);
        XmlItems xmlOptions = Load<XmlItems>(Localize.SSLEnabledXml());
        // IDs are compared after ToUpperInvariant, so a stored "email.send.server" still matches;
        // Find returns null when a setting has no row for this domain.
        DomainConfig config = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.DEFAULT.CREDENTIAL.ON"));
        DomainConfig config1 = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.SSL.ON"));
        DomainConfig config2 = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.SERVER"));
        DomainConfig config3 = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.PORT"));
        DomainConfig config4 = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.TIMEOUT"));
        DomainConfig config5 = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.AUTH.USERNAME"));
        DomainConfig config6 = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.AUTH.PWD"));

        RetrieveTypes retrieveType = RetrieveTypes.SendPriority;
        // Priority options are looked up by the user ID, not the domain, then localized and turned
        // into XML items for the drop-down.
        XmlItems xmlPriorityOptions = Localize.PriorityList(DataRetrieval.GetGeneralDataSources(userId, retrieveType)).ConvertDataSourcesToXml();

        Model model = new Model {
          DefaultCredentialOn = config.BuildConfigType(),

          SSLEnabled = xmlOptions.BuildConfigType(config1),

          Port = config3.BuildConfigTypeString(),

          Server = config2.BuildConfigTypeString(),

          Timeout = config4.BuildConfigTypeString(),

          LogUserName = config5.BuildConfigTypeString(),

          LogUserPwd = config6.BuildConfigTypeString(),

          DomainId = request.DomainId,
          PriorityList = xmlPriorityOptions.BuildConfigType()
        };
        // A non-empty password is sent out only in encrypted form and flagged, so the command
        // handler knows to decrypt it; an empty one stays "" with the flag false, so it is saved
        // back unchanged.
        if (model.LogUserPwd != null)
        {
          model.LogUserPwdValueEncrypted = !string.IsNullOrEmpty(model.LogUserPwd.Value);
          model.LogUserPwd.Value = string.IsNullOrEmpty(model.LogUserPwd.Value) ? "" : InfoSecure.GARTEVIOEncrypt(model.LogUserPwd.Value, ControlKey);
        }

        return model;
      }
    }//QueryHandler

    public sealed class CommandHandler : IRequestHandler<Model>
    {
      private readonly IAdminManager _adminManager;
      private readonly IMediator _mediator;

      public CommandHandler(IAdminManager adminManager, IMediator mediator)
      {
        _adminManager = adminManager;
        _mediator = mediator;
      }

      public async Task Handle(Model model, CancellationToken cancellationToken)
      {
        // Only Action 1 or 2 passes; 0, 3 or any other value throws before anything is built or
        // saved.
        if (!IsValidModelAction(model))
        {
          throw new GARTEVIOException(986, WelsaRix.Web.Localization.Global.ErrorMessage.InvalidAction);
        }
        long.TryParse(model.DomainId, out long domId);
        // The password row is left out here and added below only when a value came back.
        List<DomainConfig> savedList = new List<DomainConfig> {
          model.DefaultCredentialOn.BuildDomainConfig(domId, "EMAIL.SEND.DEFAULT.CREDENTIAL.ON"),
          model.SSLEnabled.BuildDomainConfig(domId,"EMAIL.SEND.SSL.ON"),         
          model.Server.BuildDomainConfig(domId, "EMAIL.SEND.SERVER"),          
          model.Port.BuildDomainConfig(domId, "EMAIL.SEND.PORT"),         
          model.Timeout.BuildDomainConfig(domId, "EMAIL.SEND.TIMEOUT"),          
          model.LogUserName.BuildDomainConfig(domId, "EMAIL.SEND.AUTH.USERNAME"),
        };
        // A null password value leaves EMAIL.SEND.AUTH.PWD out of the saved list; a flagged value
        // is decrypted with ControlKey first, and an unflagged one is saved as typed.
        if (model.LogUserPwd.Value != null)
        {
          model.LogUserPwd.Value = string.IsNullOrEmpty(model.LogUserPwd.Value) ? "" : (model.LogUserPwdValueEncrypted ? InfoSecure.GARTEVIODecrypt(model.LogUserPwd.Value, ControlKey) : model.LogUserPwd.Value);  
          savedList.Add(model.LogUserPwd.BuildDomainConfig(domId, "EMAIL.SEND.AUTH.PWD"));
        }

        // The validity check above guarantees Action is 1 or 2, so exactly one of these branches
        // runs: 1 saves for this domain, 2 applies the same rows to all.
        if (model.Action == 1)
        {
          _adminManager.SaveSetting(DomainConfigType.SMTPRelay, savedList);
        }
        else if (model.Action == 2)
        {
          _adminManager.ApplyToAll(DomainConfigType.SMTPRelay, savedList);
        }

        // This request is sent after either branch, with domId and fixed Type "smtpc" and Action
        // 2.
        await _mediator.Send(new UpdateDomainSmtpConfigRequest() { DomainId = domId, Type = "smtpc", Action = 2 });
      }


   
      private bool IsValidModelAction(Model model)
      {
        return model.Action > 0 && model.Action < 3;
      }
    }//CommandHandler

    public sealed class TestEmailCommandHandler : IRequestHandler<EmailModel>
    {
      private readonly IAdminManager _adminManager;
      
      public TestEmailCommandHandler(IAdminManager adminManager)
      { 
        _adminManager = adminManager; 
      }
      
      public async Task Handle(EmailModel model, CancellationToken cancellationToken)
      {
        if (!IsValidModelAction(model))
        {
          throw new GARTEVIOException(986, WelsaRix.Web.Localization.Global.ErrorMessage.InvalidAction);
        }

        // Unlike the other handlers, Convert.ToInt64 throws on a non-numeric DomainId instead of
        // falling back to 0; a null DomainId converts to 0.
        long domId = Convert.ToInt64(model.DomainId);
        string sender = model.SenderEmail;
        string recipient = model.RecipientEmail;
        string cc = string.Empty;
        string bcc = string.Empty;
        int priority = model.Priority;
        string subject = model.Subject;
        string body = model.MessageBody;

        // CC and BCC are always sent empty, so the test mail goes only to the single recipient
        // entered.
        _adminManager.TestSendEmail(domId, sender, recipient, cc, bcc, priority, subject, body);
      }




      private bool IsValidModelAction(EmailModel model)
      {
        // Accepts Action values 1 to 3, a wider range than the settings command, which accepts
        // only 1 and 2.
        return model.Action > 0 && model.Action < 4;
      }
    }//TestEmailCommandHandler
  }//SMTPRelaySettings

  
}//FENNOLIN.SL.Admin
