namespace WelsaRix.Web.Localization.Global {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder というクラスによって、ResXFileCodeGenerator
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションを指定し直して、ResXFileCodeGenerator を実行し直すか、
    // または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class GeneralError {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal GeneralError() {
        }
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager のインスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WelsaRix.Web.Localization.Global.GeneralError", typeof(GeneralError).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースに対して、
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string GE1000001 {
            get {
                return ResourceManager.GetString("GE1000001", resourceCulture);
            }
        }

        public static string GE1000002 {
            get {
                return ResourceManager.GetString("GE1000002", resourceCulture);
            }
        }

        public static string GE1000003 {
            get {
                return ResourceManager.GetString("GE1000003", resourceCulture);
            }
        }

        public static string GE1001001 {
            get {
                return ResourceManager.GetString("GE1001001", resourceCulture);
            }
        }

        public static string GE1001002 {
            get {
                return ResourceManager.GetString("GE1001002", resourceCulture);
            }
        }

        public static string GE1001003 {
            get {
                return ResourceManager.GetString("GE1001003", resourceCulture);
            }
        }

        public static string GE1001004 {
            get {
                return ResourceManager.GetString("GE1001004", resourceCulture);
            }
        }

        public static string GE1001005 {
            get {
                return ResourceManager.GetString("GE1001005", resourceCulture);
            }
        }

        public static string GE1002001 {
            get {
                return ResourceManager.GetString("GE1002001", resourceCulture);
            }
        }

        public static string GE1002002 {
            get {
                return ResourceManager.GetString("GE1002002", resourceCulture);
            }
        }

        public static string GE1002003 {
            get {
                return ResourceManager.GetString("GE1002003", resourceCulture);
            }
        }

        public static string GE1002004 {
            get {
                return ResourceManager.GetString("GE1002004", resourceCulture);
            }
        }

        public static string GE1002005 {
            get {
                return ResourceManager.GetString("GE1002005", resourceCulture);
            }
        }

        public static string GE1002006 {
            get {
                return ResourceManager.GetString("GE1002006", resourceCulture);
            }
        }

        public static string GE1002007 {
            get {
                return ResourceManager.GetString("GE1002007", resourceCulture);
            }
        }

        public static string GE1002008 {
            get {
                return ResourceManager.GetString("GE1002008", resourceCulture);
            }
        }

        public static string GE1002009 {
            get {
                return ResourceManager.GetString("GE1002009", resourceCulture);
            }
        }

        public static string GE1002010 {
            get {
                return ResourceManager.GetString("GE1002010", resourceCulture);
            }
        }

        public static string GE1002011 {
            get {
                return ResourceManager.GetString("GE1002011", resourceCulture);
            }
        }

        public static string GE1002012 {
            get {
                return ResourceManager.GetString("GE1002012", resourceCulture);
            }
        }

        public static string GE1002101 {
            get {
                return ResourceManager.GetString("GE1002101", resourceCulture);
            }
        }

        public static string GE1002102 {
            get {
                return ResourceManager.GetString("GE1002102", resourceCulture);
            }
        }

        public static string GE1002103 {
            get {
                return ResourceManager.GetString("GE1002103", resourceCulture);
            }
        }

        public static string GE1002104 {
            get {
                return ResourceManager.GetString("GE1002104", resourceCulture);
            }
        }

        public static string GE1002105 {
            get {
                return ResourceManager.GetString("GE1002105", resourceCulture);
            }
        }

        public static string GE1002106 {
            get {
                return ResourceManager.GetString("GE1002106", resourceCulture);
            }
        }

        public static string GE1002107 {
            get {
                return ResourceManager.GetString("GE1002107", resourceCulture);
            }
        }

        public static string GE1002108 {
            get {
                return ResourceManager.GetString("GE1002108", resourceCulture);
            }
        }

        public static string GE1002109 {
            get {
                return ResourceManager.GetString("GE1002109", resourceCulture);
            }
        }

        public static string GE1002110 {
            get {
                return ResourceManager.GetString("GE1002110", resourceCulture);
            }
        }

        public static string GE1002111 {
            get {
                return ResourceManager.GetString("GE1002111", resourceCulture);
            }
        }

        public static string GE1002112 {
            get {
                return ResourceManager.GetString("GE1002112", resourceCulture);
            }
        }

        public static string GE1002113 {
            get {
                return ResourceManager.GetString("GE1002113", resourceCulture);
            }
        }

        public static string GE1002114 {
            get {
                return ResourceManager.GetString("GE1002114", resourceCulture);
            }
        }

        public static string GE1002115 {
            get {
                return ResourceManager.GetString("GE1002115", resourceCulture);
            }
        }

        public static string GE1002116 {
            get {
                return ResourceManager.GetString("GE1002116", resourceCulture);
            }
        }

        public static string GE1002117 {
            get {
                return ResourceManager.GetString("GE1002117", resourceCulture);
            }
        }

        public static string GE1002203 {
            get {
                return ResourceManager.GetString("GE1002203", resourceCulture);
            }
        }

        public static string GE1002204 {
            get {
                return ResourceManager.GetString("GE1002204", resourceCulture);
            }
        }

        public static string GE1002205 {
            get {
                return ResourceManager.GetString("GE1002205", resourceCulture);
            }
        }

        public static string GE1002206 {
            get {
                return ResourceManager.GetString("GE1002206", resourceCulture);
            }
        }

        public static string GE1002207 {
            get {
                return ResourceManager.GetString("GE1002207", resourceCulture);
            }
        }

        public static string GE1002208 {
            get {
                return ResourceManager.GetString("GE1002208", resourceCulture);
            }
        }

        public static string GE1002209 {
            get {
                return ResourceManager.GetString("GE1002209", resourceCulture);
            }
        }

        public static string GE1002210 {
            get {
                return ResourceManager.GetString("GE1002210", resourceCulture);
            }
        }

        public static string GE1002212 {
            get {
                return ResourceManager.GetString("GE1002212", resourceCulture);
            }
        }

        public static string GE1002213 {
            get {
                return ResourceManager.GetString("GE1002213", resourceCulture);
            }
        }

        public static string GE1002214 {
            get {
                return ResourceManager.GetString("GE1002214", resourceCulture);
            }
        }

        public static string GE1002215 {
            get {
                return ResourceManager.GetString("GE1002215", resourceCulture);
            }
        }

        public static string GE1002216 {
            get {
                return ResourceManager.GetString("GE1002216", resourceCulture);
            }
        }

        public static string GE1002217 {
            get {
                return ResourceManager.GetString("GE1002217", resourceCulture);
            }
        }

        public static string GE1002218 {
            get {
                return ResourceManager.GetString("GE1002218", resourceCulture);
            }
        }

        public static string GE1002219 {
            get {
                return ResourceManager.GetString("GE1002219", resourceCulture);
            }
        }

        public static string GE1002220 {
            get {
                return ResourceManager.GetString("GE1002220", resourceCulture);
            }
        }

        public static string GE1002221 {
            get {
                return ResourceManager.GetString("GE1002221", resourceCulture);
            }
        }

        public static string GE1002306 {
            get {
                return ResourceManager.GetString("GE1002306", resourceCulture);
            }
        }

        public static string GE1002307 {
            get {
                return ResourceManager.GetString("GE1002307", resourceCulture);
            }
        }

        public static string GE1002308 {
            get {
                return ResourceManager.GetString("GE1002308", resourceCulture);
            }
        }

        public static string GE1002309 {
            get {
                return ResourceManager.GetString("GE1002309", resourceCulture);
            }
        }

        public static string GE1002310 {
            get {
                return ResourceManager.GetString("GE1002310", resourceCulture);
            }
        }

        public static string GE1002312 { get {
                return ResourceManager.GetString("GE1002312", resourceCulture);
            }
        }

        public static string GE1002316 { get {
                return ResourceManager.GetString("GE1002316", resourceCulture);
            }
        }

        public static string GE1002401 {
            get {
                return ResourceManager.GetString("GE1002401", resourceCulture);
            }
        }

        public static string GE1002402 {
            get {
                return ResourceManager.GetString("GE1002402", resourceCulture);
            }
        }

        public static string GE1002403 {
            get {
                return ResourceManager.GetString("GE1002403", resourceCulture);
            }
        }

        public static string GE1003001 {
            get {
                return ResourceManager.GetString("GE1003001", resourceCulture);
            }
        }

        public static string GE1003002 {
            get {
                return ResourceManager.GetString("GE1003002", resourceCulture);
            }
        }

        public static string GE1003003 {
            get {
                return ResourceManager.GetString("GE1003003", resourceCulture);
            }
        }

        public static string GE1003004 {
            get {
                return ResourceManager.GetString("GE1003004", resourceCulture);
            }
        }

        public static string GE1003005 {
            get {
                return ResourceManager.GetString("GE1003005", resourceCulture);
            }
        }

        public static string GE1004001 {
            get {
                return ResourceManager.GetString("GE1004001", resourceCulture);
            }
        }

        public static string GE1004002 {
            get {
                return ResourceManager.GetString("GE1004002", resourceCulture);
            }
        }

        public static string GE1004003 {
            get {
                return ResourceManager.GetString("GE1004003", resourceCulture);
            }
        }

        public static string GE1004004 {
            get {
                return ResourceManager.GetString("GE1004004", resourceCulture);
            }
        }

        public static string GE1004101 {
            get {
                return ResourceManager.GetString("GE1004101", resourceCulture);
            }
        }

        public static string GE1004102 {
            get {
                return ResourceManager.GetString("GE1004102", resourceCulture);
            }
        }

        public static string GE1004103 {
            get {
                return ResourceManager.GetString("GE1004103", resourceCulture);
            }
        }

        public static string GE1004104 {
            get {
                return ResourceManager.GetString("GE1004104", resourceCulture);
            }
        }

        public static string GE1004105 {
            get {
                return ResourceManager.GetString("GE1004105", resourceCulture);
            }
        }

        public static string GE1004106 {
            get {
                return ResourceManager.GetString("GE1004106", resourceCulture);
            }
        }

        public static string GE1005001 {
            get {
                return ResourceManager.GetString("GE1005001", resourceCulture);
            }
        }

        public static string GE1005002 {
            get {
                return ResourceManager.GetString("GE1005002", resourceCulture);
            }
        }

        public static string GE1006001 {
            get {
                return ResourceManager.GetString("GE1006001", resourceCulture);
            }
        }

        public static string GE1006002 {
            get {
                return ResourceManager.GetString("GE1006002", resourceCulture);
            }
        }

        public static string GE2000001 {
            get {
                return ResourceManager.GetString("GE2000001", resourceCulture);
            }
        }

        public static string GE2000002 {
            get {
                return ResourceManager.GetString("GE2000002", resourceCulture);
            }
        }

        public static string GE2000003 {
            get {
                return ResourceManager.GetString("GE2000003", resourceCulture);
            }
        }

        public static string GE2001001 {
            get {
                return ResourceManager.GetString("GE2001001", resourceCulture);
            }
        }

        public static string GE2001002 {
            get {
                return ResourceManager.GetString("GE2001002", resourceCulture);
            }
        }

        public static string GE2001003 {
            get {
                return ResourceManager.GetString("GE2001003", resourceCulture);
            }
        }

        public static string GE2001004 {
            get {
                return ResourceManager.GetString("GE2001004", resourceCulture);
            }
        }

        public static string GE2001005 {
            get {
                return ResourceManager.GetString("GE2001005", resourceCulture);
            }
        }

        public static string GE2001006 {
            get {
                return ResourceManager.GetString("GE2001006", resourceCulture);
            }
        }

        public static string GE2001007 {
            get {
                return ResourceManager.GetString("GE2001007", resourceCulture);
            }
        }

        public static string GE2001101 {
            get {
                return ResourceManager.GetString("GE2001101", resourceCulture);
            }
        }

        public static string GE2001102 {
            get {
                return ResourceManager.GetString("GE2001102", resourceCulture);
            }
        }

        public static string GE2001103 {
            get {
                return ResourceManager.GetString("GE2001103", resourceCulture);
            }
        }

        public static string GE2001104 {
            get {
                return ResourceManager.GetString("GE2001104", resourceCulture);
            }
        }

        public static string GE2001105 {
            get {
                return ResourceManager.GetString("GE2001105", resourceCulture);
            }
        }

        public static string GE2001106 {
            get {
                return ResourceManager.GetString("GE2001106", resourceCulture);
            }
        }

        public static string GE2002001 {
            get {
                return ResourceManager.GetString("GE2002001", resourceCulture);
            }
        }

        public static string GE2002002 {
            get {
                return ResourceManager.GetString("GE2002002", resourceCulture);
            }
        }

        public static string GE2002003 {
            get {
                return ResourceManager.GetString("GE2002003", resourceCulture);
            }
        }

        public static string GE2002004 {
            get {
                return ResourceManager.GetString("GE2002004", resourceCulture);
            }
        }

        public static string GE2003001 {
            get {
                return ResourceManager.GetString("GE2003001", resourceCulture);
            }
        }

        public static string GE2003002 {
            get {
                return ResourceManager.GetString("GE2003002", resourceCulture);
            }
        }

        public static string GE2003003 {
            get {
                return ResourceManager.GetString("GE2003003", resourceCulture);
            }
        }

        public static string GE2003004 {
            get {
                return ResourceManager.GetString("GE2003004", resourceCulture);
            }
        }

        public static string GE2003005 {
            get {
                return ResourceManager.GetString("GE2003005", resourceCulture);
            }
        }

        public static string GE2004001 {
            get {
                return ResourceManager.GetString("GE2004001", resourceCulture);
            }
        }

        public static string GE2004002 {
            get {
                return ResourceManager.GetString("GE2004002", resourceCulture);
            }
        }

        public static string GE2004003 {
            get {
                return ResourceManager.GetString("GE2004003", resourceCulture);
            }
        }

        public static string GE2004004 {
            get {
                return ResourceManager.GetString("GE2004004", resourceCulture);
            }
        }

        public static string GE2004006 {
            get {
                return ResourceManager.GetString("GE2004006", resourceCulture);
            }
        }

        public static string GE2005001 {
            get {
                return ResourceManager.GetString("GE2005001", resourceCulture);
            }
        }

        public static string GE2005002 {
            get {
                return ResourceManager.GetString("GE2005002", resourceCulture);
            }
        }

        public static string GE2005003 {
            get {
                return ResourceManager.GetString("GE2005003", resourceCulture);
            }
        }

        public static string GE2005004 {
            get {
                return ResourceManager.GetString("GE2005004", resourceCulture);
            }
        }

        public static string GE2005101 {
            get {
                return ResourceManager.GetString("GE2005101", resourceCulture);
            }
        }

        public static string GE2005102 {
            get {
                return ResourceManager.GetString("GE2005102", resourceCulture);
            }
        }

        public static string GE2005103 {
            get {
                return ResourceManager.GetString("GE2005103", resourceCulture);
            }
        }

        public static string GE2005104 {
            get {
                return ResourceManager.GetString("GE2005104", resourceCulture);
            }
        }

        public static string GE2005105 {
            get {
                return ResourceManager.GetString("GE2005105", resourceCulture);
            }
        }

        public static string GE2006001 {
            get {
                return ResourceManager.GetString("GE2006001", resourceCulture);
            }
        }

        public static string GE2006002 {
            get {
                return ResourceManager.GetString("GE2006002", resourceCulture);
            }
        }

        public static string GE2006003 {
            get {
                return ResourceManager.GetString("GE2006003", resourceCulture);
            }
        }

        public static string GE2006004 {
            get {
                return ResourceManager.GetString("GE2006004", resourceCulture);
            }
        }

        public static string GE2006005 {
            get {
                return ResourceManager.GetString("GE2006005", resourceCulture);
            }
        }

        public static string GE2007001 {
            get {
                return ResourceManager.GetString("GE2007001", resourceCulture);
            }
        }

        public static string GE2007002 {
            get {
                return ResourceManager.GetString("GE2007002", resourceCulture);
            }
        }

        public static string GE2007003 {
            get {
                return ResourceManager.GetString("GE2007003", resourceCulture);
            }
        }

        public static string GE2007004 {
            get {
                return ResourceManager.GetString("GE2007004", resourceCulture);
            }
        }

        public static string GE2007101 {
            get {
                return ResourceManager.GetString("GE2007101", resourceCulture);
            }
        }

        public static string GE2007102 {
            get {
                return ResourceManager.GetString("GE2007102", resourceCulture);
            }
        }

        public static string GE2007201 {
            get {
                return ResourceManager.GetString("GE2007201", resourceCulture);
            }
        }

        public static string GE2007202 {
            get {
                return ResourceManager.GetString("GE2007202", resourceCulture);
            }
        }

        public static string GE2008001 {
            get {
                return ResourceManager.GetString("GE2008001", resourceCulture);
            }
        }

        public static string GE2008002 {
            get {
                return ResourceManager.GetString("GE2008002", resourceCulture);
            }
        }

        public static string GE2008003 {
            get {
                return ResourceManager.GetString("GE2008003", resourceCulture);
            }
        }

        public static string GE2008004 {
            get {
                return ResourceManager.GetString("GE2008004", resourceCulture);
            }
        }

        public static string GE2008005 {
            get {
                return ResourceManager.GetString("GE2008005", resourceCulture);
            }
        }

        public static string GE2008006 {
            get {
                return ResourceManager.GetString("GE2008006", resourceCulture);
            }
        }

        public static string GE2008007 {
            get {
                return ResourceManager.GetString("GE2008007", resourceCulture);
            }
        }

        public static string GE2009001 {
            get {
                return ResourceManager.GetString("GE2009001", resourceCulture);
            }
        }

        public static string GE2009002 {
            get {
                return ResourceManager.GetString("GE2009002", resourceCulture);
            }
        }

        public static string GE2009003 {
            get {
                return ResourceManager.GetString("GE2009003", resourceCulture);
            }
        }

        public static string GE2009004 {
            get {
                return ResourceManager.GetString("GE2009004", resourceCulture);
            }
        }

        public static string GE2009101 {
            get {
                return ResourceManager.GetString("GE2009101", resourceCulture);
            }
        }

        public static string GE2009102 {
            get {
                return ResourceManager.GetString("GE2009102", resourceCulture);
            }
        }

        public static string GE2009103 {
            get {
                return ResourceManager.GetString("GE2009103", resourceCulture);
            }
        }

        public static string GE2009104 {
            get {
                return ResourceManager.GetString("GE2009104", resourceCulture);
            }
        }

        public static string GE2009201 {
            get {
                return ResourceManager.GetString("GE2009201", resourceCulture);
            }
        }

        public static string GE2009202 {
            get {
                return ResourceManager.GetString("GE2009202", resourceCulture);
            }
        }

        public static string GE2009203 {
            get {
                return ResourceManager.GetString("GE2009203", resourceCulture);
            }
        }

        public static string GE2009204 {
            get {
                return ResourceManager.GetString("GE2009204", resourceCulture);
            }
        }

        public static string GE2010001 {
            get {
                return ResourceManager.GetString("GE2010001", resourceCulture);
            }
        }

        public static string GE2010002 {
            get {
                return ResourceManager.GetString("GE2010002", resourceCulture);
            }
        }

        public static string GE2010003 {
            get {
                return ResourceManager.GetString("GE2010003", resourceCulture);
            }
        }

        public static string GE2010004 {
            get {
                return ResourceManager.GetString("GE2010004", resourceCulture);
            }
        }

        public static string GE2010005 {
            get {
                return ResourceManager.GetString("GE2010005", resourceCulture);
            }
        }

        public static string GE2010006 {
            get {
                return ResourceManager.GetString("GE2010006", resourceCulture);
            }
        }

        public static string GE2010007 {
            get {
                return ResourceManager.GetString("GE2010007", resourceCulture);
            }
        }

        public static string GE2011001 {
            get {
                return ResourceManager.GetString("GE2011001", resourceCulture);
            }
        }

        public static string GE2011002 {
            get {
                return ResourceManager.GetString("GE2011002", resourceCulture);
            }
        }

        public static string GE2011003 {
            get {
                return ResourceManager.GetString("GE2011003", resourceCulture);
            }
        }

        public static string GE2012001 {
            get {
                return ResourceManager.GetString("GE2012001", resourceCulture);
            }
        }

        public static string GE2012002 {
            get {
                return ResourceManager.GetString("GE2012002", resourceCulture);
            }
        }

        public static string GE2012003 {
            get {
                return ResourceManager.GetString("GE2012003", resourceCulture);
            }
        }

        public static string GE2012004 {
            get {
                return ResourceManager.GetString("GE2012004", resourceCulture);
            }
        }

        public static string GE2012005 {
            get {
                return ResourceManager.GetString("GE2012005", resourceCulture);
            }
        }

        public static string GE2012006 {
            get {
                return ResourceManager.GetString("GE2012006", resourceCulture);
            }
        }

        public static string GE2013001 {
            get {
                return ResourceManager.GetString("GE2013001", resourceCulture);
            }
        }

        public static string GE2013002 {
            get {
                return ResourceManager.GetString("GE2013002", resourceCulture);
            }
        }

        public static string GE2013003 {
            get {
                return ResourceManager.GetString("GE2013003", resourceCulture);
            }
        }

        public static string GE2013004 {
            get {
                return ResourceManager.GetString("GE2013004", resourceCulture);
            }
        }

        public static string GE2013005 {
            get {
                return ResourceManager.GetString("GE2013005", resourceCulture);
            }
        }

        public static string GE2013006 {
            get {
                return ResourceManager.GetString("GE2013006", resourceCulture);
            }
        }

        public static string GE2013007 {
            get {
                return ResourceManager.GetString("GE2013007", resourceCulture);
            }
        }

        public static string GE2013008 {
            get {
                return ResourceManager.GetString("GE2013008", resourceCulture);
            }
        }

        public static string GE2013009 {
            get {
                return ResourceManager.GetString("GE2013009", resourceCulture);
            }
        }

        public static string GE2013010 {
            get {
                return ResourceManager.GetString("GE2013010", resourceCulture);
            }
        }

        public static string GE2013011 {
            get {
                return ResourceManager.GetString("GE2013011", resourceCulture);
            }
        }

        public static string GE2013012 {
            get {
                return ResourceManager.GetString("GE2013012", resourceCulture);
            }
        }

        public static string GE2013013 {
            get {
                return ResourceManager.GetString("GE2013013", resourceCulture);
            }
        }

        public static string GE2013014 {
            get {
                return ResourceManager.GetString("GE2013014", resourceCulture);
            }
        }

        public static string GE2013018 {
            get {
                return ResourceManager.GetString("GE2013018", resourceCulture);
            }
        }

        public static string GE2013019 {
            get {
                return ResourceManager.GetString("GE2013019", resourceCulture);
            }
        }

        public static string GE2013020 {
            get {
                return ResourceManager.GetString("GE2013020", resourceCulture);
            }
        }

        public static string GE2013021 {
            get {
                return ResourceManager.GetString("GE2013021", resourceCulture);
            }
        }

        public static string GE2013022 {
            get {
                return ResourceManager.GetString("GE2013022", resourceCulture);
            }
        }

        public static string GE2013023 {
            get {
                return ResourceManager.GetString("GE2013023", resourceCulture);
            }
        }

        public static string GE2013024 {
            get {
                return ResourceManager.GetString("GE2013024", resourceCulture);
            }
        }

        public static string GE2013025 {
            get {
                return ResourceManager.GetString("GE2013025", resourceCulture);
            }
        }

        public static string GE2013026 {
            get {
                return ResourceManager.GetString("GE2013026", resourceCulture);
            }
        }

        public static string GE2013027 {
            get {
                return ResourceManager.GetString("GE2013027", resourceCulture);
            }
        }

        public static string GE2013028 {
            get {
                return ResourceManager.GetString("GE2013028", resourceCulture);
            }
        }

        public static string GE2013101 {
            get {
                return ResourceManager.GetString("GE2013101", resourceCulture);
            }
        }

        public static string GE2013102 {
            get {
                return ResourceManager.GetString("GE2013102", resourceCulture);
            }
        }

        public static string GE2013103 {
            get {
                return ResourceManager.GetString("GE2013103", resourceCulture);
            }
        }

        public static string GE2013104 {
            get {
                return ResourceManager.GetString("GE2013104", resourceCulture);
            }
        }

        public static string GE2013105 {
            get {
                return ResourceManager.GetString("GE2013105", resourceCulture);
            }
        }

        public static string GE2013106 {
            get {
                return ResourceManager.GetString("GE2013106", resourceCulture);
            }
        }

        public static string GE2013107 {
            get {
                return ResourceManager.GetString("GE2013107", resourceCulture);
            }
        }

        public static string GE2014001 {
            get {
                return ResourceManager.GetString("GE2014001", resourceCulture);
            }
        }

        public static string GE2014003 {
            get {
                return ResourceManager.GetString("GE2014003", resourceCulture);
            }
        }

        public static string GE2014004 {
            get {
                return ResourceManager.GetString("GE2014004", resourceCulture);
            }
        }

        public static string GE2015001 {
            get {
                return ResourceManager.GetString("GE2015001", resourceCulture);
            }
        }

        public static string GE2015002 {
            get {
                return ResourceManager.GetString("GE2015002", resourceCulture);
            }
        }

        public static string GE2015003 {
            get {
                return ResourceManager.GetString("GE2015003", resourceCulture);
            }
        }

        public static string GE2015004 {
            get {
                return ResourceManager.GetString("GE2015004", resourceCulture);
            }
        }

        public static string GE2016001 {
            get {
                return ResourceManager.GetString("GE2016001", resourceCulture);
            }
        }

        public static string GE2016002 {
            get {
                return ResourceManager.GetString("GE2016002", resourceCulture);
            }
        }

        public static string GE2016003 {
            get {
                return ResourceManager.GetString("GE2016003", resourceCulture);
            }
        }

        public static string GE2016004 {
            get {
                return ResourceManager.GetString("GE2016004", resourceCulture);
            }
        }

        public static string GE2016005 {
            get {
                return ResourceManager.GetString("GE2016005", resourceCulture);
            }
        }

        public static string GE2016006 {
            get {
                return ResourceManager.GetString("GE2016006", resourceCulture);
            }
        }

        public static string GE2016007 {
            get {
                return ResourceManager.GetString("GE2016007", resourceCulture);
            }
        }

        public static string GE2016008 {
            get {
                return ResourceManager.GetString("GE2016008", resourceCulture);
            }
        }

        public static string GE2016101 {
            get {
                return ResourceManager.GetString("GE2016101", resourceCulture);
            }
        }

        public static string GE2016102 {
            get {
                return ResourceManager.GetString("GE2016102", resourceCulture);
            }
        }

        public static string GE2016201 {
            get {
                return ResourceManager.GetString("GE2016201", resourceCulture);
            }
        }

        public static string GE2016202 {
            get {
                return ResourceManager.GetString("GE2016202", resourceCulture);
            }
        }

        public static string GE2016203 {
            get {
                return ResourceManager.GetString("GE2016203", resourceCulture);
            }
        }

        public static string GE2016204 {
            get {
                return ResourceManager.GetString("GE2016204", resourceCulture);
            }
        }

        public static string GE2016205 {
            get {
                return ResourceManager.GetString("GE2016205", resourceCulture);
            }
        }

        public static string GE2016206 {
            get {
                return ResourceManager.GetString("GE2016206", resourceCulture);
            }
        }

        public static string GE2016207 {
            get {
                return ResourceManager.GetString("GE2016207", resourceCulture);
            }
        }

        public static string GE2016208 {
            get {
                return ResourceManager.GetString("GE2016208", resourceCulture);
            }
        }

        public static string GE2016301 {
            get {
                return ResourceManager.GetString("GE2016301", resourceCulture);
            }
        }

        public static string GE2016302 {
            get {
                return ResourceManager.GetString("GE2016302", resourceCulture);
            }
        }

        public static string GE2016303 {
            get {
                return ResourceManager.GetString("GE2016303", resourceCulture);
            }
        }

        public static string GE2016304 {
            get {
                return ResourceManager.GetString("GE2016304", resourceCulture);
            }
        }

        public static string GE2016305 {
            get {
                return ResourceManager.GetString("GE2016305", resourceCulture);
            }
        }

        public static string GE2016401 {
            get {
                return ResourceManager.GetString("GE2016401", resourceCulture);
            }
        }

        public static string GE2016501 {
            get {
                return ResourceManager.GetString("GE2016501", resourceCulture);
            }
        }

        public static string GE2016502 {
            get {
                return ResourceManager.GetString("GE2016502", resourceCulture);
            }
        }

        public static string GE2016503 {
            get {
                return ResourceManager.GetString("GE2016503", resourceCulture);
            }
        }

        public static string GE2016504 {
            get {
                return ResourceManager.GetString("GE2016504", resourceCulture);
            }
        }

        public static string GE2016505 {
            get {
                return ResourceManager.GetString("GE2016505", resourceCulture);
            }
        }

        public static string GE2016506 {
            get {
                return ResourceManager.GetString("GE2016506", resourceCulture);
            }
        }

        public static string GE2016507 {
            get {
                return ResourceManager.GetString("GE2016507", resourceCulture);
            }
        }

        public static string GE2016508 {
            get {
                return ResourceManager.GetString("GE2016508", resourceCulture);
            }
        }

        public static string GE2016509 {
            get {
                return ResourceManager.GetString("GE2016509", resourceCulture);
            }
        }

        public static string GE2016510 {
            get {
                return ResourceManager.GetString("GE2016510", resourceCulture);
            }
        }

        public static string GE2016601 {
            get {
                return ResourceManager.GetString("GE2016601", resourceCulture);
            }
        }

        public static string GE2018001 {
            get {
                return ResourceManager.GetString("GE2018001", resourceCulture);
            }
        }

        public static string GE2018002 {
            get {
                return ResourceManager.GetString("GE2018002", resourceCulture);
            }
        }

        public static string GE2018003 {
            get {
                return ResourceManager.GetString("GE2018003", resourceCulture);
            }
        }

        public static string GE2018004 {
            get {
                return ResourceManager.GetString("GE2018004", resourceCulture);
            }
        }

        public static string GE2019001 {
            get {
                return ResourceManager.GetString("GE2019001", resourceCulture);
            }
        }

        public static string GE2019002 {
            get {
                return ResourceManager.GetString("GE2019002", resourceCulture);
            }
        }

        public static string GE2019003 {
            get {
                return ResourceManager.GetString("GE2019003", resourceCulture);
            }
        }

        public static string GE2020001 {
            get {
                return ResourceManager.GetString("GE2020001", resourceCulture);
            }
        }

        public static string GE2020002 {
            get {
                return ResourceManager.GetString("GE2020002", resourceCulture);
            }
        }

        public static string GE2020003 {
            get {
                return ResourceManager.GetString("GE2020003", resourceCulture);
            }
        }

        public static string GE2021001 {
            get {
                return ResourceManager.GetString("GE2021001", resourceCulture);
            }
        }

        public static string GE3001001 {
            get {
                return ResourceManager.GetString("GE3001001", resourceCulture);
            }
        }

        public static string GE3001002 {
            get {
                return ResourceManager.GetString("GE3001002", resourceCulture);
            }
        }

        public static string GE3002001 {
            get {
                return ResourceManager.GetString("GE3002001", resourceCulture);
            }
        }

        public static string GE3002002 {
            get {
                return ResourceManager.GetString("GE3002002", resourceCulture);
            }
        }

        public static string GE3002003 {
            get {
                return ResourceManager.GetString("GE3002003", resourceCulture);
            }
        }

        public static string GE3002004 {
            get {
                return ResourceManager.GetString("GE3002004", resourceCulture);
            }
        }

        public static string GE3002005 {
            get {
                return ResourceManager.GetString("GE3002005", resourceCulture);
            }
        }

        public static string GE3002006 {
            get {
                return ResourceManager.GetString("GE3002006", resourceCulture);
            }
        }

        public static string GE3002101 {
            get {
                return ResourceManager.GetString("GE3002101", resourceCulture);
            }
        }

        public static string GE3002102 {
            get {
                return ResourceManager.GetString("GE3002102", resourceCulture);
            }
        }

        public static string GE3002103 {
            get {
                return ResourceManager.GetString("GE3002103", resourceCulture);
            }
        }

        public static string GE3002104 {
            get {
                return ResourceManager.GetString("GE3002104", resourceCulture);
            }
        }

        public static string GE3002105 {
            get {
                return ResourceManager.GetString("GE3002105", resourceCulture);
            }
        }

        public static string GE3002201 {
            get {
                return ResourceManager.GetString("GE3002201", resourceCulture);
            }
        }

        public static string GE3002202 {
            get {
                return ResourceManager.GetString("GE3002202", resourceCulture);
            }
        }

        public static string GE3002203 {
            get {
                return ResourceManager.GetString("GE3002203", resourceCulture);
            }
        }

        public static string GE3002204 {
            get {
                return ResourceManager.GetString("GE3002204", resourceCulture);
            }
        }

        public static string GE3002205 {
            get {
                return ResourceManager.GetString("GE3002205", resourceCulture);
            }
        }

        public static string GE3002206 {
            get {
                return ResourceManager.GetString("GE3002206", resourceCulture);
            }
        }

        public static string GE3002207 {
            get {
                return ResourceManager.GetString("GE3002207", resourceCulture);
            }
        }

        public static string GE3003001 {
            get {
                return ResourceManager.GetString("GE3003001", resourceCulture);
            }
        }

        public static string GE3003002 {
            get {
                return ResourceManager.GetString("GE3003002", resourceCulture);
            }
        }

        public static string GE3003003 {
            get {
                return ResourceManager.GetString("GE3003003", resourceCulture);
            }
        }

        public static string GE3003004 {
            get {
                return ResourceManager.GetString("GE3003004", resourceCulture);
            }
        }

        public static string GE3003005 {
            get {
                return ResourceManager.GetString("GE3003005", resourceCulture);
            }
        }

        public static string GE3003006 {
            get {
                return ResourceManager.GetString("GE3003006", resourceCulture);
            }
        }

        public static string GE3004001 {
            get {
                return ResourceManager.GetString("GE3004001", resourceCulture);
            }
        }

        public static string GE3004002 {
            get {
                return ResourceManager.GetString("GE3004002", resourceCulture);
            }
        }

        public static string GE3004003 {
            get {
                return ResourceManager.GetString("GE3004003", resourceCulture);
            }
        }

        public static string GE3004004 {
            get {
                return ResourceManager.GetString("GE3004004", resourceCulture);
            }
        }

        public static string GE3005001 {
            get {
                return ResourceManager.GetString("GE3005001", resourceCulture);
            }
        }

        public static string GE3005002 {
            get {
                return ResourceManager.GetString("GE3005002", resourceCulture);
            }
        }

        public static string GE3006001 {
            get {
                return ResourceManager.GetString("GE3006001", resourceCulture);
            }
        }

        public static string GE3006002 {
            get {
                return ResourceManager.GetString("GE3006002", resourceCulture);
            }
        }

        public static string GE3007001 {
            get {
                return ResourceManager.GetString("GE3007001", resourceCulture);
            }
        }

        public static string GE3008001 {
            get {
                return ResourceManager.GetString("GE3008001", resourceCulture);
            }
        }

        public static string GE4003001 {
            get {
                return ResourceManager.GetString("GE4003001", resourceCulture);
            }
        }

        public static string GE5006001 {
            get {
                return ResourceManager.GetString("GE5006001", resourceCulture);
            }
        }

        public static string GE5006002 {
            get {
                return ResourceManager.GetString("GE5006002", resourceCulture);
            }
        }

        public static string GE6000001 {
            get {
                return ResourceManager.GetString("GE6000001", resourceCulture);
            }
        }

        public static string GE6000002 {
            get {
                return ResourceManager.GetString("GE6000002", resourceCulture);
            }
        }

        public static string GE6000003 {
            get {
                return ResourceManager.GetString("GE6000003", resourceCulture);
            }
        }

        public static string GE6000004 {
            get {
                return ResourceManager.GetString("GE6000004", resourceCulture);
            }
        }

        public static string GE6000005 {
            get {
                return ResourceManager.GetString("GE6000005", resourceCulture);
            }
        }

        public static string GE6000006 {
            get {
                return ResourceManager.GetString("GE6000006", resourceCulture);
            }
        }

        public static string GE6000007 {
            get {
                return ResourceManager.GetString("GE6000007", resourceCulture);
            }
        }

        public static string GE6000008 {
            get {
                return ResourceManager.GetString("GE6000008", resourceCulture);
            }
        }

        public static string GE6000009 {
            get {
                return ResourceManager.GetString("GE6000009", resourceCulture);
            }
        }

        public static string GE6000010 {
            get {
                return ResourceManager.GetString("GE6000010", resourceCulture);
            }
        }

        public static string GE6000011 {
            get {
                return ResourceManager.GetString("GE6000011", resourceCulture);
            }
        }

        public static string GE6000012 {
            get {
                return ResourceManager.GetString("GE6000012", resourceCulture);
            }
        }

        public static string GE6000013 {
            get {
                return ResourceManager.GetString("GE6000013", resourceCulture);
            }
        }

        public static string GE6000014 {
            get {
                return ResourceManager.GetString("GE6000014", resourceCulture);
            }
        }

        public static string GE6000015 {
            get {
                return ResourceManager.GetString("GE6000015", resourceCulture);
            }
        }

        public static string GE6000016 {
            get {
                return ResourceManager.GetString("GE6000016", resourceCulture);
            }
        }

        public static string GE6000017 {
            get {
                return ResourceManager.GetString("GE6000017", resourceCulture);
            }
        }

        public static string GE6000018 {
            get {
                return ResourceManager.GetString("GE6000018", resourceCulture);
            }
        }

        public static string GE6000019 {
            get {
                return ResourceManager.GetString("GE6000019", resourceCulture);
            }
        }

        public static string GE6000020 {
            get {
                return ResourceManager.GetString("GE6000020", resourceCulture);
            }
        }

        public static string GE6000021 {
            get {
                return ResourceManager.GetString("GE6000021", resourceCulture);
            }
        }

        public static string GE6000022 {
            get {
                return ResourceManager.GetString("GE6000022", resourceCulture);
            }
        }

        public static string GE6000023 {
            get {
                return ResourceManager.GetString("GE6000023", resourceCulture);
            }
        }

        public static string GE6000024 {
            get {
                return ResourceManager.GetString("GE6000024", resourceCulture);
            }
        }

        public static string GE6000025 {
            get {
                return ResourceManager.GetString("GE6000025", resourceCulture);
            }
        }

        public static string GE6000026 {
            get {
                return ResourceManager.GetString("GE6000026", resourceCulture);
            }
        }

        public static string GE6000027 {
            get {
                return ResourceManager.GetString("GE6000027", resourceCulture);
            }
        }

        public static string GE6000028 {
            get {
                return ResourceManager.GetString("GE6000028", resourceCulture);
            }
        }

        public static string GE6000029 {
            get {
                return ResourceManager.GetString("GE6000029", resourceCulture);
            }
        }

        public static string GE6000030 {
            get {
                return ResourceManager.GetString("GE6000030", resourceCulture);
            }
        }

        public static string GE6000031 {
            get {
                return ResourceManager.GetString("GE6000031", resourceCulture);
            }
        }

        public static string GE6000032 {
            get {
                return ResourceManager.GetString("GE6000032", resourceCulture);
            }
        }

        public static string GE6000033 {
            get {
                return ResourceManager.GetString("GE6000033", resourceCulture);
            }
        }

        public static string GE6000034 {
            get {
                return ResourceManager.GetString("GE6000034", resourceCulture);
            }
        }

        public static string GE6000035 {
            get {
                return ResourceManager.GetString("GE6000035", resourceCulture);
            }
        }

        public static string GE6000036 {
            get {
                return ResourceManager.GetString("GE6000036", resourceCulture);
            }
        }

        public static string GE6000037 {
            get {
                return ResourceManager.GetString("GE6000037", resourceCulture);
            }
        }

        public static string GE6000038 {
            get {
                return ResourceManager.GetString("GE6000038", resourceCulture);
            }
        }

        public static string GE6000039 {
            get {
                return ResourceManager.GetString("GE6000039", resourceCulture);
            }
        }

        public static string GE6000040 {
            get {
                return ResourceManager.GetString("GE6000040", resourceCulture);
            }
        }

        public static string GE6000041 {
            get {
                return ResourceManager.GetString("GE6000041", resourceCulture);
            }
        }

        public static string GE6000042 {
            get {
                return ResourceManager.GetString("GE6000042", resourceCulture);
            }
        }

        public static string GE6000045 {
            get {
                return ResourceManager.GetString("GE6000045", resourceCulture);
            }
        }

        public static string GE6000046 {
            get {
                return ResourceManager.GetString("GE6000046", resourceCulture);
            }
        }

        public static string GE6001001 {
            get {
                return ResourceManager.GetString("GE6001001", resourceCulture);
            }
        }

        public static string GE6001002 {
            get {
                return ResourceManager.GetString("GE6001002", resourceCulture);
            }
        }

        public static string GE6001003 {
            get {
                return ResourceManager.GetString("GE6001003", resourceCulture);
            }
        }

        public static string GE6001004 {
            get {
                return ResourceManager.GetString("GE6001004", resourceCulture);
            }
        }

        public static string GE6001005 {
            get {
                return ResourceManager.GetString("GE6001005", resourceCulture);
            }
        }

        public static string GE6002001 {
            get {
                return ResourceManager.GetString("GE6002001", resourceCulture);
            }
        }

        public static string GE6002002 {
            get {
                return ResourceManager.GetString("GE6002002", resourceCulture);
            }
        }

        public static string GE6002003 {
            get {
                return ResourceManager.GetString("GE6002003", resourceCulture);
            }
        }

        public static string GE6002004 {
            get {
                return ResourceManager.GetString("GE6002004", resourceCulture);
            }
        }

        public static string GE6002005 {
            get {
                return ResourceManager.GetString("GE6002005", resourceCulture);
            }
        }

        public static string GE6002006 {
            get {
                return ResourceManager.GetString("GE6002006", resourceCulture);
            }
        }

        public static string GE6002007 {
            get {
                return ResourceManager.GetString("GE6002007", resourceCulture);
            }
        }

        public static string GE6002008 {
            get {
                return ResourceManager.GetString("GE6002008", resourceCulture);
            }
        }

        public static string GE6002009 {
            get {
                return ResourceManager.GetString("GE6002009", resourceCulture);
            }
        }

        public static string GE6002010 {
            get {
                return ResourceManager.GetString("GE6002010", resourceCulture);
            }
        }

        public static string GE6002011 {
            get {
                return ResourceManager.GetString("GE6002011", resourceCulture);
            }
        }

        public static string GE6002012 {
            get {
                return ResourceManager.GetString("GE6002012", resourceCulture);
            }
        }

        public static string GE6002013 {
            get {
                return ResourceManager.GetString("GE6002013", resourceCulture);
            }
        }

        public static string GE6002014 {
            get {
                return ResourceManager.GetString("GE6002014", resourceCulture);
            }
        }

        public static string GE6002015 {
            get {
                return ResourceManager.GetString("GE6002015", resourceCulture);
            }
        }

        public static string GE6002016 {
            get {
                return ResourceManager.GetString("GE6002016", resourceCulture);
            }
        }

        public static string GE6002017 {
            get {
                return ResourceManager.GetString("GE6002017", resourceCulture);
            }
        }

        public static string GE6002018 {
            get {
                return ResourceManager.GetString("GE6002018", resourceCulture);
            }
        }

        public static string GE6002019 {
            get {
                return ResourceManager.GetString("GE6002019", resourceCulture);
            }
        }

        public static string GE6002020 {
            get {
                return ResourceManager.GetString("GE6002020", resourceCulture);
            }
        }

        public static string GE6002021 {
            get {
                return ResourceManager.GetString("GE6002021", resourceCulture);
            }
        }

        public static string GE6002022 {
            get {
                return ResourceManager.GetString("GE6002022", resourceCulture);
            }
        }

        public static string GE6002023 {
            get {
                return ResourceManager.GetString("GE6002023", resourceCulture);
            }
        }

        public static string GE6002024 {
            get {
                return ResourceManager.GetString("GE6002024", resourceCulture);
            }
        }

        public static string GE6002025 {
            get {
                return ResourceManager.GetString("GE6002025", resourceCulture);
            }
        }

        public static string GE6002026 {
            get {
                return ResourceManager.GetString("GE6002026", resourceCulture);
            }
        }

        public static string GE6002027 {
            get {
                return ResourceManager.GetString("GE6002027", resourceCulture);
            }
        }

        public static string GE6002028 {
            get {
                return ResourceManager.GetString("GE6002028", resourceCulture);
            }
        }

        public static string GE6002029 {
            get {
                return ResourceManager.GetString("GE6002029", resourceCulture);
            }
        }

        public static string GE6002030 {
            get {
                return ResourceManager.GetString("GE6002030", resourceCulture);
            }
        }

        public static string GE6002036 {
            get {
                return ResourceManager.GetString("GE6002036", resourceCulture);
            }
        }

        public static string GE6002037 {
            get {
                return ResourceManager.GetString("GE6002037", resourceCulture);
            }
        }

        public static string GE6003001 {
            get {
                return ResourceManager.GetString("GE6003001", resourceCulture);
            }
        }

        public static string GE7000001 {
            get {
                return ResourceManager.GetString("GE7000001", resourceCulture);
            }
        }

        public static string GE7000002 {
            get {
                return ResourceManager.GetString("GE7000002", resourceCulture);
            }
        }

        public static string GE7000003 {
            get {
                return ResourceManager.GetString("GE7000003", resourceCulture);
            }
        }

        public static string GE7000004 {
            get {
                return ResourceManager.GetString("GE7000004", resourceCulture);
            }
        }

        public static string GE7000005 {
            get {
                return ResourceManager.GetString("GE7000005", resourceCulture);
            }
        }

        public static string GE7000006 {
            get {
                return ResourceManager.GetString("GE7000006", resourceCulture);
            }
        }

        public static string GE7000007 {
            get {
                return ResourceManager.GetString("GE7000007", resourceCulture);
            }
        }

        public static string GE7000008 {
            get {
                return ResourceManager.GetString("GE7000008", resourceCulture);
            }
        }

        public static string GE7000009 {
            get {
                return ResourceManager.GetString("GE7000009", resourceCulture);
            }
        }

        public static string GE7000010 {
            get {
                return ResourceManager.GetString("GE7000010", resourceCulture);
            }
        }

        public static string GE9000001 {
            get {
                return ResourceManager.GetString("GE9000001", resourceCulture);
            }
        }

        public static string GE9000002 {
            get {
                return ResourceManager.GetString("GE9000002", resourceCulture);
            }
        }

        public static string GE9000003 {
            get {
                return ResourceManager.GetString("GE9000003", resourceCulture);
            }
        }

        public static string GE9000004 {
            get {
                return ResourceManager.GetString("GE9000004", resourceCulture);
            }
        }

        public static string GE9001001 {
            get {
                return ResourceManager.GetString("GE9001001", resourceCulture);
            }
        }

        public static string GE9001002 {
            get {
                return ResourceManager.GetString("GE9001002", resourceCulture);
            }
        }

        public static string GE9001003 {
            get {
                return ResourceManager.GetString("GE9001003", resourceCulture);
            }
        }

        public static string GE9001004 {
            get {
                return ResourceManager.GetString("GE9001004", resourceCulture);
            }
        }

        public static string GE9001005 {
            get {
                return ResourceManager.GetString("GE9001005", resourceCulture);
            }
        }
    }
}
