/*
 * Builds the HTML form fragment for a message's tracking keys. A constructor fixes the user, the
 * message id to search, whether stored values are shown and the tracking type. GetTrackRecs then
 * loads the key records into shared state. CreateTracking loads them itself if that has not
 * happened, turns each record into a label plus a text input, text area or dropdown, and writes
 * the combined markup to TrackingInfoHtml. The controls carry length, pattern, mask and required
 * attributes. Setting FormLayoutTemplate before CreateTracking changes which layout is used.
 */
using FENNOLIN.BL.Data;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Msg;
using FENNOLIN.SL.Extension;
using System;
using System.Collections.Generic;

namespace FENNOLIN.SL.User.Messages
{
    /// <summary>
    /// To get tracking keys information and checks whether it has matching organization keys or not.
    /// The tags are created and returned as tracking information string.
    /// </summary>
    public class TrackingKey
    {
        #region Public Properties

        /// <summary>
        /// Filled only by CreateTracking and null until it runs.
        /// </summary>
        public string TrackingInfoHtml { get; set; }
        /// <summary>
        /// Left empty, CreateTracking uses the default form-group layout; any other value is passed
        /// to CreateFormGroup as the layout template.
        /// </summary>
        public string FormLayoutTemplate { get; set; } = string.Empty;
        public int TrackingType { get; set; }

        #endregion Public Properties

        #region Private Properties

        private long UserID { get; set; }
        private long SearchID { get; set; }
        /// <summary>
        /// When false, text inputs start empty and dropdowns have no preselected option.
        /// </summary>
        private bool ShowValue { get; set; }
        private ControlType Control { get; set; }
        private ControlType ControlDisplay { get; set; }
        private IObjRetrieval ObjRetrieval { get; set; }
        /// <summary>
        /// Per-record controls from the last CreateTracking run, used to build TrackingInfoHtml.
        /// </summary>
        private List<TrackingInfoFormModel> Controls { get; set; }
        /// <summary>
        /// Shared by GetTrackRecs and CreateTracking; null means not yet loaded, so CreateTracking
        /// fetches it.
        /// </summary>
        private List<TrackRec> TrackRecs { get; set; }

        public enum ControlType
        {
            Input,
            TextArea,
            DropDown
        }

        /// <summary>
        /// Numbered to match the DataFormat codes read from each record and the cases in
        /// DataFormatParse; values below Custom_Mask have a built-in pattern.
        /// </summary>
        public enum TCDataFormat
        {
            FreeForm = 1,
            Alpha = 2,
            Alpha_Numeric = 3,
            Numeric = 4,
            Integer_Number = 5,
            Decimal_Number = 6,
            Custom_Mask = 7,
            Regular_Expression = 8
        }

        public enum ValidationAttributes
        {
            For,
            TextArea,
            DropDown
        }

        #endregion Private Properties

        /// <summary>
        /// This constructor method is for Incoming Messages (Original Message with Reports)
        /// </summary>
        /// <param name="objRetrieval"></param>
        /// <param name="_msgID"></param>
        /// <param name="_authUserId"></param>
        /// <param name="showValue"></param>
        /// <param name="trackingType"></param>
        public TrackingKey(IObjRetrieval objRetrieval, long _msgID, long _authUserId, bool showValue, int trackingType)
        {
            ObjRetrieval = objRetrieval;
            TrackingType = trackingType; //1=inbox, 2=outbox, 3=message view
            SearchID = _msgID;
            UserID = _authUserId;
            ShowValue = showValue;
        }

        /// <summary>
        /// This constructor method is for Message View Extended
        /// </summary>
        /// <param name="objRetrieval"></param>
        /// <param name="delegatorID"></param>
        /// <param name="userId"></param>
        /// <param name="rf"></param>
        /// <param name="mid"></param>
        public TrackingKey(IObjRetrieval objRetrieval, long delegatorID, long userId, bool rf, string mid)
        {
            ObjRetrieval = objRetrieval;

            // A positive delegator id replaces the caller's id, so UserID, and with it the
            // dropdown data-source lookup, uses the delegator.
            if (delegatorID > 0)
            {
                userId = delegatorID;
            }

            UserID = userId;
            //1=inbox, 2=outbox, 3=message view
            if (rf)
            {
                //display value
                SearchID = Convert.ToInt64(mid);
                // Only this branch sets SearchID; Convert.ToInt64 throws FormatException for
                // non-numeric text and gives 0 for a null mid.
                ShowValue = true;
                TrackingType = 3;
            }
            else
            {
                // Without rf, SearchID stays 0 and the fields are built empty as inbox input;
                // GetTrackRecs still queries with id 0 for type 1.
                ShowValue = false;
                TrackingType = 1;
            }
        }

        /// <summary>
        /// This method is used to fetch the tracking keys of the message
        /// </summary>
        /// <returns></returns>
        public List<TrackRec> GetTrackRecs()
        {
            TrackRecs = new List<TrackRec>();

            // Outbox loads records only for a positive message id, and inbox and message view load
            // them for any id. Any other TrackingType value gets an empty list.
            if ((TrackingType == 2 && SearchID > 0) || TrackingType == 1 || TrackingType == 3)
            {
                TrackRecs = ObjRetrieval.GetTrackRecList(SearchID);
            }

            return TrackRecs;
        }

        /// <summary>
        /// This method creates the tracking key tags and stores on string
        /// </summary>
        public void CreateTracking()
        {
            // Reuses records a caller already loaded through GetTrackRecs instead of querying
            // again.
            if (TrackRecs == null)
            {
                GetTrackRecs();
            }

            var controls = new List<TrackingInfoFormModel>();

            if (TrackRecs.Count > 0)
            {
                foreach (var _rec in TrackRecs)
                {
                    var source = new TrackingInfoFormModel();
                    //1=inbox, 2=outbox, 3=message view
                    var _id = TrackingType == 1 ? _rec.TrackCfgID.ToString() : _rec.TrackRecID.ToString();
                    var _lblname = _rec.DisplayLabel.Trim();
                    var _lblId = string.Format("lbl{0}", _id);
                    var _name = string.Empty;
                    var _value = string.Empty;
                    var _textValue = string.Empty;
                    var _errMessage = string.Empty;
                    var _htmlAttributes = new Dictionary<string, string>();
                    var _attributes = new Dictionary<string, string>();
                    // Reset for every record, because these properties keep their values between
                    // loop iterations.
                    Control = ControlType.Input;
                    ControlDisplay = ControlType.Input;

                    //add attributes
                    _attributes.Add("title", _lblname);
                    // Unset or non-positive lengths become -1, so MinLenSet 0 gives minlength
                    // "-1"; the later length checks treat -1 as no bound.
                    var _min = _rec.MinLenSet > 0 ? _rec.MinLenSet.Value : -1;
                    var _max = _rec.MaxLenSet > 0 ? _rec.MaxLenSet.Value : -1;
                    _attributes.Add("minlength", _min.ToString());
                    _attributes.Add("maxlength", _max.ToString());

                    // Records with no dictionary (0 or -1) get a free-text field; any other
                    // SetDictID gets a dropdown.
                    if (_rec.SetDictID.Equals(0) || _rec.SetDictID.Equals(-1))
                    {
                        _name = string.Format("txtTrack{0}", _id);
                        if (ShowValue)
                        {
                            _value = _rec.TrackValue;
                        }

                        // Values longer than 20 characters switch to a two-row text area. With
                        // ShowValue false the value is empty, so a plain input is used.
                        if (_value.Length > 20)
                        {
                            Control = ControlType.TextArea;
                            _attributes.Add("rows", "2");
                            _attributes.Add("onkeypress", "return isMaxLength(this);");
                        }

                        //ensure valid input data format
                        if (_rec.DataFormat > 0)
                        {
                            // The cast has no range check, so codes above 8 fall to the final
                            // branch, as Regular_Expression does.
                            var dataFormat = (TCDataFormat)_rec.DataFormat;
                            var _dfvalue = string.Empty;
                            _errMessage = "Invalid {0} data format ({1})";
                            _errMessage = string.Format(_errMessage, _lblname, DataFormatParse(_rec.DataFormat, _rec.CustomFormat));
                            _attributes.Add("data-errmessage", _errMessage);

                            // Codes 1 to 6 take a fixed pattern from DataFormatParseValue.
                            if (dataFormat < TCDataFormat.Custom_Mask)
                            {
                                _dfvalue = DataFormatParseValue(dataFormat);
                                _attributes.Add("pattern", _dfvalue);
                            }
                            else if (dataFormat == TCDataFormat.Custom_Mask)
                            {
                                // The mask's length overrides both length attributes, so a
                                // six-character mask forces minlength and maxlength to 6. The
                                // length text built below still uses the record's own bounds.
                                _dfvalue = _rec.CustomFormat.ToString().Trim();
                                _attributes.Add("data-inputmask", _dfvalue);
                                var _maskLength = _dfvalue.Length.ToString();
                                _attributes["minlength"] = _maskLength;
                                _attributes["maxlength"] = _maskLength;
                            }
                            else
                            {
                                // Regular_Expression and any higher code use the record's own
                                // expression as the pattern.
                                _dfvalue = _rec.CustomFormat.ToString().Trim();
                                _attributes.Add("pattern", _dfvalue);
                            }

                            var _charlength = string.Empty;
                            var errMsg = string.Empty;

                            // Builds length text for the error message from the record's bounds.
                            // Min 2 and max 5 give "...must between 2 and 5.", and min 3 alone
                            // gives "...minimum length is 3.". When neither bound is set, no text
                            // is added.
                            if (_min > -1 && _max > -1)
                            {
                                _charlength = @"{" + _min.ToString() + "," + _max.ToString() + "}";

                                if (_min == _max)
                                {
                                    errMsg = " .The {0} input length must be {1}.";
                                }
                                else
                                {
                                    errMsg = " .The {0} input length must between {1} and {2}.";
                                }

                                errMsg = string.Format(errMsg, _lblname, _min.ToString(), _max.ToString());
                            }
                            else if (_min > -1 && _max < 0)
                            {
                                _charlength = @"{" + _min.ToString() + @",}";
                                errMsg = " .The {0} input minimum length is {1}. ";
                                errMsg = string.Format(errMsg, _lblname, _min.ToString());
                            }
                            else if (_min < 0 && _max > -1)
                            {
                                _charlength = @"{0," + _max.ToString() + "}";
                                errMsg = " .The {0} input maximum length is {1}. ";
                                errMsg = string.Format(errMsg, _lblname, _max.ToString());
                            }

                            // Length text is appended only for pattern-based formats, so custom
                            // mask fields keep just the format message.
                            if (!string.IsNullOrEmpty(_charlength) && _attributes.ContainsKey("pattern"))
                            {
                                _attributes["data-errmessage"] = _attributes["data-errmessage"] + errMsg;
                            }
                        }
                        //end of valid input data format
                    }
                    else
                    {
                        Control = ControlType.DropDown;
                        _name = string.Format("ddlTrack{0}", _id);

                        // Options come from the organization track configuration for this
                        // dictionary, looked up under UserID.
                        _htmlAttributes = ConversionUtils.ConvertDataSourcesToDictionary(
                            DataRetrieval.GetGeneralDataSources(UserID,
                            RetrieveTypes.OrganizationTrackConfiguration,
                            _rec.SetDictID), false);

                        if (ShowValue)
                        {
                            // _textValue is the key of the selected option. _value is that
                            // option's text, or the stored TrackValue when the key is not among
                            // the options.
                            _textValue = _rec.DictValueID.ToString().Trim();
                            _value = _htmlAttributes != null && _htmlAttributes
                            .ContainsKey(_rec.DictValueID.ConvertToString()) ?
                                _htmlAttributes[_rec.DictValueID.ConvertToString()] : _rec.TrackValue;
                        }
                    }

                    //required
                    if (_rec.IsRequired)
                    {
                        // Added with no value; its presence alone marks the field required and
                        // flags the label.
                        _attributes.Add("required", null);
                    }

                    //control DISPLAY
                    if (TrackingType == 2)
                    {
                        //outbox (display only)
                        var _displayname = string.Empty;
                        _displayname = string.Format("displayTrack{0}", _id);
                        source.ControlDisplay = _value.CreateSpan(_displayname);
                    }
                    //end of control DISPLAY

                    //control BUILDER
                    switch (Control)
                    {
                        case ControlType.Input:
                            _attributes.Add("type", "text");
                            source.ControlAction = ConversionUtils.GartevioInput(_name, _value, _attributes, "form-control");
                            break;

                        case ControlType.TextArea:
                            source.ControlAction = ConversionUtils.GartevioTextArea(_name, _value, _attributes, "form-control");
                            break;

                        case ControlType.DropDown:

                            // Dropdowns get only title and required; length, pattern and mask
                            // attributes are not passed to them.
                            var dropDownDict = new Dictionary<string, string>();
                            dropDownDict.Add("title", _lblname);

                            if (_attributes.ContainsKey("required"))
                            {
                                dropDownDict.Add("required", "");
                            }

                            source.ControlAction = ConversionUtils.GartevioDropdown(_name, _textValue, _htmlAttributes, dropDownDict);
                            break;
                    }
                    //end of control BUILDER

                    //get label control
                    source.Label = ConversionUtils.GartevioLabel(_lblId, _lblname, _name, _attributes.ContainsKey("required"));

                    //append to list
                    controls.Add(source);
                }
            }
            else
            {
                // With no records, a single placeholder label stands in for the whole form.
                var source = new TrackingInfoFormModel();
                source.Label = ConversionUtils.GartevioLabel("lblnotdata", "No tracking keys found!", "", false);
                controls.Add(source);
            }

            Controls = controls;

            // An empty template uses the default layout, converted to a string; otherwise the
            // template is passed to CreateFormGroup.
            if (string.IsNullOrEmpty(FormLayoutTemplate))
            {
                TrackingInfoHtml = ConversionUtils.CreateFormGroup(Controls).ToString();
            }
            else
            {
                TrackingInfoHtml = ConversionUtils.CreateFormGroup(Controls, FormLayoutTemplate);
            }
        }

        /// <summary>
        /// This method is used to parse the data format
        /// </summary>
        /// <param name="dataFormat"></param>
        /// <param name="regFormat"></param>
        /// <returns></returns>
        private string DataFormatParse(int dataFormat, string regFormat)
        {
            // Gives the readable format name put into the error message. Codes outside 1 to 8 stay
            // "freeform", and code 8 adds the record's expression.
            var format = "freeform";

            switch (dataFormat)
            {
                case 1:
                    format = "freeform";
                    break;

                case 2:
                    format = "alpha";
                    break;

                case 3:
                    format = "alpha numeric";
                    break;

                case 4:
                    format = "numeric";
                    break;

                case 5:
                    format = "integer number";
                    break;

                case 6:
                    format = "decimal number";
                    break;

                case 7:
                    format = "custom mask";
                    break;

                case 8:
                    format = string.Format("regular expression - {0}", regFormat);
                    break;
            }

            return format;
        }

        /// <summary>
        /// This method is to parse different data format values
        /// </summary>
        /// <param name="dataFormat"></param>
        /// <returns></returns>
        private string DataFormatParseValue(TCDataFormat dataFormat)
        {
            // CreateTracking calls this only for codes 1 to 6. The mask and expression cases
            // return descriptive text rather than a pattern, and undefined values keep ".*".
            var format = @".*";
            switch (dataFormat)
            {
                case TCDataFormat.FreeForm:
                    format = @".*".Trim();
                    break;

                case TCDataFormat.Alpha:
                    format = @"[a-zA-Z]*".Trim();
                    break;

                case TCDataFormat.Alpha_Numeric:
                    format = @"\w*".Trim();
                    break;

                case TCDataFormat.Numeric:
                    format = @"^-?\d+\.?\d*$".Trim();
                    break;

                case TCDataFormat.Integer_Number:
                    format = @"^-?([1-9]\d*|[0-9])".Trim();
                    break;

                case TCDataFormat.Decimal_Number:
                    format = @"^-?([1-9]\d*|[0-9])(\.\d*)".Trim();
                    break;

                case TCDataFormat.Custom_Mask:
                    format = "custom mask";
                    break;

                case TCDataFormat.Regular_Expression:
                    format = "regular expression";
                    break;
            }

            return format;
        }
    }
}
