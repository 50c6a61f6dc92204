/*
 * Merges address-book selections into the recipient grid's existing list and returns the combined
 * list. Handle reads the grid's JSON and removes existing recipients that match a selected
 * address. It then packs each selected address into a delimited string, and the private
 * AddRecpFromAddrBook parses that string back, appending each parsed recipient unless an
 * equivalent one is already present. The list that Handle deserializes is the list that gets
 * appended to and returned.
 */
using FENNOLIN.BP;
using FENNOLIN.BL.UT.Val;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;

using MediatR;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.User.New {
	public sealed class AddRecpFromAddrBook {
		public AddRecpFromAddrBook() {
		}

		/// <summary>
		/// Holds the merged recipient list sent back to the grid.
		/// </summary>
		public class Response : IRequest {
			public List<OBRecipientVM> RecpList { get; set; }

			public Response() {
			}
		}

		/// <summary>
		/// RecpGridData is the grid's current recipients as a JSON array of OBRecipientVM. A
		/// DelegatorID that parses above zero takes the place of the signed-in user's ID.
		/// </summary>
		public class Model : IRequest<Response> {
			public AddressVM[] SelectedAddress { get; set; }
			public String RecpGridData { get; set; }
			public String DelegatorID { get; set; }

			public Model() {
			}
		}

		/// <summary>
		/// Command Handler
		/// </summary>
		public sealed class AddRecpFromAddrBookCommandHandler : IRequestHandler<Model, Response> {
			private readonly IAuthUserContext _authUserContext;

			public AddRecpFromAddrBookCommandHandler(IAuthUserContext authUserContext) {
				this._authUserContext = authUserContext;
			}

			public async Task<Response> Handle(Model model, CancellationToken cancellationToken) {
				Response retObj = new Response();

				long FxUserID = ConversionUtils.ConvertToLong(this._authUserContext["FxUserID"]);
				long delegatorID = 0;
				if (!string.IsNullOrEmpty(model.DelegatorID)) {
					delegatorID = ConversionUtils.ConvertToLong(model.DelegatorID);
				}

				// If DelegatorID is empty or not above zero, the signed-in user's FxUserID is
				// used.
				ProviderBP.CreateObjRetrieval((delegatorID > 0) ? delegatorID : FxUserID);

				List<OBRecipientVM> currentRecpList = JsonConvert.DeserializeObject<List<OBRecipientVM>>(model.RecpGridData);
				List<AddressVM> selectedUser = model.SelectedAddress.ToList();

				List<string> tobeRemovedRecp = new List<string>();

				if (currentRecpList.Any()) {
					foreach (var crItem in currentRecpList) {
						var obRecipientCatVM = ConversionUtils.ConvertToInt(crItem.Cat);

						if (selectedUser.Any()) {
							foreach (var adder in selectedUser) {
								// Type "99" rows match internal recipients by contact ID; other
								// rows match by address ID plus address type. In both branches,
								// external recipients match on external sequence and external book
								// ID, compared as strings.
								if (adder.AddressTypeID == "99") {
									if (ConversionUtils.IsInternalAB(obRecipientCatVM) && crItem.ContactIDVM.Equals(adder.ContactID) ||
										ConversionUtils.IsExternalAB(obRecipientCatVM) && (crItem.ExtAddrBookSeq.ToString().Equals(adder.Seq) && crItem.ExtAddrBookID.ToString().Equals(adder.AddrBookID))) {
										tobeRemovedRecp.Add(crItem.Id);
									}
								} else {
									if (ConversionUtils.IsInternalAB(obRecipientCatVM) && crItem.AddressIDVM.Equals(adder.AddressID) && crItem.AddressType.ToString().Equals(adder.AddressTypeID) ||
										ConversionUtils.IsExternalAB(obRecipientCatVM) && (crItem.ExtAddrBookSeq.ToString().Equals(adder.Seq) && crItem.ExtAddrBookID.ToString().Equals(adder.AddrBookID))) {
										tobeRemovedRecp.Add(crItem.Id);
									}
								}

								// Blanks Address unless the entry is internal and Seq unless it is
								// external, and forces ContactTypeID to "1" for non-internal
								// entries. This sits inside the loop over grid rows, so it runs
								// only when the grid already has rows.
								var addVM = ConversionUtils.ConvertToInt(adder.Cat);
								adder.Address = ConversionUtils.IsInternalAB(addVM) ? adder.Address : String.Empty;
								adder.Seq = ConversionUtils.IsExternalAB(addVM) ? adder.Seq : String.Empty;
								adder.ContactTypeID = ConversionUtils.IsInternalAB(addVM) ? adder.ContactTypeID : "1";
							}
						}
					}

					// Matched grid rows are dropped so a re-selected address is rebuilt from the
					// new selection instead of being kept in its old form.
					if (tobeRemovedRecp.Any()) {
						foreach (var select in tobeRemovedRecp) {
							currentRecpList.RemoveAll(a => a.Id.Equals(select));
						}
					}
				}
				var selectedCanAddr = string.Empty;

				if (selectedUser.Any()) {
					// Each selected address becomes 15 fields, each followed by "&&", in the order
					// that AddRecpFromAddrBook reads by index (0 book ID through 14 encrypt flag).
					StringBuilder delimitedSC = new StringBuilder();

					for (int i = 0; i < selectedUser.Count; i++) {
						delimitedSC.AppendFormat("{0}&&", selectedUser[i].AddrBookID);
						delimitedSC.AppendFormat("{0}&&", selectedUser[i].AddressID);
						delimitedSC.AppendFormat("{0}&&", selectedUser[i].Seq);
						delimitedSC.AppendFormat("{0}&&", selectedUser[i].AddressTypeID);
						// Escaping "&" and "!" in free text stops names or addresses from forming
						// the "&&" or "!!" delimiters.
						delimitedSC.AppendFormat("{0}&&", ConversionUtils.NullToString(selectedUser[i].DisplayName).Replace("&", "\\&\\").Replace("!", "\\!\\"));
						delimitedSC.AppendFormat("{0}&&", ConversionUtils.NullToString(selectedUser[i].CompanyName).Replace("&", "\\&\\").Replace("!", "\\!\\"));
						delimitedSC.AppendFormat("{0}&&", ConversionUtils.NullToString(selectedUser[i].CanonicalAddress).Replace("&", "\\&\\").Replace("!", "\\!\\"));
						delimitedSC.AppendFormat("{0}&&", ConversionUtils.NullToString(selectedUser[i].DisplayAddress).Replace("&", "\\&\\").Replace("!", "\\!\\"));
						delimitedSC.AppendFormat("{0}&&", selectedUser[i].IsRRSOn);
						delimitedSC.AppendFormat("{0}&&", selectedUser[i].IsRRFOn);
						delimitedSC.AppendFormat("{0}&&", selectedUser[i].ContactTypeID);
						delimitedSC.AppendFormat("{0}&&", ConversionUtils.NullToString(selectedUser[i].NotifyAddress).Replace("&", "\\&\\").Replace("!", "\\!\\"));
						delimitedSC.AppendFormat("{0}&&", selectedUser[i].ContactID);
						delimitedSC.AppendFormat("{0}&&", selectedUser[i].Cat);
						delimitedSC.AppendFormat("{0}&&", selectedUser[i].EncryptStatus == EncryptStatus.Encrypted ? "1" : "0");

						// Closes the record, so it ends in "&&!!" and splitting on "&&" gives 16
						// parts, the last one empty.
						delimitedSC.AppendFormat("{0}", "!!");
					}
					selectedCanAddr = delimitedSC.ToString();
				}

				retObj.RecpList = this.AddRecpFromAddrBook(selectedCanAddr, currentRecpList);
				ConversionUtils.ResetOBRecipientSeqForView(retObj.RecpList);

				return retObj;
			}

			private List<OBRecipientVM> AddRecpFromAddrBook(String returnArg, List<OBRecipientVM> currentList) {
				try {
					var _delimiterArr = new string[] { "!!" };

					// RemoveEmptyEntries drops the empty piece after the final "!!", so an empty
					// string yields no records and the list comes back unchanged.
					string[] ss = returnArg.Split(_delimiterArr, StringSplitOptions.RemoveEmptyEntries);

					if (currentList == null) {
						currentList = new List<OBRecipientVM>();
					}

					// This is the same list object as currentList, so each Add grows the caller's
					// list. Recipients added earlier in this loop also take part in later
					// duplicate checks.
					var tempRCList = currentList;

					foreach (String s in ss) {
						string[] split = s.Split(new string[] { "&&" }, StringSplitOptions.None);

						int addrBookID = 0;
						// A non-numeric book ID becomes 0 through TryParse, while the Convert
						// calls below throw FormatException on non-numeric text. A blank address
						// type defaults to 2.
						Int32.TryParse(split[0].Trim(), out addrBookID);
						long addressID = String.IsNullOrWhiteSpace(split[1].Trim()) ? 0 : Convert.ToInt64(split[1].Trim());
						int extAddrBookSeq = String.IsNullOrWhiteSpace(split[2].Trim()) ? 0 : Convert.ToInt32(split[2].Trim());
						int addressType = String.IsNullOrWhiteSpace(split[3].Trim()) ? 2 : Convert.ToInt32(split[3].Trim());
						string obCatVM = split[13].Trim();
						string encryptStatus = split[14].Trim();

						bool addRecp = true;

						// An internal entry counts as a duplicate if address ID, book ID and
						// address type all match an existing row.
						if (addressID > 0) {
							var check = tempRCList.Find(r => (r.AddressID == addressID && r.AddrBookID == addrBookID && r.AddressType == addressType));

							if (check != null) {
								addRecp = false;
							}
						} else {
							// External AB
							if (extAddrBookSeq > 0) {
								// The external book ID is compared with the raw text of field 0. A
								// record with neither an address ID nor an external sequence is
								// always added.
								var check = tempRCList.Find(r => (r.ExtAddrBookSeq == extAddrBookSeq && r.AddrBookID == addrBookID && r.ExtAddrBookID.Equals(split[0].Trim())));

								if (check != null) {
									addRecp = false;
								}
							}
						}

						if (addRecp) {
							// Seq is one past the current count: with 3 rows present, the new row
							// gets Seq 4. Text fields are unescaped before trimming, and
							// ExtAddrBookID is set only for external categories.
							OBRecipientVM nbr = new OBRecipientVM {
								AddrBookID = addrBookID,
								AddressIDVM = addressID.ToString(),
								ExtAddrBookSeq = extAddrBookSeq,
								AddressType = addressType,
								Name = split[4].Replace("\\&\\", "&").Replace("\\!\\", "!").Trim(),
								CompanyName = split[5].Replace("\\&\\", "&").Replace("\\!\\", "!").Trim(),
								CanonicalAddr = split[6].Replace("\\&\\", "&").Replace("\\!\\", "!").Trim(),
								DisplayAddr = split[7].Replace("\\&\\", "&").Replace("\\!\\", "!").Trim(),
								IsRRSOn = String.IsNullOrWhiteSpace(split[8].Trim()) ? false : Convert.ToBoolean(split[8].Trim()),
								IsRRFOn = String.IsNullOrWhiteSpace(split[9].Trim()) ? false : Convert.ToBoolean(split[9].Trim()),
								ContactTypeID = (String.IsNullOrWhiteSpace(split[10].Trim()) ? 1 : Convert.ToInt32(split[10].Trim())),
								Seq = (tempRCList.Count + 1),
								ExtAddrBookID = ConversionUtils.IsExternalAB(ConversionUtils.ConvertToInt(obCatVM)) ? split[0].Trim() : String.Empty,
								Cat = obCatVM,
								EncryptStatus = encryptStatus.Equals("1") ? EncryptStatus.Encrypted : EncryptStatus.NoEncrypt
							};

							// The contact ID is kept only for contact type 2 with a non-blank
							// field 12.
							if (nbr.ContactTypeID == 2) {
								if (!String.IsNullOrWhiteSpace(split[12].Trim())) {
									nbr.ContactIDVM = split[12].Trim();
								}
							}

							if (!String.IsNullOrWhiteSpace(split[11].Trim())) {
								// The notify text is split into a list. Its view form is that
								// list, after MaskPassword, joined with commas.
								nbr.NotifyList = DataManipulate.GetNotifyAddrList(split[11].Replace("\\&\\", "&").Replace("\\!\\", "!").Trim());
								nbr.NotifyListVM = String.Join(",", ConversionUtils.MaskPassword(nbr.NotifyList));
							}

							tempRCList.Add(nbr);
						}
					}
					return tempRCList;
				} catch (FENNOLIN.GARTEVIOException eFX) {
					throw;
				} catch (System.Exception ex) {
					throw;
				}
			}
		}
	}
}
