/*
 * Exposes the "smtpSection" configuration section as a static current instance. It has one child
 * element per mail provider: basic SMTP, Amazon SES, MailGun, Office 365 and SendGrid. The section
 * is read from the application's configuration when the type is first used. Assigning
 * Configuration reloads it from that configuration, or from the application's configuration again
 * when null is assigned.
 */
using FENNOLIN.SL.Account.Smtp;
using FENNOLIN.SMTP.AmazonSes;
using FENNOLIN.SMTP.MailGun;
using FENNOLIN.SMTP.Office365;
using FENNOLIN.SMTP.SendGrid;
using System.Configuration;

namespace FENNOLIN.SL.Account
{
    public sealed class SmtpSection : ConfigurationSection
    {
        private static System.Configuration.Configuration _configuration;

        public static System.Configuration.Configuration Configuration
        {
            get { return _configuration; }
            set
            {
                _configuration = value;
                // Current is refreshed only here, so later changes to the configuration object are
                // seen only after this property is assigned again. A section of another type makes
                // the cast throw.
                _current = (SmtpSection)(_configuration != null ? _configuration.GetSection("smtpSection") : ConfigurationManager.GetSection("smtpSection"));
            }
        }

        /// <summary>
        /// A missing section leaves Current null, because GetSection returns null for unknown
        /// names.
        /// </summary>
        private static SmtpSection _current = (SmtpSection)ConfigurationManager.GetSection("smtpSection");
        public static SmtpSection Current { get { return _current; } }

        [ConfigurationProperty("basic")]
        public BasicConfigElement Basic
        {
            get { return (BasicConfigElement)base["basic"]; }
            set { base["basic"] = value; }
        }

        [ConfigurationProperty("amazon")]
        public AmazonConfigElement Amazon
        {
            get { return (AmazonConfigElement)base["amazon"]; }
            set { base["amazon"] = value; }
        }

        [ConfigurationProperty("mailgun")]
        public MailGunConfigElement MailGun
        {
            get { return (MailGunConfigElement)base["mailgun"]; }
            set { base["mailgun"] = value; }
        }

        [ConfigurationProperty("office365")]
        public Office365ConfigElement Office365
        {
            get { return (Office365ConfigElement)base["office365"]; }
            set { base["office365"] = value; }
        }

        [ConfigurationProperty("sendGrid")]
        public SendGridConfigElement SendGrid
        {
            get { return (SendGridConfigElement)base["sendGrid"]; }
            set { base["sendGrid"] = value; }
        }
    }
}
