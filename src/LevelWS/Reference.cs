namespace Arkanoid.LevelWS {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="LevelServiceSoap", Namespace="http://www.paddlegame.example/webservices")]
    public partial class LevelService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public LevelService() {
            string urlSetting = System.Configuration.ConfigurationSettings.AppSettings["Arkanoid.LevelWS.LevelService"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.paddlegame.example/webservices/SubmitLevel", RequestNamespace="http://www.paddlegame.example/webservices", ResponseNamespace="http://www.paddlegame.example/webservices", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnCode SubmitLevel(string levelName, byte[] levelData, string userName, string gamePassword) {
            object[] results = this.Invoke("SubmitLevel", new object[] {
                        levelName,
                        levelData,
                        userName,
                        gamePassword});
            return ((ReturnCode)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.paddlegame.example/webservices")]
    public enum ReturnCode {
        
        /// <remarks/>
        OK,
        
        /// <remarks/>
        InvalidGamePassword,
        
        /// <remarks/>
        InvalidUserPassword,
        
        /// <remarks/>
        UnknownUser,
        
        /// <remarks/>
        NoScoreAvailable,
        
        /// <remarks/>
        NewScoreTooLow,
        
        /// <remarks/>
        OldVersion,
        
        /// <remarks/>
        UnknownCampaign,
        
        /// <remarks/>
        Cheater,
        
        /// <remarks/>
        LevelFromOtherUserExists,
        
        /// <remarks/>
        LevelsMissingInCampaign,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void GetLevelListOnServerCompletedEventHandler(object sender, GetLevelListOnServerCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public partial class GetLevelListOnServerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetLevelListOnServerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void GetLevelDataCompletedEventHandler(object sender, GetLevelDataCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public partial class GetLevelDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetLevelDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void GetLevelListForCampaignCompletedEventHandler(object sender, GetLevelListForCampaignCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public partial class GetLevelListForCampaignCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetLevelListForCampaignCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void SubmitLevelCompletedEventHandler(object sender, SubmitLevelCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public partial class SubmitLevelCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal SubmitLevelCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
    }
}
