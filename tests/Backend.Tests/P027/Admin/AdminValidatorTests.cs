/*
 * Feeds each Admin validator a model with one empty or malformed field and checks that exactly
 * that property fails. EmptyFields supplies the validator, model and expected property name for
 * each case of the single theory.
 */
using System.Collections.Generic;
using System.Linq;
using FENNOLIN.SL.Admin.DomainManagement;
using FENNOLIN.SL.Admin.DomainSettings.Smtp;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.Amazon;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.MailGun;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.SendGrid;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.ViewModels;
using FENNOLIN.SL.Admin.GlobalSettings;
using FENNOLIN.SL.Admin.NetworkSettings.Fax;
using FluentValidation;
using Xunit;

namespace Backend.Tests.P027
{
    /// <summary>
    /// One validator group per Admin folder: each refuses the empty (or malformed) field its rules name.
    /// </summary>
    public class AdminValidatorTests
    {
        /// <summary>
        /// Every other field in each model is valid, so the named field is the only source of
        /// errors.
        /// </summary>
        public static IEnumerable<object[]> EmptyFields() => new[]
        {
            // DomainManagement
            new object[] { new Onboarding.RecordValidator(), new Onboarding.Record { Name = "", TTL = "24" }, "Name" },
            new object[] { new Onboarding.RecordValidator(), new Onboarding.Record { Name = "link", TTL = "" }, "TTL" },
            // DomainSettings
            new object[] { new SendGridValidator(), new SendGridViewModel { ApiKey = "" }, "ApiKey" },
            new object[] { new MailGunValidator(), new MailGunViewModel { Url = "https://api.example.test", ApiKey = "k", Domain = null }, "Domain" },
            new object[] { new AmazonValidator(), new AmazonViewModel { AccessKey = "a", RegionEndpoint = "", Secret = "s" }, "RegionEndpoint" },
            new object[] { new Office365Validator(), new Office365ViewModel { ClientId = "c", ClientSecret = "s", TenantId = "t", ServiceAccountEmail = "not-an-address" }, "ServiceAccountEmail" },
            // GlobalSettings
            new object[] { new EmailMappingSetting.RecordValidator(), new EmailMappingSetting.Model { ExtDomain = "", DomainIDX = "1", IsAllowAnonymousUser = false }, "ExtDomain" },
            // an unset anonymous-user flag counts as false, as the save takes it
            new object[] { new EmailMappingSetting.RecordValidator(), new EmailMappingSetting.Model { ExtDomain = "", DomainIDX = "1", IsAllowAnonymousUser = null }, "ExtDomain" },
            // NetworkSettings: the name's error is reported under the form field txtGrpName
            new object[] { new FaxAgentPortsGroupSave.ModelValidator(), new FaxAgentPortsGroupSave.Model { ChannelGrpName = "" }, "txtGrpName" },
        };

        [Theory, MemberData(nameof(EmptyFields))]
        public void ValidatorsRefuseAnEmptyField(IValidator validator, object model, string property)
        {
            // Wrapping the model in ValidationContext<object> lets the non-generic IValidator
            // check any model type.
            var result = validator.Validate(new ValidationContext<object>(model));
            Assert.False(result.IsValid);
            // Distinct collapses several rules failing on the same field, and the result must name
            // only the expected property.
            Assert.Equal(new[] { property }, result.Errors.Select(e => e.PropertyName).Distinct());
        }
    }
}
