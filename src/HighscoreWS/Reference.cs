namespace Arkanoid.HighscoreWS {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="HighscoreSoap", Namespace="http://www.paddlegame.example/webservices")]
    public partial class Highscore : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public Highscore() {
            string urlSetting = System.Configuration.ConfigurationSettings.AppSettings["Arkanoid.HighscoreWS.Highscore"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.paddlegame.example/webservices/GetHighscores", RequestNamespace="http://www.paddlegame.example/webservices", ResponseNamespace="http://www.paddlegame.example/webservices", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnCode GetHighscores(string campaignName, byte campaignVersion, string gamePassword, out HighscoreEntry[] entries) {
            object[] results = this.Invoke("GetHighscores", new object[] {
                        campaignName,
                        campaignVersion,
                        gamePassword});
            entries = ((HighscoreEntry[])(results[1]));
            return ((ReturnCode)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.paddlegame.example/webservices/SubmitHighscore", RequestNamespace="http://www.paddlegame.example/webservices", ResponseNamespace="http://www.paddlegame.example/webservices", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnCode SubmitHighscore(string campaignName, byte campaignVersion, byte[] campaignHash, string playerName, int score, string gamePassword) {
            object[] results = this.Invoke("SubmitHighscore", new object[] {
                        campaignName,
                        campaignVersion,
                        campaignHash,
                        playerName,
                        score,
                        gamePassword});
            return ((ReturnCode)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.paddlegame.example/webservices")]
    public partial class HighscoreEntry {
        
        /// <remarks/>
        public string PlayerName;
        
        /// <remarks/>
        public int Score;
        
        /// <remarks/>
        public System.DateTime SubmitDate;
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
    public delegate void GetHighscoreCompletedEventHandler(object sender, GetHighscoreCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public partial class GetHighscoreCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetHighscoreCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void GetHighscoresCompletedEventHandler(object sender, GetHighscoresCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public partial class GetHighscoresCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetHighscoresCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void GetHallOfFameCompletedEventHandler(object sender, GetHallOfFameCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public partial class GetHallOfFameCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetHallOfFameCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void SubmitHighscoreCompletedEventHandler(object sender, SubmitHighscoreCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public partial class SubmitHighscoreCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal SubmitHighscoreCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
    }
}
