/*
 * Holds one user address with its type, display text, primary flag and two notification flags. The
 * class is marked Serializable and excluded from Entity Framework mapping, yet each property
 * carries a DbField name. Fields default to zero, empty or false.
 */
using FENNOLIN.DL.DC;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace FENNOLIN.Entity.Sdk
{
    [Serializable]
    [NotMapped]
    public class UserAddress
    {
        private long _AddressID = 0;
        private string _AddressType = string.Empty;
        private string _Address = string.Empty;
        private bool _IsPrimary = false;
        private bool _NOR = false;
        private bool _NOS = false;

        [DbField("xAddressID")]
        public long AddressID { get => _AddressID; set => _AddressID = value; }
        [DbField("xAddrTypeDef")]
        public string AddressType { get => _AddressType; set => _AddressType = value; }
        [DbField("xDisplayAddress")]
        public string Address { get => _Address; set => _Address = value; }
        [DbField("xIsPrimary")]
        public bool IsPrimary { get => _IsPrimary; set => _IsPrimary = value; }
        /// <summary>
        /// NotifyOnReceive and NotifyOnSend sit over _NOR and _NOS and map to the inbound and
        /// outbound notify names.
        /// </summary>
        [DbField("xUseInInboundNotify")]
        public bool NotifyOnReceive { get => _NOR; set => _NOR = value; }
        [DbField("xUseInOutboundNotify")]
        public bool NotifyOnSend { get => _NOS; set => _NOS = value; }
    }
}
