namespace garlaFen.SymerixDevExpress
{
    /// <summary>
    /// Marker of a row type held by an AbstractTable.
    /// </summary>
    public interface ITableRow
    {
    }
}
