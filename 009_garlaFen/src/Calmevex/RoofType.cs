namespace Calmevex {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RoofType {
        
        private System.Collections.Generic.List<Object3DType> object3DField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Object3D", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<Object3DType> Object3D {
            get {
                return this.object3DField;
            }
            set {
                this.object3DField = value;
            }
        }
    }
}
