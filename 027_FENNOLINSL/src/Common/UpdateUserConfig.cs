/*
 * Saves one user configuration entry. The command carries a config name and value, and the handler
 * wraps them in a single-item UserConfig list. That list is passed to the user manager's list
 * save, and no result is returned.
 */
using FENNOLIN.BL.UT;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.Entity;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.SL.Context;
using MediatR;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Common
{
    public sealed class UpdateUserConfig
    {
        #region Command
        public class Command : IRequest
        {
            public string ConfigName { get; set; }
            public string ConfigValue { get; set; }
        }
        #endregion Command

        #region Handler
        public class CommandHandler : IRequestHandler<Command>
        {
            private readonly IUserManager _userManager;

            public CommandHandler(IUserManager userManager)
            {
                _userManager = userManager;
            }

            public async Task Handle(Command message, System.Threading.CancellationToken cancellationToken)
            {
                // SaveUserConfigList takes a list, so the single name/value pair is wrapped as its
                // only entry.
                var configList = new List<UserConfig> 
                { 
                    new UserConfig
                    {
                        ConfigID = message.ConfigName, 
                        ConfigValue = message.ConfigValue
                    }
                };

                _userManager.SaveUserConfigList(configList);
            }
        }
        #endregion Handler
    }
}
