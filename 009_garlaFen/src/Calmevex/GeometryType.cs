namespace Calmevex {
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GeometryType {
        
        private System.Collections.Generic.List<RoofSideType> roofSidesField;

        private double baseHeightField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("RoofSide", typeof(RoofSideType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<RoofSideType> RoofSides {
            get {
                return this.roofSidesField;
            }
            set {
                this.roofSidesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double BaseHeight {
            get {
                return this.baseHeightField;
            }
            set {
                this.baseHeightField = value;
            }
        }
    }
}
