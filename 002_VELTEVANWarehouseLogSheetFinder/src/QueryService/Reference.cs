namespace VELTEVAN.Warehouse.LogSheetFinder.QueryService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ContentFile", Namespace="logsheets.example")]
    [System.SerializableAttribute()]
    public class ContentFile : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDField;
        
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
        public int ID {
            get {
                return this.IDField;
            }
            set {
                if ((this.IDField.Equals(value) != true)) {
                    this.IDField = value;
                    this.RaisePropertyChanged("ID");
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SearchResult", Namespace="logsheets.example")]
    [System.SerializableAttribute()]
    public class SearchResult : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private object IDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.Dictionary<string, object> PropertiesField;
        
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
        public object ID {
            get {
                return this.IDField;
            }
            set {
                if ((object.ReferenceEquals(this.IDField, value) != true)) {
                    this.IDField = value;
                    this.RaisePropertyChanged("ID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.Dictionary<string, object> Properties {
            get {
                return this.PropertiesField;
            }
            set {
                if ((object.ReferenceEquals(this.PropertiesField, value) != true)) {
                    this.PropertiesField = value;
                    this.RaisePropertyChanged("Properties");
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SubQuery", Namespace="logsheets.example")]
    [System.SerializableAttribute()]
    public class SubQuery : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ComparisonTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LogicalOperatorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private VELTEVAN.Warehouse.LogSheetFinder.QueryService.SubQuery firstSubQueryField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private VELTEVAN.Warehouse.LogSheetFinder.QueryService.SubQuery secondSubQueryField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private object valueField;
        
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
        public string ComparisonType {
            get {
                return this.ComparisonTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.ComparisonTypeField, value) != true)) {
                    this.ComparisonTypeField = value;
                    this.RaisePropertyChanged("ComparisonType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LogicalOperator {
            get {
                return this.LogicalOperatorField;
            }
            set {
                if ((object.ReferenceEquals(this.LogicalOperatorField, value) != true)) {
                    this.LogicalOperatorField = value;
                    this.RaisePropertyChanged("LogicalOperator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VELTEVAN.Warehouse.LogSheetFinder.QueryService.SubQuery firstSubQuery {
            get {
                return this.firstSubQueryField;
            }
            set {
                if ((object.ReferenceEquals(this.firstSubQueryField, value) != true)) {
                    this.firstSubQueryField = value;
                    this.RaisePropertyChanged("firstSubQuery");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VELTEVAN.Warehouse.LogSheetFinder.QueryService.SubQuery secondSubQuery {
            get {
                return this.secondSubQueryField;
            }
            set {
                if ((object.ReferenceEquals(this.secondSubQueryField, value) != true)) {
                    this.secondSubQueryField = value;
                    this.RaisePropertyChanged("secondSubQuery");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public object value {
            get {
                return this.valueField;
            }
            set {
                if ((object.ReferenceEquals(this.valueField, value) != true)) {
                    this.valueField = value;
                    this.RaisePropertyChanged("value");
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="WarehouseErrorDetail", Namespace="logsheets.example")]
    [System.SerializableAttribute()]
    public class WarehouseErrorDetail : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ErrorMessageField;
        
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
        public string ErrorMessage {
            get {
                return this.ErrorMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.ErrorMessageField, value) != true)) {
                    this.ErrorMessageField = value;
                    this.RaisePropertyChanged("ErrorMessage");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="logsheets.example", ConfigurationName="QueryService.IWarehouseSearch")]
    public interface IWarehouseSearch {
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(VELTEVAN.Warehouse.LogSheetFinder.QueryService.WarehouseErrorDetail))]
        VELTEVAN.Warehouse.LogSheetFinder.QueryService.SearchResult[] FindResults(VELTEVAN.Warehouse.LogSheetFinder.QueryService.Query query, string groupBy);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(VELTEVAN.Warehouse.LogSheetFinder.QueryService.WarehouseErrorDetail))]
        VELTEVAN.Warehouse.LogSheetFinder.QueryService.SearchResult[] BrowseResults(object id, string groupBy);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(VELTEVAN.Warehouse.LogSheetFinder.QueryService.WarehouseErrorDetail))]
        VELTEVAN.Warehouse.LogSheetFinder.QueryService.ContentFile[] Retrieve(object id);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class WarehouseSearchClient : System.ServiceModel.ClientBase<VELTEVAN.Warehouse.LogSheetFinder.QueryService.IWarehouseSearch>, VELTEVAN.Warehouse.LogSheetFinder.QueryService.IWarehouseSearch {
        
        public WarehouseSearchClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public VELTEVAN.Warehouse.LogSheetFinder.QueryService.SearchResult[] FindResults(VELTEVAN.Warehouse.LogSheetFinder.QueryService.Query query, string groupBy) {
            return base.Channel.FindResults(query, groupBy);
        }
        
        public VELTEVAN.Warehouse.LogSheetFinder.QueryService.SearchResult[] BrowseResults(object id, string groupBy) {
            return base.Channel.BrowseResults(id, groupBy);
        }
        
        public VELTEVAN.Warehouse.LogSheetFinder.QueryService.ContentFile[] Retrieve(object id) {
            return base.Channel.Retrieve(id);
        }
    }
}
