namespace calmevex {
    
    internal partial class XmlVisitorImpl {
        
        /// <summary>Releases what the visitor holds: the current wall, the floor stack, floor, unit and material map.</summary>
        private unsafe void CleanUp() {
            m_CurWall = null;
            m_FloorStack = null;
            m_Floor = null;
            m_Unit = null;
            m_MatDict = null;
        }
    }
}
