namespace VELTEVAN.Warehouse.LogSheetFinder.QueryService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Query", Namespace="logsheets.example")]
    [System.SerializableAttribute()]
    public class Query : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FilesOfTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> FromField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LabelField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MaxResultsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private float MinScoreField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] ReturnValuesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private VELTEVAN.Warehouse.LogSheetFinder.QueryService.SubQuery SubQueryField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> ToField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FilesOfType {
            get {
                return this.FilesOfTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.FilesOfTypeField, value) != true)) {
                    this.FilesOfTypeField = value;
                    this.RaisePropertyChanged("FilesOfType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> From {
            get {
                return this.FromField;
            }
            set {
                if ((this.FromField.Equals(value) != true)) {
                    this.FromField = value;
                    this.RaisePropertyChanged("From");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Label {
            get {
                return this.LabelField;
            }
            set {
                if ((object.ReferenceEquals(this.LabelField, value) != true)) {
                    this.LabelField = value;
                    this.RaisePropertyChanged("Label");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaxResults {
            get {
                return this.MaxResultsField;
            }
            set {
                if ((this.MaxResultsField.Equals(value) != true)) {
                    this.MaxResultsField = value;
                    this.RaisePropertyChanged("MaxResults");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public float MinScore {
            get {
                return this.MinScoreField;
            }
            set {
                if ((this.MinScoreField.Equals(value) != true)) {
                    this.MinScoreField = value;
                    this.RaisePropertyChanged("MinScore");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] ReturnValues {
            get {
                return this.ReturnValuesField;
            }
            set {
                if ((object.ReferenceEquals(this.ReturnValuesField, value) != true)) {
                    this.ReturnValuesField = value;
                    this.RaisePropertyChanged("ReturnValues");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VELTEVAN.Warehouse.LogSheetFinder.QueryService.SubQuery SubQuery {
            get {
                return this.SubQueryField;
            }
            set {
                if ((object.ReferenceEquals(this.SubQueryField, value) != true)) {
                    this.SubQueryField = value;
                    this.RaisePropertyChanged("SubQuery");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> To {
            get {
                return this.ToField;
            }
            set {
                if ((this.ToField.Equals(value) != true)) {
                    this.ToField = value;
                    this.RaisePropertyChanged("To");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
