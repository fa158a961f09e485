namespace Calmevex {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RoofSideType {
        
        private System.Collections.Generic.List<Point2DType> point2DField;
        
        private RoofHeightDefType heightDefField;
        
        private System.Collections.Generic.List<RoofHeightSlopeType> roofPartHSField;
        
        private WallPlateDefType wallPlateDefField;
        
        private RoofSideTimberDefType roofSideTimberDefField;
        
        private System.Collections.Generic.List<RoofPolygonType> roofPolygonField;
        
        private double overhangField;
        
        private RoofSideEnumType typeField;
        
        private bool extendStartField;
        
        private bool extendStartFieldSpecified;
        
        private bool extendEndField;
        
        private bool extendEndFieldSpecified;
        
        private double heightField;
        
        private bool heightFieldSpecified;
        
        private double startAngleField;
        
        private bool startAngleFieldSpecified;
        
        private double tiltAngleField;
        
        private bool tiltAngleFieldSpecified;
        
        private double stichField;
        
        private bool stichFieldSpecified;
        
        private string segmentsField;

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
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RoofHeightDefType HeightDef {
            get {
                return this.heightDefField;
            }
            set {
                this.heightDefField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("RoofPartHS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<RoofHeightSlopeType> RoofPartHS {
            get {
                return this.roofPartHSField;
            }
            set {
                this.roofPartHSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public WallPlateDefType WallPlateDef {
            get {
                return this.wallPlateDefField;
            }
            set {
                this.wallPlateDefField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RoofSideTimberDefType RoofSideTimberDef {
            get {
                return this.roofSideTimberDefField;
            }
            set {
                this.roofSideTimberDefField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("RoofPolygon", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<RoofPolygonType> RoofPolygon {
            get {
                return this.roofPolygonField;
            }
            set {
                this.roofPolygonField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Overhang {
            get {
                return this.overhangField;
            }
            set {
                this.overhangField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public RoofSideEnumType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ExtendStart {
            get {
                return this.extendStartField;
            }
            set {
                this.extendStartField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExtendStartSpecified {
            get {
                return this.extendStartFieldSpecified;
            }
            set {
                this.extendStartFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ExtendEnd {
            get {
                return this.extendEndField;
            }
            set {
                this.extendEndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExtendEndSpecified {
            get {
                return this.extendEndFieldSpecified;
            }
            set {
                this.extendEndFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Height {
            get {
                return this.heightField;
            }
            set {
                this.heightField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HeightSpecified {
            get {
                return this.heightFieldSpecified;
            }
            set {
                this.heightFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double StartAngle {
            get {
                return this.startAngleField;
            }
            set {
                this.startAngleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartAngleSpecified {
            get {
                return this.startAngleFieldSpecified;
            }
            set {
                this.startAngleFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double TiltAngle {
            get {
                return this.tiltAngleField;
            }
            set {
                this.tiltAngleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TiltAngleSpecified {
            get {
                return this.tiltAngleFieldSpecified;
            }
            set {
                this.tiltAngleFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Stich {
            get {
                return this.stichField;
            }
            set {
                this.stichField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StichSpecified {
            get {
                return this.stichFieldSpecified;
            }
            set {
                this.stichFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string Segments {
            get {
                return this.segmentsField;
            }
            set {
                this.segmentsField = value;
            }
        }
    }
}
