/*
 * Holds one element's identity, IFC classification and import error text as string properties,
 * whose System.ComponentModel attributes set the category, label and description a property grid
 * shows for each.
 */
using System.ComponentModel;

namespace garlaFen.SymerixEyeshot
{
    public class PropertyGridObject
    {
        /// <summary>
        /// ReadOnly(true) only blocks editing through the grid, while the public setter still lets
        /// code assign the value, and the null default leaves the entry blank until it is set.
        /// </summary>
        [Category("Element-spezifisch")]
        [Description("Element globale Id")]
        [DisplayName("Globale Identität")]
        [ReadOnly(true)]
        public string GlobalId { get; set; } = null;

        [Category("Element-spezifisch")]
        [Description("Ifc Element Typ")]
        [DisplayName("Ifc Element Typ")]
        [ReadOnly(true)]
        public string IfcType { get; set; } = null;

        [Category("Element-spezifisch")]
        [Description("Ifc-Element Vordefinierter Typ")]
        [DisplayName("Vordefinierter Typ")]
        [ReadOnly(true)]
        public string IfcPredefinedType { get; set; } = null;

        [Category("Element-spezifisch")]
        [Description("Ifc-Element Layer")]
        [DisplayName("Layer")]
        [ReadOnly(true)]
        public string IfcLayerName { get; set; } = null;

        /// <summary>
        /// Properties that share a Category string are grouped together, which keeps the import
        /// results apart from the element data.
        /// </summary>
        [Category("Import-spezifisch")]
        [Description("Fehler beim Element-Import")]
        [DisplayName("Importfehler")]
        [ReadOnly(true)]
        public string ImportError { get; set; } = null;

        [Category("Import-spezifisch")]
        [Description("Detaillierter Fehler beim Element-Import")]
        [DisplayName("Detaillierte Importfehlerr")]
        [ReadOnly(true)]
        public string PreImportError { get; set; } = null;

        [Category("Import-spezifisch")]
        [Description("CASCADOS Typ")]
        [DisplayName("CASCADOS Typ")]
        [ReadOnly(true)]
        public string CASCADOSType { get; set; } = null;
    }
}
