namespace Calmevex {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BuildingType {
        
        private System.Collections.Generic.List<StoryType> storyField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Story", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<StoryType> Story {
            get {
                return this.storyField;
            }
            set {
                this.storyField = value;
            }
        }
    }
}
