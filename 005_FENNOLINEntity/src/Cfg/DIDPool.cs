/*
 * Entity for one entry of a DID pool: the number, an optional owning domain, a country code and a
 * creation date, each bound to a column name through DbField.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Cfg
{
	public class DIDPool
	{
		[Key]
		[DbField("xID")]
		public long ID { get; set; }

		[StringLength(100)]
		[DbField("xDIDNumber")]
		public string  DIDNumber { get; set; } = string.Empty;

		[DbField("xDomainID")]
		public long? DomainID { get; set; }

		[StringLength(10)]
		[DbField("xCountryCode")]
		public string CountryCode { get; set; } = string.Empty;

		[DbField("xCrDate")]
		public DateTime CrDate { get; set; }

		#region Custom Function
		/// <summary>
		/// NotMapped keeps it out of the table mapping, though it still names a DbField.
		/// </summary>
		[NotMapped]
		[DbField("xDomainName")]
		public string DomainName {  get; set; }
		#endregion Custom Function
	}
}
