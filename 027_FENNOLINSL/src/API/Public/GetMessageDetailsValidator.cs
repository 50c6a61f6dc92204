/*
 * Validates a message-details request. Its constructor stores the injected IAuthUserContext and
 * registers one rule, which requires MessageID to be non-empty.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.SL.Context;
using log4net;
using MediatR;
using System.Security;

namespace FENNOLIN.SL.API.Public
{
    public class GetMessageDetailsValidator : AbstractValidator<PubGetMessageDetailsRequestModel>
    {
        private readonly IAuthUserContext _authUserContext;
        public GetMessageDetailsValidator(IAuthUserContext authUserContext)
        {
            _authUserContext = authUserContext;
            RuleFor(x => x.MessageID).NotEmpty();
        }
    }
}
