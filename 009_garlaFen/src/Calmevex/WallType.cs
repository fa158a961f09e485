namespace Calmevex {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class WallType {
        
        private System.Collections.Generic.List<NiveauType> niveauField;
        
        private System.Collections.Generic.List<Point2DType> point2DField;
        
        private System.Collections.Generic.List<OpeningType> openingField;
        
        private string descriptionField;
        
        private string uIDField;
        
        private double widthField;
        
        private System.Collections.Generic.List<Object3DType> object3DField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Niveau", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<NiveauType> Niveau {
            get {
                return this.niveauField;
            }
            set {
                this.niveauField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Point2D", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<Point2DType> Point2D {
            get {
                return this.point2DField;
            }
            set {
                this.point2DField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Opening", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<OpeningType> Opening {
            get {
                return this.openingField;
            }
            set {
                this.openingField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UID {
            get {
                return this.uIDField;
            }
            set {
                this.uIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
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
    }
}
