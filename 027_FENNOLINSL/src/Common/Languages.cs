/*
 * Answers a MediatR query that takes no parameters. The handler parses the XML returned by
 * Localize.CultureXml() into XmlItems and returns it wrapped in a Result.
 */
using FENNOLIN.DL.XML;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Common
{
    public class Languages
    {
        public class Query : IRequest<Result>
        {
        }

        public class Result
        {
            public XmlItems XmlItems { get; set; }
        }

        public class QueryHandler : IRequestHandler<Query, Result>
        {
            public async Task<Result> Handle(Query request, CancellationToken cancellationToken)
            {
                try
                {
                    var items = XMLString.Load<XmlItems>(Localize.CultureXml());

                    // The load is synchronous; Task.FromResult only satisfies the async signature.
                    return await Task.FromResult(new Result
                    {
                        XmlItems = items
                    });
                }
                catch (Exception)
                {
                    // A bare throw keeps the original stack trace, so load or parse errors reach
                    // the mediator's caller unchanged.
                    throw;
                }
            }
        }
    }
}
