/*
 * Parses, filters and rewrites telephone numbers relative to one home country chosen when an
 * instance is built. A static constructor fills two arrays that every instance reads: an ordered
 * table of country calling codes and a sorted list of three-digit area codes. FilterNumber is the
 * first step of every instance path: it keeps only '+' and digits, passes strings starting with
 * '@' through, and can insert a missing 1 after '+'. GetCountryCode matches the filtered digits
 * against the table in order. Normalize and GetCanonicalNumber build on it to return a national
 * number, a number with the international dial prefix, or a '+' code form.
 */
namespace WelsaRix.Report.Api.Telephony {
    using System;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Linq;

    /// <summary>
    /// One instance holds the home country's settings: code, name, dial prefixes, compiled pattern
    /// and replacement format. The country table and area-code list are static and shared by all
    /// instances. Only the static constructor writes to them, so instances for different home
    /// countries read the same rows and see each other's results only through these shared tables.
    /// </summary>
    public class PhoneNumberParser {
        /// <summary>
        /// Home calling code. The constructor sets it to -1 first and then replaces it with either
        /// the requested table code or 1. GetCountryCode returns it for numbers with no
        /// international marker. Normalize compares detected codes against it to decide between a
        /// home and a foreign number.
        /// </summary>
        int _countryCode;
        int _areaCode;
        /// <summary>
        /// When true, FilterNumber may insert a 1 after a leading '+' for home code 1. It is false
        /// after construction and changes only through the SmartFilter setter.
        /// </summary>
        bool _smartFilter;
        /// <summary>
        /// Name copied from the matching table row, or the default label set in the fallback branch
        /// of the constructor when the requested code is not in the table.
        /// </summary>
        string _countryName;
        /// <summary>
        /// Digits dialed to leave the home country, for example "011" for code 1 or "00" for code
        /// 44. Normalize, GetCountryCode and GetCanonicalNumber treat a number that starts with it
        /// the same as one that starts with '+'. Normalize also puts it back in place of '+' when
        /// it returns a foreign number.
        /// </summary>
        string _intDialPrefix;
        /// <summary>
        /// Trunk prefix that GetCanonicalNumber strips from national numbers before adding the home
        /// code, and that HasDialPrefix also recognises. In the table only the code 44 row sets it,
        /// to "0". The fallback branch of the constructor sets it to null, and both readers check
        /// for null before using it.
        /// </summary>
        string _localDialPrefix;
        /// <summary>
        /// Pattern that Normalize applies to the national part of a home-country number. It is
        /// compiled from the table row's pattern string, or from the North American pattern in the
        /// constructor when the requested code is unknown.
        /// </summary>
        Regex _rex;
        /// <summary>
        /// Replacement string used with _rex in Regex.Replace. For code 1, "$3$5$7" keeps only the
        /// area code, exchange and line groups and drops a leading 1 and any separators.
        /// </summary>
        string _rexFormat;

        /// <summary>
        /// Shared lookup table filled once by the static constructor. GetCountryInfo and
        /// GetCountryCode scan it from the front and take the first hit. Its order therefore
        /// decides which row wins when a code appears twice, or when one row's Digits begin with
        /// another row's Digits.
        /// </summary>
        static CountryInfo[] _countries;
        /// <summary>
        /// Three-digit area codes searched with Array.BinarySearch in FilterNumber. The array must
        /// stay in ascending order, or the search can miss a code that is present.
        /// </summary>
        static int[] _areaCodes;

        public int CountryCode { get { return _countryCode; } }
        /// <summary>
        /// Writable at any time after construction. Turning it on changes what FilterNumber
        /// returns, and through it what Normalize, GetCountryCode and GetCanonicalNumber see,
        /// because each of them calls FilterNumber first.
        /// </summary>
        public bool SmartFilter { get { return _smartFilter; } set { _smartFilter = value; } }
        public string CountryName { get { return _countryName; } }
        public int AreaCode { get { return _areaCode; } set { _areaCode = value; } }
        /// <summary>
        /// Changing this after construction affects two things at once: which numbers count as
        /// international in Normalize, GetCountryCode, GetCanonicalNumber and HasDialPrefix, and
        /// the prefix Normalize writes in front of foreign numbers.
        /// </summary>
        public string InternationalDialPrefix { get { return _intDialPrefix; } set { _intDialPrefix = value; } }
        public string LocalDialPrefix { get { return _localDialPrefix; } set { _localDialPrefix = value; } }
        /// <summary>
        /// Replacing the pattern without also updating RegExpFormat leaves Normalize substituting
        /// group numbers that the new pattern may not define.
        /// </summary>
        public Regex RegExp { get { return _rex; } set { _rex = value; } }
        public string RegExpFormat { get { return _rexFormat; } set { _rexFormat = value; } }
        /// <summary>
        /// Counts table rows, including rows that repeat a calling code, so it is larger than the
        /// number of distinct codes.
        /// </summary>
        public int CountryCount { get { return _countries.Length; } }
        /// <summary>
        /// Compares against the -1 sentinel. Both constructor branches overwrite the sentinel, so
        /// an instance that finished construction reports true.
        /// </summary>
        public bool IsInitialized { get { return _countryCode == -1 ? false : true; } }

        /// <summary>
        /// Looks the code up in the static table. On a hit it copies that row's name, prefixes,
        /// pattern and format. Otherwise it falls back to North American settings under code 1, so
        /// an instance is usable for any input code. Example: new PhoneNumberParser(44) takes "00",
        /// "0" and "United Kingdom"; new PhoneNumberParser(999) ends up with code 1, "011" and the
        /// default label.
        /// </summary>
        public PhoneNumberParser(int countryCode) {
            // Sentinel meaning no country yet. Both branches below replace it, and IsInitialized
            // reads it.
            _countryCode = -1;
            _areaCode = -1;
            // SmartFilter starts off, so FilterNumber never inserts a 1 unless a caller turns it
            // on.
            _smartFilter = false;

            // GetCountryInfo returns the first row with this code. For a repeated code such as
            // 242, the settings come from the earlier row, "Congo - Brazzaville".
            CountryInfo ci = GetCountryInfo(countryCode);
            if (ci != null) {
                _countryCode = countryCode;
                _countryName = ci.Name;
                _intDialPrefix = ci.InternationalDialPrefix;
                _localDialPrefix = ci.LocalPrefix;
                // Compiles the row's pattern string once per instance, and Normalize reuses it on
                // every call.
                _rex = new Regex(ci.Regex);
                _rexFormat = ci.RegexFormat;
            } else {
                // Fallback pattern, in order: an optional leading 1, an optional '(', three
                // digits, an optional ')', '-', ' ', ')-' or ') ' separator, three digits, an
                // optional '-' or ' ', then four digits, anchored at both ends. Example: "1(212)
                // 555-1234" matches with groups 3, 5 and 7 equal to "212", "555" and "1234".
                _rex = new Regex("^(1?)(\\()?([0-9]{3})(\\)|-| |\\)-|\\) )?([0-9]{3})(-| )?([0-9]{4}|[0-9]{4})$");
                // Joins groups 3, 5 and 7, which drops the optional leading 1 and the separators.
                // The example above becomes "2125551234".
                _rexFormat = "$3$5$7";
                // International prefix for the fallback, so numbers that start with "011" are
                // treated as international just as under the code 1 table row.
                _intDialPrefix = "011";
                _localDialPrefix = null;
                // Using code 1 here makes GetCountryCode report 1 for numbers with no '+' and no
                // "011" prefix.
                _countryCode = 1;
                // This label differs from the table's "United States/Canada", so CountryName shows
                // whether the fallback was taken.
                _countryName = "United States (Default)";
            }
        }

        #region Validity Methods
        private Boolean IsValid(String number) {
            return _rex.IsMatch(number);
        }
        #endregion

        #region Parsing Methods
        /// <summary>
        /// Static filter with none of the instance rules: no '@' pass-through and no smart-filter
        /// 1. With forceE164, a '+' goes first whenever the raw input's first character is not '+',
        /// and then every '+' and digit is kept. Example: "(212) 555-1234" becomes "+2125551234"
        /// with forceE164 and "2125551234" without it.
        /// </summary>
        public static string RawFilterNumber(string number, bool forceE164 = false) {
            // Null and "" both produce "", never null, so callers can index the result after
            // checking its length.
            if (string.IsNullOrEmpty(number)) {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();

            // Force E164
            if (forceE164 && number[0] != '+') {
                // The '+' is appended before the loop, so it lands at index 0 ahead of every kept
                // character.
                sb.Append('+');
            }

            foreach (char c in number) {
                // char.IsDigit accepts any Unicode decimal digit, not only '0' to '9'. A '+' is
                // kept wherever it appears, not only at the front.
                if (c == '+' || char.IsDigit(c)) {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Instance filter that Normalize, GetCanonicalNumber and GetCountryCode call first. It
        /// returns "" for null or empty input and the trimmed input for strings starting with '@'.
        /// Otherwise it returns only the '+' and digit characters, in order, with the optional
        /// smart-filter insertion. Example: "+1 (212) 555-1234" becomes "+12125551234".
        /// </summary>
        public string FilterNumber(string number) {
            if (string.IsNullOrEmpty(number)) {
                return string.Empty;
            }

            // Strings beginning with '@' are not treated as phone numbers and come back whole,
            // apart from trimming. Only index 0 is tested, before trimming, so leading whitespace
            // before '@' sends the string through digit filtering instead.
            if (number[0] == '@') {
                return number.Trim();
            }

            // The result is built fresh here, so the caller's string is left as it was.
            StringBuilder sb = new StringBuilder();

            foreach (char c in number) {
                // Same character rule as RawFilterNumber: '+' anywhere and any char.IsDigit
                // character. Spaces, brackets, dots and hyphens are all dropped.
                if (c == '+' || char.IsDigit(c)) {
                    sb.Append(c);
                }
            }

            // Applies only when the filter is on, the home code is 1, and the filtered text is
            // exactly 11 characters starting with '+'. That is '+' followed by ten characters, the
            // shape of a ten-digit national number written after '+' without its leading 1.
            if (_smartFilter && sb.Length > 0 && sb[0] == '+' && _countryCode == 1 && sb.Length == 11) {
                try {
                    // Reads characters 1 to 3 as the area code. If one of them is a second '+', as
                    // in "++21255512", int.Parse throws, and the empty catch leaves sb unchanged.
                    int areaCode = int.Parse(string.Format("{0}{1}{2}", sb[1], sb[2], sb[3]));

                    // Example: "+2125551234" has area code 212, which is in _areaCodes, so '1' is
                    // inserted at index 1, giving "+12125551234". An area code that is not in the
                    // list leaves the string as filtered.
                    if (Array.BinarySearch(_areaCodes, areaCode) >= 0) {
                        sb.Insert(1, '1');
                    }
                } catch { }
            }

            // The result is either "" or contains only '+' and digits, which Normalize and
            // GetCountryCode rely on when they test index 0.
            return sb.ToString();
        }

        /// <summary>
        /// Produces the home-country form of a number. For a home number this is the national
        /// digits rewritten by _rex and _rexFormat; for a foreign or unrecognized one, the filtered
        /// number with a leading '+' swapped for the international dial prefix. Any exception is
        /// swallowed, and the current value of number is returned, which by then may already be
        /// filtered.
        /// </summary>
        public string Normalize(String number) {
            try {
                // Null and "" return "" before any filtering.
                if (string.IsNullOrEmpty(number)) {
                    return string.Empty;
                }

                // From here on, number holds only '+' and digits, or is an '@' string, or is "".
                number = FilterNumber(number);

                // '@' strings come back as FilterNumber returned them, without pattern rewriting.
                if (!string.IsNullOrEmpty(number) && number[0] == '@')
                    return number;

                // figure out where the number of starts
                int offset = 0;
                // offset marks where the country code begins: 1 after '+', the prefix length after
                // the international dial prefix, or 0 for a national number. If filtering left "",
                // for input with no '+' or digits, number[0] throws here and the catch returns "".
                if (number[0] == '+') {
                    offset = 1;
                } else if (number.StartsWith(_intDialPrefix)) {
                    offset += _intDialPrefix.Length;
                }

                // Only international forms need country detection. National numbers skip straight
                // to the home pattern.
                if (offset > 0) {

                    // GetCountryCode filters again and scans the table. It returns -1 when no row
                    // matches, in which case ci is null and offset stays at the length of the
                    // marker.
                    int countryCode = GetCountryCode(number);
                    CountryInfo ci = GetCountryInfo(countryCode);

                    if (ci != null) {
                        // Moves offset past the country digits. For example, "+12125551234" gives
                        // 1 + 1 = 2, and "0114420..." under home code 1 gives 3 + 2 = 5.
                        offset += ci.Digits.Length;
                    }

                    // For a foreign or unmatched code, the method returns without applying the
                    // home pattern. Example with home code 1: "+442071234567" is detected as 44
                    // and returned as "011442071234567". A number that already starts with "011"
                    // is returned as filtered.
                    if (countryCode != _countryCode) {
                        if (number[0] == '+') {
                            // Only a leading '+' is rewritten. Numbers that came in with the dial
                            // prefix already carry it.
                            number = _intDialPrefix + number.Substring(1);
                        }

                        return number;
                    } else {
                        // For the home country, the marker and country digits are dropped:
                        // "+12125551234" becomes "2125551234", and under home code 1
                        // "0112125551234" becomes "2125551234".
                        number = number.Substring(offset);
                    }
                }

                // The rewrite runs only when the home pattern matches; otherwise the national
                // digits are returned as they are. Example with the code 1 pattern: "2125551234"
                // stays "2125551234", and "12125551234" with no '+' also becomes "2125551234",
                // because the optional leading 1 is not in the format.
                if (_rex.IsMatch(number)) {
                    return _rex.Replace(number, _rexFormat);
                }

            } catch { }

            // Reached when the pattern does not match or after a swallowed exception; either way
            // it returns whatever number held at that point.
            return number;
        }

        /// <summary>
        /// Tests the raw, unfiltered text. It returns true when the text starts with the
        /// international dial prefix or, if one is set, with the local trunk prefix. For code 44,
        /// "0033..." and "020..." both give true; for code 1, "011..." gives true. "(011)" gives
        /// false because its first character is '('.
        /// </summary>
        public bool HasDialPrefix(string number) {
            if (!string.IsNullOrEmpty(number)) {
                // Null _localDialPrefix is checked first, because StartsWith throws on a null
                // argument.
                if (number.StartsWith(_intDialPrefix) || (_localDialPrefix != null && number.StartsWith(_localDialPrefix))) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Converts a number to '+' form with its country code. International forms of a recognized
        /// country become "+" plus everything after the marker. National forms lose a local trunk
        /// prefix and become "+", the home code and Normalize's output. '@' strings are returned
        /// unchanged; for an unrecognized country or after an exception, the filtered number is
        /// returned.
        /// </summary>
        public string GetCanonicalNumber(string number, bool forceE164 = false) {
            number = FilterNumber(number);

            if (!string.IsNullOrEmpty(number) && number[0] == '@')
                return number; // skip because it matches username@domain

            // result starts as the filtered number and is what comes back on an exception or an
            // unrecognized country. It is taken before the optional '+' below is added, so that
            // '+' never appears in a fallback result.
            string result = number;

            try {
                // figure out where the number of starts
                int offset = 0;

                // With forceE164, a number that has no '+' and no dial prefix is treated as
                // already carrying a country code. It gets a '+' and goes through country
                // detection instead of receiving the home code.
                if (forceE164 && number[0] != '+' && !HasDialPrefix(number)) {
                    number = "+" + number;
                }

                // Same marker rule as Normalize. For "" after filtering, number[0] throws, and the
                // catch returns the "" held in result.
                if (number[0] == '+') {
                    offset = 1;
                } else if (number.StartsWith(_intDialPrefix)) {
                    offset = _intDialPrefix.Length;
                }

                if (offset > 0) {
                    // Only whether some row matches matters here; the detected code is not
                    // compared with the home code, so home-country numbers in international form
                    // also take this path.
                    int countryCode = GetCountryCode(number);
                    CountryInfo ci = GetCountryInfo(countryCode);

                    if (ci != null) {
                        // Example: under home code 1, "011442071234567" has offset 3 and yields
                        // "+442071234567"; "+442071234567" has offset 1 and yields the same
                        // string.
                        result = "+" + number.Substring(offset);
                    }
                } else {
                    // check for local dial prefix
                    if (_localDialPrefix != null && number.StartsWith(_localDialPrefix)) {
                        // Example for a code 44 instance: "02071234567" does not start with "00",
                        // so it loses its "0" here and becomes "2071234567".
                        number = number.Substring(_localDialPrefix.Length);
                    }

                    // Normalize re-filters and applies the home pattern. Example with home code 1:
                    // "(212) 555-1234" filters to "2125551234", Normalize returns "2125551234",
                    // and the result is "+12125551234". "12125551234" gives the same result,
                    // because the pattern drops the leading 1.
                    result = "+" + _countryCode.ToString() + Normalize(number);
                }
            } catch { }

            // For '@'-free input the result is the filtered number, a '+' form, or "" when
            // filtering left nothing.
            return result;
        }

        public String[] Parse(String number) {
            return null;
        }
        #endregion

        #region Country Info Methods
        /// <summary>
        /// Linear scan of the whole table with FirstOrDefault. For a repeated code, the earliest
        /// row wins; for example, 590 gives "Saint Martin". A code with no row gives null.
        /// </summary>
        public CountryInfo GetCountryInfo(int code) {
            CountryInfo ci = (from c in _countries where c.CountryCode == code select c).FirstOrDefault();

            if (ci == null) {
                return null;
            }

            return ci;
        }

        /// <summary>
        /// Name of the first row with the code, or null when no row has it. For example, 56 gives
        /// "Easter Island", not the later "Chile" row.
        /// </summary>
        public String GetCountryName(int code) {
            CountryInfo ci = GetCountryInfo(code);

            if (ci != null) {
                return ci.Name;
            }

            return null;
        }

        /// <summary>
        /// Detects the calling code of a number. It returns -1 for empty, '@' or single-character
        /// filtered input, and for an international number that matches no row. A number with
        /// neither '+' nor the dial prefix gets the home code. Otherwise the result is the code of
        /// the first row whose Digits equal the characters right after the marker.
        /// </summary>
        public int GetCountryCode(String number) {
            // Filtering here means callers may pass raw text. With SmartFilter on, this also adds
            // the missing 1 before matching, so "+2125551234" under home code 1 is detected as 1.
            number = FilterNumber(number);

            // Length below 2 rejects a lone "+" or a single digit before any Substring runs.
            if (string.IsNullOrEmpty(number) || number[0] == '@' || number.Length < 2) {
                return -1;
            }

            int offset = 0;

            // '+' is tested before the dial prefix, matching the order used in Normalize and
            // GetCanonicalNumber.
            if (number[0] == '+')
                offset = 1;
            else if (number.StartsWith(_intDialPrefix)) {
                // Example with home code 1: "0117495..." gets offset 3, so matching starts at
                // "7495...".
                offset += _intDialPrefix.Length;
            } else
                return _countryCode;

            // The first match wins, so a row whose Digits begin with another row's Digits must
            // come earlier. The table lists five-digit codes first, then four, three and two
            // digits, and finally 1 and 7. "+5399..." hits 5399 before the later 53 row, and
            // "+442071234567" misses "44207", "4420" and "442" before matching 44.
            for (int i = 0; i < _countries.Length; i++) {
                string strpfx = string.Empty;

                try {
                    // When too few characters follow the marker for this row's Digits, Substring
                    // throws. The message goes to the console, strpfx stays as initialised, and
                    // the scan continues. For "+12", one line is logged for each row with more
                    // than two Digits before the 1 row matches.
                    strpfx = number.Substring(offset, _countries[i].Digits.Length);
                } catch (Exception exc) {
                    Console.WriteLine("Get country code error: {0}", exc.Message);
                }

                // Plain string comparison against the row's Digits, so a row can match only when
                // its Digits are the exact next characters after the marker.
                if (strpfx == _countries[i].Digits) {
                    return _countries[i].CountryCode;
                }
            }

            // -1 when no row matched. Normalize and GetCanonicalNumber then treat the number as
            // unrecognized and return it in its filtered or dial-prefix form.
            return -1;
        }
        #endregion

        #region Static Member initilization
        /// <summary>
        /// Runs once, before the first use of the class, and fills both static arrays that every
        /// instance and method here reads.
        /// </summary>
        static PhoneNumberParser() {
            // Each row gives a code, a name, the Digits text matched after '+' or the dial prefix,
            // an international dial prefix, and pattern and format strings. Only code 44 sets
            // LocalPrefix, and only code 1 carries a pattern. Several codes have more than one
            // row, such as 242, 246, 255, 262, 500, 590 and 56, and lookups by code return the
            // first.
            _countries = new CountryInfo[] {
new CountryInfo {
                    // The five-digit codes come first, so GetCountryCode tests them before any
                    // shorter code that their digits begin with, such as 881 or 995.
                    CountryCode = 88213,
                    Name = "EMSAT (Mobile Satellite service)",
                    Digits = "88213",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 88216,
                    Name = "Thuraya (Mobile Satellite service)",
                    Digits = "88216",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 99544,
                    Name = "Abkhazia",
                    Digits = "99544",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 5399,
                    Name = "Cuba (Guantanamo Bay)",
                    Digits = "5399",
                    InternationalDialPrefix = "119",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 5399,
                    Name = "Guantanamo Bay",
                    Digits = "5399",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 7840,
                    Name = "Abkhazia",
                    Digits = "7840",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 7940,
                    Name = "Abkhazia",
                    Digits = "7940",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 8810,
                    Name = "ICO Global (Mobile Satellite Service)",
                    Digits = "8810",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 8811,
                    Name = "ICO Global (Mobile Satellite Service)",
                    Digits = "8811",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 8812,
                    Name = "Ellipso (Mobile Satellite service)",
                    Digits = "8812",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 8813,
                    Name = "Ellipso (Mobile Satellite service)",
                    Digits = "8813",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 8816,
                    Name = "Iridium (Mobile Satellite service)",
                    Digits = "8816",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 8817,
                    Name = "Iridium (Mobile Satellite service)",
                    Digits = "8817",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 8818,
                    Name = "Globalstar (Mobile Satellite Service)",
                    Digits = "8818",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 8819,
                    Name = "Globalstar (Mobile Satellite Service)",
                    Digits = "8819",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 212,
                    Name = "Morocco",
                    Digits = "212",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 213,
                    Name = "Algeria",
                    Digits = "213",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 216,
                    Name = "Tunisia",
                    Digits = "216",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 218,
                    Name = "Libya",
                    Digits = "218",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 220,
                    Name = "Gambia",
                    Digits = "220",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 221,
                    Name = "Senegal",
                    Digits = "221",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 222,
                    Name = "Mauritania",
                    Digits = "222",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 223,
                    Name = "Mali",
                    Digits = "223",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 224,
                    Name = "Guinea",
                    Digits = "224",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 225,
                    Name = "Ivory Coast",
                    Digits = "225",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 226,
                    Name = "Burkina Faso",
                    Digits = "226",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 227,
                    Name = "Niger",
                    Digits = "227",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 228,
                    Name = "Togo",
                    Digits = "228",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 229,
                    Name = "Benin",
                    Digits = "229",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 230,
                    Name = "Mauritius",
                    Digits = "230",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 231,
                    Name = "Liberia",
                    Digits = "231",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 232,
                    Name = "Sierra Leone",
                    Digits = "232",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 233,
                    Name = "Ghana",
                    Digits = "233",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 234,
                    Name = "Nigeria",
                    Digits = "234",
                    InternationalDialPrefix = "009",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 235,
                    Name = "Chad",
                    Digits = "235",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 236,
                    Name = "Central African Republic",
                    Digits = "236",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 237,
                    Name = "Cameroon",
                    Digits = "237",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 238,
                    Name = "Cape Verde",
                    Digits = "238",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 239,
                    Name = "Sao Tom‚ and Pr¡ncipe",
                    Digits = "239",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 240,
                    Name = "Equatorial Guinea",
                    Digits = "240",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 241,
                    Name = "Gabon",
                    Digits = "241",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 242,
                    Name = "Congo - Brazzaville",
                    Digits = "242",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 242,
                    Name = "Congo",
                    Digits = "242",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 243,
                    Name = "Congo - Kinshasa",
                    Digits = "243",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 244,
                    Name = "Angola",
                    Digits = "244",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 245,
                    Name = "Guinea-Bissau",
                    Digits = "245",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 246,
                    Name = "Diego Garcia",
                    Digits = "246",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 246,
                    Name = "British Indian Ocean Territory",
                    Digits = "246",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 247,
                    Name = "Ascension",
                    Digits = "247",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 248,
                    Name = "Seychelles",
                    Digits = "248",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 249,
                    Name = "Sudan",
                    Digits = "249",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 250,
                    Name = "Rwanda",
                    Digits = "250",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 251,
                    Name = "Ethiopia",
                    Digits = "251",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 252,
                    Name = "Somalia",
                    Digits = "252",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 253,
                    Name = "Djibouti",
                    Digits = "253",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 254,
                    Name = "Kenya",
                    Digits = "254",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 255,
                    Name = "Zanzibar",
                    Digits = "255",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 255,
                    Name = "Tanzania",
                    Digits = "255",
                    InternationalDialPrefix = "000",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 256,
                    Name = "Uganda",
                    Digits = "256",
                    InternationalDialPrefix = "000",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 257,
                    Name = "Burundi",
                    Digits = "257",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 258,
                    Name = "Mozambique",
                    Digits = "258",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 260,
                    Name = "Zambia",
                    Digits = "260",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 261,
                    Name = "Madagascar",
                    Digits = "261",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 262,
                    Name = "R‚union",
                    Digits = "262",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 262,
                    Name = "Mayotte",
                    Digits = "262",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 263,
                    Name = "Zimbabwe",
                    Digits = "263",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 264,
                    Name = "Namibia",
                    Digits = "264",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 265,
                    Name = "Malawi",
                    Digits = "265",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 266,
                    Name = "Lesotho",
                    Digits = "266",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 267,
                    Name = "Botswana",
                    Digits = "267",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 268,
                    Name = "Swaziland",
                    Digits = "268",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 269,
                    Name = "Comoros",
                    Digits = "269",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 290,
                    Name = "Saint Helena",
                    Digits = "290",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 291,
                    Name = "Eritrea",
                    Digits = "291",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 297,
                    Name = "Aruba",
                    Digits = "297",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 298,
                    Name = "Faroe Islands",
                    Digits = "298",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 299,
                    Name = "Greenland",
                    Digits = "299",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 350,
                    Name = "Gibraltar",
                    Digits = "350",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 351,
                    Name = "Portugal",
                    Digits = "351",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 352,
                    Name = "Luxembourg",
                    Digits = "352",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 353,
                    Name = "Ireland",
                    Digits = "353",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 354,
                    Name = "Iceland",
                    Digits = "354",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 355,
                    Name = "Albania",
                    Digits = "355",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 356,
                    Name = "Malta",
                    Digits = "356",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 357,
                    Name = "Cyprus",
                    Digits = "357",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 358,
                    Name = "Finland",
                    Digits = "358",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 359,
                    Name = "Bulgaria",
                    Digits = "359",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 370,
                    Name = "Lithuania",
                    Digits = "370",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 371,
                    Name = "Latvia",
                    Digits = "371",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 372,
                    Name = "Estonia",
                    Digits = "372",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 373,
                    Name = "Moldova",
                    Digits = "373",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 374,
                    Name = "Armenia",
                    Digits = "374",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 375,
                    Name = "Belarus",
                    Digits = "375",
                    InternationalDialPrefix = "810",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 376,
                    Name = "Andorra",
                    Digits = "376",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 377,
                    Name = "Monaco",
                    Digits = "377",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 378,
                    Name = "San Marino",
                    Digits = "378",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 379,
                    Name = "Vatican",
                    Digits = "379",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 380,
                    Name = "Ukraine",
                    Digits = "380",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 381,
                    Name = "Serbia",
                    Digits = "381",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 382,
                    Name = "Montenegro",
                    Digits = "382",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 385,
                    Name = "Croatia",
                    Digits = "385",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 386,
                    Name = "Slovenia",
                    Digits = "386",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 387,
                    Name = "Bosnia and Herzegovina",
                    Digits = "387",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 389,
                    Name = "Macedonia",
                    Digits = "389",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 420,
                    Name = "Czech Republic",
                    Digits = "420",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 421,
                    Name = "Slovakia",
                    Digits = "421",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 423,
                    Name = "Liechtenstein",
                    Digits = "423",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 500,
                    Name = "South Georgia and the South Sandwich Islands",
                    Digits = "500",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 500,
                    Name = "Falkland Islands",
                    Digits = "500",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 501,
                    Name = "Belize",
                    Digits = "501",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 502,
                    Name = "Guatemala",
                    Digits = "502",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 503,
                    Name = "El Salvador",
                    Digits = "503",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 504,
                    Name = "Honduras",
                    Digits = "504",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 505,
                    Name = "Nicaragua",
                    Digits = "505",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 506,
                    Name = "Costa Rica",
                    Digits = "506",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 507,
                    Name = "Panama",
                    Digits = "507",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 508,
                    Name = "Saint Pierre and Miquelon",
                    Digits = "508",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 509,
                    Name = "Haiti",
                    Digits = "509",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 590,
                    Name = "Saint Martin",
                    Digits = "590",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 590,
                    Name = "Guadeloupe",
                    Digits = "590",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 590,
                    Name = "Saint Barth‚lemy",
                    Digits = "590",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 591,
                    Name = "Bolivia",
                    Digits = "591",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 592,
                    Name = "Guyana",
                    Digits = "592",
                    InternationalDialPrefix = "001",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 593,
                    Name = "Ecuador",
                    Digits = "593",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 594,
                    Name = "French Guiana",
                    Digits = "594",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 595,
                    Name = "Paraguay",
                    Digits = "595",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 596,
                    Name = "French Antilles",
                    Digits = "596",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 596,
                    Name = "Martinique",
                    Digits = "596",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 597,
                    Name = "Suriname",
                    Digits = "597",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 598,
                    Name = "Uruguay",
                    Digits = "598",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 599,
                    Name = "Netherlands Antilles",
                    Digits = "599",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 599,
                    Name = "Cura‡ao",
                    Digits = "599",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 670,
                    Name = "Timor-Leste",
                    Digits = "670",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 670,
                    Name = "East Timor",
                    Digits = "670",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 672,
                    Name = "Australian External Territories",
                    Digits = "672",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 672,
                    Name = "Norfolk Island",
                    Digits = "672",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 673,
                    Name = "Brunei",
                    Digits = "673",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 674,
                    Name = "Nauru",
                    Digits = "674",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 675,
                    Name = "Papua New Guinea",
                    Digits = "675",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 676,
                    Name = "Tonga",
                    Digits = "676",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 677,
                    Name = "Solomon Islands",
                    Digits = "677",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 678,
                    Name = "Vanuatu",
                    Digits = "678",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 679,
                    Name = "Fiji",
                    Digits = "679",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 680,
                    Name = "Palau",
                    Digits = "680",
                    InternationalDialPrefix = "011",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 681,
                    Name = "Wallis and Futuna",
                    Digits = "681",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 682,
                    Name = "Cook Islands",
                    Digits = "682",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 683,
                    Name = "Niue",
                    Digits = "683",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 685,
                    Name = "Samoa",
                    Digits = "685",
                    InternationalDialPrefix = "0",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 686,
                    Name = "Kiribati",
                    Digits = "686",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 687,
                    Name = "New Caledonia",
                    Digits = "687",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 688,
                    Name = "Tuvalu",
                    Digits = "688",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 689,
                    Name = "French Polynesia",
                    Digits = "689",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 690,
                    Name = "Tokelau",
                    Digits = "690",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 691,
                    Name = "Micronesia",
                    Digits = "691",
                    InternationalDialPrefix = "011",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 692,
                    Name = "Marshall Islands",
                    Digits = "692",
                    InternationalDialPrefix = "011",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 800,
                    Name = "International Freephone Service",
                    Digits = "800",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 808,
                    Name = "International Shared Cost Service (ISCS)",
                    Digits = "808",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 850,
                    Name = "North Korea",
                    Digits = "850",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 852,
                    Name = "Hong Kong SAR China",
                    Digits = "852",
                    InternationalDialPrefix = "1666",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 853,
                    Name = "Macau SAR China",
                    Digits = "853",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 855,
                    Name = "Cambodia",
                    Digits = "855",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 856,
                    Name = "Laos",
                    Digits = "856",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 870,
                    Name = "Inmarsat SNAC",
                    Digits = "870",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 878,
                    Name = "Universal Personal Telecommunications (UPT)",
                    Digits = "878",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 880,
                    Name = "Bangladesh",
                    Digits = "880",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 881,
                    Name = "Global Mobile Satellite System (GMSS)",
                    Digits = "881",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 886,
                    Name = "Taiwan",
                    Digits = "886",
                    InternationalDialPrefix = "002",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 960,
                    Name = "Maldives",
                    Digits = "960",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 961,
                    Name = "Lebanon",
                    Digits = "961",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 962,
                    Name = "Jordan",
                    Digits = "962",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 963,
                    Name = "Syria",
                    Digits = "963",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 964,
                    Name = "Iraq",
                    Digits = "964",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 965,
                    Name = "Kuwait",
                    Digits = "965",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 966,
                    Name = "Saudi Arabia",
                    Digits = "966",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 967,
                    Name = "Yemen",
                    Digits = "967",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 968,
                    Name = "Oman",
                    Digits = "968",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 970,
                    Name = "Palestinian Territory",
                    Digits = "970",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 971,
                    Name = "United Arab Emirates",
                    Digits = "971",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 972,
                    Name = "Israel",
                    Digits = "972",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 973,
                    Name = "Bahrain",
                    Digits = "973",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 974,
                    Name = "Qatar",
                    Digits = "974",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 975,
                    Name = "Bhutan",
                    Digits = "975",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 976,
                    Name = "Mongolia",
                    Digits = "976",
                    InternationalDialPrefix = "001",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 977,
                    Name = "Nepal",
                    Digits = "977",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 992,
                    Name = "Tajikistan",
                    Digits = "992",
                    InternationalDialPrefix = "810",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 993,
                    Name = "Turkmenistan",
                    Digits = "993",
                    InternationalDialPrefix = "810",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 994,
                    Name = "Azerbaijan",
                    Digits = "994",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 995,
                    Name = "Georgia",
                    Digits = "995",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 996,
                    Name = "Kyrgyzstan",
                    Digits = "996",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 998,
                    Name = "Uzbekistan",
                    Digits = "998",
                    InternationalDialPrefix = "810",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 20,
                    Name = "Egypt",
                    Digits = "20",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 27,
                    Name = "South Africa",
                    Digits = "27",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 30,
                    Name = "Greece",
                    Digits = "30",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 31,
                    Name = "Netherlands",
                    Digits = "31",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 32,
                    Name = "Belgium",
                    Digits = "32",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 33,
                    Name = "France",
                    Digits = "33",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 34,
                    Name = "Spain",
                    Digits = "34",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 36,
                    Name = "Hungary",
                    Digits = "36",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 39,
                    Name = "Italy",
                    Digits = "39",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 40,
                    Name = "Romania",
                    Digits = "40",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 41,
                    Name = "Switzerland",
                    Digits = "41",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 43,
                    Name = "Austria",
                    Digits = "43",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 44,
                    Name = "United Kingdom",
                    Digits = "44",
                    InternationalDialPrefix = "00",
                    LocalPrefix = "0",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 45,
                    Name = "Denmark",
                    Digits = "45",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 46,
                    Name = "Sweden",
                    Digits = "46",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 47,
                    Name = "Norway",
                    Digits = "47",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 48,
                    Name = "Poland",
                    Digits = "48",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 49,
                    Name = "Germany",
                    Digits = "49",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 51,
                    Name = "Peru",
                    Digits = "51",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 52,
                    Name = "Mexico",
                    Digits = "52",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 53,
                    Name = "Cuba",
                    Digits = "53",
                    InternationalDialPrefix = "119",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 54,
                    Name = "Argentina",
                    Digits = "54",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 55,
                    Name = "Brazil",
                    Digits = "55",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 56,
                    Name = "Easter Island",
                    Digits = "56",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 56,
                    Name = "Chile",
                    Digits = "56",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 57,
                    Name = "Colombia",
                    Digits = "57",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 58,
                    Name = "Venezuela",
                    Digits = "58",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 60,
                    Name = "Malaysia",
                    Digits = "60",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 61,
                    Name = "Australia",
                    Digits = "61",
                    InternationalDialPrefix = "0011",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 62,
                    Name = "Indonesia",
                    Digits = "62",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 63,
                    Name = "Philippines",
                    Digits = "63",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 64,
                    Name = "Chatham Island (New Zealand)",
                    Digits = "64",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 64,
                    Name = "New Zealand",
                    Digits = "64",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 65,
                    Name = "Singapore",
                    Digits = "65",
                    InternationalDialPrefix = "001",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 66,
                    Name = "Thailand",
                    Digits = "66",
                    InternationalDialPrefix = "002",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 76,
                    Name = "Kazakhstan",
                    Digits = "76",
                    InternationalDialPrefix = "810",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 77,
                    Name = "Kazakhstan",
                    Digits = "77",
                    InternationalDialPrefix = "810",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 81,
                    Name = "Japan",
                    Digits = "81",
                    InternationalDialPrefix = "010",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 82,
                    Name = "South Korea",
                    Digits = "82",
                    InternationalDialPrefix = "001",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 84,
                    Name = "Vietnam",
                    Digits = "84",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 86,
                    Name = "China",
                    Digits = "86",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 90,
                    Name = "Turkey",
                    Digits = "90",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 91,
                    Name = "India",
                    Digits = "91",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 92,
                    Name = "Pakistan",
                    Digits = "92",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 93,
                    Name = "Afghanistan",
                    Digits = "93",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 94,
                    Name = "Sri Lanka",
                    Digits = "94",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 95,
                    Name = "Myanmar",
                    Digits = "95",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
                             new CountryInfo {
                    CountryCode = 98,
                    Name = "Iran",
                    Digits = "98",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                },
new CountryInfo {
                    CountryCode = 1,
                    Name = "United States/Canada",
                    Digits = "1",
                    InternationalDialPrefix = "011",
                    Regex = "^(1?)(\\()?([0-9]{3})(\\)|-| |\\)-|\\) )?([0-9]{3})(-| )?([0-9]{4}|[0-9]{4})$",
                    RegexFormat = "$3$5$7"
                },
                 new CountryInfo {
                    CountryCode = 7,
                    Name = "Russia",
                    Digits = "7",
                    InternationalDialPrefix = "00",
                    Regex = "",
                    RegexFormat = ""
                }
        };
            // Area codes tested by the smart filter in FilterNumber. BinarySearch requires
            // ascending order, so a new value must be inserted in its sorted position, not
            // appended.
            _areaCodes = new int[] { 201, 202, 203, 204, 205, 206, 207, 208, 209, 210, 212, 213, 214, 215, 216, 217, 218, 219, 224, 225, 226, 228, 229, 231, 234, 239, 240, 242, 246, 248, 249, 250, 251, 252, 253, 254, 256, 260, 262, 264, 267, 268, 269, 270, 276, 281, 284, 289, 301, 302, 303, 304, 305, 306, 307, 308, 309, 310, 312, 313, 314, 315, 316, 317, 318, 319, 320, 321, 323, 325, 330, 331, 334, 336, 337, 339, 340, 343, 345, 347, 351, 352, 360, 361, 385, 386, 401, 402, 403, 404, 405, 406, 407, 408, 409, 410, 412, 413, 414, 415, 416, 417, 418, 419, 423, 424, 425, 430, 432, 434, 435, 438, 440, 441, 442, 443, 450, 456, 458, 469, 470, 473, 475, 478, 479, 480, 484, 500, 501, 502, 503, 504, 505, 506, 507, 508, 509, 510, 512, 513, 514, 515, 516, 517, 518, 519, 520, 530, 533, 534, 539, 540, 541, 544, 551, 559, 561, 562, 563, 566, 567, 570, 571, 573, 574, 575, 579, 580, 581, 585, 586, 587, 600, 601, 602, 603, 604, 605, 606, 607, 608, 609, 610, 612, 613, 614, 615, 616, 617, 618, 619, 620, 623, 626, 630, 631, 636, 641, 646, 647, 649, 650, 651, 657, 660, 661, 662, 664, 667, 670, 671, 678, 681, 682, 684, 700, 701, 702, 703, 704, 705, 706, 707, 708, 709, 710, 712, 713, 714, 715, 716, 717, 718, 719, 720, 721, 724, 727, 731, 732, 734, 740, 747, 754, 757, 758, 760, 762, 763, 765, 767, 769, 770, 772, 773, 774, 775, 778, 779, 780, 781, 784, 785, 786, 787, 800, 801, 802, 803, 804, 805, 806, 807, 808, 809, 810, 812, 813, 814, 815, 816, 817, 818, 819, 828, 829, 830, 831, 832, 843, 845, 847, 848, 849, 850, 855, 856, 857, 858, 859, 860, 862, 863, 864, 865, 866, 867, 868, 869, 870, 872, 873, 876, 877, 878, 888, 900, 901, 902, 903, 904, 905, 906, 907, 908, 909, 910, 912, 913, 914, 915, 916, 917, 918, 919, 920, 925, 928, 929, 931, 936, 937, 938, 939, 940, 941, 947, 949, 951, 952, 954, 956, 970, 971, 972, 973, 978, 979, 980, 984, 985, 989 };
        }
        #endregion
    }
}
