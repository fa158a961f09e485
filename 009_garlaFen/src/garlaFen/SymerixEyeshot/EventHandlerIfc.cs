using Xbim.Ifc;

namespace garlaFen.SymerixEyeshot
{
    /// <summary>
    /// Base of the IFC handler: keeps the IfcStore its file is opened into.
    /// </summary>
    public class EventHandlerIfc : EventHandler
    {
        private IfcStore database;

        public EventHandlerIfc(string fileName, string serialNumber) : base(fileName, serialNumber)
        {
        }

        public IfcStore GetDatabase() => database;

        /// <summary>Opens the file into the IfcStore (the import of its geometry into the model is not in the build).</summary>
        public override void OnLoadInit()
        {
            database = IfcStore.Open(GetFileName());
        }
    }
}
