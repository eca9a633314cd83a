namespace PriorityCharge.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder
    // クラスが ResGen または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resource {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }

        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PriorityCharge.Properties.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   現在のスレッドの CurrentUICulture プロパティをすべてのリソース参照に対してオーバーライドします。
        ///   このプロパティは、選択した言語のコードを返すように、レジストリを参照します。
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
        
        public static string Battery_Unknown {
            get {
                return ResourceManager.GetString("Battery_Unknown", resourceCulture);
            }
        }
        
        public static string BattteryRemain_Title {
            get {
                return ResourceManager.GetString("BattteryRemain_Title", resourceCulture);
            }
        }
        
        public static string ChargeMode_Title {
            get {
                return ResourceManager.GetString("ChargeMode_Title", resourceCulture);
            }
        }
        
        public static string NomalCharge_Message {
            get {
                return ResourceManager.GetString("NomalCharge_Message", resourceCulture);
            }
        }
        
        public static string NomalCharge_Title {
            get {
                return ResourceManager.GetString("NomalCharge_Title", resourceCulture);
            }
        }
        
        public static string PriorityCharge_Message {
            get {
                return ResourceManager.GetString("PriorityCharge_Message", resourceCulture);
            }
        }
        
        public static string PriorityCharge_Title {
            get {
                return ResourceManager.GetString("PriorityCharge_Title", resourceCulture);
            }
        }
        
        public static string PriorityChargeState_Run {
            get {
                return ResourceManager.GetString("PriorityChargeState_Run", resourceCulture);
            }
        }
        
        public static string PriorityChargeState_Stop {
            get {
                return ResourceManager.GetString("PriorityChargeState_Stop", resourceCulture);
            }
        }
        
        public static string PriorityChargeState_Unknown {
            get {
                return ResourceManager.GetString("PriorityChargeState_Unknown", resourceCulture);
            }
        }
        
        public static string PriorityChargeToast_Message {
            get {
                return ResourceManager.GetString("PriorityChargeToast_Message", resourceCulture);
            }
        }
        
        public static string PriorityChargeToast_Title {
            get {
                return ResourceManager.GetString("PriorityChargeToast_Title", resourceCulture);
            }
        }
        
        public static string StopOneError_Message {
            get {
                return ResourceManager.GetString("StopOneError_Message", resourceCulture);
            }
        }
        
        public static string StopTwoBothError_Message {
            get {
                return ResourceManager.GetString("StopTwoBothError_Message", resourceCulture);
            }
        }
        
        public static string StopTwoFirstError_Message {
            get {
                return ResourceManager.GetString("StopTwoFirstError_Message", resourceCulture);
            }
        }
        
        public static string StopTwoSecondError_Message {
            get {
                return ResourceManager.GetString("StopTwoSecondError_Message", resourceCulture);
            }
        }
    }
}
