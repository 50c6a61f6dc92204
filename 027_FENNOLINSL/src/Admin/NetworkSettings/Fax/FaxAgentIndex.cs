/*
 * Builds the fax agent picker for the settings page. The handler reads the signed-in user's
 * FxUserID, loads the fax agents that user can access, converts them to an item list and
 * preselects the first one. When the user has no agents, it raises a localized error instead of
 * returning an empty picker.
 */
using Global = WelsaRix.Web.Localization.Global;
using System;
using System.Collections;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using WelsaRix.Web.Localization;
using FENNOLIN.SL.Context;
using MediatR;
using FENNOLIN.BL.Data;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Extension;
using FENNOLIN.Entity.ViewModels;
using System.Web.Mvc;
using FENNOLIN.Entity.Xml;

namespace FENNOLIN.SL.Admin.NetworkSettings.Fax
{
    public class FaxAgentIndex
    {
        public class Model : IRequest
        {
            /// <summary>
            /// Starts with an empty value and an empty source, so a model created outside the
            /// handler still has a list to bind.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> FaxAgentList { get; set; } = new ConfigType<string, IEnumerable<SelectListItem>> { Value = string.Empty, Source = Enumerable.Empty<SelectListItem>() };
        }

        public class Query : IRequest<Model>
        {
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {        
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;       
            /// <summary>
            /// Holds the user ID from the most recent Handle call. It is overwritten on every call
            /// and read only within that call.
            /// </summary>
            private long _userId;
           
            public QueryHandler(IObjRetrieval objRetrieval, IAuthUserContext authUserContext)
            {
                _objRetrieval = objRetrieval;
                _authUserContext = authUserContext;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                Model model = new Model();

                _userId = _authUserContext["FxUserID"].ConvertToLong();

                IDictionary agentDs = DataRetrieval.GetGeneralDataSources(_userId, RetrieveTypes.FaxAgent, null);
                if (agentDs.Count > 0)
                {
                    var agentXml = agentDs.ConvertDataSourcesToXml();
                    // The first agent's Value becomes the selected value of the list.
                    string val = agentXml.Items[0].Value;
                    model.FaxAgentList = agentXml.BuildConfigType(val);
                }
                else
                {
                    throw new Exception(Global.ErrorMessage.FaxAgentNotFound);
                }

                return model;
            }
        }
    }
}
