/*
 * Creates one active custom dialing rule for a domain from a serialized form: the JSON list of
 * name/value pairs becomes a dictionary, three fields are read from it, and the resulting
 * DomainCustomRule is saved through the admin manager.
 */
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.DomainSettings
{
  public class CustomDialRules_New
  {
    public class Model : IRequest
    {
      public string DomainId { get; set; }

      public string FormData { get; set; }
    }

    public sealed class CommandHandler : IRequestHandler<Model>
    {
      private readonly IAdminManager _adminManager;

      public CommandHandler(IAdminManager adminManager) => _adminManager = adminManager;

      public async Task Handle(Model model, CancellationToken cancellationToken)
      {
        List<FormModel> dataList = JsonConvert.DeserializeObject<List<FormModel>>(model.FormData);
        // Field names must be unique, since ToDictionary throws on a duplicate Name, and
        // DialString, ReplaceWith and txtCustDRValue must all be present or the indexer below
        // throws.
        Dictionary<string, string> formModelDict = dataList.ToDictionary(a => a.Name, a => a.Value); 

        long.TryParse(model.DomainId, out long domId);
        // ReplaceWith chooses where txtCustDRValue goes, compared without case: "r" fills
        // ReplaceWith, "a" fills AppendWith, anything else leaves both empty; e.g. ReplaceWith "R"
        // with value "9" gives ReplaceWith "9" and AppendWith "".
        DomainCustomRule toSave = new DomainCustomRule {
          DomainID = domId,
          DialString = formModelDict["DialString"],
          ReplaceWith = formModelDict["ReplaceWith"].ToLowerInvariant().Equals("r") ? formModelDict["txtCustDRValue"] : string.Empty,
          IsActive = true,
          AppendWith = formModelDict["ReplaceWith"].ToLowerInvariant().Equals("a") ? formModelDict["txtCustDRValue"] : string.Empty
        };
        _adminManager.SaveDmnCustomDialingRule(toSave);
      }
    }//CommandHandler
  }//CustomDialRules_New
}//FENNOLIN.SL.Admin
