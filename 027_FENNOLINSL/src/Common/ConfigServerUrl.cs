/*
 * Answers a MediatR query for a URL. The handler creates a message-retrieval provider over a
 * connection string built once in its constructor. It passes the query's ConfigId, a single space
 * and a one-entry parameter dictionary to GetTokenValue, then returns the value it gets back as
 * Result.Url.
 */
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Common
{
    public class ConfigServerUrl
    {
        /// <summary>
        /// Query model for get (ConfigServerUrl)
        /// </summary>
        public class Query : IRequest<Result>
        {
            public string ConfigId { get; set; }
            /// <summary>
            /// Unless the caller sets DomainId, "0" is what goes into the "CONFIG" parameter.
            /// </summary>
            public string DomainId { get; set; } = "0";
        }

        public class Result
        {
            public string Url { get; set; }
        }

        public class QueryHandler : IRequestHandler<Query, Result>
        {
            private readonly DL.DC.DbConnectionString _connectionString;
            public QueryHandler()
            {
                _connectionString = new DL.DC.DbConnectionString(true);
            }

            public async Task<Result> Handle(Query request, System.Threading.CancellationToken cancellationToken)
            {
                BL.IF.Data.IMsgRetrieval iPRData = BL.ProviderBL.CreateMsgRetrProvider(_connectionString);

                Dictionary<string, string> dicParams = new Dictionary<string, string>();
                dicParams.Add("CONFIG", request.DomainId);

                string url = iPRData.GetTokenValue(request.ConfigId, StringConstant.Space, dicParams);

                // The URL is already computed synchronously, so Task.FromResult only wraps it to
                // match the async signature.
                return await Task.FromResult(new Result { Url = url });
            }
        }
    }
}
