using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http.Results;
using Autofac;
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Dir;
using MediatR;
using ObdaTra.Areas.API.Controllers;
using ObdaTra.Installers;
using Xunit;

namespace Backend.Tests.P008
{
    // The public API's contact read (027 GetContact) as the site joins it: the site's installers give
    // PubApiController its MediatR, the manager stands in for the database.
    public class ContactTypeTests
    {
        // A contact with an e-mail, a fax and an HTTP address: each type under its own name.
        [Fact]
        public async Task PublicContactReadNamesTheAddressTypesByTheirOwnNames()
        {
            var contact = new Contact { ContactID = 5, DisplayName = "Bob", PreferAddressTypeID = 3 };
            contact.AddressList.Add(new ContactAddress { AddressID = 11, AddressTypeID = 1, DisplayAddress = "bob@example.test" });
            contact.AddressList.Add(new ContactAddress { AddressID = 12, AddressTypeID = 2, DisplayAddress = "+1 212 555 0100" });
            contact.AddressList.Add(new ContactAddress { AddressID = 13, AddressTypeID = 3, DisplayAddress = "http://localhost/in" });

            var builder = new ContainerBuilder();
            builder.RegisterModule<ApplicationServiceModuleInstaller>();
            builder.RegisterModule<BusinessProcessInstaller>();
            builder.RegisterModule<DomainServiceModuleInstaller>();
            builder.RegisterInstance(Fake<ISDKManager>.Of((m, a) => m == "GetContact" ? contact : (object)7L)).As<ISDKManager>();
            using (var site = builder.Build())
            {
                var result = await new PubApiController(site.Resolve<IMediator>()).GetContact(new GetContactRequestModel { ContactID = 5 });

                var read = Assert.IsType<OkNegotiatedContentResult<ResponseModel<GetContactResponseModel>>>(result).Content.Data;
                Assert.Equal(new[] { "Email", "Fax", "Http" }, read.AddressList.Select(a => a.AddrType));
                Assert.Equal("Http", read.PreferAddressType);
            }
        }
    }
}
