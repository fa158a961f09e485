namespace Calmevex {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class StoryType {
        
        private System.Collections.Generic.List<WallType> wallField;
        
        private System.Collections.Generic.List<CeilingType> ceilingField;
        
        private System.Collections.Generic.List<CeilingHoleType> ceilingHoleField;
        
        private System.Collections.Generic.List<ChimneySupportType> chimneyField;
        
        private System.Collections.Generic.List<ChimneySupportType> supportField;
        
        private System.Collections.Generic.List<GirderType> girderField;
        
        private System.Collections.Generic.List<BeamType> beamField;
        
        private System.Collections.Generic.List<RoofType> roofField;
        
        private System.Collections.Generic.List<RoomType> roomField;
        
        private double floorHeightField;

        private double constructionalHeightField;

        private double heightField;

        private string nameField;

        private double niveauHeightField;

        private string uIDField;
        
        private System.Collections.Generic.List<Object3DType> object3DField;
        
        private System.Collections.Generic.List<ClippPlaneType> clippPlaneField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Wall", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<WallType> Wall {
            get {
                return this.wallField;
            }
            set {
                this.wallField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Ceiling", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<CeilingType> Ceiling {
            get {
                return this.ceilingField;
            }
            set {
                this.ceilingField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CeilingHole", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<CeilingHoleType> CeilingHole {
            get {
                return this.ceilingHoleField;
            }
            set {
                this.ceilingHoleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Chimney", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<ChimneySupportType> Chimney {
            get {
                return this.chimneyField;
            }
            set {
                this.chimneyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Support", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<ChimneySupportType> Support {
            get {
                return this.supportField;
            }
            set {
                this.supportField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Girder", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<GirderType> Girder {
            get {
                return this.girderField;
            }
            set {
                this.girderField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Beam", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<BeamType> Beam {
            get {
                return this.beamField;
            }
            set {
                this.beamField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Roof", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<RoofType> Roof {
            get {
                return this.roofField;
            }
            set {
                this.roofField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Room", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<RoomType> Room {
            get {
                return this.roomField;
            }
            set {
                this.roomField = value;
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
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double FloorHeight {
            get {
                return this.floorHeightField;
            }
            set {
                this.floorHeightField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ConstructionalHeight {
            get {
                return this.constructionalHeightField;
            }
            set {
                this.constructionalHeightField = value;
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
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NiveauHeight {
            get {
                return this.niveauHeightField;
            }
            set {
                this.niveauHeightField = value;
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
        [System.Xml.Serialization.XmlElementAttribute("ClippPlane", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<ClippPlaneType> ClippPlane {
            get {
                return this.clippPlaneField;
            }
            set {
                this.clippPlaneField = value;
            }
        }
    }
}
