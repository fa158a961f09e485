namespace calmevex {
    using System;
    using System.Xml.Serialization;
    
    
    /// <summary>
    ///This is a inherited class for the XmlVisitor and is used to intercept the events passed back
    ///while the hierarchy is traversed to convert Calmevex FIXML into a C# SYMERIX API call.  This class
    ///keeps the current building, storey and wall as state while the visit methods are invoked.
    ///</summary>
    internal partial class XmlVisitorImpl : Calmevex.XmlVisitor, System.IDisposable {
        
        private Calmevex.BuildingType m_CurBuilding;
        
        private Calmevex.StoryType m_CurStorey;
        
        private Calmevex.WallType m_CurWall;
        
        private unsafe IfivProject* m_Project;
        
        private unsafe IapFloorStack* m_FloorStack;
        
        private unsafe IapFloor* m_Floor;
        
        private unsafe Unit* m_Unit;
        
        private string m_Path;
        
        private unsafe std.x* m_MatDict;
        
        public unsafe XmlVisitorImpl(IfivProject* proj, string path) {
            m_Project = proj;
            m_FloorStack = null;
            m_Unit = null;
            m_Path = path;
            m_MatDict = null;
        }
        
        public override void Visit(Calmevex.OpeningType opening) {
        }
        
        public override void Visit(Calmevex.WallType wall) {
            // Only the most recently visited wall is kept. Each visit replaces the previous one.
            this.m_CurWall = wall;
        }
        
        private unsafe IapFloor* GetFloor() {
            return m_Floor;
        }
        
        private unsafe Unit* GetUnit() {
            return m_Unit;
        }
        
        /// <summary>
        /// CleanUp runs only when disposing is true; a call with false releases nothing. The flag
        /// is marshalled as a one-byte value.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                this.CleanUp();
            }
        }
        
        public void Dispose() {
            this.Dispose(true);
            // This comes after Dispose(true), so finalization is suppressed only once cleanup has
            // run.
            GC.SuppressFinalize(this);
        }
    }
}
