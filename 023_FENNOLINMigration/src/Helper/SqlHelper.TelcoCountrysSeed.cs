/*
 * Builds the seed data for the dbo.fxtb_Telco_Countrys table as one string of T-SQL INSERT
 * statements, with one statement per row. The single method returns that text and does nothing
 * else. It does not open a connection or run the statements, so running the returned string is up
 * to whoever calls it. The string is built only from literals, so every call returns the same text
 * and no state is shared or kept between calls.
 */
namespace FENNOLIN.Migration.Helper
{
    public static partial class SqlHelper
    {
        #region Telco_Countrys
        /// <summary>
        /// Returns the seed script as one string. The statements are joined by "\r\n" and each one
        /// ends with a semicolon, so the text can run as a single batch. The last statement ends
        /// with "; " and no line break. The INSERTs carry no column list, so SQL Server maps the
        /// ten values in each row to the table's columns in their declared order. If the table's
        /// column count, order or types change, these statements fail or put values in the wrong
        /// columns.
        /// </summary>
        public static string TelcoCountrys_Seed()
        {
            // The try block covers only the return of a constant concatenation. Any exception
            // raised there goes straight to the bare rethrow below.
            try
            {
                // Each row gives two text values, then six integers, then two more text values.
                // Single quotes inside a name are written twice, as standard T-SQL escaping
                // requires. For example, 'COTE D''IVOIRE' is stored as COTE D'IVOIRE. The fourth
                // value is not unique across rows: 387 appears for both BOSNIA and HERCEGOVINA,
                // and 688 appears for ELLICE IS, SAIPAN and TUVALU. Anything that looks rows up by
                // that value must expect several matches. The first value differs on every row,
                // for example CONGO and CONGO2. Some rows use an empty string '' in the ninth or
                // tenth value, and the tenth value is text and may include letters, such as
                // '8w10'. Because of this, that column cannot be treated as numeric.
                return "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('AFGHANISTAN','Afghanistan',9,93,2,2,6,6,'0','0'); " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ALBANIA','Albania',3,355,1,3,4,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ALGERIA','Algeria',2,213,2,2,6,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('AMERICAN SAMOA','American Samoa',6,684,3,3,7,7,'1','11');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ANDORRA','Andorra',3,376,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ANGOLA','Angola',2,244,1,1,6,6,'0','0'); " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ARGENTINA','Argentina',5,54,2,4,5,8,'0','0'); " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ARMENIA','Armenia',3,374,1,4,6,6,'0','0'); " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ARUBA','Aruba',2,297,1,1,5,5,'','0'); " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ASCENSION','Ascension',2,247,0,0,4,4,'','0'); " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('AUSTRALIA','Australia',6,61,1,1,8,8,'0','11'); " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('AUSTRALIAN TERRITORIES','Australian Territories',6,672,1,2,3,5,'0','0'); " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('AUSTRIA','Austria',4,43,1,4,3,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('AZERBAIJAN','Azerbaijan',9,994,2,3,5,7,'8','8w10');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('BAHRAIN','Bahrain',9,973,0,0,6,6,'','0'); " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('BANGLADESH','Bangladesh',8,880,1,3,5,6,'0','0'); " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('BELARUS','Belarus',3,375,2,4,5,7,'8','8w10'); " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('BELGIUM','Belgium',3,32,1,2,6,7,'0','0'); " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('BELIZE','Belize',5,501,0,0,7,7,'','0'); " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('BENIN','Benin',2,229,0,0,6,6,'','0'); " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('BHUTAN','Bhutan',9,975,1,1,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('BOLIVIA','Bolivia',5,591,1,1,7,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('BOSNIA','Bosnia',3,387,2,2,5,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('BOTSWANA','Botswana',2,267,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('BRAZIL','Brazil',5,55,2,2,7,8,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('BRAZZAVILLE','Brazzaville',2,242,0,0,0,0,'','');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('BRUNEI DARUSSALM','Brunei Darussalm',6,673,1,1,6,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('BULGARIA ','Bulgaria ',3,359,1,5,3,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('BURKINA FASO','Burkina Faso',2,226,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('BURMA','Burma',9,95,1,2,5,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('BURUNDI','Burundi',2,257,1,2,5,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('CAMBODIA','Cambodia',8,855,2,2,6,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('CAMEROON','Cameroon',2,237,0,0,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('CANADA','Canada',1,1,3,3,7,7,'1','11');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('CAPE VERDE','Cape Verde',2,238,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('CENTRAL AFRICAN REPUBLIC','Central African Republic',2,236,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('CHAD','Chad',2,235,0,0,6,6,'','15');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('CHILE','Chile',5,56,1,2,6,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('CHINA','China',8,86,2,4,4,8,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('COLOMBIA','Colombia',5,57,1,5,5,7,'9','9');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('COMOROS','Comoros',2,269,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('CONGO','Congo',2,242,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('CONGO2','Congo',2,243,1,1,7,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('COOK ISLANDS','Cook Islands',6,682,0,0,5,5,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('COSTA RICA','Costa Rica',5,506,0,0,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('COTE D''IVOIRE','Cote d''Ivoire',2,225,0,0,8,8,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('CROATIA','Croatia',3,385,1,2,5,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('CUBA','Cuba',5,53,1,4,4,7,'0','119');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('CYPRUS','Cyprus',3,357,1,2,4,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('CZECH REPUBLIC','Czech Republic',4,420,1,4,4,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('DENMARK','Denmark',4,45,0,0,8,8,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('DIEGO-GARCIA','Diego-Garcia',2,246,0,0,4,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('DJIBOUTI','Djibouti',2,253,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('EAST TIMOR','East Timor',6,670,0,0,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ECUADOR','Ecuador',5,593,1,1,6,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('EGYPT','Egypt',2,20,1,2,6,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('EL SALVADOR','El Salvador',5,503,0,0,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ELLICE IS','Ellice Is',6,688,0,0,5,5,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('EQUATORIAL GUINEA','Equatorial Guinea',2,240,1,1,4,4,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ERITREA','Eritrea',2,291,1,1,6,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ESTONIA','Estonia',3,372,0,2,5,8,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ETHIOPIA','Ethiopia',2,251,1,1,6,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('FALKLAND ISLANDS','Falkland Islands',5,500,0,0,5,5,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('FAROE ISLANDS','Faroe Islands',2,298,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('FIJI ISLANDS','Fiji Islands',6,679,0,0,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('FINLAND','Finland',3,358,1,2,4,9,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('FRANCE','France',3,33,0,0,9,9,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('FRENCH ANTILLES','French Antilles',5,590,0,0,10,10,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('FRENCH GUIANA','French Guiana',5,594,0,0,10,10,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('FRENCH POLYNESIA','French Polynesia',6,689,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('FUTUNA','Futuna',6,681,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('GABONESE REPUBLIC','Gabonese Republic',2,241,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('GAMBIA','Gambia',2,220,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('GEORGIA','Georgia',9,995,2,3,5,6,'8','8w10');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('GERMANY','Germany',4,49,2,5,3,9,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('GHANA','Ghana',2,233,2,3,3,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('GIBRALTAR','Gibraltar',3,350,0,0,5,5,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('GILBERT IS','Gilbert Is',6,686,0,0,5,5,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('GREECE','Greece',3,30,1,3,5,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('GREENLAND','Greenland',2,299,0,0,6,6,'','9');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('GUADELOUPE','Guadeloupe',5,590,0,0,10,10,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('GUATEMALA','Guatemala',5,502,0,0,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('GUINEA','Guinea',2,224,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('GUINEA-BISSAU','Guinea-Bissau',2,245,0,0,6,6,'','99');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('GUYANA','Guyana',5,592,1,1,5,5,'0','1');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('HAITI','Haiti',5,509,0,0,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('HERCEGOVINA','Hercegovina',3,387,2,2,5,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('HONDURAS','Honduras',5,504,0,0,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('HONG KONG','Hong Kong',8,852,0,0,8,8,'','1');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('HUNGARY','Hungary',3,36,1,2,6,7,'6','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ICELAND','Iceland',3,354,0,0,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('INDIA','India',9,91,2,7,4,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('INDONESIA','Indonesia',6,62,2,3,5,7,'0','1');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('INTERNATIONAL FREEPHONE','International Freephone',8,800,0,0,8,8,'','');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('IRAN','Iran',9,98,3,3,7,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('IRAQ','Iraq',9,964,1,2,0,0,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('IRELAND','Ireland',3,353,1,3,5,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ISRAEL','Israel',9,972,1,2,6,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ITALY','Italy',3,39,1,3,5,8,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('IVORY COAST','Ivory Coast',2,225,0,0,8,8,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('JAPAN','Japan',8,81,1,3,6,8,'0','1');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('JORDAN','Jordan',9,962,1,1,5,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('KAZAKSTAN','Kazakstan',7,7,3,3,7,7,'8','8');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('KENYA','Kenya',2,254,1,3,5,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('KINSHASA','Kinshasa',2,243,1,1,7,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('KIRIBATI','Kiribati',6,686,0,0,5,5,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('KUWAIT','Kuwait',9,965,0,0,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('KYRGYZ REPUBLIC','Kyrgyz Republic',9,996,3,5,4,6,'8','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('LAOS','Laos',8,856,2,2,6,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('LATVIA','Latvia',3,371,0,2,5,7,'8','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('LEBANON','Lebanon',9,961,1,1,6,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('LESOTHO','Lesotho',2,266,0,0,8,8,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('LIBERIA','Liberia',2,231,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('LIBYA','Libya',2,218,2,3,5,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('LIECHTENSTEIN','Liechtenstein',4,423,0,0,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('LITHUANIA','Lithuania',3,370,1,2,5,6,'8','8w10');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('LUXEMBOURG','Luxembourg',3,352,0,0,5,11,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MACAO','Macao',8,853,0,0,6,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MACEDONIA','Macedonia',3,389,2,3,5,6,'0','99');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MADAGASCAR','Madagascar',2,261,0,0,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MALAWI','Malawi',2,265,0,0,8,8,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MALAYSIA','Malaysia',6,60,1,2,6,8,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MALDIVES','Maldives',9,960,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MALI','Mali',2,223,0,0,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MALTA','Malta',3,356,0,0,8,8,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MARSHALL ISLANDS','Marshall Islands',6,692,0,0,7,7,'1','11');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MARTINIQUE','Martinique',5,596,0,0,10,10,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MAURITANIA','Mauritania',2,222,0,0,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MAURITIUS','Mauritius',2,230,0,0,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MAYOTTE','Mayotte',2,269,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MEXICO','Mexico',5,52,1,3,5,7,'1','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MICRONESIA','Micronesia',6,691,0,0,7,7,'1','11');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MIQUELON','Miquelon',5,508,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MOLDOVA','Moldova',3,373,1,2,5,6,'8','8w10');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MONACO','Monaco',3,377,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MONGOLIA','Mongolia',9,976,1,4,4,6,'0','1');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MONTENEGRO','Montenegro',3,381,2,3,5,7,'0','99');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MOROCCO','Morocco',2,212,1,2,4,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MOZAMBIQUE','Mozambique',2,258,1,2,5,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('MYANMAR','Myanmar',9,95,1,2,5,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('NAMIBIA','Namibia',2,264,2,4,2,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('NAURU','Nauru',6,674,0,0,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('NEPAL','Nepal',9,977,1,2,5,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('NETHERLANDS','Netherlands',3,31,2,3,6,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('NETHERLANDS ANTILLES','Netherlands Antilles',5,599,0,1,5,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('NEW CALEDONIA','New Caledonia',6,687,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('NEW ZEALAND','New Zealand',6,64,1,2,6,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('NICARAGUA','Nicaragua',5,505,0,0,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('NIGER','Niger',2,227,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('NIGERIA','Nigeria',2,234,1,2,6,7,'0','9');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('NIUE ISLAND','Niue Island',6,683,0,0,4,4,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('NORTH KOREA','North Korea',8,850,1,2,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('NORWAY','Norway',4,47,0,0,8,8,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('OMAN','Oman',9,968,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('PAKISTAN','Pakistan',9,92,2,5,4,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('PALAU','Palau',6,680,0,0,7,7,'','11');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('PALESTINE','Palestine',9,970,1,1,7,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('PANAMA','Panama',5,507,0,0,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('PAPUA NEW GUINEA','Papua New Guinea',6,675,0,0,7,7,'','5');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('PARAGUAY','Paraguay',5,595,2,3,3,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('PERU','Peru',5,51,1,2,6,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('PHILIPPINES','Philippines',6,63,1,4,5,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('POLAND','Poland',4,48,1,4,4,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('PORTUGAL','Portugal',3,351,1,2,5,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('PRINCIPE','Principe',2,239,2,2,5,5,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('QATAR','Qatar',9,974,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('REUNION','Reunion',2,262,0,0,10,10,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ROMANIA','Romania',4,40,1,3,5,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('RUSSIA','Russia',7,7,3,5,5,7,'8','8w10');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('RWANDA','Rwanda',2,250,0,0,5,8,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SAIPAN','Saipan',6,688,0,0,5,5,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SAN MARINO','San Marino',3,378,0,0,10,12,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SAO TOME','Sao Tome',2,239,2,2,5,5,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SAUDI ARABIA','Saudi Arabia',9,966,1,1,7,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SENEGAL','Senegal',2,221,0,0,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SERBIA','Serbia',3,381,2,3,5,7,'0','99');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SEYCHELLES','Seychelles',2,248,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SHARED COST SERVICES','Shared Cost Services',8,808,0,0,8,8,'','');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SIERRA LEONE','Sierra Leone',2,232,2,2,3,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SINGAPORE','Singapore',6,65,0,0,7,8,'','1');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SLOVAKIA','Slovakia',4,421,1,2,7,8,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SLOVENIA','Slovenia',3,386,1,1,7,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SOLOMON ISLANDS','Solomon Islands',6,677,2,2,3,3,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SOMALIA','Somalia',2,252,0,0,7,7,'','16');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SOUTH AFRICA','South Africa',2,27,2,5,3,7,'0','9');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SOUTH KOREA','South Korea',8,82,1,2,6,7,'0','1');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SPAIN','Spain',3,34,0,0,9,9,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SRI LANKA','Sri Lanka',9,94,1,2,4,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ST HELENA','St Helena',2,290,0,0,4,4,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ST PIERRE','St Pierre',5,508,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SUDAN','Sudan',2,249,2,3,5,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SURINAME','Suriname',5,597,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SWAZILAND','Swaziland',2,268,0,0,7,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SWEDEN','Sweden',4,46,1,3,5,8,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SWITZERLAND','Switzerland',4,41,1,2,5,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('SYRIA','Syria',9,963,2,2,6,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('TAIWAN','Taiwan',8,886,1,2,6,8,'0','2');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('TAJIKISTAN','Tajikistan',9,992,2,4,5,7,'8','8w10');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('TANZANIA','Tanzania',2,255,2,3,4,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('THAILAND','Thailand',6,66,1,3,6,7,'0','1');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('TOGOLESE REPUBLIC','Togolese Republic',2,228,0,0,7,7,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('TOKELAU','Tokelau',6,690,1,1,3,3,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('TONGA','Tonga',6,676,0,0,5,5,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('TUNISIA','Tunisia',2,216,0,0,8,8,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('TURKEY','Turkey',9,90,3,3,7,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('TURKMENISTAN','Turkmenistan',9,993,2,3,5,6,'8','8w10');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('TUVALU','Tuvalu',6,688,0,0,5,5,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('UGANDA','Uganda',2,256,2,5,5,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('UKRAINE','Ukraine',3,380,2,4,5,7,'8','8w10');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('UNITED ARAB EMIRATES','United Arab Emirates',9,971,1,2,7,9,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('UNITED KINGDOM','United Kingdom',4,44,2,6,3,8,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('URUGUAY','Uruguay',5,598,1,4,4,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('USA','United States',1,1,3,3,7,7,'1','11');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('UZBEKISTAN','Uzbekistan',9,998,2,2,7,7,'8','8w10');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('VANUATU','Vanuatu',6,678,0,0,5,5,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('VATICAN CITY','Vatican City',3,379,1,3,5,8,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('VENEZUELA','Venezuela',5,58,3,3,7,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('VIETNAM','Vietnam',8,84,1,2,5,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('WALLIS','Wallis',6,681,0,0,6,6,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('WESTERN SAMOA','Western Samoa',6,685,0,0,5,5,'','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('YEMEN','Yemen',9,967,1,2,5,7,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ZAMBIA','Zambia',2,260,1,2,5,6,'0','0');  " + "\r\n" +
                        "INSERT INTO dbo.fxtb_Telco_Countrys VALUES ('ZIMBABWE','Zimbabwe',2,263,1,2,3,6,'0','0'); ";
            }
            catch
            {
                // A bare throw rethrows the caught exception unchanged and keeps its original
                // stack trace, so the exception reaches the caller as if no catch block were here.
                throw;
            }
        }
        #endregion
    }
}
