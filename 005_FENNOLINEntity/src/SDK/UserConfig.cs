/*
 * A serializable name and value pair of strings, excluded from Entity Framework mapping; both
 * values start empty and carry no DbField name.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace FENNOLIN.Entity.Sdk
{
    [Serializable]
    [NotMapped]
    public class UserConfig
    {
        private string _ConfigName = string.Empty;
        private string _ConfigValue = string.Empty;

        public string ConfigName { get => _ConfigName; set => _ConfigName = value; }
        public string ConfigValue { get => _ConfigValue; set => _ConfigValue = value; }
    }
}
