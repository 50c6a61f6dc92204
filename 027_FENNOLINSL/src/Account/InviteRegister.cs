/*
 * Checks an invitation link. The hash is Base64 text, and the part before the first '|' is an
 * onboarding ID. The handler succeeds only when that onboarding record exists and has not expired.
 * A failure returns the localized error message and reason. Success clears both and returns the
 * onboarding's domain name.
 */
using WelsaRix.Web.Localization.Admin.DomainManagement;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.Entity.Dir;
using FENNOLIN;
using MediatR;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Account
{
    public class InviteRegister
    {
        public class ResponseModel
        {
            public string Message { get; set; }

            public string Reason { get; set; }

            public bool Success { get; set; }

            public string Domain { get; set; }
        }

        public class Model : IRequest<ResponseModel>
        {
            public string Hash { get; set; }
        }

        public class QueryHandler : IRequestHandler<Model, ResponseModel>
        {
            private readonly IOnboardingRetrieval _onboardingRetrieval;

            public QueryHandler(IOnboardingRetrieval onboardingRetrieval)
            {
                _onboardingRetrieval = onboardingRetrieval;
            }

            public async Task<ResponseModel> Handle(Model request, CancellationToken cancellationToken)
            {
                ResponseModel model = new ResponseModel
                {
                    Message = OnboardingResource.ViewErrorMessage,
                    Reason = OnboardingResource.ViewErrorReason,
                    Success = false,
                };

                // A null or empty hash fails before any decoding.
                if (string.IsNullOrEmpty(request.Hash))
                {
                    return model;
                }

                // Text after the first '|' is ignored. Invalid Base64 decodes to an empty string,
                // so the lookup then runs with an empty ID.
                var id = this.DecodeHash(request.Hash).Split('|')[0];
                var onboarding = this._onboardingRetrieval.GetOnboardingByID(id);

                if (onboarding == null)
                {
                    return model;
                }

                // TTL is counted in days, and 0 means the invitation never expires. Example: an
                // invitation created at noon UTC with TTL 7 fails from noon seven days later,
                // because the boundary itself counts as expired.
                if (onboarding.TTL != 0)
                {
                    if (onboarding.DateCreated.AddDays(onboarding.TTL) <= DateTime.UtcNow)
                    {
                        return model;
                    }
                }

                model.Message = "";
                model.Reason = "";
                model.Domain = onboarding.DomainName;
                model.Success = true;

                return model;
            }

            /// <summary>
            /// Turns Base64 into UTF-8 text. Any decoding error yields an empty string instead of
            /// an exception.
            /// </summary>
            private string DecodeHash(string hashValue)
            {
                try
                {
                    return Encoding.UTF8.GetString(Convert.FromBase64String(hashValue));
                }
                catch (System.Exception)
                {
                    return string.Empty;
                }
            }
        }
    }
}
