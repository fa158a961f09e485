namespace Calmevex {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("Project", Namespace="", IsNullable=false)]
    public partial class ProjectType {
        
        private System.Collections.Generic.List<MaterialType> materialField;
        
        private System.Collections.Generic.List<Object3DType> object3DField;
        
        private System.Collections.Generic.List<BuildingType> buildingField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Material", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<MaterialType> Material {
            get {
                return this.materialField;
            }
            set {
                this.materialField = value;
            }
        }
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Building", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<BuildingType> Building {
            get {
                return this.buildingField;
            }
            set {
                this.buildingField = value;
            }
        }
    }
}
