/*
 * Declares updates to domain, domain SAML and user settings, plus three ApplyToAll calls that each
 * take an inclSubDomain flag.
 */
using FENNOLIN.Entity.Cfg;

namespace FENNOLIN.BL.IF.Cfg {
    public interface IConfigBL {
		void UpdateDomain(DomainConfig obj);
		void UpdateDomainSaml(DomainSamlConfig obj);
		void UpdateUser(UserConfig obj);

		void ApplyToAll(DomainConfig obj, bool inclSubDomain);
		void ApplyToAllContact(long domainID, string formatFile, bool inclSubDomain);
		void ApplyToAllUser_Enable2FA(long domainID, bool enable2FA, string enable2FAProvider, bool inclSubDomain);
	}

	/// <summary>
	/// This enum has no access modifier, so it is internal to this assembly. Its members number
	/// from 0 in declaration order, with All as 0.
	/// </summary>
	enum UserConfigType { All, GeneralSetting, FaxSetting, Permission, SendMsg, UserGeneralSetting, UserPermission, SMTPRelay }
	/// <summary>
	/// This enum is also internal and has no All member. Names it shares with UserConfigType carry
	/// different numbers, so values of the two enums must not be mixed: FaxSetting is 4 here but 2
	/// there.
	/// </summary>
	enum DomainConfigType { ServerSetting, DomainPermission, DomainSetting, UserPermission, FaxSetting, SMTPRelay, DomainCustomRule}
}
